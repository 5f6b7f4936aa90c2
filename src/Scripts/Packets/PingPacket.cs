/*
 * Empty keep-alive packet queued by Pinger; only its id travels.
 */
using System.IO;

public class PingPacket : Packet
{
    public PingPacket() { }

    public byte GetPacketID()
    {
        return ProtocoleServeur.PING;
    }

    public void ReadFromStream(BinaryReader reader)
    {
    }

    public void WriteOnStream(BinaryWriter writer)
    {
    }
}
