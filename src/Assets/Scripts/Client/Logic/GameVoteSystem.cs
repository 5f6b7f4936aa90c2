/*
 * Runs one server-side vote among a set of players. StartVoting fixes the voters and options,
 * SubmitBallot records or withdraws each player's choice, and every change is broadcast to all
 * voters through SendSubmitList. ParseResult counts the ballots and returns the options tied at
 * the highest count, and IsDone and StopVoting use that result to decide whether there is a single
 * winner. Options and voters can be trimmed or replaced while the vote runs, and ballots that no
 * longer match an option are dropped. The persistent flag is only stored and reported here.
 */
using System;
using System.Collections.Generic;

public class GameVoteSystem
{

    private Server serverInstance;
    /// <summary>
    /// Holds the caller's list itself, not a copy, so RemoveVoter also changes that list; the same
    /// holds for options.
    /// </summary>
    private List<RemotePlayer> voters;
    private List<string> options; // Options diponibles
    /// <summary>
    /// At most one ballot per voter; a new valid ballot replaces the previous one.
    /// </summary>
    private Dictionary<RemotePlayer, string> submits; // Vote des joueurs
    private bool voting; // Vote en cours
    private bool persistent; // Le vote est permanent

    public GameVoteSystem(Server serverInstance)
    {
        this.serverInstance = serverInstance;
    }

    /**
     * Commence un vote
     * voters: Liste des electeurs
     * options: Liste des options
     * persistent: Normalement, lorsqu'une option égalie, une sélecion aléatoire et faite, cependant, si le vote est permanent,
     * le vote continue jusqu'à ce il n'y ai plus qu'une option possible          
     */
    public void StartVoting(List<RemotePlayer> voters, List<string> options, bool persistent)
    {
        this.voting = true;
        this.voters = voters;
        this.options = options;
        // Ballots from any earlier vote are discarded before the initial state is broadcast.
        this.submits = new Dictionary<RemotePlayer, string>();
        this.persistent = persistent;
        SendSubmitList();
    }

    public bool IsDone() // Tous les joueurs on voté => passer a l'étape suivante
    {
        if (voting)
        {
            // Every voter must have a ballot and the top count must not be shared: three voters
            // choosing A, A, B give [A] and the vote is done, while two voters choosing A and B
            // give [A, B] and it is not.
            bool done = true;
            foreach (RemotePlayer voter in voters)
            {
                if (!submits.ContainsKey(voter))
                {
                    done = false;
                }
            }
            if (done && ParseResult().Length == 1)
            {
                return true;
            }
        }
        return false;
    }

    public bool IsRunning()
    {
        // Also false once every voter has been removed, even while voting is still open.
        return this.voting && this.voters.Count > 0;
    }

    public bool IsPersistent()
    {
        return persistent;
    }




    /**
     * Ferme le systeme de vote et renvoi l'option choisie
     */
    public string StopVoting()
    {
        if (voting)
        {
            // Returns the single winner, or an empty string when no vote is open, nobody voted, or
            // two or more options tie; an open vote is closed in every case.
            string[] finalChoosen = ParseResult();
            voting = false;
            if (finalChoosen.Length == 1)
            {
                return finalChoosen[0];
            }
        }
        return "";
    }

    /**
     * Reçoi les paquets de vote des electeurs
     */
    public void SubmitBallot(RemotePlayer player, GameVoteBallotPacket packet)
    {
        if (voting && voters.Contains(player))
        {
            // An empty choice withdraws an existing ballot; any other choice is kept only if it is
            // one of the current options, otherwise the packet is ignored.
            if (packet.ChoosedOption == "" && submits.ContainsKey(player))
            {
                submits.Remove(player);
                SendSubmitList();
            }
            else if (options != null && options.Contains(packet.ChoosedOption))
            {
                submits[player] = packet.ChoosedOption;
                SendSubmitList();
            }
        }
    }

    public void RemoveVoter(RemotePlayer voterToRemove)
    {
        if (voting)
        {
            // The removed player's ballot goes as well, so it no longer counts in ParseResult.
            voters.Remove(voterToRemove);
            submits.Remove(voterToRemove);
        }
    }

    public void RemoveOption(string optionToRemove)
    {
        if (voting)
        {
            options.Remove(optionToRemove);
            // The keys are copied so that ballots can be removed while iterating.
            foreach (RemotePlayer voter in new List<RemotePlayer>(submits.Keys))
            {
                if (submits[voter] == optionToRemove)
                {
                    submits.Remove(voter);
                }
            }
        }
    }

    public void UpdateOptions(string[] options)
    {
        // Replaces the options in place, keeping the same list object, then drops ballots for
        // options that no longer exist and broadcasts the new state.
        this.options.Clear();
        this.options.AddRange(options);
        foreach (RemotePlayer voter in new List<RemotePlayer>(submits.Keys))
        {
            if (!this.options.Contains(submits[voter]))
            {
                submits.Remove(voter);
            }
        }
        SendSubmitList();
    }

    /**
     * Envoi la liste des sumissions de vote aux electeurs
     */
    public void SendSubmitList()
    {
        if (voting)
        {
            // Ballots are keyed by pseudo; voters without a ballot appear only in the voter-name
            // list.
            Dictionary<string, string> submitsSerialized = new Dictionary<string, string>();
            List<string> serializedVoters = new List<string>();
            foreach (RemotePlayer voter in voters)
            {
                
                if (submits.ContainsKey(voter))
                {
                    submitsSerialized[voter.Infos.Pseudo] = submits[voter];
                }
                serializedVoters.Add(voter.Infos.Pseudo);
            }
            foreach (RemotePlayer voter in voters)
            {
                // Each voter receives the full state: ballots, options and voter names.
                voter.SendPacket(new GameVoteSubmitListPacket(submitsSerialized));
                voter.SendPacket(new GameVoteOptionListPacket(options.ToArray()));
                voter.SendPacket(new GameVoteVotersListPacket(serializedVoters.ToArray()));
            }
        }
    }

    /**
     * Rends la liste des choix a égalité
     */
    public string[] ParseResult()
    {
        if (voting)
        {
            // Counts ballots per option, e.g. ballots A, B, A give {A: 2, B: 1}, a maximum of 2
            // and the result [A]; with no ballots the tally is empty and an empty array is
            // returned.
            Dictionary<string, int> result = new Dictionary<string, int>();
            foreach (string choosed in submits.Values)
            {
                if (result.ContainsKey(choosed))
                {
                    result[choosed]++;
                }
                else
                {
                    result[choosed] = 1;
                }
            }
            int max = 0;
            foreach (string sumit in result.Keys)
            {
                if (result[sumit] > max)
                {
                    max = result[sumit];
                }
            }
            List<string> distinctChoosed = new List<string>();
            foreach (string choosed in result.Keys)
            {
                if (result[choosed] == max)
                {
                    distinctChoosed.Add(choosed);
                }
            }
            return distinctChoosed.ToArray();
        }
        // Null means no vote is open, which is different from the empty array returned for an open
        // vote with no ballots.
        return null;
    }
}
