using System.IO;

public class IdentityRequestPacket : Packet
{
    public byte GetPacketID()
    {
        return 1;
    }

    public void ReadFromStream(BinaryReader reader) { }

    public void WriteOnStream(BinaryWriter writer) { }
}
