using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// Receives what the server sends to one player.
public class Inbox : MonoBehaviour
{
    /// <summary>
    /// Packets are kept in arrival order and never cleared, so the tests use Last() to get the
    /// latest state of any kind of packet.
    /// </summary>
    public List<Packet> Packets = new List<Packet>();
    void LG_SendPacket(Packet packet) { Packets.Add(packet); }
}

// The rules that the games rest on, through the server's own Server, GameSessionSystem and GameVoteSystem.
public class RulesTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so every test starts with its own server and its
    /// own map of inboxes.
    /// </summary>
    private readonly Server server = new Server(Guid.NewGuid(), "");
    /// <summary>
    /// Links each seated player to its inbox, so Received can find what that player was sent.
    /// </summary>
    private readonly Dictionary<RemotePlayer, Inbox> inboxes = new Dictionary<RemotePlayer, Inbox>();

    public RulesTests() { Player.NewScene(); }

    /// <summary>
    /// Seat gives the players the pseudos Joueur0, Joueur1 and so on. The vote tests write ballots
    /// with these literal names. It returns the server's whole player list, so tests call it only
    /// once.
    /// </summary>
    private RemotePlayer[] Seat(int count)
    {
        for (int i = 0; i < count; i++)
        {
            GameObject remoteClient = new GameObject("RemoteClient");
            RemotePlayer player = new RemotePlayer(remoteClient);
            // The inbox is attached before ConnectPlayer, so packets sent while the player
            // connects are recorded too.
            inboxes[player] = remoteClient.AddComponent<Inbox>();
            // Pseudos are the names used in ballots, witch and cupidon answers and the keys of the
            // death map.
            player.Infos.Pseudo = "Joueur" + i;
            server.ConnectPlayer(player);
        }
        return server.GetAllPlayers();
    }

    private List<T> Received<T>(RemotePlayer player) { return inboxes[player].Packets.OfType<T>().ToList(); }

    private GamePhase[] Phases() { return Received<GameSessionPhasePacket>(server.GetAllPlayers()[0]).Select(p => p.Phase).ToArray(); }

    private RemotePlayer[] WithRole(Role role)
    {
        // Last with a predicate skips NONE role packets and takes the newest real role, so after a
        // second game the new role wins. It throws if a player never got a real role.
        return server.GetAllPlayers().Where(p => Received<GameSessionRolePacket>(p).Last(r => r.Role != Role.NONE).Role == role).ToArray();
    }

    /// <summary>
    /// Returns the deaths map, keyed by pseudo, from the newest deaths packet. It throws if no such
    /// packet has arrived yet.
    /// </summary>
    private Dictionary<string, DeadInfos> LastDeaths() { return Received<GameSessionDeadSurvivorsPacket>(server.GetAllPlayers()[0]).Last().DeadSurvivors; }

    // Starts a game with this deck, every player ready.
    private void Start(params Role[] deck)
    {
        server.GameSession.StartPlayingState(deck);
        Respond(p => new GameSessionStartResponsePacket());
    }

    /// <summary>
    /// When who is null, every player answers. All answers are queued first and Update runs once
    /// afterwards. So Respond(..., WithRole(Role.THIEF)) queues only the thief's answer.
    /// </summary>
    private void Respond(Func<RemotePlayer, GameSessionResponsePacket> response, IEnumerable<RemotePlayer> who = null)
    {
        foreach (RemotePlayer player in who ?? server.GetAllPlayers())
            server.GameSession.AddResponse(player, response(player));
        server.GameSession.Update();
    }

    /// <summary>
    /// Each voter votes for the target, except the target, who votes for targetsChoice. Null is
    /// valid only when the target is not among the voters, because that ballot reads
    /// targetsChoice.Infos.
    /// </summary>
    private void Vote(IEnumerable<RemotePlayer> voters, RemotePlayer target, RemotePlayer targetsChoice)
    {
        foreach (RemotePlayer voter in voters)
            server.GameVote.SubmitBallot(voter, new GameVoteBallotPacket((voter == target ? targetsChoice : target).Infos.Pseudo));
        server.GameSession.Update();
    }

    // All the survivors answer the deaths screen.
    private void Ok(params RemotePlayer[] survivors) { Respond(p => new GameSessionDeadResponsePacket(), survivors); }

    [Fact]
    public void PhaseOrder_ThiefAndCupidonOnlyTheFirstNight()
    {
        // With seven players, the first night should run the thief, cupidon and fortune teller
        // phases before the werewolf phase. The second night should skip the thief and cupidon.
        RemotePlayer[] all = Seat(7);
        Start(Role.THIEF, Role.CUPIDON, Role.FORTUNETELLER, Role.WEREWOLF, Role.VILLAGER, Role.VILLAGER, Role.VILLAGER);
        RemotePlayer wolf = WithRole(Role.WEREWOLF)[0];
        RemotePlayer[] villagers = WithRole(Role.VILLAGER);
        Respond(p => new GameSessionThiefResponsePacket("personne"), WithRole(Role.THIEF));
        Respond(p => new GameSessionCupidonResponsePacket("personne", "personne"), WithRole(Role.CUPIDON));
        Respond(p => new GameSessionFortunetellerResponsePacket(wolf.Infos.Pseudo), WithRole(Role.FORTUNETELLER));
        Vote(new[] { wolf }, villagers[0], null);
        RemotePlayer[] alive = all.Where(p => p != villagers[0]).ToArray();
        // The night's victim answers the deaths screen as well, since all is passed here.
        Ok(all);
        // There are six alive players: five vote for villagers[1] and villagers[1] votes for the
        // wolf, so 5 to 1 executes villagers[1].
        Vote(alive, villagers[1], wolf);
        Ok(alive);
        // There are nine phases in all, and the second night begins directly with
        // FORTUNETELLER_PHASE.
        Assert.Equal(new[] { GamePhase.START_PHASE, GamePhase.THIEF_PHASE, GamePhase.CUPIDON_PHASE, GamePhase.FORTUNETELLER_PHASE,
            GamePhase.WEREWOLF_PHASE, GamePhase.DEAD_PHASE, GamePhase.VILLAGER_PHASE, GamePhase.VILLAGERDEAD_PHASE,
            GamePhase.FORTUNETELLER_PHASE }, Phases());
        Assert.Equal(DeathReason.VILLAGER_KILL, LastDeaths()[villagers[1].Infos.Pseudo].Reason);
    }

    [Fact]
    public void Witch_BothPotionsUsed_NoWitchPhaseAfter()
    {
        RemotePlayer[] all = Seat(6);
        Start(Role.WITCH, Role.WEREWOLF, Role.VILLAGER, Role.VILLAGER, Role.VILLAGER, Role.VILLAGER);
        RemotePlayer witch = WithRole(Role.WITCH)[0], wolf = WithRole(Role.WEREWOLF)[0];
        RemotePlayer[] villagers = WithRole(Role.VILLAGER);
        Vote(new[] { wolf }, villagers[0], null);
        // The assertion below shows the packet order: the first name is poisoned and the second is
        // revived, so villagers[0] lives and villagers[1] dies.
        Respond(p => new GameSessionWitchResponsePacket(villagers[1].Infos.Pseudo, villagers[0].Infos.Pseudo), new[] { witch });
        Assert.Equal(new[] { villagers[1].Infos.Pseudo }, LastDeaths().Keys);
        Ok(all);
        RemotePlayer[] alive = all.Where(p => p != villagers[1]).ToArray();
        // Five players are alive: four vote for villagers[2] and villagers[2] votes for the wolf.
        Vote(alive, villagers[2], wolf);
        Ok(alive);
        Vote(new[] { wolf }, villagers[0], null);
        // The first six phases are START, WEREWOLF, WITCH, DEAD, VILLAGER and VILLAGERDEAD. With
        // both potions spent, the second night must go straight from WEREWOLF to DEAD.
        Assert.Equal(new[] { GamePhase.WEREWOLF_PHASE, GamePhase.DEAD_PHASE }, Phases().Skip(6));
    }

    [Fact]
    public void Witch_EachPotionOnceAGame()
    {
        RemotePlayer[] all = Seat(6);
        Start(Role.WITCH, Role.WEREWOLF, Role.VILLAGER, Role.VILLAGER, Role.VILLAGER, Role.VILLAGER);
        RemotePlayer witch = WithRole(Role.WITCH)[0], wolf = WithRole(Role.WEREWOLF)[0];
        RemotePlayer[] villagers = WithRole(Role.VILLAGER);
        Vote(new[] { wolf }, villagers[0], null);
        // An empty first name poisons nobody, and the wolf's victim is revived, so the deaths map
        // is empty.
        Respond(p => new GameSessionWitchResponsePacket("", villagers[0].Infos.Pseudo), new[] { witch });
        Assert.Empty(LastDeaths());
        Ok(all);
        Vote(all, villagers[1], wolf);
        Ok(all);
        Vote(new[] { wolf }, villagers[0], null);
        // After the first night, the witch's latest potions packet must show the revive potion
        // spent and the kill potion still held.
        GameSessionWitchPotionsPacket potions = Received<GameSessionWitchPotionsPacket>(witch).Last();
        Assert.False(potions.RevivePotion);
        Assert.True(potions.KillPotion);
        // The second revive of villagers[0] must have no effect, so both the attacked and the
        // poisoned player die.
        Respond(p => new GameSessionWitchResponsePacket(villagers[2].Infos.Pseudo, villagers[0].Infos.Pseudo), new[] { witch });
        // The keys are sorted so the check does not depend on the dictionary's order.
        Assert.Equal(new[] { villagers[0].Infos.Pseudo, villagers[2].Infos.Pseudo }, LastDeaths().Keys.OrderBy(k => k));
    }

    [Fact]
    public void Deaths_LoversKilledByOthers_KeepTheirOwnCause()
    {
        Seat(5);
        Start(Role.CUPIDON, Role.WITCH, Role.WEREWOLF, Role.VILLAGER, Role.VILLAGER);
        RemotePlayer wolf = WithRole(Role.WEREWOLF)[0];
        RemotePlayer[] lovers = WithRole(Role.VILLAGER);
        Respond(p => new GameSessionCupidonResponsePacket(lovers[0].Infos.Pseudo, lovers[1].Infos.Pseudo), WithRole(Role.CUPIDON));
        // The wolf takes one lover and the witch poisons the other on the same night. Each must
        // keep its own death reason.
        Vote(new[] { wolf }, lovers[0], null);
        Respond(p => new GameSessionWitchResponsePacket(lovers[1].Infos.Pseudo, ""), WithRole(Role.WITCH));
        Assert.Equal(DeathReason.LG_KILL, LastDeaths()[lovers[0].Infos.Pseudo].Reason);
        Assert.Equal(DeathReason.WITCH_KILL, LastDeaths()[lovers[1].Infos.Pseudo].Reason);
    }

    [Fact]
    public void Start_DeckShorterThanPlayers_NotStarted_HostToldWhenAloneAfterAGame()
    {
        RemotePlayer[] all = Seat(2);
        all[0].Infos.Hote = true;
        // A one-card deck for two players must not start the game, so no phase packet is sent at
        // all.
        server.GameSession.StartPlayingState(new[] { Role.WEREWOLF });
        Assert.Empty(Phases());

        server.GameSession.StartPlayingState(new[] { Role.WEREWOLF, Role.VILLAGER });
        server.DisconnectPlayer(all[1]);
        // The second player leaves before answering. When the host answers alone, the game goes
        // straight to END_PHASE.
        Respond(p => new GameSessionStartResponsePacket());
        Assert.Equal(GamePhase.END_PHASE, Phases().Last());
        Respond(p => new GameSessionEndResponsePacket());
        Assert.False(Received<GameSessionReadyChangePacket>(all[0]).Last().Ready);
    }

    [Fact]
    public void Start_AnswerOfAPlayerWhoLeft_NoLongerCounts()
    {
        RemotePlayer[] all = Seat(3);
        server.GameSession.StartPlayingState(new[] { Role.WEREWOLF, Role.VILLAGER, Role.VILLAGER });
        // all[0] answers and then leaves, and all[1] answers after that. The session must stay in
        // START_PHASE, so all[2] is still awaited.
        Respond(p => new GameSessionStartResponsePacket(), new[] { all[0] });
        server.DisconnectPlayer(all[0]);
        Respond(p => new GameSessionStartResponsePacket(), new[] { all[1] });
        Assert.Equal(new[] { GamePhase.START_PHASE }, Phases());
    }

    [Fact]
    public void Victory_CoupleWins_LoversNotKeptForTheNextGame()
    {
        RemotePlayer[] all = Seat(3);
        Start(Role.CUPIDON, Role.WEREWOLF, Role.VILLAGER);
        RemotePlayer cupidon = WithRole(Role.CUPIDON)[0], wolf = WithRole(Role.WEREWOLF)[0], villager = WithRole(Role.VILLAGER)[0];
        // Cupidon pairs the wolf with the villager, so killing cupidon leaves only the couple
        // alive.
        Respond(p => new GameSessionCupidonResponsePacket(wolf.Infos.Pseudo, villager.Infos.Pseudo), new[] { cupidon });
        Vote(new[] { wolf }, cupidon, null);
        Ok(all);
        Assert.Equal("Le couple a gagné.", Received<GameSessionVictoryPacket>(cupidon).Last().Message);

        Respond(p => new GameSessionEndResponsePacket());
        Start(Role.WEREWOLF, Role.VILLAGER, Role.VILLAGER);
        RemotePlayer newWolf = WithRole(Role.WEREWOLF)[0];
        // The new wolf attacks a former lover who is not itself. If the link had been kept, the
        // partner would die too, and Assert.Single would fail.
        Vote(new[] { newWolf }, newWolf == villager ? wolf : villager, null);
        Assert.Single(LastDeaths());
    }

    [Fact]
    public void Victory_VillageWinsWhenTheLastWerewolfIsExecuted()
    {
        RemotePlayer[] all = Seat(4);
        Start(Role.WEREWOLF, Role.VILLAGER, Role.VILLAGER, Role.VILLAGER);
        RemotePlayer wolf = WithRole(Role.WEREWOLF)[0];
        RemotePlayer[] villagers = WithRole(Role.VILLAGER);
        Vote(new[] { wolf }, villagers[0], null);
        Ok(all);
        RemotePlayer[] alive = all.Where(p => p != villagers[0]).ToArray();
        // Three players are alive: both villagers vote for the wolf and the wolf votes for
        // villagers[1], so 2 to 1 executes the wolf.
        Vote(alive, wolf, villagers[1]);
        Ok(alive);
        Assert.Equal(GamePhase.END_PHASE, Phases().Last());
        // The message is read from villagers[0], who died the first night, so dead players must
        // still get the victory packet.
        Assert.Equal("Les villageois ont gagnés.", Received<GameSessionVictoryPacket>(villagers[0]).Last().Message);
    }

    [Fact]
    public void Victory_AllDeadTheSameNight_NoCoupleWins()
    {
        RemotePlayer[] all = Seat(4);
        Start(Role.WITCH, Role.WEREWOLF, Role.VILLAGER, Role.VILLAGER);
        RemotePlayer witch = WithRole(Role.WITCH)[0], wolf = WithRole(Role.WEREWOLF)[0];
        RemotePlayer[] villagers = WithRole(Role.VILLAGER);
        Vote(new[] { wolf }, villagers[0], null);
        Respond(p => new GameSessionWitchResponsePacket("", ""), new[] { witch });
        Ok(all);
        RemotePlayer[] alive = { witch, wolf, villagers[1] };
        // The witch and the wolf vote for villagers[1] and villagers[1] votes for the wolf, which
        // leaves only the witch and the wolf.
        Vote(alive, villagers[1], wolf);
        Ok(alive);
        // The wolf kills the witch and the witch poisons the wolf on the same night, so nobody
        // survives. There is no cupidon in this deck.
        Vote(new[] { wolf }, witch, null);
        Respond(p => new GameSessionWitchResponsePacket(wolf.Infos.Pseudo, ""), new[] { witch });
        Ok(witch, wolf);
        Assert.NotEqual("Le couple a gagné.", Received<GameSessionVictoryPacket>(witch).Last().Message);
    }

    [Fact]
    public void Vote_TieKillsNobody_ChangedAndWithdrawnBallots()
    {
        RemotePlayer[] all = Seat(3);
        // The three players are both the voters and the options. The third argument is passed as
        // false, as in every call here.
        server.GameVote.StartVoting(all.ToList(), all.Select(p => p.Infos.Pseudo).ToList(), false);
        server.GameVote.SubmitBallot(all[0], new GameVoteBallotPacket("Joueur1"));
        server.GameVote.SubmitBallot(all[1], new GameVoteBallotPacket("Joueur0"));
        server.GameVote.SubmitBallot(all[2], new GameVoteBallotPacket("Joueur2"));
        // Three ballots for three different names give 1-1-1, so the vote is not done.
        Assert.False(server.GameVote.IsDone());
        // all[2] moves to Joueur1, which gives that name two of the three ballots.
        server.GameVote.SubmitBallot(all[2], new GameVoteBallotPacket("Joueur1"));
        Assert.True(server.GameVote.IsDone());
        // An empty ballot withdraws all[0]'s vote. The submit list below then has no entry for
        // Joueur0.
        server.GameVote.SubmitBallot(all[0], new GameVoteBallotPacket(""));
        Assert.False(server.GameVote.IsDone());
        Assert.Equal(new Dictionary<string, string> { ["Joueur1"] = "Joueur0", ["Joueur2"] = "Joueur1" }, Received<GameVoteSubmitListPacket>(all[0]).Last().Submits);
        server.GameVote.SubmitBallot(all[0], new GameVoteBallotPacket("Joueur2"));
        // The final ballots are one each for Joueur0, Joueur1 and Joueur2, and a tie must return
        // an empty result.
        Assert.Equal("", server.GameVote.StopVoting());
    }

    [Fact]
    public void Vote_VoterOrOptionTakenOut()
    {
        RemotePlayer[] all = Seat(3);
        server.GameVote.StartVoting(all.ToList(), all.Select(p => p.Infos.Pseudo).ToList(), false);
        server.GameVote.SubmitBallot(all[0], new GameVoteBallotPacket("Joueur2"));
        server.GameVote.SubmitBallot(all[1], new GameVoteBallotPacket("Joueur0"));
        // When all[2] leaves, it stops being a voter, and Joueur2 drops out of the options.
        // all[0]'s ballot for Joueur2 then stops counting.
        server.DisconnectPlayer(all[2]);
        Assert.Equal(new[] { "Joueur0", "Joueur1" }, Received<GameVoteOptionListPacket>(all[0]).Last().Options);
        Assert.False(server.GameVote.IsDone());
        // A ballot for the departed Joueur2 must not count. all[0] then switches to Joueur1, which
        // makes it 1-1 with all[1] on Joueur0.
        server.GameVote.SubmitBallot(all[0], new GameVoteBallotPacket("Joueur2"));
        server.GameVote.SubmitBallot(all[0], new GameVoteBallotPacket("Joueur1"));
        Assert.False(server.GameVote.IsDone());
        server.GameVote.SubmitBallot(all[1], new GameVoteBallotPacket("Joueur1"));
        Assert.True(server.GameVote.IsDone());
        Assert.Equal("Joueur1", server.GameVote.StopVoting());

        // This time two voters have three options. Narrowing the options to Joueur0 drops the name
        // both voters chose, so neither ballot counts.
        server.GameVote.StartVoting(all.Take(2).ToList(), all.Select(p => p.Infos.Pseudo).ToList(), false);
        server.GameVote.SubmitBallot(all[0], new GameVoteBallotPacket("Joueur1"));
        server.GameVote.SubmitBallot(all[1], new GameVoteBallotPacket("Joueur1"));
        server.GameVote.UpdateOptions(new[] { "Joueur0" });
        Assert.False(server.GameVote.IsDone());
    }

    [Fact]
    public void Chat_WerewolvesAtNight_DeadToSpectators_NothingOnceDisconnected()
    {
        RemotePlayer[] all = Seat(5);
        Start(Role.WEREWOLF, Role.WEREWOLF, Role.VILLAGER, Role.VILLAGER, Role.VILLAGER);
        RemotePlayer[] wolves = WithRole(Role.WEREWOLF), villagers = WithRole(Role.VILLAGER);
        // Matches are listed in the order of all, which is the same order WithRole keeps, so the
        // arrays compare element by element.
        Func<string, RemotePlayer[]> reached = text => all.Where(p => Received<GameChatMessagePacket>(p).Any(m => m.Message == text)).ToArray();

        server.GameChat.SendMessage(wolves[0], "ce soir");
        Assert.Equal(wolves, reached("ce soir"));

        // Once the wolves have voted, the session is on the deaths screen, and a wolf's message
        // reaches every player.
        Vote(wolves, villagers[0], null);
        server.GameChat.SendMessage(wolves[1], "bonjour");
        Assert.Equal(all, reached("bonjour"));

        Ok(all);
        // After the deaths screen, the dead villager's message reaches only the dead, and that is
        // villagers[0] alone.
        server.GameChat.SendMessage(villagers[0], "adieu");
        Assert.Equal(new[] { villagers[0] }, reached("adieu"));

        server.DisconnectPlayer(villagers[1]);
        server.GameChat.SendMessage(wolves[0], "au revoir");
        // The disconnected villagers[1] and the dead villagers[0] must both miss the wolf's
        // daytime message.
        Assert.Equal(all.Where(p => p != villagers[0] && p != villagers[1]), reached("au revoir"));
    }
}
