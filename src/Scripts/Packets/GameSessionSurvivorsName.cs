/*
 * Packet listing the names of the surviving players.
 */
using System.IO;

public class GameSessionSurvivorsName : Packet
{
    public string[] PlayerNames { get; private set; }

    public GameSessionSurvivorsName() { }
    public GameSessionSurvivorsName(string[] playerNames)
    {
        PlayerNames = playerNames;
    }

    public byte GetPacketID()
    {
        return ProtocoleServeur.GAMESESSION_SURVIVORSNAME;
    }

    /// <summary>
    /// The format is an Int32 count followed by that many strings. A count of 0 yields an empty
    /// array, and a negative count makes the allocation throw.
    /// </summary>
    public void ReadFromStream(BinaryReader reader)
    {
        int length = reader.ReadInt32();
        PlayerNames = new string[length];
        for(int i = 0; i < length; i++)
        {
            PlayerNames[i] = reader.ReadString();
        }
    }

    /// <summary>
    /// PlayerNames and every name in it must be non-null, or the write throws.
    /// </summary>
    public void WriteOnStream(BinaryWriter writer)
    {
        writer.Write(PlayerNames.Length);
        foreach(string playerName in PlayerNames)
        {
            writer.Write(playerName);
        }
    }
}
