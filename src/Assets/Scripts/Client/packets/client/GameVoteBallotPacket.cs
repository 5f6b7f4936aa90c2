/*
 * Carries the option a player picked in a vote as a single string under GAMEVOTE_BALLOT.
 */
using System;
using System.IO;
using UnityEngine;

public class GameVoteBallotPacket : Packet
{
    //Choosed option

    public string ChoosedOption { get; private set; }

    //Constructor 

    public GameVoteBallotPacket()
    { }

    public GameVoteBallotPacket(String option)
    {
        ChoosedOption = option;
    }

    //GetID

    public byte GetPacketID()
    {
        return ProtocoleClient.GAMEVOTE_BALLOT;
    }

    //Reader

    public void ReadFromStream(BinaryReader reader)
    {
        ChoosedOption = reader.ReadString();
    }

    //Write

    public void WriteOnStream(BinaryWriter writer)
    {
        // ChoosedOption must be non-null when sent; the parameterless constructor leaves it null
        // until ReadFromStream fills it.
        writer.Write(ChoosedOption);
    }
}
