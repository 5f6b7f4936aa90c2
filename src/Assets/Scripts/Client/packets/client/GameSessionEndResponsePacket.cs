/*
 * GAMESESSION_RESPONSE_END reply with no body, sent as a five-byte header whose length field is
 * zero.
 */
using System.IO;
using UnityEngine;

public class GameSessionEndResponsePacket : Packet, GameSessionResponsePacket
{

    //GetID

    public byte GetPacketID()
    {
        return ProtocoleClient.GAMESESSION_RESPONSE_END;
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
