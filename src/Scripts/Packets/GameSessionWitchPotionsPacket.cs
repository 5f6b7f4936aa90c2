/*
 * Packet carrying the witch's revive and kill potion flags.
 */
using System.IO;

public class GameSessionWitchPotionsPacket : Packet
{
    public bool RevivePotion { get; private set; }
    public bool KillPotion { get; private set; }

    public GameSessionWitchPotionsPacket() { }
    public GameSessionWitchPotionsPacket(bool revivePotion, bool killPotion)
    {
        RevivePotion = revivePotion;
        KillPotion = killPotion;
    }

    public byte GetPacketID()
    {
        return ProtocoleServeur.GAMESESSION_WITCHPOTIONS;
    }

    /// <summary>
    /// Two boolean bytes, revive first and then kill; swapping the order on one side would swap the
    /// flags on the other.
    /// </summary>
    public void ReadFromStream(BinaryReader reader)
    {
        RevivePotion = reader.ReadBoolean();
        KillPotion = reader.ReadBoolean();
    }

    public void WriteOnStream(BinaryWriter writer)
    {
        writer.Write(RevivePotion);
        writer.Write(KillPotion);
    }
}
