/*
 * Animates a loading spinner by stepping through six frames stacked vertically in one texture.
 */
using UnityEngine;

/*
 * Gui de chargement d'information
 */
public class GUIGameLoading : GUIGame {

    private Texture2D loadingMapPng;

    private float timer;
    private int textInd;

    public GUIGameLoading() {
        loadingMapPng = Resources.Load<Texture2D>("Textures/loading_map");
    }

    public void DrawGui(GameObject gameInst) {
        GUI.Box(GUIUtils.AlignOnGrid(17, 17, 8, 8), "");
        // Frame textInd reads the strip from textInd/6 to (textInd+1)/6 of the texture height,
        // e.g. frame 3 starts at 0.5; the frame advances about every 0.2 seconds and goes back to
        // 0 after frame 5.
        GUI.DrawTextureWithTexCoords(GUIUtils.AlignOnGrid(18, 18, 6, 6), loadingMapPng,
						new Rect(0, 1f/6 * textInd, 1, 1f/6), true); // Rectangle: x=0 y=1/6*ind width=1 height=1/6
        if (Time.time - timer > (1 / 5.0)) {
            timer = Time.time;
            textInd = (textInd + 1) % 6;
        }
    }
}
