/*
 * Plays whole games with several Player objects in one process. Each game is set up by
 * Player.StartGame with the deck named as the deck screen names the cards, and players are then
 * found by the card image their start screen showed. Most tests follow one role's night action
 * (thief, Cupidon, seer, wolves, witch) through to the deaths, the village vote, victory and a new
 * game. Others cover refused late joins, the deck screen's checks, the phase timer, the Escape
 * menu, and closed or silent connections.
 */
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

// Jobs 6 and 8 to 22: whole games through the real screens, several players in one process.
public class GameTests
{
    public GameTests() { Player.NewScene(); }

    /// <summary>
    /// Every player presses the ready button. Each Click fails the test if that player's button is
    /// not found within 20 s.
    /// </summary>
    private static void Ready(Player[] players)
    {
        foreach (Player player in players) player.Click("Je suis prêt");
    }

    /// <summary>
    /// Dismisses each player's death or result screen. The tests call it before they expect the
    /// next phase.
    /// </summary>
    private static void Ok(Player[] players)
    {
        foreach (Player player in players) player.Click("Ok");
    }

    /// <summary>
    /// Matches a label's whole text, unlike Player.Shows, which accepts any drawn element
    /// containing the text. A pseudo drawn on a button therefore does not count.
    /// </summary>
    private static bool ShowsLabel(Player player, string text)
    {
        return player.Screen.Any(d => d.Kind == "label" && d.Text == text);
    }

    /// <summary>
    /// Input is global in this process, so one Escape press, held for a single frame, opens the
    /// escape menu on every player's screen. This is why tests then send one player back with
    /// Reprendre le jeu.
    /// </summary>
    private static void Escape()
    {
        Input.Press(KeyCode.Escape);
        Player.Frame();
        Input.Release(KeyCode.Escape);
    }

    [Fact]
    public void JoinDuringGame_IsRefused()
    {
        // The host's port is already running a game, so the late login is refused with the
        // running-game message.
        Player[] players = Player.StartGame("VILLAGER", "WEREWOLF");
        Player late = new Player();
        late.Join(players[0].Port);
        late.Login("Gaston");
        late.WaitFor("Une partie est actuelement en cours.");
        late.Click("Retour");
        late.WaitFor("Adresse du serveur:");
    }

    [Fact]
    public void ChooseDeck_AddsRemovesAndChecksTheDeck()
    {
        Player[] players = Player.WaitingRoom(2);
        Player host = players[0], guest = players[1];
        host.Click("Jouer");
        // Deck cards have no button text, so ClickBefore presses the button drawn just before the
        // card's name. One Cupidon with two players gives 1 / 2.
        host.ClickBefore("CUPIDON");
        host.WaitFor("1 / 2");
        // The chosen card must be listed as a box, then the name Cupidon, then the CUPIDON text
        // right after it.
        Assert.True(Player.Until(() => host.Screen.SkipWhile(d => d.Text != "Cupidon").Skip(1).First().Text == "CUPIDON"
            && host.Screen.TakeWhile(d => d.Text != "Cupidon").Last().Kind == "box"));
        // X takes the card out of the deck again, back to 0 / 2.
        host.Click("X");
        host.WaitFor("0 / 2");
        host.ClickBefore("VILLAGER");
        host.ClickBefore("VILLAGER");
        host.WaitFor("2 / 2");
        // Once the deck holds one card per player (2 / 2), no button without text may be left on
        // the screen, which means the cards' add buttons are gone.
        Player.Frame();
        Assert.DoesNotContain(host.Screen, d => d.Kind == "button" && d.Text == "");
        host.Click("Valider");
        // Two villagers fill the deck, but it still needs a werewolf.
        host.WaitFor("Vous devez au moins avoir un Villageois et un Loup garou !");
        host.Click("Retour");
        // One X frees a place so that the werewolf can be added.
        host.Click("X");
        host.ClickBefore("WEREWOLF");
        host.Click("Valider");
        host.WaitFor("Je suis prêt");
        guest.WaitFor("Je suis prêt");
    }

    [Fact]
    public void ChooseDeck_FewerCardsThanPlayers_ShowsTheError()
    {
        // Three players with two cards fail the one-card-per-player check, and a third card then
        // lets Valider through.
        Player host = Player.WaitingRoom(3)[0];
        host.Click("Jouer");
        host.ClickBefore("VILLAGER");
        host.ClickBefore("WEREWOLF");
        host.Click("Valider");
        host.WaitFor("Vous devez avoir une carte par joueur !");
        host.Click("Retour");
        host.ClickBefore("VILLAGER");
        host.Click("Valider");
        host.WaitFor("Je suis prêt");
    }

