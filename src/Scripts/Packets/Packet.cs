using System.IO;

public interface Packet {
    void WriteOnStream(BinaryWriter writer);
    void ReadFromStream(BinaryReader reader);
    byte GetPacketID();
}
