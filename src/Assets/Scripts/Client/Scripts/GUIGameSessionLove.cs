/*
 * Animates the lovers' announcement: a caption types itself out, the box slides up, a heart grows,
 * then the two names appear. The coroutine changes the position, the scale and the flags that
 * DrawGui reads, and sets done four seconds after the names appear.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GUIGameSessionLove : GUIGameTemp, GUIGame, GUIAnimate {

    private bool done;

    private Texture2D heart;

    private String player1;
    private String player2;
    private String text;

    private Rect position = GUIUtils.AlignOnGrid(8, 18, 26, 6);
    private float scale;

    private bool showHeart = false;
    private bool showPseudo = false;

    public GUIGameSessionLove(String player1, String player2) {
        this.player1 = player1;
        this.player2 = player2;
        heart = Resources.Load<Texture2D>("Textures/Heart");
    }

    public void DrawGui(GameObject gameInst) {
        GUI.Box(position, text, GUIUtils.LargeTextBox);

        if (showHeart) {
            GUI.DrawTexture(GUIUtils.AlignOnGridCenter(13, 16, 16, 16, 20 * scale), heart);
        }

        if (showPseudo) {
            GUI.Label(GUIUtils.AlignOnGrid(17, 21, 8, 2), player1, GUIUtils.LabelCenter);
            GUI.Label(GUIUtils.AlignOnGrid(17, 24, 8, 2), "+", GUIUtils.LabelCenter);
            GUI.Label(GUIUtils.AlignOnGrid(17, 27, 8, 2), player2, GUIUtils.LabelCenter);
        }
    }

    public bool IsDone() {
        return done;
    }

    public IEnumerator StepByStepAnimation() {
        // text starts as null; in C#, appending a char to null yields that char as a string, so
        // the first step works. One character is added every 0.05 seconds.
        foreach (char c in "La flèche de cupidon vous a traversé") {
            text += c;
            yield return new WaitForSeconds(0.05f);
        }

        yield return new WaitForSeconds(0.5f);

        // The step is sized so that 60 steps end exactly at Screen.height / 42 * 3: on an
        // 840-pixel screen the target is 60, so a box starting at y 360 moves by -5 each step.
        float yIncrementation = ((float) Screen.height / 42 * 3 - position.y) / 60;
        for (int i = 0; i < 60; i++) {
            position.y += yIncrementation;
            yield return new WaitForSeconds(0.01f);
        }

        showHeart = true;
        scale = 0;
        // The scale rises by 0.1 every 0.01 seconds, so the heart reaches full size in about ten
        // steps.
        while (scale < 1) {
            yield return new WaitForSeconds(0.01f);
            scale += 0.1f;
        }

        showPseudo = true;

        yield return new WaitForSeconds(4);

        done = true;
    }
}
