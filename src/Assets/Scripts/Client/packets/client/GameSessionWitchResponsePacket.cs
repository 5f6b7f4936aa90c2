/*
 * Sends the witch's kill and revive targets as two strings, killed first, under
 * GAMESESSION_RESPONSE_WITCH.
 */
using System.IO;
using UnityEngine;

public class GameSessionWitchResponsePacket : Packet, GameSessionResponsePacket
{

    //Killed

    public string KilledPlayer { get; private set; }

    // Revived

    public string RevivedPlayer { get; private set; }

    //Constructor

    public GameSessionWitchResponsePacket()
    { }

    public GameSessionWitchResponsePacket(string killedPlayer, string revivedPlayer)
    {
        KilledPlayer = killedPlayer;
        RevivedPlayer = revivedPlayer;
    }

    //GetID

    public byte GetPacketID()
    {
        return ProtocoleClient.GAMESESSION_RESPONSE_WITCH;
    }

    //Reader

    public void ReadFromStream(BinaryReader reader)
    {
        // The order here must stay the same as in WriteOnStream, otherwise the two names are
        // swapped on the receiving side.
        KilledPlayer = reader.ReadString();
        RevivedPlayer = reader.ReadString();
    }

    //Write

    public void WriteOnStream(BinaryWriter writer)
    {
        // Both names must be non-null at send time, because BinaryWriter.Write(string) rejects
        // null.
        writer.Write(KilledPlayer);
        writer.Write(RevivedPlayer);
    }
}
