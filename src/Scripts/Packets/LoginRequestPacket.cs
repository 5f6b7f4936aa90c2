/*
 * Packet inviting the client to log in and stating whether a password is required.
 */
using System.IO;

public class LoginRequestPacket : Packet
{
    public bool NeedPassword { get; private set; }

    public LoginRequestPacket() { }
    public LoginRequestPacket(bool needPassword)
    {
        NeedPassword = needPassword;
    }

    public byte GetPacketID()
    {
        return ProtocoleServeur.LOGIN_REQUEST;
    }

    /// <summary>
    /// One boolean byte, which RemoteClientScript sets to true when the server password is not
    /// empty.
    /// </summary>
    public void ReadFromStream(BinaryReader reader)
    {
        NeedPassword = reader.ReadBoolean();
    }

    public void WriteOnStream(BinaryWriter writer)
    {
        writer.Write(NeedPassword);
    }
}
