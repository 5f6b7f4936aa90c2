/*
 * Defines the byte IDs for each direction, the Packet contract, and PacketManager, which frames
 * packets on a network stream. Every frame is one ID byte, an Int32 body length, then the body.
 * SendPacket writes one frame, UpdateSender drains a queue through it, and UpdateReceiver
 * assembles at most one incoming frame per call. A partly received frame lives in the manager's
 * fields between calls, so UpdateReceiver has to be polled repeatedly.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Net.Sockets;
using UnityEngine;

/// <summary>
/// IDs for client-to-server frames. The values overlap with ProtocoleServeur (both start at 0),
/// which does not collide on the client, because its registry holds only ProtocoleServeur IDs.
/// </summary>
public class ProtocoleClient
{
    public const byte VERSION_CHECK = 0;
    public const byte IDENTITY_RESPONSE = 1;
    public const byte LOGIN_RESPONSE = 2;
    public const byte PLAYERS_INFOS_REQUEST = 3;

    public const byte GAMESESSION_START = 4;
    public const byte GAMESESSION_RESPONSE_START = 5;
    public const byte GAMESESSION_RESPONSE_THIEF = 6;
    public const byte GAMESESSION_RESPONSE_CUPIDON = 7;
    public const byte GAMESESSION_RESPONSE_FORTUNETELLER = 8;
    public const byte GAMESESSION_RESPONSE_WITCH = 9;
    public const byte GAMESESSION_RESPONSE_DEAD = 10;
    public const byte GAMESESSION_RESPONSE_END = 11;

    public const byte GAMEVOTE_BALLOT = 12;

    public const byte GAMECHAT_SEND = 13;

    public const byte DECONNEXION = 254;
    public const byte PONG = 255;
};

public class ProtocoleServeur
{
    public const byte CONFLICT_VERSION = 0;
    public const byte IDENTITY_REQUEST = 1;
    public const byte LOGIN_REQUEST = 2;
    public const byte LOGIN_CONFIRM = 3;
    public const byte LIST_PLAYER = 4;

    public const byte GAMESESSION_JOIN = 5;
    public const byte GAMESESSION_READY_CHANGE = 6;
    public const byte GAMESESSION_STATE_CHANGE = 7;
    public const byte GAMESESSION_ROLE = 8;
    public const byte GAMESESSION_PHASE = 9;
    public const byte GAMESESSION_SURVIVORSNAME = 10;
    public const byte GAMESESSION_SWAPROLE = 11;
    public const byte GAMESESSION_LOVE = 12;
    public const byte GAMESESSION_DIVINATION = 13;
    public const byte GAMESESSION_TIMERUPDATE = 14;
    public const byte GAMESESSION_DEADSURVIVORS = 15;
    public const byte GAMESESSION_PLAYERDISCONNECTED = 16;
    public const byte GAMESESSION_VICTORY = 17;
    public const byte GAMESESSION_WITCHPOTIONS = 18;

    public const byte GAMEVOTE_LIST_SUBMIT = 19;
    public const byte GAMEVOTE_LIST_OPTION = 20;
    public const byte GAMEVOTE_LIST_VOTERS = 21;

    public const byte GAMECHAT_MESSAGE = 22;

    public const byte CLOSE = 254;
    public const byte PING = 255;
};

/// <summary>
/// GetPacketID supplies the header byte, and ReadFromStream must consume fields in exactly the
/// order WriteOnStream emits them. Receivable types need a public parameterless constructor, since
/// UpdateReceiver creates them before reading.
/// </summary>
public interface Packet
{
    byte GetPacketID();
    void ReadFromStream(BinaryReader reader);
    void WriteOnStream(BinaryWriter writer);
}

//Client answers that the game session waits for in a phase

public interface GameSessionResponsePacket : Packet
{
}
public abstract class PacketManager
{
    //Registers the packet types this side can receive

    public abstract void RegisterInPackets(Dictionary<byte, Type> packetRegistry);

    //Returns the prefix correctly set, for logger

    public abstract string LoggerPrefix();

    //Reader and writer of the network stream

    BinaryReader reader;
    BinaryWriter writer;

    //Packet registry

    Dictionary<byte, Type> packetRegistry = new Dictionary<byte, Type>();

    //Current packet

    bool reading;
    /// <summary>
    /// Receive state kept between UpdateReceiver calls. reading is true from the moment a header is
    /// taken until its body is complete, packetID and packetLength come from that header, and
    /// readedBytes counts the body bytes already copied into packetBytes.
    /// </summary>
    byte packetID;
    int packetLength;
    int readedBytes;
    byte[] packetBytes;

    /// <summary>
    /// RegisterInPackets is a virtual call made here, so the subclass override runs before the
    /// subclass constructor body.
    /// </summary>
    public PacketManager(NetworkStream stream)
    {
        reader = new BinaryReader(stream);
        writer = new BinaryWriter(stream);

        RegisterInPackets(packetRegistry);
    }

    /// <summary>
    /// bytesAvailable is the count the caller reports as readable now (ClientScript passes
    /// TcpClient.Available), and reads never ask for more than that. Returns the packet once its
    /// body is complete, otherwise null.
    /// </summary>
    public Packet UpdateReceiver(int bytesAvailable)
    {
        //Read packet type and length into stream

        if (bytesAvailable >= 5 && !reading)
        {
            // The five header bytes come out of the same count, so what remains is body data. For
            // example, 12 available bytes give the ID and length, leaving 7 to read in this same
            // call.
            bytesAvailable -= 5;
            packetID = reader.ReadByte();
            packetLength = reader.ReadInt32();
            // A negative length throws before reading is set, so the receiver stays idle.
            if (packetLength < 0)
                throw new InvalidDataException("Invalid packet length: " + packetLength);
            reading = true;
            readedBytes = 0;
            // The first buffer holds only what has already arrived, capped at the announced
            // length. For example, a length of 100 with 30 body bytes available gives a 30-byte
            // buffer. A zero length gives an empty buffer, and the completion check below returns
            // that packet at once.
            packetBytes = new byte[Math.Min(packetLength, Math.Max(bytesAvailable, 0))];
        }

        //Read packet bytes buffer from stream

        if (reading)
        {
            // Takes whichever is smaller, the bytes still missing or the bytes available; any
            // surplus stays in the stream for the next frame's header.
            int toRead = bytesAvailable > packetLength - readedBytes ? packetLength - readedBytes : bytesAvailable;
            if(toRead > 0)
            {
                //Grow the buffer as data arrives, never beyond the announced length

                if (packetBytes.Length < readedBytes + toRead)
                {
                    // The buffer grows to at least the needed size, doubling when that is larger,
                    // but never beyond packetLength. Continuing the length-100 example: with 30
                    // bytes held and 50 arriving, the size becomes min(100, max(80, 60)) = 80; 20
                    // more bytes then give min(100, max(100, 160)) = 100.
                    long newSize = Math.Min((long)packetLength, Math.Max((long)readedBytes + toRead, (long)packetBytes.Length * 2));
                    Array.Resize(ref packetBytes, (int)newSize);
                }
                // Read can return fewer bytes than requested, so readedBytes adds the actual
                // count, and the rest is picked up on a later call.
                readedBytes += reader.Read(packetBytes, readedBytes, toRead);
            }
        }

        //If buffer is full, the packet can be parsed, otherwise we're just waiting for data

        if(reading && readedBytes == packetLength)
        {
            if (packetRegistry.ContainsKey(packetID))
            {
                //Read the packet

                MemoryStream stream = new MemoryStream(packetBytes);
                Packet packet = (Packet)Activator.CreateInstance(packetRegistry[packetID]);
                // The packet is parsed from a MemoryStream over the body only. A packet that reads
                // less than was sent leaves the network stream aligned, and one that reads more
                // reaches the end of the body instead of the next frame.
                packet.ReadFromStream(new BinaryReader(stream));

                if (!(packet is PingPacket) && !(packet is PongPacket))
                    Debug.Log(LoggerPrefix() + packet.GetType().Name + " received.");

                reading = false;
                return packet;
            }
            else
            {
                //Can't read the packet, unsoported packet_id

                reading = false;

                Debug.Log(LoggerPrefix() + "Unknow packet received.");
            }
        }
        return null;
    }

    /// <summary>
    /// Sends each queued packet in FIFO order and leaves the queue empty; anything queued after
    /// this call waits for the next one.
    /// </summary>
    public void UpdateSender(Queue<Packet> packetQueue)
    {
        //While there's packet to send

        while (packetQueue.Count > 0)
        {
            //Send the packet

            Packet packet = packetQueue.Dequeue();
            if (!(packet is PingPacket) && !(packet is PongPacket))
                Debug.Log(LoggerPrefix() + packet.GetType().Name + " send.");
            SendPacket(packet);
        }
    }

    public void SendPacket(Packet message)
    {
        // The body is written to a memory buffer first, because its length must go into the header
        // ahead of it.
        MemoryStream stream = new MemoryStream();
        message.WriteOnStream(new BinaryWriter(stream));
        writer.Write(message.GetPacketID());
        writer.Write((int)stream.Length);
        // GetBuffer can return an array longer than the data, so only stream.Length bytes are
        // copied. For example, DeconnexionPacket goes out as 254 followed by a zero Int32, 5 bytes
        // in all.
        writer.Write(stream.GetBuffer(), 0, (int)(stream.Length));
    }
}