    [Fact]
    public void StartAndCards_EachPlayerSeesTheirOwnCard()
    {
        Player[] players = Player.StartGame("VILLAGER", "WEREWOLF", "VILLAGER");
        // The cards are sorted so that the order in which they were dealt does not matter.
        Assert.Equal(new[] { "LoupGarou", "Villageoi", "Villageoi" }, players.Select(p => p.Card).OrderBy(c => c));
        Ready(players);
        // The werewolf gets the night prompt, while the villager is told that the wolves are
        // choosing.
        Player.WithCard(players, "LoupGarou").WaitFor("Loup garou, choisis la personne");
        Player.WithCard(players, "Villageoi").WaitFor("Les loup garous choisisent leur prochaine cible.");
    }

    [Fact]
    public void Thief_SwapsCardsWithTheChosenPlayer()
    {
        Player[] players = Player.StartGame("THIEF", "VILLAGER", "WEREWOLF");
        Player thief = Player.WithCard(players, "Voleur"), wolf = Player.WithCard(players, "LoupGarou");
        Ready(players);
        thief.WaitFor("Voleur, choisis la personne que tu pilleras.");
        thief.Click(wolf.Pseudo);
        thief.Click("Valider");
        wolf.WaitFor("La carte du voleur");
        // The wolf's screen must show the LoupGarou image and then the Voleur image, in that
        // order.
        Assert.Equal(new[] { "LoupGarou", "Voleur" }, wolf.Screen.Where(d => d.Kind == "image").Select(d => d.Text));
        // The thief now holds the werewolf card, so it gets the wolves' prompt and the robbed
        // player gets the villagers' notice.
        thief.WaitFor("Loup garou, choisis la personne");
        wolf.WaitFor("Les loup garous choisisent leur prochaine cible.");
    }

    [Fact]
    public void Cupidon_BothLoversSeeTheLoveScreen()
    {
        Player[] players = Player.StartGame("CUPIDON", "VILLAGER", "WEREWOLF");
        Player cupidon = Player.WithCard(players, "Cupidon"), villager = Player.WithCard(players, "Villageoi"), wolf = Player.WithCard(players, "LoupGarou");
        Ready(players);
        cupidon.WaitFor("Cupidon, choisis les deux personnes");
        // Each of Cupidon's two choices is made by clicking a button with no text and then a
        // pseudo.
        cupidon.Click("");
        cupidon.Click(villager.Pseudo);
        cupidon.Click("");
        cupidon.Click(wolf.Pseudo);
        cupidon.Click("Valider");
        villager.WaitFor("La flèche de cupidon vous a traversé");
        wolf.WaitFor("La flèche de cupidon vous a traversé");
        // Cupidon is not one of the lovers and must not see the love screen.
        Assert.False(cupidon.Shows("La flèche"));
    }

    [Fact]
    public void FortuneTeller_SeesTheChosenPlayersCard()
    {
        Player[] players = Player.StartGame("FORTUNETELLER", "VILLAGER", "WEREWOLF");
        Player seer = Player.WithCard(players, "Voyante"), wolf = Player.WithCard(players, "LoupGarou");
        Ready(players);
        seer.WaitFor("Voyante, choisis le prochain sujet");
        seer.Click(wolf.Pseudo);
        seer.Click("Valider");
        // Retried frame by frame until the seer's screen shows both the wolf's LoupGarou image and
        // the wolf's pseudo.
        Assert.True(Player.Until(() => seer.Screen.Any(d => d.Kind == "image" && d.Text == "LoupGarou") && seer.Shows(wolf.Pseudo)));
    }

    [Fact]
    public void Werewolves_SeeEachOthersVotes_SingleChoiceDies()
    {
        Player[] players = Player.StartGame("WEREWOLF", "WEREWOLF", "VILLAGER", "VILLAGER");
        Player[] wolves = players.Where(p => p.Card == "LoupGarou").ToArray();
        Player victim = Player.WithCard(players, "Villageoi");
        Ready(players);
        // The first wolf's pick must show as a whole label on the other wolf's screen, not just as
        // that pseudo's button. Once both wolves pick the same villager, every player sees the
        // death.
        wolves[0].Click(victim.Pseudo);
        Assert.True(Player.Until(() => ShowsLabel(wolves[1], victim.Pseudo)));
        wolves[1].Click(victim.Pseudo);
        foreach (Player player in players)
            player.WaitFor(victim.Pseudo + " qui n'était autre que Un villageoi mort suite aux griffures des loups garous.");
    }

