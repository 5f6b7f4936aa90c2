/*
 * Watchdog that sets Timeout once more than 9 seconds pass without PingPacketReceived. Its clock
 * starts at the first UpdateTimer call, not at construction, and Stop freezes it.
 */
using UnityEngine;

public class Ponger
{
    

    private float timer;
    private bool start;
    private bool running = true;
    public bool Timeout { get; private set; }

    public void UpdateTimer()
    {
        if (!start)
        {
            timer = Time.time;
            start = true;
        }
        if (running && Time.time - timer > 9.0f)
        {
            Timeout = true;
        }
    }

    public void PingPacketReceived()
    {
        timer = Time.time;
    }

    public void Stop()
    {
        running = false;
    }
}
