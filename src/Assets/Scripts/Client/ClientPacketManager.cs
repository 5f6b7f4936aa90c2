/*
 * Client-side specialisation of PacketManager that sets the log prefix and fills the receive
 * registry with the server-to-client packet IDs. PacketManager calls RegisterInPackets from its
 * own constructor, so the map is complete before the first UpdateReceiver call. UpdateReceiver
 * then turns each incoming ID byte into a new instance of the mapped type.
 */
using System;
using System.Collections.Generic;
using System.Net.Sockets;

public class ClientPacketManager : PacketManager
{

    //Constructor

    public ClientPacketManager(NetworkStream stream) : base(stream)
    { }

    //Logger prefix

    public override string LoggerPrefix()
    {
        // Prepended to every received, sent and unknown-packet log line that PacketManager writes,
        // which marks those lines as client-side.
        return "Client side: ";
    }

    //Packets received from the server

    public override void RegisterInPackets(Dictionary<byte, Type> packetRegistry)
    {
        // Runs inside the PacketManager constructor, before this class's constructor body, so it
        // must not depend on fields of this class. Dictionary.Add throws on a repeated key, so two
        // ProtocoleServeur constants with the same value would make construction fail; every
        // ProtocoleServeur value is mapped here exactly once. Each mapped type needs a public
        // parameterless constructor, because UpdateReceiver creates it with
        // Activator.CreateInstance.
        packetRegistry.Add(ProtocoleServeur.CONFLICT_VERSION, typeof(ConflictingVersionPacket));
        packetRegistry.Add(ProtocoleServeur.IDENTITY_REQUEST, typeof(IdentityRequestPacket));
        packetRegistry.Add(ProtocoleServeur.LOGIN_REQUEST, typeof(LoginRequestPacket));
        packetRegistry.Add(ProtocoleServeur.LOGIN_CONFIRM, typeof(LoginConfirmPacket));
        packetRegistry.Add(ProtocoleServeur.PING, typeof(PingPacket));
        packetRegistry.Add(ProtocoleServeur.CLOSE, typeof(ServerClosePacket));
        packetRegistry.Add(ProtocoleServeur.LIST_PLAYER, typeof(ListPlayerPacket));
        packetRegistry.Add(ProtocoleServeur.GAMESESSION_JOIN, typeof(GameSessionJoinPacket));
        packetRegistry.Add(ProtocoleServeur.GAMESESSION_READY_CHANGE, typeof(GameSessionReadyChangePacket));
        packetRegistry.Add(ProtocoleServeur.GAMESESSION_STATE_CHANGE, typeof(GameSessionStateChangePacket));
        packetRegistry.Add(ProtocoleServeur.GAMESESSION_ROLE, typeof(GameSessionRolePacket));
        packetRegistry.Add(ProtocoleServeur.GAMESESSION_PHASE, typeof(GameSessionPhasePacket));
        packetRegistry.Add(ProtocoleServeur.GAMESESSION_SURVIVORSNAME, typeof(GameSessionSurvivorsName));
        packetRegistry.Add(ProtocoleServeur.GAMESESSION_SWAPROLE, typeof(GameSessionSwapRolePacket));
        packetRegistry.Add(ProtocoleServeur.GAMESESSION_LOVE, typeof(GameSessionLovePacket));
        packetRegistry.Add(ProtocoleServeur.GAMESESSION_DIVINATION, typeof(GameSessionDivinationPacket));
        packetRegistry.Add(ProtocoleServeur.GAMESESSION_TIMERUPDATE, typeof(GameSessionTimerUpdatePacket));
        packetRegistry.Add(ProtocoleServeur.GAMESESSION_DEADSURVIVORS, typeof(GameSessionDeadSurvivorsPacket));
        packetRegistry.Add(ProtocoleServeur.GAMESESSION_PLAYERDISCONNECTED, typeof(GameSessionPlayerDisconnectedPacket));
        packetRegistry.Add(ProtocoleServeur.GAMESESSION_VICTORY, typeof(GameSessionVictoryPacket));
        packetRegistry.Add(ProtocoleServeur.GAMESESSION_WITCHPOTIONS, typeof(GameSessionWitchPotionsPacket));
        packetRegistry.Add(ProtocoleServeur.GAMEVOTE_LIST_VOTERS, typeof(GameVoteVotersListPacket));
        packetRegistry.Add(ProtocoleServeur.GAMEVOTE_LIST_OPTION, typeof(GameVoteOptionListPacket));
        packetRegistry.Add(ProtocoleServeur.GAMEVOTE_LIST_SUBMIT, typeof(GameVoteSubmitListPacket));
        packetRegistry.Add(ProtocoleServeur.GAMECHAT_MESSAGE, typeof(GameChatMessagePacket));
    }
}
