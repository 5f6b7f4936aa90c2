/*
 * Contract for in-game GUI screens drawn against the game's GameObject.
 */
using UnityEngine;

public interface GUIGame {
    void DrawGui(GameObject gameInst);
}
