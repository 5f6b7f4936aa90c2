/*
 * Carries a map from dead player names to their role and death reason: an Int32 count, then, for
 * each entry, the name and the two enum names as strings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class GameSessionDeadSurvivorsPacket : Packet
{
    public Dictionary<string, DeadInfos> DeadSurvivors { get; private set; }

    public GameSessionDeadSurvivorsPacket()
    {}

    public GameSessionDeadSurvivorsPacket(Dictionary<string, DeadInfos> deadSurvivors)
    {
        DeadSurvivors = deadSurvivors;
    }

    //GetID

    public byte GetPacketID()
    {
        return ProtocoleServeur.GAMESESSION_DEADSURVIVORS;
    }

    //Reader

    public void ReadFromStream(BinaryReader reader)
    {
        // A new dictionary is built on each read; a count of zero or less leaves it empty.
        DeadSurvivors = new Dictionary<string, DeadInfos>();
        int size = reader.ReadInt32();
        for(int i = 0; i < size; i++)
        {
            string player = reader.ReadString();
            // Role and reason travel as enum names and are parsed back with Enum.Parse, which
            // throws on an unknown name.
            Role role = (Role)Enum.Parse(typeof(Role), reader.ReadString());
            DeathReason reason = (DeathReason)Enum.Parse(typeof(DeathReason), reader.ReadString());
            // Indexer assignment means a name repeated in the stream keeps only its last entry
            // rather than throwing.
            DeadSurvivors[player] = new DeadInfos(role, reason); 
        }
    }

    //Write

    public void WriteOnStream(BinaryWriter writer)
    {
        writer.Write(DeadSurvivors.Count);
        // Entries are written in the dictionary's enumeration order, and since keys are unique,
        // each name is written once.
        foreach (string player in DeadSurvivors.Keys)
        {
            writer.Write(player);
            writer.Write(DeadSurvivors[player].Role.ToString());
            writer.Write(DeadSurvivors[player].Reason.ToString());
        }
    }
}
