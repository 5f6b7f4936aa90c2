/*
 * Packet carrying the list of voter names.
 */
using System.IO;

public class GameVoteVotersListPacket : Packet {
    public string[] Voters { get; private set; }

    public GameVoteVotersListPacket() { }
    public GameVoteVotersListPacket(string[] voters)
    {
        Voters = voters;
    }

    public byte GetPacketID()
    {
        return ProtocoleServeur.GAMEVOTE_LIST_VOTERS;
    }

    /// <summary>
    /// Reads an Int32 count and then that many strings, mirroring WriteOnStream; a negative count
    /// throws on allocation.
    /// </summary>
    public void ReadFromStream(BinaryReader reader)
    {
        int length = reader.ReadInt32();
        Voters = new string[length];
        for(int i = 0;i < length;i++)
        {
            Voters[i] = reader.ReadString();
        }
    }

    public void WriteOnStream(BinaryWriter writer)
    {
        writer.Write(Voters.Length);
        foreach(string voter in Voters)
            writer.Write(voter);
    }
}
