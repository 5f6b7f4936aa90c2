/*
 * Drives the menu and connection screens through the Player helpers, each test on a fresh scene,
 * and checks hosting, joining, the version check, login refusals and port errors by waiting for
 * the texts the screens draw. Some tests open a raw TcpListener or TcpClient to act as a bare
 * server, or to hold a port or a connection the game has to deal with. PacketManagerTests writes
 * bytes straight into a socket read by ServerPacketManager to check its framing: a one-byte id, a
 * four-byte length, then the body.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

// Jobs 1 to 5 and 7: the menu, hosting, joining, the version check, the login and the waiting room.
public class ConnexionTests
{
    /// <summary>
    /// xUnit makes a new instance for every test, so each test starts on an emptied scene with the
    /// version set to 1.0.
    /// </summary>
    public ConnexionTests() { Player.NewScene(); }

    [Fact]
    public void MainMenu_QuitterEndsTheProgram()
    {
        Player player = new Player();
        Assert.True(player.Shows("Heberger") && player.Shows("Rejoindre"));
        player.Click("Quitter");
        // The host program's loop also ends on this flag.
        Assert.True(Application.quitting);
    }

    [Fact]
    public void Host_OwnClientLogsInWithThePasswordAndWaits()
    {
        Player host = new Player();
        host.Host(Player.NewPort(), "secret");
        host.Login("Alice");
        // The host's own client is listed with a leading asterisk, and the join test below reads
        // that asterisk as the host's mark.
        host.WaitFor("* Alice");
        Assert.True(host.Shows("En attente de joueurs: 5"));
    }

    [Fact]
    public void Join_BothListedHostMarkedPingsAndJouer()
    {
        Player[] players = Player.WaitingRoom(2);
        Player host = players[0], guest = players[1];
        guest.WaitFor("* Alice");
        guest.WaitFor("Bernard");
        // Only the host is given the Jouer button once both players are in.
        host.WaitFor("Jouer");
        Assert.False(guest.Shows("Jouer"));

        // Input is shared by every player in this process, so holding F2 shows the ping to each
        // player. The guest's ms line must go away once F2 is released.
        Input.Press(KeyCode.F2);
        guest.WaitFor(" ms");
        Input.Release(KeyCode.F2);
        Assert.True(Player.Until(() => !guest.Shows(" ms")));
    }

    [Fact]
    public void Host_LoggingInAfterTheOthers_GetsJouer()
    {
        string port = Player.NewPort();
        Player host = new Player(), guest = new Player(), other = new Player();
        host.Host(port);
        guest.Join(port);
        guest.Login("Bernard");
        other.Join(port);
        other.Login("Chloe");
        // The two guests are counted before the host's own client logs in, and the host must still
        // get Jouer when it logs in last.
        other.WaitFor("2 / 6 (min)");
        host.Login("Alice");
        host.WaitFor("Jouer");
    }

    [Fact]
    public void Join_AnotherVersionIsRefused()
    {
        string port = Player.NewPort();
        Player host = new Player(), guest = new Player();
        host.Host(port);
        host.Login("Alice");
        host.WaitFor("Alice");
        // The version is one value for every player in this process, so the guest's Join runs
        // under 2.0 and the value is put back to 1.0 right after. The refusal names the server's
        // 1.0.
        Application.version = "2.0";
        guest.Join(port);
        Application.version = "1.0";
        guest.WaitFor("La version du serveur n'est pas compatible: serveur 1.0");
        // A fake xdg-open script, put first on PATH, writes its first argument to a .url file
        // beside it, so the link opened by Telecharger can be read back. The old .url file is
        // deleted first so that a stale one cannot pass the check.
        string opener = Path.Combine(Path.GetTempPath(), "xdg-open");
        File.WriteAllText(opener, "#!/bin/sh\necho \"$1\" > \"$0.url\"\n");
        File.SetUnixFileMode(opener, UnixFileMode.UserRead | UnixFileMode.UserWrite | UnixFileMode.UserExecute);
        File.Delete(opener + ".url");
        Environment.SetEnvironmentVariable("PATH", Path.GetTempPath() + ":" + Environment.GetEnvironmentVariable("PATH"));
        guest.Click("Telecharger");
        Assert.True(Player.Until(() => File.Exists(opener + ".url")));
        Assert.StartsWith("https://", File.ReadAllText(opener + ".url"));
        guest.Click("Retour");
        guest.WaitFor("Adresse du serveur:");
    }

    [Fact]
    public void Join_AnotherVersion_ClientClosesTheConnexion()
    {
        string port = Player.NewPort();
        // A bare listener acts as the server. It accepts the guest, stops listening and sends a
        // ConflictingVersionPacket, after which the guest must close its side of the socket.
        TcpListener server = new TcpListener(IPAddress.Loopback, int.Parse(port));
        server.Start();
        Player guest = new Player();
        guest.Join(port);
        TcpClient remote = server.AcceptTcpClient();
        server.Stop();
        new ServerPacketManager(remote.GetStream()).SendPacket(new ConflictingVersionPacket("2.0", ""));
        guest.WaitFor("La version du serveur n'est pas compatible");
        Assert.True(Player.Closed(remote));
    }

    [Fact]
    public void BadPort_ShowsTheErrorAndRetourGoesBack()
    {
        Player player = new Player();
        player.Click("Heberger");
        // Field 2 is the port field on both the host and join forms, as Player.Host and
        // Player.Join use it.
        player.Type(2, "abc");
        player.Click("Heberger");
        player.WaitFor("contient des caractere non numerique");
        player.Click("Retour");
        // Retour leads back to the host form, which the password label tells apart from the join
        // form's server-address label.
        player.WaitFor("Mot de passe du serveur:");
        player.Click("Retour");

        player.Click("Rejoindre");
        // 70000 passes the digit check but is above the 65535 limit, so the range error is shown
        // instead.
        player.Type(2, "70000");
        player.Click("Rejoindre");
        player.WaitFor("au dessus du maximum de 65535");
        player.Click("Retour");
        player.WaitFor("Adresse du serveur:");
    }

    [Fact]
    public void Host_PortThatCantBeBound_ShowsGameError()
    {
        string port = Player.NewPort();
        TcpListener taken = new TcpListener(IPAddress.Parse("127.0.0.1"), int.Parse(port));
        taken.Start();
        try
        {
            Player player = new Player();
            player.Host(port);
            player.WaitFor("Retour");
            Assert.Null(player.Game.GetComponent<ClientScript>());
            player.Click("Retour");
            player.WaitFor("Mot de passe du serveur:");

            // A host name typed in the address field (field 1) is refused with an invalid IP
            // address error, and again no ClientScript is left.
            player.Type(1, "localhost");
            player.Click("Heberger");
            player.WaitFor("invalid IP address");
            Assert.Null(player.Game.GetComponent<ClientScript>());
        }
        finally
        {
            taken.Stop();
        }
    }

    [Fact]
    public void Join_NoServer_ShowsTheErrorThenTheMenu()
    {
        Player player = new Player();
        // Nothing listens on a fresh port, so the connection is refused.
        player.Join(Player.NewPort());
        player.WaitFor("refused");
        player.Click("Retour");
        player.WaitFor("Adresse du serveur:");
    }

    [Fact]
    public void Login_RefusedWithTheServersReason()
    {
        string port = Player.NewPort();
        Player host = new Player();
        host.Host(port, "secret");
        host.Login("Alice");
        host.WaitFor("* Alice");
        (string pseudo, string password, string reason)[] refusals =
        {
            ("Bernard", "faux", "Mauvais mot de passe"),
            ("Bob", "secret", "Pseudo trop court."),
            ("Habite", "secret", "La tienne est trop courte"),
            ("Alice", "secret", "Pseudo déja utilisé par un autre joueur."),
        };
        Player guest = new Player();
        guest.Join(port);
        // All refusals are tried on the same guest without a new Join. They are a wrong password,
        // a three-letter pseudo, a pseudo the server answers with its own text, and the host's
        // pseudo.
        foreach (var refusal in refusals)
        {
            guest.Login(refusal.pseudo, refusal.password);
            guest.WaitFor(refusal.reason);
            // Retour and then Rejoindre bring the login form back, and Login waits for its Pseudo
            // label before typing.
            guest.Click("Retour");
            guest.Click("Rejoindre");
        }
    }
}

// PacketManager's framing, over a real socket.
public class PacketManagerTests
{
    /// <summary>
    /// Opens a loopback pair on a port picked by the system (port 0) and stops the listener once
    /// the single connection is accepted. It wraps the accepted end in a ServerPacketManager and
    /// returns the other end's stream for raw writes.
    /// </summary>
    private static (ServerPacketManager manager, TcpClient server, NetworkStream remote) Connect()
    {
        TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        TcpClient client = new TcpClient("127.0.0.1", ((IPEndPoint)listener.LocalEndpoint).Port);
        TcpClient server = listener.AcceptTcpClient();
        listener.Stop();
        return (new ServerPacketManager(server.GetStream()), server, client.GetStream());
    }

    /// <summary>
    /// Calls UpdateReceiver with the bytes available now, frame after frame for up to 2 s, until a
    /// packet comes out; null means no whole packet arrived in that time.
    /// </summary>
    private static Packet Receive(ServerPacketManager manager, TcpClient server)
    {
        Packet packet = null;
        Player.Until(() => (packet = manager.UpdateReceiver(server.Available)) != null, 2);
        return packet;
    }

    [Fact]
    public void PacketArrivingInPieces_IsReadWhole()
    {
        var (manager, server, remote) = Connect();
        MemoryStream body = new MemoryStream();
        // The body is serialized on its own first to learn its length, which the header carries as
        // an int after the id byte.
        new LoginResponsePacket("Bernard", "secret").WriteOnStream(new BinaryWriter(body));
        BinaryWriter writer = new BinaryWriter(remote);
        writer.Write(ProtocoleClient.LOGIN_RESPONSE);
        writer.Write((int)body.Length);
        // Only 3 body bytes are sent, so the manager must keep what it has and return null rather
        // than a partial packet.
        writer.Write(body.ToArray(), 0, 3);
        writer.Flush();
        Assert.Null(Receive(manager, server));
        writer.Write(body.ToArray(), 3, (int)body.Length - 3);
        LoginResponsePacket packet = Assert.IsType<LoginResponsePacket>(Receive(manager, server));
        Assert.Equal("Bernard", packet.Pseudo);
        Assert.Equal("secret", packet.Password);
    }

    [Fact]
    public void UnknownPacketId_IsSkipped_NegativeLength_Throws()
    {
        var (manager, server, remote) = Connect();
        BinaryWriter writer = new BinaryWriter(remote);
        // Id 200 matches no packet. Its 2-byte body, a short, must be skipped by its length so
        // that the PLAYERS_INFOS_REQUEST after it, with length 0, is read.
        writer.Write((byte)200);
        writer.Write(2);
        writer.Write((short)7);
        writer.Write(ProtocoleClient.PLAYERS_INFOS_REQUEST);
        writer.Write(0);
        // The skip and the next packet may come out of one call or two, hence the second Receive
        // when the first returns null.
        Assert.IsType<PlayerInfosRequest>(Receive(manager, server) ?? Receive(manager, server));

        writer.Write((byte)200);
        // A length of -1 must throw InvalidDataException. The test first waits until the id byte
        // and all four length bytes, 5 in all, are available.
        writer.Write(-1);
        Player.Until(() => server.Available >= 5, 2);
        Assert.Throws<InvalidDataException>(() => manager.UpdateReceiver(server.Available));
    }
}
