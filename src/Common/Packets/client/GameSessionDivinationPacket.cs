/*
 * Tells the fortune teller a player's name and role. The role travels as its enum name and is
 * parsed back with Enum.Parse, which throws on an unknown name.
 */
using System;
using System.IO;
using UnityEngine;

public class GameSessionDivinationPacket : Packet
{
    public String Player { get; private set; }

    public Role PlayerRole { get; private set; }

    public GameSessionDivinationPacket()
    { }

    public GameSessionDivinationPacket(String player, Role playerRole)
    {
        Player = player;
        PlayerRole = playerRole;
    }

    //GetID

    public byte GetPacketID()
    {
        return ProtocoleServeur.GAMESESSION_DIVINATION;
    }

    //Reader

    public void ReadFromStream(BinaryReader reader)
    {
        Player = reader.ReadString();
        // The name is read before the role, matching the order WriteOnStream uses.
        PlayerRole = (Role)Enum.Parse(typeof(Role), reader.ReadString());
    }

    //Write

    public void WriteOnStream(BinaryWriter writer)
    {
        writer.Write(Player);
        writer.Write(PlayerRole.ToString());
    }
}
