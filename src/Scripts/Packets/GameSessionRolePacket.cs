/*
 * Packet giving a player their role.
 */
using System.IO;
using System;

public class GameSessionRolePacket : Packet
{
    public Role Role { get; private set; }

    public GameSessionRolePacket() { }
    public GameSessionRolePacket(Role role)
    {
        Role = role;
    }

    public byte GetPacketID()
    {
        return ProtocoleServeur.GAMESESSION_ROLE;
    }

    public void ReadFromStream(BinaryReader reader)
    {
        Role = (Role)Enum.Parse(typeof(Role), reader.ReadString());
    }

    /// <summary>
    /// Role is byte-backed but sent by name, so renaming a member breaks decoding while renumbering
    /// one does not.
    /// </summary>
    public void WriteOnStream(BinaryWriter writer)
    {
        writer.Write(Role.ToString());
    }
}
