/// <summary>
/// Player roles, byte-backed; packets send them by name, not by value.
/// </summary>
public enum Role : byte
{
    NONE = 0, VILLAGER = 1, WITCH = 2, THIEF = 3, CUPIDON = 5,FORTUNETELLER = 6, WEREWOLF = 7
}
