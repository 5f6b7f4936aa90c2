/*
 * Runs the TCP listener. Once started, each frame accepts at most one pending connection, spawns a
 * RemoteClient prefab bound to the Server and that connection, and ticks the game session.
 * Stopping tells every RemoteClient-tagged object to close and removes this component.
 */
using UnityEngine;
using System.Net.Sockets;
using System.Net;
using System;

public class ServeurScript : MonoBehaviour
{
    private Server serverInstance;
    private TcpListener tcpListener;
    private bool started = false;

    // Update is called once per frame
    void Update()
    {
        if (started)
        {
            // Pending does not block, so AcceptTcpClient runs only when a client is waiting.
            if (tcpListener.Pending())
            {
                TcpClient connexion = tcpListener.AcceptTcpClient();

                GameObject clientInstance = Instantiate(Resources.Load<GameObject>("Prefabs/RemoteClient"));
                // The server is bound before the connection, the order RemoteClientScript needs.
                clientInstance.SendMessage("LG_BindServer", serverInstance);
                clientInstance.SendMessage("LG_BindConnexion", connexion);
            }
            serverInstance.GameSession.Update();
        }
    }

    public void LG_Serveur_Bind(Server server)
    {
        serverInstance = server;
    }

    public void LG_Serveur_StartServeur(GameParameters.HebergementParam infos)
    {
        try
        {
            tcpListener = new TcpListener(IPAddress.Parse(infos.adresse), infos.port);
            tcpListener.Start();
            started = true;
        }
        catch (Exception ex)
        {
            // A bad address or a port already in use ends up here: the error GUI is shown and this
            // component removes itself.
            gameObject.SendMessage("LG_GUI_SetGUI", new GUIGameErreur(ex.Message));
            gameObject.SendMessage("LG_Game_RaiseError");
            Destroy(this);
        }
    }

    public void LG_Serveur_Stop()
    {
        GameObject[] remoteClients = GameObject.FindGameObjectsWithTag("RemoteClient");
        foreach(GameObject remoteClient in remoteClients)
        {
            remoteClient.SendMessage("LG_CloseServeur");
        }
        tcpListener.Stop();
        Destroy(this);
    }
}
