/*
 * PLAYERS_INFOS_REQUEST message with no body; only its ID carries meaning, and its frame is five
 * bytes with a zero length.
 */
using System.IO;
using UnityEngine;

public class PlayerInfosRequest : Packet
{
    //GetID

    public byte GetPacketID()
    {
        return ProtocoleClient.PLAYERS_INFOS_REQUEST;
    }

    //Read

    public void ReadFromStream(BinaryReader reader)
    {
    }

    //Write

    public void WriteOnStream(BinaryWriter writer)
    {
    }
}
