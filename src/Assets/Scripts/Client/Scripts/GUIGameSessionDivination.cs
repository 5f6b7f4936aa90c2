/*
 * Reveals a player's role: thunder flashes across the screen, then the player's name and role card
 * appear inside a crystal ball. StepByStepAnimation drives the timing by flipping flags that
 * DrawGui reads each frame. IsDone turns true only when the coroutine has finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GUIGameSessionDivination : GUIGameTemp, GUIGame, GUIAnimate {

    private Texture2D foregroundCrystal;
    private Texture2D crystal;
    private Texture2D thunder;

    private String player;
    private Role playerRole;

    private bool thunderOn;
    private bool displayRole;
    private bool done;

    public GUIGameSessionDivination(String player, Role playerRole) {
        foregroundCrystal = Resources.Load<Texture2D>("Textures/CrystalForeground");
        crystal = Resources.Load<Texture2D>("Textures/Crystal");
        thunder = Resources.Load<Texture2D>("Textures/Thunder");
        this.player = player;
        this.playerRole = playerRole;
    }

    public void DrawGui(GameObject gameInst) {
        // The drawing order sets the layering: thunder at the back, then the crystal, then the
        // name and card, then the crystal foreground on top, so the card looks as if it were seen
        // through the glass.
        if (thunderOn) {
            GUI.DrawTexture(GUIUtils.AlignOnGrid(0, 0, 42, 42), thunder);
        }
        GUI.DrawTexture(GUIUtils.AlignOnGridCenter(7, 6, 28, 28, 28), crystal);
        if (displayRole) {
            GUI.Box(GUIUtils.AlignOnGrid(17, 11, 8, 2), player);
            GUI.DrawTexture(GUIUtils.AlignOnGridCenter(7, 5, 28, 28, 10), LGDeck.Textures[playerRole]);
        }
        GUI.DrawTexture(GUIUtils.AlignOnGridCenter(7, 6, 28, 28, 28), foregroundCrystal);
    }

    public bool IsDone() {
        return done;
    }

    public IEnumerator StepByStepAnimation() {
        // Plays three 0.05-second flashes spaced 0.5 and 0.3 seconds apart; the role appears about
        // 1.05 seconds in and the animation ends 3 seconds later.
        yield return new WaitForSeconds(0.1f);
        thunderOn = true;
        yield return new WaitForSeconds(0.05f);
        thunderOn = false;
        yield return new WaitForSeconds(0.5f);
        thunderOn = true;
        yield return new WaitForSeconds(0.05f);
        thunderOn = false;
        yield return new WaitForSeconds(0.3f);
        thunderOn = true;
        yield return new WaitForSeconds(0.05f);
        thunderOn = false;
        displayRole = true;
        yield return new WaitForSeconds(3);
        done = true;
    }
}
