/*
 * Server-side packet manager over one client's network stream. It tells the base PacketManager
 * which packet type each incoming client protocol id maps to, and it tags log lines with a server
 * prefix. RemoteClientScript builds one per accepted connection and tests each packet it reads
 * against these types.
 */
using System.Net.Sockets;
using System.Collections.Generic;
using System;

public class ServerPacketManager : PacketManager
{
    public ServerPacketManager(NetworkStream stream) : base(stream)
    {
    }

    public override string LoggerPrefix()
    {
        return "Server side: ";
    }

    /// <summary>
    /// Maps each ProtocoleClient id to its Packet type: handshake (version, identity, login), pong,
    /// disconnection, player list request, game session start and role responses, vote ballots and
    /// chat. Dictionary.Add throws ArgumentException on a repeated key, so two constants sharing a
    /// value would make registration fail.
    /// </summary>
    public override void RegisterInPackets(Dictionary<byte, Type> packetRegistry)
    {
        packetRegistry.Add(ProtocoleClient.VERSION_CHECK, typeof(VersionCheckPacket));
        packetRegistry.Add(ProtocoleClient.IDENTITY_RESPONSE, typeof(IdentityResponsePacket));
        packetRegistry.Add(ProtocoleClient.LOGIN_RESPONSE, typeof(LoginResponsePacket));
        packetRegistry.Add(ProtocoleClient.PONG, typeof(PongPacket));
        packetRegistry.Add(ProtocoleClient.DECONNEXION, typeof(DeconnexionPacket));
        packetRegistry.Add(ProtocoleClient.PLAYERS_INFOS_REQUEST, typeof(PlayerInfosRequest));

        packetRegistry.Add(ProtocoleClient.GAMESESSION_START, typeof(GameSessionStartPacket));
        packetRegistry.Add(ProtocoleClient.GAMESESSION_RESPONSE_START, typeof(GameSessionStartResponsePacket));
        packetRegistry.Add(ProtocoleClient.GAMESESSION_RESPONSE_THIEF, typeof(GameSessionThiefResponsePacket));
        packetRegistry.Add(ProtocoleClient.GAMESESSION_RESPONSE_CUPIDON, typeof(GameSessionCupidonResponsePacket));
        packetRegistry.Add(ProtocoleClient.GAMESESSION_RESPONSE_FORTUNETELLER, typeof(GameSessionFortunetellerResponsePacket));
        packetRegistry.Add(ProtocoleClient.GAMESESSION_RESPONSE_WITCH, typeof(GameSessionWitchResponsePacket));
        packetRegistry.Add(ProtocoleClient.GAMESESSION_RESPONSE_DEAD, typeof(GameSessionDeadResponsePacket));
        packetRegistry.Add(ProtocoleClient.GAMESESSION_RESPONSE_END, typeof(GameSessionEndResponsePacket));
        packetRegistry.Add(ProtocoleClient.GAMEVOTE_BALLOT, typeof(GameVoteBallotPacket));
        packetRegistry.Add(ProtocoleClient.GAMECHAT_SEND, typeof(GameChatSendPacket));
    }
}
