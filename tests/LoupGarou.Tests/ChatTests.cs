/*
 * Checks that a guest's chat message in the waiting room reaches the host exactly once and that
 * the guest's field is emptied afterwards.
 */
using Xunit;

// Job 23: the Messages panel of the in-game screens.
public class ChatTests
{
    [Fact]
    public void Chat_MessageTypedInTheWaitingRoomReachesTheOthers()
    {
        Player.NewScene();
        Player[] players = Player.WaitingRoom(2);
        Player host = players[0], guest = players[1];
        // The empty send comes first, so the Single check below also proves that an empty message
        // adds no line.
        guest.Click("Envoyer");
        guest.Type(1, "Bonjour");
        guest.Click("Envoyer");
        host.WaitFor("Bernard: Bonjour");
        Assert.Single(host.Screen, d => d.Text.Contains("Bernard:"));
        Assert.Contains(guest.Screen, d => d.Kind == "field" && d.Text == "");
    }
}
