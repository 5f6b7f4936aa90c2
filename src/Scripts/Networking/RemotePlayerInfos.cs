/// <summary>
/// Per-player data: pseudo, ping in milliseconds, identity and host flag.
/// </summary>
public class RemotePlayerInfos {
    public string Pseudo { get; set; } = "";
    public float Ping { get; set; }
    public string Identity { get; set; } = "";
    public bool Hote { get; set; }
}
