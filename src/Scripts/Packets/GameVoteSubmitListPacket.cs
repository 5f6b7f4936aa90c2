/*
 * Packet carrying every submitted vote, with each voter's pseudo mapped to the chosen option.
 */
using System.Collections.Generic;
using System.IO;

public class GameVoteSubmitListPacket : Packet
{
    public Dictionary<string,string> Submits { get; private set; }

    public GameVoteSubmitListPacket() { }
    public GameVoteSubmitListPacket(Dictionary<string, string> submits)
    {
        Submits = submits;
    }

    public byte GetPacketID()
    {
        return ProtocoleServeur.GAMEVOTE_LIST_SUBMIT;
    }

    /// <summary>
    /// Reads a count and then pseudo/choice pairs. Assigning through the indexer means a repeated
    /// pseudo keeps its last choice instead of throwing.
    /// </summary>
    public void ReadFromStream(BinaryReader reader)
    {
        Submits = new Dictionary<string, string>();
        int length = reader.ReadInt32();
        for(int i = 0;i < length;i++)
        {
            string pseudo = reader.ReadString();
            string choice = reader.ReadString();
            Submits[pseudo] = choice;
        }
    }

    /// <summary>
    /// Pairs go out in the dictionary's enumeration order; for example, two votes write the count
    /// 2, then pseudo, choice, pseudo, choice.
    /// </summary>
    public void WriteOnStream(BinaryWriter writer)
    {
        writer.Write(Submits.Count);
        foreach(string pseudo in Submits.Keys)
        {
            writer.Write(pseudo);
            writer.Write(Submits[pseudo]);
        }
    }
}
