/*
 * MonoBehaviour that drives the client end of a connection. LG_Client_StartConnexion starts a
 * connect task and queues the version check. On each Update after the task succeeds, it checks the
 * ponger, receives at most one packet through ClientPacketManager, reacts to it, then sends
 * everything in the messages queue. Reactions update the shared RemoteServerInfos and reach other
 * components on the same GameObject through SendMessage, mostly to swap the GUI, start or stop the
 * timer, or raise an error. Fatal cases show an error, close the connection and destroy this
 * component, which ends the polling.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Net.Sockets;
using System;

public class ClientScript : MonoBehaviour
{

    /*
     * ATTRIBUT
     */

    //Client infos

    Guid guid;
    /// <summary>
    /// Set by LG_Client_SetPressetPasword; when not empty, a password-protected login request
    /// builds the login GUI from it instead of the plain password prompt.
    /// </summary>
    string PasswordPreset = "";

    //Connexion task

    TcpClient connexion;
    /// <summary>
    /// Both manager and connexion are assigned inside the connect task's delegate, so Update uses
    /// them only after that task reports Done and Success.
    /// </summary>
    ClientPacketManager manager;
    NetworkTask connexionTask;

    //Packets queue

    public Queue<Packet> messages = new Queue<Packet>();

    //Server infos

    RemoteServerInfos ServerInfos;

    //Ponger not managed

    Ponger ponger = new Ponger();

    /*
     * CODE
     */

    // Update is called once per frame
    void Update()
    {

        //Check if we're connected

        if (connexionTask != null && connexionTask.Done)
        {
            // A failed task ends up in the else branch at the bottom, which shows the task's
            // message; a successful one is polled every frame from here on.
            if (connexionTask.Success)
            {
                // The ponger's timer advances once per frame and is checked before any read, so a
                // timeout drops the connection without handling pending data.
                ponger.UpdateTimer();
                if (!ponger.Timeout)
                {
                    // Any exception from receiving, parsing, reacting or sending is only logged;
                    // the connection stays open and the next frame tries again.
                    try
                    {
                        //Receiving messages

                        Packet message = manager.UpdateReceiver(connexion.Available);
                        // UpdateReceiver returns one complete packet or null, and it is called
                        // once per frame here, so at most one packet is handled per frame. The
                        // sending step below runs even when nothing arrived.
                        if (message != null)
                            if(message is ConflictingVersionPacket)
                            {
                                ConflictingVersionPacket packet = (ConflictingVersionPacket)message;
                                gameObject.SendMessage("LG_GUI_SetGUI", new GUIGameErreurVersion(packet.ServerVersion, packet.Telechargement));
                                gameObject.SendMessage("LG_Game_RaiseError");

                                // The disconnect is sent directly rather than queued, because
                                // destroying this component stops Update, and Update is the only
                                // place the queue is drained.
                                manager.SendPacket(new DeconnexionPacket());
                                connexion.Close();

                                Destroy(this);
                            }
                            else if (message is IdentityRequestPacket)
                            {
                                // Queued rather than sent directly, so it goes out with the rest
                                // of the queue at the end of this same Update.
                                messages.Enqueue(new IdentityResponsePacket(guid.ToString()));
                            }
                            else if(message is LoginRequestPacket)
                            {
                                LoginRequestPacket request = (LoginRequestPacket)message;
                                // There are three login screens: one pre-filled from
                                // PasswordPreset, one asking for a password, and
                                // GUIGameLogin(false) when the request needs no password.
                                if (request.NeedPassword)
                                {
                                    if (PasswordPreset != "")
                                    {
                                        gameObject.SendMessage("LG_GUI_SetGUI", new GUIGameLogin(PasswordPreset));
                                    }
                                    else
                                    {
                                        gameObject.SendMessage("LG_GUI_SetGUI", new GUIGameLogin(true));
                                    }
                                }
                                else
                                {
                                    gameObject.SendMessage("LG_GUI_SetGUI", new GUIGameLogin(false));
                                }
                            }
                            else if(message is LoginConfirmPacket)
                            {
                                LoginConfirmPacket response = (LoginConfirmPacket)message;
                                if (response.Confirm)
                                {
                                    // On success, the server's Info string becomes the player's
                                    // nickname in ServerInfos. On refusal, the same field is shown
                                    // as the error text and the client disconnects.
                                    ServerInfos.Pseudo = response.Info;
                                }
                                else
                                {
                                    gameObject.SendMessage("LG_GUI_SetGUI", new GUIGameErreur(response.Info));
                                    gameObject.SendMessage("LG_Game_RaiseError");
                                    manager.SendPacket(new DeconnexionPacket());
                                    connexion.Close();

                                    Destroy(this);
                                }
                            } 
                            else if(message is ServerClosePacket)
                            {
                                // The server ended the session, so no DeconnexionPacket is sent.
                                // The timer is also stopped here, which the version and login
                                // failures do not do.
                                gameObject.SendMessage("LG_GUI_SetGUI", new GUIGameErreur("Le serveur à mis fin a la connexion."));
                                gameObject.SendMessage("LG_Stop_Timer");
                                gameObject.SendMessage("LG_Game_RaiseError");
                                connexion.Close();
                                Destroy(this);
                            } 
                            else if(message is PingPacket)
                            {
                                // The ping is reported to the ponger and answered with a
                                // PongPacket, which is sent at the end of this Update.
                                ponger.PingPacketReceived();
                                messages.Enqueue(new PongPacket());
                            }
                            else if(message is ListPlayerPacket)
                            {
                                ListPlayerPacket packet = (ListPlayerPacket)message;
                                // The list is replaced rather than merged, so afterwards
                                // ServerInfos.Players holds exactly the players from this packet.
                                ServerInfos.Players.Clear();
                                ServerInfos.Players.AddRange(packet.Players);
                            }
                            else if(message is GameSessionJoinPacket)
                            {
                                // Joining a game already in progress is refused here: the role is
                                // set to NONE and the phase is recorded, then the error is shown
                                // and the connection closed. Otherwise the waiting screen is
                                // shown.
                                if(((GameSessionJoinPacket)message).Playing)
                                {
                                    ServerInfos.GameSessionRole = Role.NONE;
                                    ServerInfos.GameSessionPhase = ((GameSessionJoinPacket)message).Phase;
                                    gameObject.SendMessage("LG_GUI_SetGUI", new GUIGameErreur("Une partie est actuelement en cours."));
                                    gameObject.SendMessage("LG_Game_RaiseError");
                                    manager.SendPacket(new DeconnexionPacket());
                                    connexion.Close();

                                    Destroy(this);
                                }
                                else
                                {
                                    gameObject.SendMessage("LG_GUI_SetGUI", new GUIGameWaitingSession(ServerInfos));
                                }
                            }
                            else if(message is GameSessionReadyChangePacket)
                            {
                                ServerInfos.GameSessionReady = ((GameSessionReadyChangePacket)message).Ready;
                                // The waiting screen is rebuilt only when the session becomes not
                                // ready; a change to ready updates ServerInfos without redrawing.
                                if (!ServerInfos.GameSessionReady)
                                {
                                    gameObject.SendMessage("LG_GUI_SetGUI", new GUIGameWaitingSession(ServerInfos));
                                }
                            }
                            else if(message is GameSessionStateChangePacket)
                            {
                                // A session that starts playing switches to the loading screen;
                                // one that stops returns to the waiting screen.
                                if (((GameSessionStateChangePacket)message).Playing)
                                {
                                    gameObject.SendMessage("LG_GUI_SetGUI", new GUIGameLoading());
                                }
                                else
                                {
                                    gameObject.SendMessage("LG_GUI_SetGUI", new GUIGameWaitingSession(ServerInfos));
                                }
                            }
                            else if(message is GameSessionRolePacket)
                            {
                                // The role is only stored here; it is read when the next phase
                                // packet chooses a screen.
                                ServerInfos.GameSessionRole = ((GameSessionRolePacket)message).Role;
                            }
                            else if(message is GameSessionSurvivorsName)
                            {
                                ServerInfos.GameSessionSurvivorsName = ((GameSessionSurvivorsName)message).PlayerNames;
                            }
                            else if(message is GameSessionPhasePacket)
                            {
                                GameSessionPhasePacket packet = (GameSessionPhasePacket)message;
                                // Every phase restarts the timer with the packet's value before
                                // the screen changes.
                                gameObject.SendMessage("LG_Start_Timer", packet.Timer);
                                // Role-specific phases show the action screen only to the matching
                                // role, and a waiting screen with a message to everyone else. For
                                // example, in CUPIDON_PHASE a client whose stored role is CUPIDON
                                // gets GUIGameSessionCupidon, while a WEREWOLF gets
                                // GUIGameSessionWaiting.
                                switch(packet.Phase)
                                {
                                    case GamePhase.START_PHASE:
                                        gameObject.SendMessage("LG_GUI_SetGUI", new GUIGameSessionStart(ServerInfos));
                                        break;
                                    case GamePhase.THIEF_PHASE:
                                        if (ServerInfos.GameSessionRole == Role.THIEF)
                                        {
                                            gameObject.SendMessage("LG_GUI_SetGUI", new GUIGameSessionThief(ServerInfos));
                                        }
                                        else
                                        {
                                            gameObject.SendMessage("LG_GUI_SetGUI", new GUIGameSessionWaiting(ServerInfos, "Le voleur désigne sa cible."));
                                        }
                                        break;
                                    case GamePhase.CUPIDON_PHASE:
                                        if (ServerInfos.GameSessionRole == Role.CUPIDON)
                                        {
                                            gameObject.SendMessage("LG_GUI_SetGUI", new GUIGameSessionCupidon(ServerInfos));
                                        }
                                        else
                                        {
                                            gameObject.SendMessage("LG_GUI_SetGUI", new GUIGameSessionWaiting(ServerInfos, "Cupidon choisit les heureux élus."));
                                        }
                                        break;
                                    case GamePhase.FORTUNETELLER_PHASE:
                                        if (ServerInfos.GameSessionRole == Role.FORTUNETELLER)
                                        {
                                            gameObject.SendMessage("LG_GUI_SetGUI", new GUIGameSessionFortuneteller(ServerInfos));
                                        }
                                        else
                                        {
                                            gameObject.SendMessage("LG_GUI_SetGUI", new GUIGameSessionWaiting(ServerInfos, "La voyante regarde sa boule de cristal."));
                                        }
                                        break;
                                    case GamePhase.WEREWOLF_PHASE:
                                        if (ServerInfos.GameSessionRole == Role.WEREWOLF)
                                        {
                                            gameObject.SendMessage("LG_GUI_SetGUI", new GUIGameVote(ServerInfos, "Loup garou, choisis la personne qui sentira tes griffes le transpercer ce soir."));
                                        }
                                        else
                                        {
                                            gameObject.SendMessage("LG_GUI_SetGUI", new GUIGameSessionWaiting(ServerInfos, "Les loup garous choisisent leur prochaine cible."));
                                        }
                                        break;
                                    case GamePhase.WITCH_PHASE:
                                        if (ServerInfos.GameSessionRole == Role.WITCH)
                                        {
                                            gameObject.SendMessage("LG_GUI_SetGUI", new GUIGameSessionWitch(ServerInfos));
                                        }
                                        else
                                        {
                                            gameObject.SendMessage("LG_GUI_SetGUI", new GUIGameSessionWaiting(ServerInfos, "La sorcière decide du sort d'autrui."));
                                        }
                                        break;
                                    case GamePhase.DEAD_PHASE:
                                        gameObject.SendMessage("LG_GUI_SetGUI", new GUIGameSessionDeadSurvivors(ServerInfos));
                                        break;
                                    case GamePhase.VILLAGER_PHASE:
                                        // Every player holding a role gets the vote screen; role
                                        // NONE, which the refused-join branch sets, sees only the
                                        // waiting screen.
                                        if (ServerInfos.GameSessionRole != Role.NONE)
                                        {
                                            gameObject.SendMessage("LG_GUI_SetGUI", new GUIGameVote(ServerInfos, "Choisit la personne que tu veut éliminer."));
                                        }
                                        else
                                        {
                                            gameObject.SendMessage("LG_GUI_SetGUI", new GUIGameSessionWaiting(ServerInfos, "Les villageois votent."));
                                        }
                                        break;
                                    case GamePhase.VILLAGERDEAD_PHASE:
                                        gameObject.SendMessage("LG_GUI_SetGUI", new GUIGameSessionDeadSurvivors(ServerInfos));
                                        break;
                                    case GamePhase.END_PHASE:
                                        gameObject.SendMessage("LG_GUI_SetGUI", new GUIGameSessionVictory(ServerInfos));
                                        break;
                                    // Any phase without a case only logs its name and keeps the
                                    // current screen.
                                    default:
                                        Debug.Log("Entering " + packet.Phase + ".");
                                        break;
                                }
                            }
                            else if(message is GameSessionSwapRolePacket)
                            {
                                GameSessionSwapRolePacket packet = (GameSessionSwapRolePacket)message;

                                // The temporary screen receives both roles first, then the stored
                                // role becomes To, so later phase screens follow the new role.
                                gameObject.SendMessage("LG_GUI_SetTempGUI", new GUIGameSessionSwapRole(packet.From, packet.To));
                                ServerInfos.GameSessionRole = packet.To;
                            }
                            else if(message is GameSessionLovePacket)
                            {
                                GameSessionLovePacket packet = (GameSessionLovePacket)message;
                                gameObject.SendMessage("LG_GUI_SetTempGUI", new GUIGameSessionLove(packet.Player1, packet.Player2));
                            }
                            else if(message is GameSessionDivinationPacket)
                            {
                                GameSessionDivinationPacket packet = (GameSessionDivinationPacket)message;
                                gameObject.SendMessage("LG_GUI_SetTempGUI", new GUIGameSessionDivination(packet.Player, packet.PlayerRole));
                            }
                            else if(message is GameSessionTimerUpdatePacket)
                            {
                                GameSessionTimerUpdatePacket packet = (GameSessionTimerUpdatePacket)message;
                                // Timer updates reuse LG_Start_Timer, which restarts the timer
                                // mid-phase without changing the screen.
                                gameObject.SendMessage("LG_Start_Timer", packet.Timer);
                            }
                            else if(message is GameSessionDeadSurvivorsPacket)
                            {
                                GameSessionDeadSurvivorsPacket packet = (GameSessionDeadSurvivorsPacket)message;
                                // This packet and the ones below each replace a ServerInfos field
                                // as a whole, so screens built from ServerInfos read only the
                                // latest value.
                                ServerInfos.GameSessionDeadSurvivors = packet.DeadSurvivors;
                            }
                            else if(message is GameVoteOptionListPacket)
                            {
                                GameVoteOptionListPacket packet = (GameVoteOptionListPacket)message;
                                ServerInfos.GameVoteOptions = packet.Options;
                            }
                            else if(message is GameVoteSubmitListPacket)
                            {
                                GameVoteSubmitListPacket packet = (GameVoteSubmitListPacket)message;
                                ServerInfos.GameVoteSubmits = packet.Submits;
                            } 
                            else if(message is GameSessionVictoryPacket)
                            {
                                GameSessionVictoryPacket packet = (GameSessionVictoryPacket)message;
                                ServerInfos.GameSessionVictoryMessage = packet.Message;
                            }
                            else if(message is GameSessionWitchPotionsPacket)
                            {
                                GameSessionWitchPotionsPacket packet = (GameSessionWitchPotionsPacket)message;
                                ServerInfos.GameSessionWitchKillPotion = packet.KillPotion;
                                ServerInfos.GameSessionWitchRevivePotion = packet.RevivePotion;
                            }
                            else if (message is GameSessionPlayerDisconnectedPacket)
                            {
                                GameSessionPlayerDisconnectedPacket packet = (GameSessionPlayerDisconnectedPacket)message;
                                // Disconnection notices and chat lines share ServerInfos.Messages
                                // and are appended in arrival order.
                                ServerInfos.Messages.Add(packet.PlayerName + " a quitté la partie, c'était " + LGDeck.Names[packet.PlayerRole] + ".");
                            }
                            else if (message is GameChatMessagePacket)
                            {
                                GameChatMessagePacket packet = (GameChatMessagePacket)message;
                                // A packet with Time t, Sender s and Message m is added as the
                                // line "t s: m".
                                ServerInfos.Messages.Add(packet.Time + " " + packet.Sender + ": " + packet.Message);
                            }
                            else if (message is GameVoteVotersListPacket)
                            {
                                GameVoteVotersListPacket packet = (GameVoteVotersListPacket)message;
                                ServerInfos.GameVoteVoters = packet.Voters; 
                            }
                        //Sending messages

                        manager.UpdateSender(messages);
                    }
                    catch (Exception e)
                    {
                        Debug.Log(e.Message);
                    }
                }
                else
                {
                    // The ponger timed out, so the connection is closed without a disconnect
                    // packet and the component is destroyed.
                    gameObject.SendMessage("LG_GUI_SetGUI", new GUIGameErreur("Connexion avec le serveur perdu."));
                    gameObject.SendMessage("LG_Stop_Timer");
                    gameObject.SendMessage("LG_Game_RaiseError");
                    connexion.Close();
                    Destroy(this);
                }

            }
            else
            {
                // The connection never completed, so there is nothing to close; only the task's
                // message is shown.
                gameObject.SendMessage("LG_GUI_SetGUI", new GUIGameErreur(connexionTask.Message));
                gameObject.SendMessage("LG_Game_RaiseError");
                Destroy(this);
            }
        }     
    }

    /// <summary>
    /// This only takes effect if called before the server's LoginRequestPacket is handled, since
    /// the preset is read only at that point.
    /// </summary>
    public void LG_Client_SetPressetPasword(string password)
    {
        PasswordPreset = password;
    }

    /// <summary>
    /// Starts a new connection: it stores the identity, resets ServerInfos, launches the connect
    /// task and queues the version check. Update does nothing until the task reports Done.
    /// </summary>
    public void LG_Client_StartConnexion(GameParameters.ConnexionParam infos)
    {
        guid = infos.guid;

        // A fresh RemoteServerInfos is created for each connection, so no state carries over from
        // an earlier one.
        ServerInfos = new RemoteServerInfos();

        connexionTask = new NetworkTask(delegate
        {
            // The TcpClient constructor connects before returning, which is why it runs inside the
            // task; the manager is then built on the resulting stream.
            connexion = new TcpClient(infos.adresse, infos.port);
            manager = new ClientPacketManager(connexion.GetStream());
        });

        connexionTask.Start();

        // Queued before the connection exists, so it goes out on the first Update after the task
        // succeeds, ahead of anything queued later.
        messages.Enqueue(new VersionCheckPacket(Application.version));
    }

    public void LG_Client_Stop()
    {
        // manager stays null until the connect task has created it, so stopping before then sends
        // nothing and only destroys the component.
        if (manager != null)
            manager.SendPacket(new DeconnexionPacket());
        Destroy(this);
    }

    /*
     * AUTRE
     */

    public void LG_Client_SendPacket(Packet packet)
    {
        // Packets queued here go out in order during the next Update that has a live, not
        // timed-out connection.
        messages.Enqueue(packet);
    }
}
