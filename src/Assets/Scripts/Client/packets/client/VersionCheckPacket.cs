/*
 * Sends the client's version string under VERSION_CHECK. ClientScript queues it with
 * Application.version as soon as a connection is started.
 */
using System;
using System.IO;
using UnityEngine;

public class VersionCheckPacket : Packet
{
    public String Version { get; private set; }

    public VersionCheckPacket()
    { }

    public VersionCheckPacket(String version)
    {
        Version = version;
    }

    //GetID

    public byte GetPacketID()
    {
        return ProtocoleClient.VERSION_CHECK;
    }

    //Read

    public void ReadFromStream(BinaryReader reader)
    {
        Version = reader.ReadString();
    }

    //Write

    public void WriteOnStream(BinaryWriter writer)
    {
        // Version must be non-null when sent; the parameterless constructor leaves it null until
        // ReadFromStream fills it.
        writer.Write(Version);
    }
}
