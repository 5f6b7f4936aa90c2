/// <summary>
/// In-game GUI that also reports through IsDone when it has finished.
/// </summary>
public interface GUIGameTemp : GUIGame {
    bool IsDone();
}
