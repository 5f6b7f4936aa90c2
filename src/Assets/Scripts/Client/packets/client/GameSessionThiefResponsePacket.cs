/*
 * Sends the thief's chosen player name as one length-prefixed string under
 * GAMESESSION_RESPONSE_THIEF.
 */
using System.IO;
using UnityEngine;

public class GameSessionThiefResponsePacket : Packet, GameSessionResponsePacket
{

    //Chosen player

    public string Player { get; private set; }

    //Constructor

    public GameSessionThiefResponsePacket()
    { }

    public GameSessionThiefResponsePacket(string player)
    {
        Player = player;
    }

    //GetID

    public byte GetPacketID()
    {
        return ProtocoleClient.GAMESESSION_RESPONSE_THIEF;
    }

    //Reader

    public void ReadFromStream(BinaryReader reader)
    {
        Player = reader.ReadString();
    }

    //Write

    public void WriteOnStream(BinaryWriter writer)
    {
        // For example, Player "abc" gives a 4-byte body (one length byte plus three UTF-8 bytes),
        // so the full frame is 9 bytes.
        writer.Write(Player);
    }
}
