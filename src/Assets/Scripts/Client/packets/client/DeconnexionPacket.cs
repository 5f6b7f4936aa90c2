/*
 * Client message with ID DECONNEXION and no body; its frame is only the five-byte header with a
 * length of zero.
 */
using System.IO;
using UnityEngine;

public class DeconnexionPacket : Packet
{

    public byte GetPacketID()
    {
        return ProtocoleClient.DECONNEXION;
    }

    public void ReadFromStream(BinaryReader reader)
    {
    }

    public void WriteOnStream(BinaryWriter writer)
    {
    }
}
