/*
 * Empty reply that ClientScript queues for each PingPacket. PacketManager leaves it out of the
 * send log, just as it skips PingPacket on receipt.
 */
using System.IO;
using UnityEngine;

public class PongPacket : Packet
{
    
    public PongPacket()
    { }

    //GetID

    public byte GetPacketID()
    {
        return ProtocoleClient.PONG;
    }

    //Read

    public void ReadFromStream(BinaryReader reader)
    {
    }

    //Write

    public void WriteOnStream(BinaryWriter writer)
    {
    }
}
