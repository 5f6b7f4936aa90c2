/*
 * Packet carrying the connected players' host flag, pseudo and ping.
 */
using System.IO;

public class ListPlayerPacket : Packet
{

    public RemotePlayerInfos[] Players { get; private set; }

    public ListPlayerPacket() { }
    public ListPlayerPacket(RemotePlayerInfos[] players)
    {
        Players = players;
    }

    public byte GetPacketID()
    {
        return ProtocoleServeur.LIST_PLAYER;
    }

    /// <summary>
    /// Fields are read per player in the order host flag, pseudo, ping. Identity is not
    /// transmitted, so decoded entries keep its empty default.
    /// </summary>
    public void ReadFromStream(BinaryReader reader)
    {
        int length = reader.ReadInt32();
        RemotePlayerInfos[] players = new RemotePlayerInfos[length];
        for(int i = 0;i < length; i++)
        {
            players[i] = new RemotePlayerInfos();
            players[i].Hote = reader.ReadBoolean();
            players[i].Pseudo = reader.ReadString();
            players[i].Ping = reader.ReadSingle();
        }
        Players = players;
    }

    /// <summary>
    /// Example: two players write the count 2, then bool, string and float twice.
    /// </summary>
    public void WriteOnStream(BinaryWriter writer)
    {
        writer.Write(Players.Length);
        for(int i = 0; i < Players.Length; i++)
        {
            writer.Write(Players[i].Hote);
            writer.Write(Players[i].Pseudo);
            writer.Write(Players[i].Ping);
        }
    }
}
