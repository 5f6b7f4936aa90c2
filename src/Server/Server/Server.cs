/*
 * Server-wide state shared by every connection: the logged-in players, the host Guid, the
 * password, and the game session, vote and chat systems. Connecting and disconnecting keep those
 * systems and every client's player list in step.
 */
using UnityEngine;
using System.Net.Sockets;
using System;
using System.Collections.Generic;

public class Server
{
    /// <summary>
    /// Holds only players that passed login; ConnectPlayer adds them and DisconnectPlayer removes
    /// them.
    /// </summary>
    List<RemotePlayer> players;
    public Guid Guid { get; private set; }
    public string Password { get; private set; }
    public GameSessionSystem GameSession { get; private set; }
    public GameVoteSystem GameVote { get; private set; }
    public GameChatSystem GameChat { get; private set; }

    public Server(Guid guid, string password)
    {
        players = new List<RemotePlayer>();
        Guid = guid;
        Password = password;
        GameSession = new GameSessionSystem(this);
        GameSession.StartWaitingState();
        GameVote = new GameVoteSystem(this);
        // The chat system is a component, so it lives on a new GameObject of its own.
        GameChat = new GameObject("GameChat").AddComponent<GameChatSystem>();
    }

    /// <summary>
    /// Uses an exact, case-sensitive match and returns the first hit, or null if there is none.
    /// </summary>
    public RemotePlayer GetPlayer(string pseudo)
    {
        foreach(RemotePlayer player in players)
        {
            if (player.Infos.Pseudo == pseudo)
                return player;
        }
        return null;
    }

    public RemotePlayer[] GetAllPlayers()
    {
        return players.ToArray();
    }

    /// <summary>
    /// The list is new, but its entries are the players' live Infos objects.
    /// </summary>
    public List<RemotePlayerInfos> GetAllPlayerInfos()
    {
        List<RemotePlayerInfos> listplayerInfos = new List<RemotePlayerInfos>();
        foreach (RemotePlayer player in players)
            listplayerInfos.Add(player.Infos);
        return listplayerInfos;
    }

    public void SendPacketToAll(Packet packet)
    {
        foreach(RemotePlayer player in players)
            player.SendPacket(packet);

    }

    /// <summary>
    /// Sends to every player flagged as host, which may be none.
    /// </summary>
    public void SendPacketToHote(Packet packet)
    {
        foreach (RemotePlayer player in players)
            if (player.Infos.Hote)
                player.SendPacket(packet);
    }

    public void ConnectPlayer(RemotePlayer player)
    {
        players.Add(player);
        GameSession.AddPlayerToGame(player);
        SendPacketToAll(new ListPlayerPacket(GetAllPlayerInfos().ToArray()));
    }

    /// <summary>
    /// The Contains guard makes repeated calls and never-added players do nothing. Otherwise the
    /// player leaves the session, the voters and the vote options, and everyone gets the updated
    /// submit and player lists.
    /// </summary>
    public void DisconnectPlayer(RemotePlayer player)
    {
        if (players.Contains(player))
        {
            players.Remove(player);
            GameSession.RemovePlayerFromGame(player);
            GameVote.RemoveVoter(player);
            GameVote.RemoveOption(player.Infos.Pseudo);
            GameVote.SendSubmitList();
            SendPacketToAll(new ListPlayerPacket(GetAllPlayerInfos().ToArray()));
        }
    }
}
