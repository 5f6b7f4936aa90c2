/*
 * Runs one server-side game session as a phase state machine. StartWaitingState gathers connected
 * players into a lobby; StartPlayingState shuffles the deck, deals one role to each waiting player
 * and enters the start phase. Each phase set up by StartPhase either expects one response packet
 * type from a list of players or starts a vote. Update, called repeatedly, ends a phase when the
 * vote is done, all expected answers have arrived or the timer runs out, applies results through
 * ParseResponses and asks NextPhase what comes next. Deaths are staged in deadPlayers and become
 * final at the two announcement phases.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameSessionSystem
{
	/// <summary>
	/// Waiting-player count at which the host is told the game can start.
	/// </summary>
	private const int MIN_PLAYERS = 2;

	//Partie commencé pas commencée
	private bool playing = false;
	/// <summary>
	/// Each witch potion can be used once per game; StartPlayingState resets both.
	/// </summary>
	private bool witchPotionRevive = true;
	private bool witchPotionKill = true;
	/// <summary>
	/// Lobby list; roles are dealt in the order of this list.
	/// </summary>
	private List<RemotePlayer> survivorsWaiting;
	private Server serverInstance;
	/// <summary>
	/// Whether the host was last told the lobby is ready, so ready-change packets go out only when
	/// the count crosses MIN_PLAYERS.
	/// </summary>
	private bool ready = false;

	private List<RemotePlayer> spectators;
    /// <summary>
    /// Living players and their current roles. Staged dead players keep their entry until an
    /// announcement phase removes them, because the announcements read their roles from here.
    /// </summary>
    private Dictionary<RemotePlayer, Role> survivors;
    /// <summary>
    /// Deaths staged for the current round, with their causes.
    /// </summary>
    private Dictionary<RemotePlayer, DeathReason> deadPlayers;
    private Type expectedResponseType;
    private List<RemotePlayer> expectedResponses;
    /// <summary>
    /// responses and respondents are parallel: responses[i] came from respondents[i], and
    /// RemovePlayerFromGame relies on this to drop a leaving player's answer.
    /// </summary>
    private List<GameSessionResponsePacket> responses;
    private List<RemotePlayer> respondents;
    /// <summary>
    /// The two lovers, or null when nobody is paired or the pair has been resolved.
    /// </summary>
    private List<RemotePlayer> couple;

    private GamePhase phase;
    /// <summary>
    /// Time.time at the start of the phase and the length of the phase in seconds; Update compares
    /// the elapsed time with the length.
    /// </summary>
    private float timer;
    private float timerTriggerTime;

	public GameSessionSystem(Server server)
	{
		serverInstance = server;
	}

	/// <summary>
	/// Must run before AddPlayerToGame, since it creates survivorsWaiting. Every connected player
	/// is added again, so all return to the lobby as waiting players.
	/// </summary>
	public void StartWaitingState()
	{
		playing = false;
		survivorsWaiting = new List<RemotePlayer>();
		ready = false;
        foreach (RemotePlayer player in serverInstance.GetAllPlayers())
            AddPlayerToGame(player);
    }

	public void StartPlayingState(Role[] deck)
	{
		// Ignored while a game is running, or when the deck has fewer cards than there are waiting
		// players. Extra cards are never dealt.
		if (!playing && deck.Length >= survivorsWaiting.Count)
		{
			playing = true;
			witchPotionRevive = true;
			witchPotionKill = true;
			spectators = new List<RemotePlayer>();
			survivors = new Dictionary<RemotePlayer, Role>();
			deadPlayers = new Dictionary<RemotePlayer, DeathReason>();
            expectedResponses = new List<RemotePlayer>();
            responses = new List<GameSessionResponsePacket>();
            respondents = new List<RemotePlayer>();
            couple = null;
            // MelangerCartes overwrites the caller's array entries with Role.NONE.
            deck = MelangerCartes(deck);
			AttribuerRoles(deck);

            StartPhase(GamePhase.START_PHASE);
        }
	}

    public void Update()
    {
        if (playing)
        {
            // Requiring a non-zero count keeps vote phases, which expect no responses, from
            // counting as fully answered.
            bool allResponded = expectedResponses.Count != 0 && responses.Count == expectedResponses.Count;
            bool vote = serverInstance.GameVote.IsRunning() && serverInstance.GameVote.IsDone();
            bool timeout = (Time.time - timer) > this.timerTriggerTime;
            bool passPhase = false;

            if (vote)
            {
                passPhase = true;
            }
            else if (allResponded)
            {
                passPhase = true;
            }
            else if (timeout)
            {
                if (expectedResponses.Count != 0)
                {
                    passPhase = true;
                }
                else if (serverInstance.GameVote.IsRunning())
                {
                    // A persistent vote that times out gets 30 more seconds instead of ending.
                    if (serverInstance.GameVote.IsPersistent())
                        this.timerTriggerTime += 30.0f;
                    else
                        passPhase = true;
                }
                else
                {
                    // With no answers expected and no vote running, the timeout advances the phase
                    // without parsing.
                    StartPhase(NextPhase());
                }
            }

            // && binds before ||. A phase advances after its results are parsed, unless
            // ParseResponses returns false, which only END_PHASE does. A phase with no vote
            // running and no expected answers also advances as soon as it is checked.
            if (passPhase && ParseResponses() || !serverInstance.GameVote.IsRunning() && expectedResponses.Count == 0)
            {
                StartPhase(NextPhase());
            }
        }
    }

// PHASES ------------------------------------------------------

    private GamePhase NextPhase()
    {
        // The win checks come first: no non-werewolf survivor, no werewolf survivor, or every
        // survivor being a lover ends the game. An empty survivor map meets all three.
        bool villageEmpty = true;
        foreach (RemotePlayer p in survivors.Keys)
        {
            if (survivors[p] != Role.WEREWOLF)
                villageEmpty = false;
        }
        bool packEmpty = true;
        foreach (RemotePlayer p in survivors.Keys)
        {
            if (survivors[p] == Role.WEREWOLF)
                packEmpty = false;
        }
        bool coupleWin = true;
        foreach (RemotePlayer p in survivors.Keys)
        {
            if (couple == null || !couple.Contains(p))
                coupleWin = false;
        }

        if (villageEmpty || packEmpty || coupleWin)
            return GamePhase.END_PHASE;

        // Cases fall through with goto, and each phase is returned only if it differs from the
        // current one and, where checked, its role is present. For example, from START_PHASE with
        // no thief or Cupidon but a fortuneteller, the result is FORTUNETELLER_PHASE.
        switch (phase)
        {
            case GamePhase.START_PHASE:
            case GamePhase.THIEF_PHASE:
                if(RolePresent(Role.THIEF) && phase != GamePhase.THIEF_PHASE)
                {
                    return GamePhase.THIEF_PHASE;
                }
                // Thief and Cupidon can be reached only from START_PHASE or THIEF_PHASE. After
                // VILLAGERDEAD_PHASE the cycle resumes at the fortuneteller, so those two roles
                // act only on the first night.
                goto case GamePhase.CUPIDON_PHASE;
            case GamePhase.CUPIDON_PHASE:
                if (RolePresent(Role.CUPIDON) && phase != GamePhase.CUPIDON_PHASE)
                {
                    return GamePhase.CUPIDON_PHASE;
                }
                goto case GamePhase.FORTUNETELLER_PHASE;
            case GamePhase.FORTUNETELLER_PHASE:
                if (RolePresent(Role.FORTUNETELLER) && phase != GamePhase.FORTUNETELLER_PHASE)
                {
                    return GamePhase.FORTUNETELLER_PHASE;
                }
                goto case GamePhase.WEREWOLF_PHASE;
            case GamePhase.WEREWOLF_PHASE:
                // The werewolf phase runs every night; the win checks above guarantee at least one
                // werewolf is alive.
                if (phase != GamePhase.WEREWOLF_PHASE)
                {
                    return GamePhase.WEREWOLF_PHASE;
                }
                goto case GamePhase.WITCH_PHASE;
            case GamePhase.WITCH_PHASE:
                // Skipped once the witch has used both potions.
                if (RolePresent(Role.WITCH) && (witchPotionKill || witchPotionRevive) && phase != GamePhase.WITCH_PHASE)
                {
                    return GamePhase.WITCH_PHASE;
                }
                goto case GamePhase.DEAD_PHASE;
            case GamePhase.DEAD_PHASE:
                if (phase != GamePhase.DEAD_PHASE)
                {
                    return GamePhase.DEAD_PHASE;
                }
                goto case GamePhase.VILLAGER_PHASE;
            case GamePhase.VILLAGER_PHASE:
                if(phase != GamePhase.VILLAGER_PHASE)
                {
                    return GamePhase.VILLAGER_PHASE;
                }
                goto case GamePhase.VILLAGERDEAD_PHASE;
            case GamePhase.VILLAGERDEAD_PHASE:
                if (phase != GamePhase.VILLAGERDEAD_PHASE)
                {
                    return GamePhase.VILLAGERDEAD_PHASE;
                }
                goto case GamePhase.FORTUNETELLER_PHASE;
            // Any other phase, including END_PHASE, maps to END_PHASE.
            default:
                return GamePhase.END_PHASE;
        }
    }

    private void StartPhase(GamePhase phase)
    {
        // Clearing the response bookkeeping keeps answers from the previous phase from satisfying
        // this one.
        expectedResponses.Clear();
        responses.Clear();
        respondents.Clear();

        // Broadcast at every phase start; the names still include players staged in deadPlayers.
        serverInstance.SendPacketToAll(new GameSessionSurvivorsName(GetSurvivorsNames()));

        switch (phase)
        {
            case GamePhase.START_PHASE:
                this.timerTriggerTime = 15;

                expectedResponseType = typeof(GameSessionStartResponsePacket);
                // Announces that the game is running, then sends each survivor its private role
                // and waits for all of them to acknowledge.
                serverInstance.SendPacketToAll(new GameSessionStateChangePacket(playing));

                foreach (RemotePlayer player in survivors.Keys)
                {
                    player.SendPacket(new GameSessionRolePacket(survivors[player]));
                    expectedResponses.Add(player);
                }
                break;
            case GamePhase.THIEF_PHASE:
                this.timerTriggerTime = 60;

                expectedResponseType = typeof(GameSessionThiefResponsePacket);

                // Depends on NextPhase having checked RolePresent, so [0] finds a holder; only the
                // first holder of the role acts.
                RemotePlayer thief = FindPlayersWithRole(Role.THIEF)[0];
                expectedResponses.Add(thief);
                break;
            case GamePhase.CUPIDON_PHASE:
                    this.timerTriggerTime = 60;

                expectedResponseType = typeof(GameSessionCupidonResponsePacket);

                RemotePlayer cupidon = FindPlayersWithRole(Role.CUPIDON)[0];
                expectedResponses.Add(cupidon);
                break;
            case GamePhase.FORTUNETELLER_PHASE:
                this.timerTriggerTime = 60;

                expectedResponseType = typeof(GameSessionFortunetellerResponsePacket);

                RemotePlayer fortuneteller = FindPlayersWithRole(Role.FORTUNETELLER)[0];
                expectedResponses.Add(fortuneteller);
                break;
            case GamePhase.WEREWOLF_PHASE:
                this.timerTriggerTime = 60;

                List<RemotePlayer> lg = FindPlayersWithRole(Role.WEREWOLF);
                List<string> names = new List<string>();
                foreach (RemotePlayer p in survivors.Keys)
                {
                    if (!lg.Contains(p))
                        names.Add(p.Infos.Pseudo);
                }
                // Werewolves vote among the non-werewolf survivors and chat in their own channel
                // for the night. ParseResponses moves them back to the village channel when the
                // vote ends.
                serverInstance.GameVote.StartVoting(lg, names, false);
                foreach (RemotePlayer werewolf in lg)
                    serverInstance.GameChat.ConnectPlayer(werewolf, GameChatChanels.LOUPGAROUS);
                break;
            case GamePhase.WITCH_PHASE:
                this.timerTriggerTime = 60;

                expectedResponseType = typeof(GameSessionWitchResponsePacket);

                RemotePlayer witch = FindPlayersWithRole(Role.WITCH)[0];
                expectedResponses.Add(witch);

                // The witch sees only the names of tonight's victims; their roles and causes are
                // sent as NONE.
                Dictionary<string, DeadInfos> ds = new Dictionary<string, DeadInfos>();
                foreach (RemotePlayer p in deadPlayers.Keys)
                {
                    ds[p.Infos.Pseudo] = new DeadInfos(Role.NONE, DeathReason.NONE);
                }
                witch.SendPacket(new GameSessionDeadSurvivorsPacket(ds));

                witch.SendPacket(new GameSessionWitchPotionsPacket(witchPotionRevive, witchPotionKill));
                break;
            case GamePhase.DEAD_PHASE:
                // If one lover is staged to die, the other is staged with INCOUPLE_KILL unless
                // already dead for another reason. The pair is then cleared, so this runs at most
                // once.
                if (couple != null)
                {
                    RemotePlayer coupleShooted = null;
                    foreach(RemotePlayer p in couple)
                    {
                        if (deadPlayers.ContainsKey(p))
                            coupleShooted = p;
                    }
                    if (coupleShooted != null)
                    {
                        foreach (RemotePlayer p in couple)
                        {
                            if (p != coupleShooted && !deadPlayers.ContainsKey(p))
                                deadPlayers[p] = DeathReason.INCOUPLE_KILL;
                        }
                        couple = null;
                    }
                }

                this.timerTriggerTime = 60;

                expectedResponseType = typeof(GameSessionDeadResponsePacket);

                Dictionary<string, DeadInfos> pss = new Dictionary<string, DeadInfos>();
                foreach (RemotePlayer p in deadPlayers.Keys)
                {
                    // Roles are read from survivors, so every staged dead player must still be a
                    // key there at this point.
                    pss[p.Infos.Pseudo] = new DeadInfos(survivors[p], deadPlayers[p]);
                }

                // Survivors, including those about to die, must acknowledge the announcement;
                // spectators are only informed.
                foreach (RemotePlayer player in survivors.Keys)
                {
                    player.SendPacket(new GameSessionDeadSurvivorsPacket(pss));
                    expectedResponses.Add(player);
                }
                foreach (RemotePlayer player in spectators)
                {
                    player.SendPacket(new GameSessionDeadSurvivorsPacket(pss));
                }
                break;
            case GamePhase.VILLAGER_PHASE:
                this.timerTriggerTime = 180;

                List<RemotePlayer> players = new List<RemotePlayer>();
                List<string> playerNames = new List<string>();
                foreach (RemotePlayer p in survivors.Keys)
                {
                    playerNames.Add(p.Infos.Pseudo);
                    players.Add(p);
                }
                // Every survivor can vote and can be voted for.
                serverInstance.GameVote.StartVoting(players, playerNames, false);
                break;
            case GamePhase.VILLAGERDEAD_PHASE:
                if (couple != null)
                {
                    RemotePlayer coupleShooted = null;
                    foreach (RemotePlayer p in couple)
                    {
                        if (deadPlayers.ContainsKey(p))
                            coupleShooted = p;
                    }
                    if (coupleShooted != null)
                    {
                        foreach (RemotePlayer p in couple)
                        {
                            // Here the partner's cause is set to INCOUPLE_KILL even if another
                            // cause is already staged.
                            if (p != coupleShooted)
                                deadPlayers[p] = DeathReason.INCOUPLE_KILL;
                        }
                        couple = null;
                    }
                }

                this.timerTriggerTime = 60;

                expectedResponseType = typeof(GameSessionDeadResponsePacket);

                Dictionary<string, DeadInfos> pss2 = new Dictionary<string, DeadInfos>();
                foreach (RemotePlayer p in deadPlayers.Keys)
                {
                    pss2[p.Infos.Pseudo] = new DeadInfos(survivors[p], deadPlayers[p]);
                }

                foreach (RemotePlayer player in survivors.Keys)
                {
                    player.SendPacket(new GameSessionDeadSurvivorsPacket(pss2));
                    expectedResponses.Add(player);
                }
                foreach (RemotePlayer player in spectators)
                {
                    player.SendPacket(new GameSessionDeadSurvivorsPacket(pss2));
                }
                break;
            case GamePhase.END_PHASE:
                this.timerTriggerTime = 20;

                expectedResponseType = typeof(GameSessionEndResponsePacket);

                bool villageEmpty = true;
                foreach (RemotePlayer p in survivors.Keys)
                {
                    if (survivors[p] != Role.WEREWOLF)
                        villageEmpty = false;
                }
                // Despite its name, this flag means the couple won: it is true only when survivors
                // is non-empty and all of them are lovers. The text checks the couple first, then
                // werewolves (no villager left), then villagers.
                bool packEmpty = survivors.Count > 0;
                foreach (RemotePlayer p in survivors.Keys)
                {
                    if (couple == null || !couple.Contains(p))
                        packEmpty = false;
                }
                string txt = packEmpty? "Le couple a gagné.": villageEmpty? "Les loup garous ont gagnés.": "Les villageois ont gagnés.";

                foreach (RemotePlayer player in survivors.Keys)
                {
                    player.SendPacket(new GameSessionVictoryPacket(txt));
                    expectedResponses.Add(player);
                }
                foreach (RemotePlayer player in spectators)
                {
                    player.SendPacket(new GameSessionVictoryPacket(txt));
                    // Spectators also have to acknowledge the end screen before the lobby reopens.
                    expectedResponses.Add(player);
                }
                break;
        }

        // The phase field changes only after the switch, so the code above still sees the previous
        // phase.
        serverInstance.SendPacketToAll(new GameSessionPhasePacket(phase, timerTriggerTime));
        this.phase = phase;
        this.timer = Time.time;
    }

    /// <summary>
    /// Applies the results of the phase that just ended and returns true so Update can advance;
    /// END_PHASE instead reopens the lobby and returns false.
    /// </summary>
    private bool ParseResponses()
    {
        switch (phase)
        {
            case GamePhase.THIEF_PHASE:
                if (responses.Count > 0)
                {
                    List<RemotePlayer> thiefs = FindPlayersWithRole(Role.THIEF);
                    if (thiefs.Count > 0)
                    {
                        // Only the first answer counts. The cast holds because AddResponse stores
                        // only packets of expectedResponseType.
                        GameSessionThiefResponsePacket packet = (GameSessionThiefResponsePacket)responses[0];
                        RemotePlayer p = serverInstance.GetPlayer(packet.Player);
                        RemotePlayer thief = thiefs[0];
                        if(p != null && thief != null && survivors.ContainsKey(p))
                        {
                            thief.SendPacket(new GameSessionSwapRolePacket(Role.THIEF, survivors[p]));
                            p.SendPacket(new GameSessionSwapRolePacket(survivors[p], Role.THIEF));
                            // Swaps roles in survivors after telling both players their old and
                            // new role.
                            survivors[thief] = survivors[p];
                            survivors[p] = Role.THIEF;
                        }
                    }
                }
                break;
            case GamePhase.CUPIDON_PHASE:
                if (responses.Count > 0)
                {
                    GameSessionCupidonResponsePacket packet = (GameSessionCupidonResponsePacket)responses[0];
                    RemotePlayer p1 = serverInstance.GetPlayer(packet.Player1);
                    RemotePlayer p2 = serverInstance.GetPlayer(packet.Player2);

                    // Both lovers must resolve to living survivors, or no couple is formed.
                    if (p1 != null && p2 != null && survivors.ContainsKey(p1) && survivors.ContainsKey(p2))
                    {
                        p1.SendPacket(new GameSessionLovePacket(packet.Player1, packet.Player2));
                        p2.SendPacket(new GameSessionLovePacket(packet.Player1, packet.Player2));
                        couple = new List<RemotePlayer>();
                        couple.Add(p1);
                        couple.Add(p2);
                    }
                }
                break;
            case GamePhase.FORTUNETELLER_PHASE:
                if (responses.Count > 0)
                {
                    List<RemotePlayer> voyants = FindPlayersWithRole(Role.FORTUNETELLER);
                    if(voyants.Count > 0)
                    {
                        GameSessionFortunetellerResponsePacket packet = (GameSessionFortunetellerResponsePacket)responses[0];
                        RemotePlayer p = serverInstance.GetPlayer(packet.Player);
                        RemotePlayer voyant = voyants[0];
                        if (p != null && survivors.ContainsKey(p))
                        {
                            voyant.SendPacket(new GameSessionDivinationPacket(packet.Player, survivors[p]));
                        }
                    }
                }
                break;
            case GamePhase.WEREWOLF_PHASE:
                string killed = serverInstance.GameVote.StopVoting();
                foreach (RemotePlayer werewolf in FindPlayersWithRole(Role.WEREWOLF))
                    serverInstance.GameChat.ConnectPlayer(werewolf, GameChatChanels.VILLAGEOIS);
                // An empty vote result means nobody is killed.
                if (killed != "")
                {
                    RemotePlayer p = serverInstance.GetPlayer(killed);
                    if (p != null)
                    {
                        deadPlayers[p] = DeathReason.LG_KILL;
                    }
                }
                break;
            case GamePhase.WITCH_PHASE:
                if (responses.Count > 0)
                {
                    GameSessionWitchResponsePacket packet = (GameSessionWitchResponsePacket)responses[0];
                    // Each potion is spent only if its target resolves: the kill needs a living
                    // survivor, and the revive needs a player staged in deadPlayers. This lets the
                    // witch save the werewolves' victim before the announcement.
                    if (packet.KilledPlayer != "" && witchPotionKill)
                    {
                        RemotePlayer p = serverInstance.GetPlayer(packet.KilledPlayer);
                        if(p != null && survivors.ContainsKey(p))
                        {
                            deadPlayers[p] = DeathReason.WITCH_KILL;
                            this.witchPotionKill = false;
                        }
                    }
                    if (packet.RevivedPlayer != "" && witchPotionRevive)
                    {
                        RemotePlayer p = serverInstance.GetPlayer(packet.RevivedPlayer);
                        if (p != null && deadPlayers.ContainsKey(p))
                        {
                            deadPlayers.Remove(p);
                            this.witchPotionRevive = false;
                        }
                    }
                }
                break;
            case GamePhase.DEAD_PHASE:
                // Staged deaths become final: each dead player leaves survivors, is told it has no
                // role, becomes a spectator and moves to the spectator chat.
                foreach (RemotePlayer player in deadPlayers.Keys)
                {
                    survivors.Remove(player);
                    player.SendPacket(new GameSessionRolePacket(Role.NONE));
                    spectators.Add(player);
                    serverInstance.GameChat.ConnectPlayer(player, GameChatChanels.SPECTATORS);
                }
               deadPlayers.Clear();
                break;
            case GamePhase.VILLAGER_PHASE:
                string killed2 = serverInstance.GameVote.StopVoting();
                if (killed2 != "")
                {
                    RemotePlayer p = serverInstance.GetPlayer(killed2);
                    if (p != null)
                    {
                        deadPlayers[p] = DeathReason.VILLAGER_KILL;
                    }
                }
                break;
            case GamePhase.VILLAGERDEAD_PHASE:
                foreach (RemotePlayer player in deadPlayers.Keys)
                {
                    survivors.Remove(player);
                    player.SendPacket(new GameSessionRolePacket(Role.NONE));
                    spectators.Add(player);
                    serverInstance.GameChat.ConnectPlayer(player, GameChatChanels.SPECTATORS);
                }
                deadPlayers.Clear();
                break;
            case GamePhase.END_PHASE:
                // Reopens the lobby; returning false keeps Update from starting another phase.
                StartWaitingState();
                return false;
        }

        return true;
    }

// DEBUT/FIN PARTIE -----------------------

    public void AddPlayerToGame(RemotePlayer player)
    {
        // In the lobby a joining player waits as a future survivor in the village chat; during a
        // game it becomes a spectator.
        if (!playing)
		{
			survivorsWaiting.Add(player);
			serverInstance.GameChat.ConnectPlayer(player, GameChatChanels.VILLAGEOIS);
			// The host is told once, when the count first reaches MIN_PLAYERS; for example, the
			// second joiner makes the count 2 and sends ready = true. Otherwise a joining host is
			// sent the current ready state.
			if (!ready && survivorsWaiting.Count >= MIN_PLAYERS)
			{
				ready = true;
                serverInstance.SendPacketToHote(new GameSessionReadyChangePacket(true));
            }
            else if (player.Infos.Hote)
                player.SendPacket(new GameSessionReadyChangePacket(ready));
        }
		else
		{
            spectators.Add(player);
            serverInstance.GameChat.ConnectPlayer(player, GameChatChanels.SPECTATORS);
		}

		// Every joining player gets the current phase and timer so its client can catch up.
		player.SendPacket(new GameSessionJoinPacket(playing, timer, this.timerTriggerTime, phase));

	}

    public void RemovePlayerFromGame(RemotePlayer player)
    {
        serverInstance.GameChat.DisconnectPlayer(player);
        if (!playing)
        {
            survivorsWaiting.Remove(player);
            if (ready && survivorsWaiting.Count < MIN_PLAYERS)
            {
                ready = false;
                serverInstance.SendPacketToHote(new GameSessionReadyChangePacket(false));
            }
        }
        else
        {
            // A leaving survivor is removed from every game structure, including its staged death,
            // its expected or given answer and the couple. The remaining survivors learn its name
            // and role.
            if (survivors.ContainsKey(player))
            {
                Role survivorRole = survivors[player];
                survivors.Remove(player);
                deadPlayers.Remove(player);
                foreach (RemotePlayer survivor in survivors.Keys)
                {
                    survivor.SendPacket(new GameSessionPlayerDisconnectedPacket(player.Infos.Pseudo, survivorRole));
                }
                if (expectedResponses.Contains(player))
                    expectedResponses.Remove(player);
                if (respondents.Contains(player))
                {
                    // Uses the parallel index into responses before the player is removed from
                    // respondents.
                    responses.RemoveAt(respondents.IndexOf(player));
                    respondents.Remove(player);
                }

                // If a lover leaves, the couple is dissolved, so the partner does not die with
                // them.
                if (couple != null && couple.Contains(player))
                    couple = null;
            }
            if (spectators.Contains(player))
            {
                spectators.Remove(player);
                return;
            }
        }
    }

// EVENEMENTS ---------------------

    public void AddResponse(RemotePlayer player, GameSessionResponsePacket packet)
    {
        // Answers are kept only from expected players and only when they are of this phase's
        // packet type.
        if (expectedResponses.Contains(player))
        {
            if (packet.GetType() == expectedResponseType)
            {
                responses.Add(packet);
                respondents.Add(player);
            }
        }
    }

// UTILITAIRE -----------------------

    private Role[] MelangerCartes(Role[] deck)
	{
		// Draws random indices until every slot is filled, taking each non-NONE card once and
		// marking it NONE in the input. For example, with [A,B,C], drawing 1 sets output[0] = B
		// and leaves [A,NONE,C], and later draws of 1 are retried. All cards must be non-NONE, or
		// the output cannot be filled.
		Role[] output = new Role[deck.Length];
		int j = 0;
		while (j < output.Length)
		{
			int y = UnityEngine.Random.Range(0, deck.Length);
			if (deck[y] != Role.NONE)
			{
				output[j++] = deck[y];
				deck[y] = Role.NONE;
			}
		}
		return output;
	}

	private void AttribuerRoles(Role[] deck)
	{
		int i = 0;
		foreach (RemotePlayer player in survivorsWaiting)
		{
			// Deals deck[i] to the i-th waiting player.
			survivors.Add(survivorsWaiting[i], deck[i]);
			i++;
		}
	}

    private bool RolePresent(Role neededRole)
    {
        foreach(Role role in survivors.Values)
        {
            if (role == neededRole)
                return true;
        }
        return false;
    }

    private List<RemotePlayer> FindPlayersWithRole(Role role)
    {
        List<RemotePlayer> players = new List<RemotePlayer>();
        foreach(RemotePlayer player in survivors.Keys)
        {
            if (survivors[player] == role)
                players.Add(player);
        }
        return players;
    }

    private string[] GetSurvivorsNames()
    {
        int i = 0;
        string[] names = new string[survivors.Count];
        foreach (RemotePlayer player in survivors.Keys)
        {
            names[i++] = player.Infos.Pseudo;
        }
        return names;
    }
}
