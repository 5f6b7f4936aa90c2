/*
 * Empty packet telling a client that the server is closing.
 */
using System.IO;

public class ServerClosePacket : Packet
{
    public byte GetPacketID()
    {
        return ProtocoleServeur.CLOSE;
    }

    public void ReadFromStream(BinaryReader reader)
    {
    }

    public void WriteOnStream(BinaryWriter writer)
    {
    }
}
