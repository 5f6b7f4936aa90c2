/// <summary>
/// Lists the three game chat channels a message can belong to.
/// </summary>
public enum GameChatChanels
{
    SPECTATORS, LOUPGAROUS, VILLAGEOIS
}
