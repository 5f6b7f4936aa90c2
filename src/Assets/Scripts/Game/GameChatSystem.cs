/*
 * Routes in-game chat, with each player in at most one of three channels. A message from a player
 * is stamped with the local time and pushed as a packet to every member of that player's channel.
 * GameChatSystem keeps the player-to-channel map and hands work to one GameChatChanel per channel,
 * which holds the member list and the message history.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class DeadInfos
{
    public Role Role { get; private set; }
    public DeathReason Reason { get; private set; }

    public DeadInfos(Role role, DeathReason reason)
    {
        this.Role = role;
        this.Reason = reason;
    }
}

public class GameChatMessage
{
    public string Sender { get; set; }
    public string Message { get; set; }
    public string Time { get; set; }
}

public class GameChatChanel
{
    private List<RemotePlayer> players;
    private List<GameChatMessage> messages;

    public GameChatChanel()
    {
        players = new List<RemotePlayer>();
        messages = new List<GameChatMessage>();
    }

    public void ConnectPlayer(RemotePlayer player)
    {
        players.Add(player);
    }

    public void DisconnectPlayer(RemotePlayer player)
    {
        players.Remove(player);
    }

    public void SendMessage(RemotePlayer sender, string message)
    {
        DateTime time = DateTime.Now;
        GameChatMessage item = new GameChatMessage();
        item.Message = message;
        item.Sender = sender.Infos.Pseudo;
        // Fields are not zero-padded, so 9 h 05 m 03 s is written 9:5:3.
        item.Time = time.Hour + ":" + time.Minute + ":" + time.Second;
        messages.Add(item);

        foreach(RemotePlayer p in players)
        {
            // When the message comes through GameChatSystem, the sender is a member of the channel
            // and gets its own message back.
            p.SendPacket(new GameChatMessagePacket(item.Sender, item.Message, item.Time));
        }
    }
}

public class GameChatSystem : MonoBehaviour
{
    private Dictionary<GameChatChanels, GameChatChanel> chanels = new Dictionary<GameChatChanels, GameChatChanel>();
    private Dictionary<RemotePlayer, GameChatChanels> playersChanel = new Dictionary<RemotePlayer, GameChatChanels>();

    public GameChatSystem()
    {
        chanels.Add(GameChatChanels.LOUPGAROUS, new GameChatChanel());
        chanels.Add(GameChatChanels.SPECTATORS, new GameChatChanel());
        chanels.Add(GameChatChanels.VILLAGEOIS, new GameChatChanel());
    }

    public void ConnectPlayer(RemotePlayer player, GameChatChanels chanel)
    {
        // Leaving the old channel first keeps the player in only one channel. Reconnecting to the
        // same channel removes the player and adds it again.
        DisconnectPlayer(player);
        chanels[chanel].ConnectPlayer(player);
        playersChanel[player] = chanel;
    }

    public void DisconnectPlayer(RemotePlayer player)
    {
        if (playersChanel.ContainsKey(player))
        {
            chanels[playersChanel[player]].DisconnectPlayer(player);
            playersChanel.Remove(player);
        }
    }

    public void SendMessage(RemotePlayer from, string message)
    {
        // Messages from players who are in no channel are dropped.
        if (playersChanel.ContainsKey(from))
            chanels[playersChanel[from]].SendMessage(from, message);
    }
}
