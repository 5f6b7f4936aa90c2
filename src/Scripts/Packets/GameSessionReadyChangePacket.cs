/*
 * Packet carrying a single ready flag for the game session.
 */
using System.IO;

public class GameSessionReadyChangePacket : Packet
{
    public bool Ready { get; private set; }

    public GameSessionReadyChangePacket() { }
    public GameSessionReadyChangePacket(bool ready)
    {
        Ready = ready;
    }

    public byte GetPacketID()
    {
        return ProtocoleServeur.GAMESESSION_READY_CHANGE;
    }

    /// <summary>
    /// The payload is one boolean byte, read back by ReadFromStream below.
    /// </summary>
    public void WriteOnStream(BinaryWriter writer)
    {
        writer.Write(Ready);
    }

    public void ReadFromStream(BinaryReader reader)
    {
        Ready = reader.ReadBoolean();
    }
}
