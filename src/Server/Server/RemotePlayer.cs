/*
 * Handle for one connected client that holds its Infos and forwards packets by SendMessage to its
 * RemoteClient GameObject's outgoing queue.
 */
using UnityEngine;
using System.Net.Sockets;

public class RemotePlayer
{
    GameObject remoteClientInstance;

    public RemotePlayerInfos Infos { get; private set; }

    public RemotePlayer(GameObject remoteClientInstance)
    {
        this.remoteClientInstance = remoteClientInstance;
        Infos = new RemotePlayerInfos();
    }

    public void SendPacket(Packet packet)
    {
        remoteClientInstance.SendMessage("LG_SendPacket", packet);
    }
}
