/*
 * Carries one chat message as three strings (sender, text and time) under the server protocol's
 * GAMECHAT_MESSAGE id. ReadFromStream must read the fields in the order WriteOnStream writes them,
 * or each value lands in the wrong property.
 */
using System.IO;

public class GameChatMessagePacket : Packet
{
    public string Sender { get; private set; }
    public string Message { get; private set; }
    public string Time { get; private set; }

    public GameChatMessagePacket() { }
    public GameChatMessagePacket(string sender, string message, string time)
    {
        Sender = sender;
        Message = message;
        Time = time;
    }

    public byte GetPacketID()
    {
        return ProtocoleServeur.GAMECHAT_MESSAGE;
    }

    public void ReadFromStream(BinaryReader reader)
    {
        Sender = reader.ReadString();
        Message = reader.ReadString();
        Time = reader.ReadString();
    }

    public void WriteOnStream(BinaryWriter writer)
    {
        writer.Write(Sender);
        writer.Write(Message);
        writer.Write(Time);
    }
}
