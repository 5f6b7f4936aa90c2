/*
 * Packet carrying an updated game session timer.
 */
using System.IO;

public class GameSessionTimerUpdatePacket : Packet
{
    public float Timer { get; private set; }

    public GameSessionTimerUpdatePacket() { }
    public GameSessionTimerUpdatePacket(float timer)
    {
        Timer = timer;
    }

    public byte GetPacketID()
    {
        return ProtocoleServeur.GAMESESSION_TIMERUPDATE;
    }

    /// <summary>
    /// The payload is a single 4-byte float.
    /// </summary>
    public void ReadFromStream(BinaryReader reader)
    {
        Timer = reader.ReadSingle();
    }

    public void WriteOnStream(BinaryWriter writer)
    {
        writer.Write(Timer);
    }
}
