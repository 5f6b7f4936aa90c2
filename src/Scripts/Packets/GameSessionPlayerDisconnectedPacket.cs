/*
 * Packet telling which player left the game session and which role they held.
 */
using System;
using System.IO;

public class GameSessionPlayerDisconnectedPacket : Packet
{
    public string PlayerName { get; private set; }
    public Role PlayerRole { get; private set; }

    public GameSessionPlayerDisconnectedPacket() { }
    public GameSessionPlayerDisconnectedPacket(string playerName, Role playerRole)
    {
        PlayerName = playerName;
        PlayerRole = playerRole;
    }

    public byte GetPacketID()
    {
        return ProtocoleServeur.GAMESESSION_PLAYERDISCONNECTED;
    }

    /// <summary>
    /// The name comes first, then the role's enum name. Enum.Parse throws if that name is not a
    /// Role member, so the sender and receiver must share the enum.
    /// </summary>
    public void ReadFromStream(BinaryReader reader)
    {
        PlayerName = reader.ReadString();
        PlayerRole = (Role)Enum.Parse(typeof(Role), reader.ReadString());

    }

    public void WriteOnStream(BinaryWriter writer)
    {
        writer.Write(PlayerName);
        writer.Write(PlayerRole.ToString());
    }
}
