/*
 * Shows a card swap: the player's old card and the stolen card slide past each other until each
 * sits where the other started, then the screen reports done after a one-second pause.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GUIGameSessionSwapRole : GUIGameTemp, GUIGame, GUIAnimate {

    private Role from;
    private Role to;

    private Rect position1 = GUIUtils.AlignOnGridCenter(3, 14, 14, 14, 14);
    private Rect position2 = GUIUtils.AlignOnGridCenter(23, 14, 14, 14, 14);

    private bool done;

    public GUIGameSessionSwapRole(Role from, Role to) {
        this.from = from;
        this.to = to;
    }

    public void DrawGui(GameObject gameInst) {
        GUI.Box(GUIUtils.AlignOnGrid(3, 10, 14, 2), "Ta carte");
        GUI.DrawTexture(position1, LGDeck.Textures[from]);
        GUI.Box(GUIUtils.AlignOnGrid(23, 10, 14, 2), "La carte du voleur");
        GUI.DrawTexture(position2, LGDeck.Textures[to]);
    }

    public bool IsDone() {
        return done;
    }

    public IEnumerator StepByStepAnimation() {
        // Each card moves a hundredth of the gap per step in opposite directions, so after 100
        // steps their x positions are exchanged; the labels stay where they are.
        float incrementX = (position2.x - position1.x) / 100;

        for (int i = 0; i < 100; i++) {
            position1.x += incrementX;
            position2.x -= incrementX;
            yield return new WaitForSeconds(0.01f);
        }

        yield return new WaitForSeconds(1);

        done = true;
    }
}
