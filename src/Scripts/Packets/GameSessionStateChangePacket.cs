/*
 * Packet signalling whether the game session is playing.
 */
using System.IO;

public class GameSessionStateChangePacket : Packet
{
    public bool Playing { get; private set; }

    public GameSessionStateChangePacket() { }
    public GameSessionStateChangePacket(bool playing)
    {
        Playing = playing;
    }

    public byte GetPacketID()
    {
        return ProtocoleServeur.GAMESESSION_STATE_CHANGE;
    }

    public void ReadFromStream(BinaryReader reader)
    {
        Playing = reader.ReadBoolean();
    }

    /// <summary>
    /// The payload is one boolean byte. The parameterless constructor leaves it false until
    /// ReadFromStream fills it.
    /// </summary>
    public void WriteOnStream(BinaryWriter writer)
    {
        writer.Write(Playing);
    }
}
