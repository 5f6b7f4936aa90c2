/*
 * Draws a scrollable list of player names inside a group, so the inner coordinates are relative to
 * the group's corner.
 */
using System;
using UnityEngine;

public class GUIGamePlayerlist : GUIGame {

    private Vector2 scrollPlayersPosition;
    private String[] players = new string[0];

    public void DrawGui(GameObject gameInst) {
        // Affichage de la liste des joueurs
        GUI.BeginGroup(GUIUtils.AlignOnGrid(3, 3, 15, 30));
        GUI.Box(GUIUtils.AlignOnGrid(0, 0, 15, 2), "Liste des joueurs");
        GUI.Box(GUIUtils.AlignOnGrid(0, 2, 15, 28), "");
        // Each name takes 2 grid units with no gap, so the content height is twice the number of
        // names; with no names the list is empty.
        scrollPlayersPosition = GUI.BeginScrollView(GUIUtils.AlignOnGrid(0, 2, 15, 28), scrollPlayersPosition,
                GUIUtils.AlignOnGrid(0, 0, 14, players.Length * 2));
        int ind = 0;
        foreach (String p in players) {
            GUI.Label(GUIUtils.AlignOnGrid(1, ind, 13, 2), p);
            ind += 2;
        }
        GUI.EndScrollView();
        GUI.EndGroup();
    }
}
