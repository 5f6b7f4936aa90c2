/*
 * Sends the fortune teller's chosen player name as one length-prefixed string under
 * GAMESESSION_RESPONSE_FORTUNETELLER.
 */
using System.IO;
using UnityEngine;

public class GameSessionFortunetellerResponsePacket : Packet, GameSessionResponsePacket
{

    //Chosen player

    public string Player { get; private set; }

    //Constructor

    public GameSessionFortunetellerResponsePacket()
    { }

    public GameSessionFortunetellerResponsePacket(string player)
    {
        Player = player;
    }

    //GetID

    public byte GetPacketID()
    {
        return ProtocoleClient.GAMESESSION_RESPONSE_FORTUNETELLER;
    }
    //Reader

    public void ReadFromStream(BinaryReader reader)
    {
        Player = reader.ReadString();
    }

    //Write

    public void WriteOnStream(BinaryWriter writer)
    {
        // Player must be non-null when sent. The string is written as a 7-bit encoded length
        // followed by its UTF-8 bytes, which ReadString reverses.
        writer.Write(Player);
    }
}
