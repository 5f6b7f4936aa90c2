/*
 * Lets the player pick two lovers. Two slot buttons show the current picks; clicking one opens a
 * scroll list of survivors, and choosing a name fills that slot and closes the list. The
 * validation button sends the pair only when both slots are filled.
 */
using System;
using UnityEngine;

public class GUIGameSessionCupidon : GUIGameWithChat, GUIAnimate {

    private Vector2 scrollSelection;

    /// <summary>
    /// -1 means no slot is being edited; 0 or 1 is the slot whose list is open.
    /// </summary>
    private int selectIndex = -1;
    private string[] players = { "", "" };

    public GUIGameSessionCupidon( RemoteServerInfos server)
        : base(server, "Cupidon, choisis les deux personnes qui finiront leur vie ensemble.") {
    }

    public override void DrawGui(GameObject gameInst ) {
        base.DrawGui(gameInst);

        if (selectIndex == -1) {
            GUI.Label(GUIUtils.AlignOnGrid(3, 7, 15, 2), "Premier amoureux");
            if (GUI.Button(GUIUtils.AlignOnGrid(3, 9, 15, 2), players[0])) {
                selectIndex = 0;
            }

            GUI.Label(GUIUtils.AlignOnGrid(3, 12, 15, 2), "Deuxième amoureux");
            if (GUI.Button(GUIUtils.AlignOnGrid(3, 14, 15, 2), players[1])) {
                selectIndex = 1;
            }
        } else {
            GUI.Label(GUIUtils.AlignOnGrid(3,  7, 15, 2), selectIndex == 0 ? "Premier amoureux" : "Deuxième amoureux");
            GUI.Box(GUIUtils.AlignOnGrid(3, 9, 15, 26), "");
            // Each survivor row is 2 units tall with a 1-unit gap, so 4 survivors need 11 units.
            scrollSelection = GUI.BeginScrollView(GUIUtils.AlignOnGrid(4, 10, 14, 24), scrollSelection,
                    GUIUtils.AlignOnGrid(0, 0, 13, 3 * infos.GameSessionSurvivorsName.Length - 1));

            int ind = 0;
            foreach (String surv in infos.GameSessionSurvivorsName) {
                // The name already in the other slot is left out, so both lovers can never be the
                // same person; ind advances only for rows that are shown, so the skipped name
                // leaves no gap.
                if (surv != players[selectIndex == 0 ? 1 : 0]) {
                    if (GUI.Button(GUIUtils.AlignOnGrid(0, ind + 1, 13, 2), surv)) {
                        players[selectIndex] = surv;
                        selectIndex = -1;
                    }
                    ind += 3;
                }
            }

            GUI.EndScrollView();
        }

        // The button is drawn every frame; a click while a slot is empty is ignored.
        if (GUI.Button(GUIUtils.AlignOnGrid(3, 37, 15, 2), "Valider") && players[0] != "" &&  players[1] != "") {
            gameInst.SendMessage("LG_Client_SendPacket", new GameSessionCupidonResponsePacket(players[0], players[1]));
        }
    }
}
