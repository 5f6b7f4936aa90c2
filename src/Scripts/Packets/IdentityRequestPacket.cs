/*
 * Empty server packet asking the client for its identity; only the id is sent.
 */
using System.IO;

public class IdentityRequestPacket : Packet
{
    public byte GetPacketID()
    {
        return ProtocoleServeur.IDENTITY_REQUEST;
    }

    public void ReadFromStream(BinaryReader reader) { }

    public void WriteOnStream(BinaryWriter writer) { }
}
