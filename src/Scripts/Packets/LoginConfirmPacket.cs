/*
 * Packet answering a login attempt. Confirm says whether it succeeded, and Info carries the
 * accepted pseudo or the reason for refusal.
 */
using System.IO;

public class LoginConfirmPacket : Packet
{

    public string Info { get; private set; }
    public bool Confirm { get; private set; }

    public LoginConfirmPacket() { }
    public LoginConfirmPacket(bool confirm, string info)
    {
        Confirm = confirm;
        Info = info;
    }

    public byte GetPacketID()
    {
        return ProtocoleServeur.LOGIN_CONFIRM;
    }

    /// <summary>
    /// Confirm is read before Info, matching the write order.
    /// </summary>
    public void ReadFromStream(BinaryReader reader)
    {
        Confirm = reader.ReadBoolean();
        Info = reader.ReadString();
    }

    public void WriteOnStream(BinaryWriter writer)
    {
        writer.Write(Confirm);
        writer.Write(Info);
    }
}
