/*
 * Answers the server's identity request with the client's identifier as one string, which
 * ClientScript builds from its Guid with ToString.
 */
using System;
using System.IO;
using UnityEngine;

public class IdentityResponsePacket : Packet
{
    //Client's "name"

    public String Guid { get; private set; }

    //Constructors

    public IdentityResponsePacket()
    { }

    public IdentityResponsePacket(String guid)
    {
        Guid = guid;
    }

    //GetID

    public byte GetPacketID()
    {
        return ProtocoleClient.IDENTITY_RESPONSE;
    }

    //Read

    public void ReadFromStream(BinaryReader reader)
    {
        Guid = reader.ReadString();
    }

    //Write

    public void WriteOnStream(BinaryWriter writer)
    {
        // For a Guid in its default 36-character text form, the body is 37 bytes: one length byte,
        // then the characters.
        writer.Write(Guid);
    }
}
