/*
 * Unity component serving one accepted client for the hosting Server. Each frame it advances the
 * keep-alive and reads at most one packet. It then handles that packet by queuing replies or by
 * calling the Server and its session, vote and chat systems, and finally flushes the outgoing
 * queue. LG_BindServer and LG_BindConnexion must run first. A missed pong or a disconnection
 * packet unregisters the player, closes the socket and destroys the GameObject.
 */
using UnityEngine;
using System.Net.Sockets;
using System.Collections.Generic;
using System;

public class RemoteClientScript : MonoBehaviour
{
    /// <summary>
    /// Outgoing queue shared with Pinger, which enqueues pings into it, and filled by
    /// LG_SendPacket; it is handed to UpdateSender each frame.
    /// </summary>
    private Queue<Packet> messages = new Queue<Packet>();

    private Server serverInstance;
    private RemotePlayer playerInstance;
    private TcpClient connexion;
    private ServerPacketManager manager;
    private Pinger pinger;

    // Update is called once per frame
    void Update()
    {
        // This stays null until LG_BindConnexion runs, which also creates the manager, pinger and
        // playerInstance used below.
        if (connexion != null)
        {
            pinger.UpdateTimer();
            if (!pinger.Timeout)
            {
                try
                {
                    // Available is the number of bytes waiting on the socket; a null result means
                    // there is nothing to handle this frame.
                    Packet packet = manager.UpdateReceiver(connexion.Available);
                    if (packet != null)
                    {
                        // A matching Application.version moves on to the identity request; any
                        // other version gets a conflict packet carrying the server's version.
                        if (packet is VersionCheckPacket)
                        {
                            if (((VersionCheckPacket)packet).Version == Application.version)
                            {
                                messages.Enqueue(new IdentityRequestPacket());
                            }
                            else
                            {
                                messages.Enqueue(new ConflictingVersionPacket(Application.version, "https://downloads.example/LoupGarou.zip"));
                            }
                        }
                        // The client's Guid becomes its Identity, and the client matching the
                        // server's Guid is marked as host. The login request says a password is
                        // needed when Password is not empty.
                        if (packet is IdentityResponsePacket)
                        {
                            IdentityResponsePacket identityResponsePacket = (IdentityResponsePacket)packet;
                            playerInstance.Infos.Identity = identityResponsePacket.Guid;
                            if (identityResponsePacket.Guid == serverInstance.Guid.ToString())
                                playerInstance.Infos.Hote = true;
                            messages.Enqueue(new LoginRequestPacket(serverInstance.Password != ""));
                        }
                        if (packet is LoginResponsePacket)
                        {
                            LoginResponsePacket loginResponsePacket = (LoginResponsePacket)packet;
                            // Checks run in this order: password (none set, or an exact match), a
                            // pseudo of at least 4 characters, a blocked-word test on the
                            // lowercased pseudo, and then uniqueness. The first failure sends its
                            // own refusal. Example: the pseudo "Bob" passes the password check but
                            // fails on length.
                            if (serverInstance.Password == null || (serverInstance.Password != null && serverInstance.Password == loginResponsePacket.Password))
                            {
                                if (loginResponsePacket.Pseudo.Length >= 4)
                                {
                                    if (loginResponsePacket.Pseudo.ToLower().Contains("bite") == false)
                                    {
                                        // GetPlayer compares names exactly, so names differing
                                        // only in case both pass. Only on success does
                                        // ConnectPlayer register the player and broadcast the
                                        // list.
                                        if (serverInstance.GetPlayer(loginResponsePacket.Pseudo) == null)
                                        {
                                            playerInstance.Infos.Pseudo = loginResponsePacket.Pseudo;
                                            serverInstance.ConnectPlayer(playerInstance);
                                            messages.Enqueue(new LoginConfirmPacket(true, loginResponsePacket.Pseudo));
                                        }
                                        else
                                        {
                                            messages.Enqueue(new LoginConfirmPacket(false, "Pseudo déja utilisé par un autre joueur."));
                                        }
                                    }
                                    else
                                    {
                                        messages.Enqueue(new LoginConfirmPacket(false, "La tienne est trop courte"));
                                    }
                                }
                                else
                                {
                                    messages.Enqueue(new LoginConfirmPacket(false, "Pseudo trop court."));
                                }

                            }
                            else
                            {
                                messages.Enqueue(new LoginConfirmPacket(false, "Mauvais mot de passe, retente ta chance."));
                            }
                        }
                        // Destroy takes effect at the end of the frame, so the rest of this Update
                        // still runs after the socket closes.
                        if (packet is DeconnexionPacket)
                        {
                            serverInstance.DisconnectPlayer(playerInstance);
                            connexion.Close();
                            Destroy(gameObject);
                        }
                        if (packet is PongPacket)
                        {
                            playerInstance.Infos.Ping = pinger.PongPacketReceived();
                        }
                        if (packet is PlayerInfosRequest)
                        {
                            messages.Enqueue(new ListPlayerPacket(serverInstance.GetAllPlayerInfos().ToArray()));
                        }
                        if (packet is GameSessionStartPacket)
                        {
                            // Start packets from anyone other than the host are ignored without a
                            // reply.
                            if (playerInstance.Infos.Hote)
                            {
                                GameSessionStartPacket startPacket = (GameSessionStartPacket)packet;
                                serverInstance.GameSession.StartPlayingState(startPacket.Deck);
                            }
                        }
                        // Any GameSessionResponsePacket is passed on together with its sender.
                        if (packet is GameSessionResponsePacket)
                        {
                            serverInstance.GameSession.AddResponse(playerInstance, (GameSessionResponsePacket)packet);
                        }
                        if(packet is GameVoteBallotPacket)
                        {
                            serverInstance.GameVote.SubmitBallot(playerInstance, (GameVoteBallotPacket)packet);
                        }
                        if (packet is GameChatSendPacket)
                        {
                            serverInstance.GameChat.SendMessage(playerInstance, ((GameChatSendPacket)packet).Message);
                        }
                    }
                    manager.UpdateSender(messages);
                }
                catch (Exception ex)
                {
                    // Any failure in reading, handling or sending is only logged; the connection
                    // stays open and the next frame tries again.
                    Debug.Log("Server side error: " + ex.Message);
                }
            }
            else
            {
                // Pseudo is still empty if login never finished. In that case DisconnectPlayer
                // does nothing, since Server checks its list first.
                Debug.Log("Connexion perdu: " + (playerInstance.Infos.Pseudo != "" ? playerInstance.Infos.Pseudo : "Unknow player"));
                serverInstance.DisconnectPlayer(playerInstance);
                connexion.Close();
                Destroy(gameObject);
            }
        }
    }

    public void LG_BindServer(Server server)
    {
        serverInstance = server;
    }

    /// <summary>
    /// The new Pinger queues the first ping into messages right away, and playerInstance points
    /// back at this GameObject so packets can reach LG_SendPacket.
    /// </summary>
    public void LG_BindConnexion(TcpClient connexion)
    {
        this.connexion = connexion;
        manager = new ServerPacketManager(connexion.GetStream());
        pinger = new Pinger(messages);
        playerInstance = new RemotePlayer(gameObject);
    }

    /// <summary>
    /// Entry point used by RemotePlayer.SendPacket; the packet leaves at the next Update flush.
    /// </summary>
    public void LG_SendPacket(Packet packet)
    {
        messages.Enqueue(packet);
    }

    /// <summary>
    /// Sends directly rather than through the queue because the socket closes right after; anything
    /// still queued is not sent.
    /// </summary>
    public void LG_CloseServeur()
    {
        manager.SendPacket(new ServerClosePacket());
        connexion.Close();
        Destroy(gameObject);
    }
}
