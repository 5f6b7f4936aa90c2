/*
 * Packet carrying the list of options a vote offers.
 */
using System.IO;

public class GameVoteOptionListPacket : Packet
{
    public string[] Options { get; private set; }
    public string[] Voters { get; private set; }

    public GameVoteOptionListPacket() { }
    public GameVoteOptionListPacket(string[] options)
    {
        Options = options;
    }

    public byte GetPacketID()
    {
        return ProtocoleServeur.GAMEVOTE_LIST_OPTION;
    }

    /// <summary>
    /// The format is an Int32 count and then one string per option; a count of 0 gives an empty
    /// array.
    /// </summary>
    public void ReadFromStream(BinaryReader reader)
    {
        int length = reader.ReadInt32();
        Options = new string[length];
        for(int i = 0; i < length; i++)
            Options[i] = reader.ReadString();
    }

    /// <summary>
    /// Options must be non-null, so sending needs the constructor that takes options.
    /// </summary>
    public void WriteOnStream(BinaryWriter writer)
    {
        writer.Write(Options.Length);
        foreach (string option in Options)
            writer.Write(option);
    }
}
