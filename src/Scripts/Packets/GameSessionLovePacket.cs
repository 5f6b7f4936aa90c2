/*
 * Packet naming two players as a pair, sent as two strings.
 */
using System.IO;

public class GameSessionLovePacket : Packet
{

    public string Player1 { get; private set; }
    public string Player2 { get; private set; }

    public GameSessionLovePacket() { }
    public GameSessionLovePacket(string player1, string player2)
    {
        Player1 = player1;
        Player2 = player2;
    }

    public byte GetPacketID()
    {
        return ProtocoleServeur.GAMESESSION_LOVE;
    }

    public void ReadFromStream(BinaryReader reader)
    {
        Player1 = reader.ReadString();
        Player2 = reader.ReadString();
    }

    /// <summary>
    /// BinaryWriter.Write throws on a null string, so both names must be set before sending.
    /// </summary>
    public void WriteOnStream(BinaryWriter writer)
    {
        writer.Write(Player1);
        writer.Write(Player2);
    }
}
