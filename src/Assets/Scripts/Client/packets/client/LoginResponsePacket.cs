/*
 * Sends the chosen nickname and password as two strings, nickname first, under LOGIN_RESPONSE.
 */
using System;
using System.IO;
using UnityEngine;

public class LoginResponsePacket : Packet
{

    //Game nickname

    public String Pseudo { get; private set; }

    //Password

    public String Password { get; private set; }

    //Constructors

    public LoginResponsePacket()
    { }

    public LoginResponsePacket(String pseudo, String password)
    {
        Pseudo = pseudo;
        Password = password;
    }

    //GetID

    public byte GetPacketID()
    {
        return ProtocoleClient.LOGIN_RESPONSE;
    }

    //Read

    public void ReadFromStream(BinaryReader reader)
    {
        // Fields are read in the same order WriteOnStream writes them; changing the order on only
        // one side would swap nickname and password.
        Pseudo = reader.ReadString();
        Password = reader.ReadString();
    }

    //Write

    public void WriteOnStream(BinaryWriter writer)
    {
        // Both values must be non-null, since BinaryWriter.Write(string) throws on null.
        writer.Write(Pseudo);
        writer.Write(Password);
    }
}