    [Fact]
    public void Witch_RevivesTheVictimAndPoisonsAnother()
    {
        Player[] players = Player.StartGame("WITCH", "WEREWOLF", "VILLAGER", "VILLAGER");
        Player witch = Player.WithCard(players, "Sorciere"), wolf = Player.WithCard(players, "LoupGarou");
        Player[] villagers = players.Where(p => p.Card == "Villageoi").ToArray();
        Ready(players);
        wolf.Click(villagers[0].Pseudo);
        // The wolves' victim reaches the witch as a label. She revives it and poisons the second
        // villager.
        witch.WaitFor("Cette Personne est morte:");
        Assert.True(ShowsLabel(witch, villagers[0].Pseudo));
        witch.Click("Ressusciter cette personne");
        witch.Click(villagers[1].Pseudo);
        witch.Click("Valider");
        witch.WaitFor(villagers[1].Pseudo + " qui n'était autre que Un villageoi mort par empoisonnement.");
        // The revived villager's name must not begin any death line.
        Assert.False(witch.Shows(villagers[0].Pseudo + " qui"));
    }

    [Fact]
    public void Deaths_LoverDiesWithTheOther_DeadBecomeSpectators()
    {
        Player[] players = Player.StartGame("CUPIDON", "WEREWOLF", "VILLAGER", "VILLAGER");
        Player cupidon = Player.WithCard(players, "Cupidon"), wolf = Player.WithCard(players, "LoupGarou");
        Player[] lovers = players.Where(p => p.Card == "Villageoi").ToArray();
        Ready(players);
        // Both lovers are villagers, so the wolf's kill on one brings a death by love on the same
        // report.
        cupidon.Click("");
        cupidon.Click(lovers[0].Pseudo);
        cupidon.Click("");
        cupidon.Click(lovers[1].Pseudo);
        cupidon.Click("Valider");
        wolf.Click(lovers[0].Pseudo);
        cupidon.WaitFor(lovers[0].Pseudo + " qui n'était autre que Un villageoi mort suite aux griffures des loups garous.");
        Assert.True(cupidon.Shows(lovers[1].Pseudo + " qui n'était autre que Un villageoi mort par amour."));
        // After Ok, the dead lover only sees the vote notice, while Cupidon, still alive, gets the
        // voting prompt.
        Ok(players);
        lovers[0].WaitFor("Les villageois votent.");
        cupidon.WaitFor("Choisit la personne que tu veut éliminer.");
    }

    [Fact]
    public void VillageVote_SingleChoiceIsExecuted()
    {
        Player[] players = Player.StartGame("WEREWOLF", "VILLAGER", "VILLAGER", "VILLAGER");
        Player wolf = Player.WithCard(players, "LoupGarou");
        Player[] villagers = players.Where(p => p.Card == "Villageoi").ToArray();
        Ready(players);
        // After the night kill, two of the three living voters name the wolf and the wolf names a
        // villager, so the wolf is the one executed.
        wolf.Click(villagers[0].Pseudo);
        Ok(players);
        villagers[1].Click(wolf.Pseudo);
        villagers[2].Click(wolf.Pseudo);
        wolf.Click(villagers[1].Pseudo);
        villagers[0].WaitFor(wolf.Pseudo + " qui n'était autre que Un loup-garou mort éxécuté publiquement.");
    }

    [Fact]
    public void Victory_OkFromAllBringsEveryoneBackForAnotherGame()
    {
        // With one villager against one wolf, the night kill ends the game. A second round of Ok
        // sends everyone back to the player list, where the host can choose a new deck.
        Player[] players = Player.StartGame("WEREWOLF", "VILLAGER");
        Player wolf = Player.WithCard(players, "LoupGarou"), villager = Player.WithCard(players, "Villageoi");
        Ready(players);
        wolf.Click(villager.Pseudo);
        Ok(players);
        foreach (Player player in players) player.WaitFor("Les loup garous ont gagnés.");
        Ok(players);
        players[1].WaitFor("Liste des joueurs");
        players[0].Click("Jouer");
        players[0].ClickBefore("VILLAGER");
        players[0].ClickBefore("WEREWOLF");
        players[0].Click("Valider");
        players[1].WaitFor("Je suis prêt");
    }

