/*
 * Server message carrying the server's version and a Telechargement string, in that order.
 * ClientScript passes both to its version-error screen and then disconnects.
 */
using System.IO;
using UnityEngine;

public class ConflictingVersionPacket : Packet
{

    public string ServerVersion { get; private set; }

    public string Telechargement { get; private set; }

    public ConflictingVersionPacket() 
    {
    }

    public ConflictingVersionPacket(string serverVersion, string telechargement)
    {
        Telechargement = telechargement;
        ServerVersion = serverVersion;
    }

    public byte GetPacketID()
    {
        return ProtocoleServeur.CONFLICT_VERSION;
    }

    public void ReadFromStream(BinaryReader reader)
    {
        // The wire order is ServerVersion then Telechargement on both sides; the constructor's
        // assignment order has no effect on it.
        ServerVersion = reader.ReadString();
        Telechargement = reader.ReadString();
    }

    public void WriteOnStream(BinaryWriter writer)
    {
        writer.Write(ServerVersion);
        writer.Write(Telechargement);
    }
}
