/*
 * Sends a deck of roles as an Int32 count followed by each role's enum name as a string. Reading
 * parses the names back with Enum.Parse.
 */
using System;
using System.IO;
using UnityEngine;

public class GameSessionStartPacket : Packet {

    //Role list

    public Role[] Deck { get; private set; }

    //Constructor

    public GameSessionStartPacket()
    { }

    public GameSessionStartPacket(Role[] deck)
    {
        Deck = deck;
    }

    //GetID

    public byte GetPacketID()
    {
        return ProtocoleClient.GAMESESSION_START;
    }

    //Reader

    public void ReadFromStream(BinaryReader reader)
    {
        int size = reader.ReadInt32();
        // Each role name takes at least one byte for its length prefix, so a count larger than the
        // bytes left in the body cannot be valid. Rejecting it prevents a corrupt count from
        // allocating a huge array.
        if (size < 0 || size > reader.BaseStream.Length - reader.BaseStream.Position)
            throw new InvalidDataException("Invalid deck size: " + size);
        Deck = new Role[size];
        for (int i = 0; i < size; i++)
        {
            // An unknown role name makes Enum.Parse throw, which aborts the whole read.
            Deck[i] = (Role)Enum.Parse(typeof(Role), reader.ReadString());
        }
    }

    //Write

    public void WriteOnStream(BinaryWriter writer)
    {
        writer.Write(Deck.Length);
        foreach (Role role in Deck)
        {
            writer.Write(role.ToString());
        }
    }
}
