using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One player, as the start program builds it: the scene's Menu object, then the Game object that it makes.
// Clicks and typing are aimed at that player's screen, so that several players share one process.
public class Player
{
    /// <summary>
    /// Each call to NewPort takes the next number, so no two hosts in one test run share a port.
    /// </summary>
    private static int nextPort = 30600;

    private static readonly string[] pseudos = { "Alice", "Bernard", "Chloe", "Damien", "Emile", "Fanny" };

    public GameObject Menu { get; private set; }
    public GameObject Game { get; private set; }
    public string Pseudo { get; private set; }
    public string Card { get; private set; }
    public string Port { get; private set; }

    public Player()
    {
        Menu = new GameObject("Menu") { tag = "Menu" };
        Menu.AddComponent<MenuGUIScript>();
        Frame();
    }

    // Every test starts with an empty scene.
    public static void NewScene()
    {
        PlayerLoop.Clear();
        Application.version = "1.0";
    }

    public static string NewPort() { return (nextPort++).ToString(); }

    public static void Frame()
    {
        PlayerLoop.RunFrame();
        // A short pause between frames, so the frame loop in Until does not spin at full speed.
        Thread.Sleep(2);
    }

    public static bool Until(Func<bool> condition, double seconds = 20)
    {
        DateTime end = DateTime.Now.AddSeconds(seconds);
        // The condition is tested before the deadline, so a condition already true returns true
        // without running a frame.
        while (!condition())
        {
            if (DateTime.Now > end) return false;
            Frame();
        }
        return true;
    }

    /// <summary>
    /// The condition never holds, so this always runs frames for the whole time.
    /// </summary>
    public static void Wait(double seconds) { Until(() => false, seconds); }

    // Whether the other end closes this connection (what it sent before is read and dropped).
    public static bool Closed(TcpClient connexion)
    {
        byte[] buffer = new byte[1024];
        // A readable socket whose Receive gives 0 bytes has been closed. Pending data gives more
        // than 0, is dropped, and the wait goes on for at most 10 seconds.
        return Until(() => connexion.Client.Poll(0, SelectMode.SelectRead) && connexion.Client.Receive(buffer) == 0, 10);
    }

    /// <summary>
    /// The menu while it is active or while no Game exists yet, otherwise the Game.
    /// </summary>
    private GameObject Shown { get { return Menu.activeSelf || Game == null ? Menu : Game; } }

    public List<Drawn> Screen { get { return GUI.Screen.Where(d => d.Owner == Shown).ToList(); } }

    public bool Shows(string text) { return Screen.Any(d => d.Text.Contains(text)); }

    public void WaitFor(string text, double seconds = 20)
    {
        Assert.True(Until(() => Shows(text), seconds), "'" + text + "' not shown:\n" + string.Join("\n", Screen.Select(d => d.Kind + " " + d.Text)));
    }

    public void Click(string text) { Aim(() => GUI.Click(text, Shown), text); }

    // Clicks the button drawn just before this label and its image (the deck's cards have no text).
    public void ClickBefore(string label)
    {
        Aim(() =>
        {
            List<Drawn> screen = Screen;
            int at = screen.FindIndex(d => d.Text == label);
            // A missing label (-1) or a label drawn first (0) has nothing before it.
            at = at > 0 ? screen.FindLastIndex(at - 1, d => d.Kind != "image") : -1;
            // The button number, counted from 1. For button, label, button, image, X: the label is
            // at 4, the last non-image before it is at 2, and 2 buttons lie up to it. The number
            // is 0 when no button is found.
            GUI.Click(at >= 0 && screen[at].Kind == "button" ? screen.Take(at + 1).Count(d => d.Kind == "button") : 0, Shown);
        }, label);
    }

    public void Type(int field, string text)
    {
        Aim(() => GUI.Type(field, text, Shown), "field " + field);
    }

    private void Aim(Action aim, string what)
    {
        // A snapshot of the objects, so a Game made by this click can be told from an older one.
        List<GameObject> before = PlayerLoop.Objects.ToList();
        Frame();
        // The aim is repeated each frame until the GUI reports a hit, for up to 20 seconds.
        bool hit = Until(() =>
        {
            aim();
            Frame();
            return GUI.Hit;
        });
        Assert.True(hit, what + " not found:\n" + string.Join("\n", Screen.Select(d => d.Kind + " " + d.Text)));
        GameObject made = PlayerLoop.Objects.FirstOrDefault(o => o.name == "Game" && !before.Contains(o));
        if (made != null) Game = made;
    }

    public void Host(string port, string password = "")
    {
        Port = port;
        Click("Heberger");
        Type(2, port);
        Type(3, password);
        Click("Heberger");
    }

    public void Join(string port)
    {
        Port = port;
        Click("Rejoindre");
        Type(2, port);
        Click("Rejoindre");
    }

    // The host and the guests logged in, in the waiting room.
    public static Player[] WaitingRoom(int count)
    {
        string port = NewPort();
        Player[] players = Enumerable.Range(0, count).Select(i => new Player()).ToArray();
        for (int i = 0; i < players.Length; i++)
        {
            // The host must exist before any guest joins, and each player sees its own pseudo
            // before the next one joins.
            if (i == 0) players[i].Host(port);
            else players[i].Join(port);
            // There are only six pseudos, so more than six players throws.
            players[i].Login(pseudos[i]);
            players[i].WaitFor(pseudos[i]);
        }
        players[0].WaitFor(count + " / 6 (min)");
        return players;
    }

    // A player a card in the waiting room, the host's deck chosen (cards as the deck screen names them),
    // each player's card seen on the start screen.
    public static Player[] StartGame(params string[] deck)
    {
        Player[] players = WaitingRoom(deck.Length);
        players[0].Click("Jouer");
        foreach (string card in deck) players[0].ClickBefore(card);
        players[0].Click("Valider");
        foreach (Player player in players)
        {
            player.WaitFor("Je suis prêt");
            // The card is the text of the last image on the start screen.
            player.Card = player.Screen.Last(d => d.Kind == "image").Text;
        }
        return players;
    }

    /// <summary>
    /// Throws when no player holds that card.
    /// </summary>
    public static Player WithCard(Player[] players, string card) { return players.First(p => p.Card == card); }

    public void Login(string pseudo, string password = null)
    {
        Pseudo = pseudo;
        WaitFor("Pseudo");
        Type(1, pseudo);
        if (password != null) Type(2, password);
        Click("Rejoindre");
    }
}
