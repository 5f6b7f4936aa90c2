/*
 * Packet carrying the session state a joining player needs: whether a game is playing, two timer
 * values and the current phase.
 */
using System;
using System.IO;

public class GameSessionJoinPacket : Packet
{
    public bool Playing { get; private set; }
    public float TimerLeft { get; private set; }
    public float TimerEndTime { get; private set; }
    public GamePhase Phase { get; private set; }

    public GameSessionJoinPacket() { }
    public GameSessionJoinPacket(bool playing, float timerLeft, float timerEndTime, GamePhase phase)
    {
        Playing = playing;
        TimerLeft = timerLeft;
        TimerEndTime = timerEndTime;
        Phase = phase;
    }

    public byte GetPacketID()
    {
        return ProtocoleServeur.GAMESESSION_JOIN;
    }

    /// <summary>
    /// The wire order is bool, float, float, then the phase name, and ReadFromStream must mirror
    /// WriteOnStream field by field. Enum.Parse throws ArgumentException on a name that GamePhase
    /// lacks, so both sides need the same enum.
    /// </summary>
    public void ReadFromStream(BinaryReader reader)
    {
        Playing = reader.ReadBoolean();
        TimerLeft = reader.ReadSingle();
        TimerEndTime = reader.ReadSingle();
        Phase = (GamePhase)Enum.Parse(typeof(GamePhase), reader.ReadString());
    }

    public void WriteOnStream(BinaryWriter writer)
    {
        writer.Write(Playing);
        writer.Write(TimerLeft);
        writer.Write(TimerEndTime);
        writer.Write(Phase.ToString());
    }
}
