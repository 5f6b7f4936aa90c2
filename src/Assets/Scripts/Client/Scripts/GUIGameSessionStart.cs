/*
 * Opens a game session: a caption types itself out and slides up, then the player's own role card
 * grows into view with a ready button. Clicking the button sends one start response and swaps the
 * button for a waiting message. The screen has no completion flag and stays until it is replaced.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GUIGameSessionStart : GUIGame, GUIAnimate {

    private RemoteServerInfos infoServeur;

    /// <summary>
    /// The start position is computed when the screen is created; the slide measures from whatever
    /// value this field holds when it begins.
    /// </summary>
    private Rect position = GUIUtils.AlignOnGrid(8, 18, 26, 6);
    private String text = "";
    private bool showCard;

    private bool responseSended = false;
    private float scale;

    public GUIGameSessionStart(RemoteServerInfos infoServeur) {
        this.infoServeur = infoServeur;
    }

    public void DrawGui(GameObject gameInst) {
        GUI.Box(position, text, GUIUtils.LargeTextBox);

        if (showCard) {
            GUI.DrawTexture(GUIUtils.AlignOnGridCenter(13, 16, 16, 16, 16 * scale), LGDeck.Textures[infoServeur.GameSessionRole]);
            if (!responseSended) {
                if (GUI.Button(GUIUtils.AlignOnGrid(13, 35, 16, 2), "Je suis prêt")) {
                    responseSended = true;
                    gameInst.SendMessage("LG_Client_SendPacket", new GameSessionStartResponsePacket());
                }
            } else {
                GUI.Box(GUIUtils.AlignOnGrid(13, 35, 16, 2), "En attente des autres joueurs");
            }
        }
    }

    public IEnumerator StepByStepAnimation() {
        foreach (char c in "La partie commence, voici votre carte") {
            text += c;
            yield return new WaitForSeconds(0.05f);
        }

        yield return new WaitForSeconds(0.5f);

        // Moves the box in 60 equal steps from its start to Screen.height / 42 * 3, reading the
        // screen height when the slide begins.
        float yIncrementation = ((float) Screen.height / 42 * 3 - position.y) / 60;
        for (int i = 0; i < 60; i++) {
            position.y += yIncrementation;
            yield return new WaitForSeconds(0.01f);
        }

        showCard = true;
        scale = 0;
        while (scale < 1) {
            yield return new WaitForSeconds(0.01f);
            scale += 0.1f;
        }
    }
}
