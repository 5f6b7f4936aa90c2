/*
 * Keep-alive for one connection that queues a ping when it is built and then every 7 seconds, but
 * only if the previous ping was answered. An unanswered ping latches Timeout. The outgoing queue
 * is shared with its caller, so pings leave with the other packets.
 */
using System.Collections.Generic;
using UnityEngine;

public class Pinger {

    public bool Timeout { get; private set; }
    private float timer;
    private bool pongPacketReceived;
    private bool running = true;

    private Queue<Packet> remoteClientMessages;
    public Pinger(Queue<Packet> remoteClientMessages)
    {
        this.remoteClientMessages = remoteClientMessages;
        timer = Time.time;
        remoteClientMessages.Enqueue(new PingPacket());
    }

    public void UpdateTimer()
    {
        // Example: a ping is queued at t=10. If no pong has arrived by the first update after
        // t=17, Timeout turns true and no more pings are sent. Otherwise the timer restarts and a
        // new ping is queued.
        if(running && Time.time - timer > 7.0f)
        {
            if (!pongPacketReceived)
            {
                Timeout = true;
                return;
            }
            timer = Time.time;
            pongPacketReceived = false;
            remoteClientMessages.Enqueue(new PingPacket());
        }
    }

    /// <summary>
    /// Returns the round trip in milliseconds from the last ping, so a pong 0.12 s after it gives
    /// 120.
    /// </summary>
    public float PongPacketReceived()
    {
        pongPacketReceived = true;
        return (Time.time - timer) * 1000;
    }

    public void Stop()
    {
        running = false;
    }
}
