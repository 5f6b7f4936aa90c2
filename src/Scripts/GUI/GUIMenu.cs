/*
 * Contract for menu GUI screens drawn against the menu's GameObject.
 */
using UnityEngine;

public interface GUIMenu {
    void DrawGui(GameObject menuInst);
}
