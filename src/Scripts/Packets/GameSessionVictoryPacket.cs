/*
 * Packet carrying the game's victory message as one string.
 */
using System.IO;

public class GameSessionVictoryPacket : Packet {

    public string Message { get; private set; }

    public GameSessionVictoryPacket() { }
    public GameSessionVictoryPacket(string message)
    {
        Message = message;
    }

    public byte GetPacketID()
    {
        return ProtocoleServeur.GAMESESSION_VICTORY;
    }

    public void ReadFromStream(BinaryReader reader)
    {
        Message = reader.ReadString();
    }

    /// <summary>
    /// Message must not be null, because BinaryWriter.Write rejects null strings.
    /// </summary>
    public void WriteOnStream(BinaryWriter writer)
    {
        writer.Write(Message);
    }
}
