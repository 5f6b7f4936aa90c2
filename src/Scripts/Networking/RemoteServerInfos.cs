/*
 * Holds one client's view of the server: connected players, chat messages and channel, the running
 * game session (role, phase, survivors, deaths, victory message, witch potions) and the current
 * vote. It has only plain properties with setters, so values change only when a caller assigns
 * them.
 */
using System.Collections.Generic;

public class RemoteServerInfos
{
    public List<RemotePlayerInfos> Players { get; private set; }
    public string Pseudo { get; set; }
    public List<string> Messages { get; private set; }
    public int Channel { get; set; }

    public bool GameSessionReady { get; set; }
    public Role GameSessionRole { get; set; }
    public GamePhase GameSessionPhase { get; set; }
    public string[] GameSessionSurvivorsName { get; set; }
    public Dictionary<string,DeadInfos> GameSessionDeadSurvivors { get; set; }
    public string GameSessionVictoryMessage { get; set; }
    public bool GameSessionWitchRevivePotion { get; set; }
    public bool GameSessionWitchKillPotion { get; set; }

    public Dictionary<string,string> GameVoteSubmits { get; set; }
    public string[] GameVoteOptions { get; set; }
    public string[] GameVoteVoters { get; set; }

    /// <summary>
    /// Players, Messages and GameSessionSurvivorsName start empty, while the dead-survivor map and
    /// the vote collections stay null until assigned, so readers must check them.
    /// </summary>
    public RemoteServerInfos() {
        Players = new List<RemotePlayerInfos>();
        Messages = new List<string>();
        GameSessionSurvivorsName = new string[0];
    }

    /// <summary>
    /// Returns whichever name the dead-survivor dictionary enumerates first, or null when the
    /// dictionary is null or empty.
    /// </summary>
    public string GetFirstDeadSurvivor()
    {
        if(GameSessionDeadSurvivors != null)
            foreach(string survivor in GameSessionDeadSurvivors.Keys)
            {
                return survivor;
            }
        return null;
    }
}
