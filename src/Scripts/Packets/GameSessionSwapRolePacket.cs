/*
 * Packet describing a role swap from one role to another.
 */
using System;
using System.IO;

public class GameSessionSwapRolePacket : Packet
{
    public Role From { get; private set; }
    public Role To { get; private set; }

    public GameSessionSwapRolePacket() { }
    public GameSessionSwapRolePacket(Role from, Role to)
    {
        From = from;
        To = to;
    }

    public byte GetPacketID()
    {
        return ProtocoleServeur.GAMESESSION_SWAPROLE;
    }

    /// <summary>
    /// Both roles travel as enum names in From, To order, and Enum.Parse throws on either unknown
    /// name.
    /// </summary>
    public void ReadFromStream(BinaryReader reader)
    {
        From = (Role)Enum.Parse(typeof(Role), reader.ReadString());
        To = (Role)Enum.Parse(typeof(Role), reader.ReadString());
    }

    public void WriteOnStream(BinaryWriter writer)
    {
        writer.Write(From.ToString());
        writer.Write(To.ToString());
    }
}
