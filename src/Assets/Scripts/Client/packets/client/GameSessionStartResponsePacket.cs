/*
 * GAMESESSION_RESPONSE_START reply with no body; ReadFromStream and WriteOnStream touch no bytes,
 * so the frame is the header alone.
 */
using System.IO;
using UnityEngine;

public class GameSessionStartResponsePacket : Packet, GameSessionResponsePacket
{

    //GetID

    public byte GetPacketID()
    {
        return ProtocoleClient.GAMESESSION_RESPONSE_START;
    }

    //Reader

    public void ReadFromStream(BinaryReader reader)
    {
    }


    //Write

    public void WriteOnStream(BinaryWriter writer)
    {
    }
}
