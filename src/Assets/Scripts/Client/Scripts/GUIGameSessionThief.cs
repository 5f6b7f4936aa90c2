/*
 * Lets the player pick a survivor other than themselves to rob. The selection is shown next to the
 * validation button and is sent in a thief response packet only once a name has been chosen.
 */
using System;
using UnityEngine;

public class GUIGameSessionThief : GUIGameWithChat, GUIAnimate {

    private Vector2 scrollSelection;

    private string player = "";

    public GUIGameSessionThief(RemoteServerInfos serverInfos)
        : base(serverInfos, "Voleur, choisis la personne que tu pilleras.") {
    }

    public override void DrawGui(GameObject gameInst) {

        base.DrawGui(gameInst);
        GUI.Box(GUIUtils.AlignOnGrid(3, 7, 15, 2), "Villageois");
        GUI.Box(GUIUtils.AlignOnGrid(3, 9, 15, 30), "");
        // Reserves 3 units per survivor minus the last gap, counting the player's own name even
        // though that row is skipped.
        scrollSelection = GUI.BeginScrollView(GUIUtils.AlignOnGrid(4, 10, 14, 28), scrollSelection,
                GUIUtils.AlignOnGrid(0, 0, 13, 3 * infos.GameSessionSurvivorsName.Length - 1));

        int ind = 0;
        foreach (String surv in infos.GameSessionSurvivorsName) {
            if (surv != infos.Pseudo) {
                if (GUI.Button(GUIUtils.AlignOnGrid(0, ind, 13, 2), surv)) {
                    player = surv;
                }
                ind += 3;
            }
        }

        GUI.EndScrollView();

        GUI.Box(GUIUtils.AlignOnGrid(3, 37, 10, 2), player);
        // A click with no selection does nothing.
        if (GUI.Button(GUIUtils.AlignOnGrid(13, 37, 5, 2), "Valider") && player != "") {
            gameInst.SendMessage("LG_Client_SendPacket", new GameSessionThiefResponsePacket(player));
        }
    }
}
