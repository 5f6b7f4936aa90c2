using System.IO;

public class PingPacket : Packet
{
    public PingPacket() { }

    public byte GetPacketID()
    {
        return (byte)255;
    }

    public void ReadFromStream(BinaryReader reader)
    {
    }

    public void WriteOnStream(BinaryWriter writer)
    {
    }
}
