/*
 * Lists each player who died in the night with their role card and a sentence naming the role and
 * the cause of death. When the player clicks Ok, it sends a single acknowledgement. The names and
 * their records come from the dead survivors dictionary in the server information.
 */
using System;
using UnityEngine;

public class GUIGameSessionDeadSurvivors : GUIGame {

    /// <summary>
    /// Set once the acknowledgement is sent so that it goes out only once; the button is then
    /// replaced by a waiting message.
    /// </summary>
    private bool responseSended = false;
    private Vector2 scrollDeadSurvivors;

    private RemoteServerInfos infos;
    private float[] logoSize;

    public GUIGameSessionDeadSurvivors(RemoteServerInfos infos) {
        this.infos = infos;
        this.logoSize = new float[infos.GameSessionDeadSurvivors.Count];
    }

    public void DrawGui(GameObject gameInst) {
        GUI.Box(GUIUtils.AlignOnGrid(3, 3, 36, 3), "Ces personnes sont mortes cette nuit");
        scrollDeadSurvivors = GUI.BeginScrollView(GUIUtils.AlignOnGrid(4, 7, 35, 33), scrollDeadSurvivors,
                GUIUtils.AlignOnGrid(0, 0, 34, 9 * infos.GameSessionDeadSurvivors.Count - 1));

        int ind = 0;
        foreach (String surv in infos.GameSessionDeadSurvivors.Keys) {
            GUI.Box(GUIUtils.AlignOnGrid(0, ind, 34, 8), "");
            GUI.DrawTexture(GUIUtils.AlignOnGridCenter(0, ind, 8, 8, 7.8f), LGDeck.Textures[infos.GameSessionDeadSurvivors[surv].Role]);
            // The sentence combines the pseudo, the role's display name and the phrase returned by
            // GetDeathReason.
            GUI.Label(GUIUtils.AlignOnGrid(8, ind, 26, 8), surv + " qui n'était autre que " + LGDeck.Names[infos.GameSessionDeadSurvivors[surv].Role]
                    + " mort " + GetDeathReason(infos.GameSessionDeadSurvivors[surv].Reason) + ".");
            ind += 9;
        }

        GUI.EndScrollView();

        if (!responseSended) {
            if (GUI.Button(GUIUtils.AlignOnGrid(13, 35, 16, 2), "Ok")) {
                responseSended = true;
                gameInst.SendMessage("LG_Client_SendPacket", new GameSessionDeadResponsePacket());
            }
        } else {
            GUI.Box(GUIUtils.AlignOnGrid(13, 35, 16, 2), "En attente des autres joueurs");
        }
    }

    /// <summary>
    /// Maps a cause of death to the phrase placed after "mort"; a hunter kill yields an empty
    /// phrase, and any reason not listed yields "par hasard".
    /// </summary>
    public String GetDeathReason(DeathReason reason) {
        switch (reason) {
            case DeathReason.HUNTER_KILL:
                return "";
            case DeathReason.INCOUPLE_KILL:
                return "par amour";
            case DeathReason.LG_KILL:
                return "suite aux griffures des loups garous";
            case DeathReason.VILLAGER_KILL:
                return "éxécuté publiquement";
            case DeathReason.WITCH_KILL:
                return "par empoisonnement";
            default:
                return "par hasard";
        }
    }
}
