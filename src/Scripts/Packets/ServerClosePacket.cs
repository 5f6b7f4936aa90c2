using System.IO;

public class ServerClosePacket : Packet
{
    public byte GetPacketID()
    {
        return 254;
    }

    public void ReadFromStream(BinaryReader reader)
    {
    }

    public void WriteOnStream(BinaryWriter writer)
    {
    }
}
