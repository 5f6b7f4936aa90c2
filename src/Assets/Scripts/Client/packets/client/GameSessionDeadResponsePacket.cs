/*
 * GAMESESSION_RESPONSE_DEAD reply with no body. The GameSessionResponsePacket marker adds no
 * members, so the frame is only the ID and a zero length.
 */
using System.IO;
using UnityEngine;

public class GameSessionDeadResponsePacket : Packet, GameSessionResponsePacket
{ 

    //GetID

    public byte GetPacketID()
    {
        return ProtocoleClient.GAMESESSION_RESPONSE_DEAD;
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
