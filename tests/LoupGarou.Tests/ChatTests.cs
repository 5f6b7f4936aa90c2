using Xunit;

// Job 23: the Messages panel of the in-game screens.
public class ChatTests
{
    [Fact]
    public void Chat_MessageTypedInTheWaitingRoomReachesTheOthers()
    {
        Player.NewScene();
        string port = Player.NewPort();
        Player host = new Player(), guest = new Player();
        host.Host(port);
        host.Login("Alice");
        guest.Join(port);
        guest.Login("Bernard");
        host.WaitFor("2 / 6 (min)");
        guest.Click("Envoyer");
        guest.Type(1, "Bonjour");
        guest.Click("Envoyer");
        host.WaitFor("Bernard: Bonjour");
        Assert.Single(host.Screen, d => d.Text.Contains("Bernard:"));
        Assert.Contains(guest.Screen, d => d.Kind == "field" && d.Text == "");
    }
}
