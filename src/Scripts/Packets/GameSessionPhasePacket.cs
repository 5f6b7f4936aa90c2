/*
 * Packet announcing a new game phase together with its timer value.
 */
using System;
using System.IO;

public class GameSessionPhasePacket : Packet
{
    public GamePhase Phase { get; private set; }
    public float Timer { get; private set; }

    public GameSessionPhasePacket() { }
    public GameSessionPhasePacket(GamePhase phase, float timer)
    {
        Phase = phase;
        Timer = timer;
    }

    public byte GetPacketID()
    {
        return ProtocoleServeur.GAMESESSION_PHASE;
    }

    /// <summary>
    /// The phase travels as its enum name, which Enum.Parse turns back and throws on if unknown.
    /// The timer follows as a 4-byte float.
    /// </summary>
    public void ReadFromStream(BinaryReader reader)
    {
        Phase = (GamePhase)Enum.Parse(typeof(GamePhase), reader.ReadString());
        Timer = reader.ReadSingle();
    }

    public void WriteOnStream(BinaryWriter writer)
    {
        writer.Write(Phase.ToString());
        writer.Write(Timer);
    }
}