    [Fact]
    public void PhaseTimer_ShownAndPhasePassesOnTimeOut()
    {
        Player[] players = Player.StartGame("WEREWOLF", "VILLAGER");
        // The start screen shows a timer whose text begins 0 : 1. Nobody presses ready, so the
        // wolves' prompt can only come from the phase running out within 25 s.
        Assert.Contains(players[0].Screen, d => d.Text.StartsWith("0 : 1"));
        Player.WithCard(players, "LoupGarou").WaitFor("Loup garou, choisis la personne", 25);
    }

    [Fact]
    public void EscapeMenu_ReprendreGoesBack_DeconnexionLeaves()
    {
        // One Escape opens the menu on both screens. The host resumes to the player list, and the
        // guest's disconnect drops the count to 1 / 6 (min).
        Player[] players = Player.WaitingRoom(2);
        Player host = players[0], guest = players[1];
        Escape();
        host.Click("Reprendre le jeu");
        host.WaitFor("Liste des joueurs");
        guest.Click("Déconnexion");
        guest.WaitFor("Adresse du serveur:");
        host.WaitFor("1 / 6 (min)");
    }

    [Fact]
    public void EscapeMenu_DeconnexionWhileConnecting_GoesBack()
    {
        string port = Player.NewPort();
        // The listener has a backlog of 0 and already holds one connection it never accepts.
        // Nothing answers the player's Join, so Déconnexion is pressed while the player is still
        // connecting.
        TcpListener full = new TcpListener(IPAddress.Loopback, int.Parse(port));
        full.Start(0);
        using (TcpClient waiting = new TcpClient())
        {
            waiting.Connect(IPAddress.Loopback, int.Parse(port));
            Player player = new Player();
            player.Join(port);
            Escape();
            player.Click("Déconnexion");
            player.WaitFor("Adresse du serveur:");
        }
        full.Stop();
    }

    [Fact]
    public void ServerClosed_OthersAreToldAndGoBack_PortFreeAgain()
    {
        Player[] players = Player.WaitingRoom(2);
        Player host = players[0], guest = players[1];
        // A raw extra connection to the host's port must also be closed when the host disconnects.
        // Afterwards the host hosts and logs in again.
        TcpClient other = new TcpClient();
        other.Connect(IPAddress.Loopback, int.Parse(host.Port));
        Escape();
        guest.Click("Reprendre le jeu");
        host.Click("Déconnexion");
        guest.WaitFor("Le serveur à mis fin a la connexion.");
        Assert.True(Player.Closed(other));
        guest.Click("Retour");
        guest.WaitFor("Adresse du serveur:");
        host.Click("Heberger");
        host.Login("Alice");
        host.WaitFor("* Alice");
    }

    [Fact]
    public void PlayerLeavesMidGame_OthersToldWhoAndTheirCard()
    {
        // The leaver is taken from the players after the host, so the host's server stays up. The
        // wolf, back from the shared escape menu, must be told who left and their card, and lose
        // that pseudo's button.
        Player[] players = Player.StartGame("WEREWOLF", "VILLAGER", "VILLAGER");
        Player wolf = Player.WithCard(players, "LoupGarou");
        Player leaving = players.Skip(1).First(p => p.Card == "Villageoi");
        Ready(players);
        wolf.WaitFor("Loup garou, choisis la personne");
        Escape();
        leaving.Click("Déconnexion");
        wolf.Click("Reprendre le jeu");
        wolf.WaitFor(leaving.Pseudo + " a quitté la partie, c'était Un villageoi.");
        Assert.True(Player.Until(() => !wolf.Screen.Any(d => d.Kind == "button" && d.Text == leaving.Pseudo)));
    }

    [Fact]
    public void LostConnection_ServerDropsSilentPlayer_ClientSeesLostServer()
    {
        // A raw connection that never sends is dropped by the host within 20 s. The guest's Game
        // object is deactivated, so its client goes quiet and the count falls back to 1 / 6.
        Player[] players = Player.WaitingRoom(2);
        Player host = players[0], guest = players[1];
        TcpClient silent = new TcpClient();
        silent.Connect(IPAddress.Loopback, int.Parse(host.Port));
        guest.Game.SetActive(false);
        host.WaitFor("1 / 6 (min)", 20);
        Assert.True(Player.Closed(silent));

        // Once every object tagged RemoteClient is deactivated, the host's own client must report
        // within 15 s that it lost the server.
        foreach (GameObject remoteClient in GameObject.FindGameObjectsWithTag("RemoteClient")) remoteClient.SetActive(false);
        host.WaitFor("Connexion avec le serveur perdu.", 15);
    }
}
