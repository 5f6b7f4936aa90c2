/*
 * A packet with the ID ProtocoleClient.GAMECHAT_SEND holding one chat text, written and read as a
 * single length-prefixed BinaryWriter string.
 */
using System;
using System.IO;
using UnityEngine;

public class GameChatSendPacket : Packet
{
    //Typed message

    public String Message { get; private set; }

    //Constructors

    public GameChatSendPacket()
    { }

    public GameChatSendPacket(String message)
    {
        Message = message;
    }

    //GetID

    public byte GetPacketID()
    {
        return ProtocoleClient.GAMECHAT_SEND;
    }

    //Read

    public void ReadFromStream(BinaryReader reader)
    {
        Message = reader.ReadString();
    }

    //Write

    public void WriteOnStream(BinaryWriter writer)
    {
        // Writing throws if Message is null, as it is after the empty constructor.
        writer.Write(Message);
    }
}
