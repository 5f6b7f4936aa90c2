/*
 * Sends Cupidon's two chosen player names as two length-prefixed strings under
 * GAMESESSION_RESPONSE_CUPIDON.
 */
using System.IO;
using UnityEngine;

public class GameSessionCupidonResponsePacket : Packet, GameSessionResponsePacket
{

    //First choose player

    public string Player1 { get; private set; }

    //Second choosed player

    public string Player2 { get; private set; }

    //Constructor

    public GameSessionCupidonResponsePacket()
    { }

    public GameSessionCupidonResponsePacket(string player1, string player2)
    {
        Player1 = player1;
        Player2 = player2;
    }

    //GetID

    public byte GetPacketID()
    {
        return ProtocoleClient.GAMESESSION_RESPONSE_CUPIDON;
    }

    //Reader

    public void ReadFromStream(BinaryReader reader)
    {
        // Player1 is read first and Player2 second, matching WriteOnStream; swapping either side
        // would swap the lovers.
        Player1 = reader.ReadString();
        Player2 = reader.ReadString();
    }

    
    //Write

    public void WriteOnStream(BinaryWriter writer)
    {
        // Both names must be non-null when sent, since BinaryWriter.Write(string) throws
        // ArgumentNullException on null.
        writer.Write(Player1);
        writer.Write(Player2);
    }
}
