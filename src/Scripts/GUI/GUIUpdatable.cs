/*
 * Contract for GUI elements that refresh themselves from the game GameObject.
 */
using UnityEngine;
public interface GUIUpdatable
{
    void UpdateGUI(GameObject gameInst);
}
