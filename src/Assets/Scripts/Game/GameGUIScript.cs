/*
 * Draws the in-game GUI on each OnGUI pass: an optional countdown box, then either the
 * Escape-toggled game menu or the current screen. A temporary screen is drawn in place of the
 * current one until it reports that it is done. Screens are set through public handlers, which
 * also start a screen's step-by-step animation coroutine when it supports one.
 */
using UnityEngine;

public class GameGUIScript : MonoBehaviour
{
    private bool gameMenu;
    private bool timerRunning;
    private float triggerTime;
    private float timer;
    private GUIGame actualGui;
    private GUIGameTemp tempGui;

    private void OnGUI()
    {
        GUI.skin = GUIUtils.LGSkin;

        if (timerRunning)
        {
            // Remaining seconds are the duration minus the time elapsed; with triggerTime 90 and
            // 20 s elapsed, 70 shows as 1 : 10.
            float time = (triggerTime - (Time.time - timer));
            
            int minutes = (int)(time / 60);
            int secondes = (int)(time - minutes * 60);
            GUI.Box(GUIUtils.AlignOnGrid(13, 0, 16, 2), minutes + " : " + secondes);
            // On the pass that detects expiry, the box has already been drawn once more.
            if (Time.time - timer > triggerTime)
                timerRunning = false;
        }

        if (gameMenu)
        {
            DrawGameMenu();
        }
        else
        {
            if (tempGui != null)
            {
                tempGui.DrawGui(gameObject);
                if (tempGui.IsDone())
                    tempGui = null;
            }
            else
            {
                // actualGui must already be set by the first pass that has the menu closed and no
                // temporary screen.
                actualGui.DrawGui(gameObject);
            }
        }
    }

    private void Update()
    {
        if (actualGui != null && actualGui is GUIUpdatable)
            ((GUIUpdatable)actualGui).UpdateGUI(gameObject);
        if (Input.GetKeyDown(KeyCode.Escape))
            gameMenu = !gameMenu;
    }

    private void DrawGameMenu()
    {
        if(GUI.Button(GUIUtils.AlignOnGrid(14, 18, 14, 2), "Déconnexion"))
        {
            // Stops the client, then the game; LG_Game_Stop destroys this object.
            gameObject.SendMessage("LG_Client_Stop");
            gameObject.SendMessage("LG_Game_Stop");
        }
        if (GUI.Button(GUIUtils.AlignOnGrid(14, 21, 14, 2), "Reprendre le jeu"))
            gameMenu = false;
    }

    public void LG_GUI_SetGUI(GUIGame gui)
    {
        actualGui = gui;
        if(gui is GUIAnimate)
        {
            StartCoroutine(((GUIAnimate)gui).StepByStepAnimation());
        }
    }

    public void LG_GUI_SetTempGUI(GUIGameTemp gui)
    {
        tempGui = gui;
        if (gui is GUIAnimate)
        {
            StartCoroutine(((GUIAnimate)gui).StepByStepAnimation());
        }
    }

    public void LG_Start_Timer(float triggerTime)
    {
        timer = Time.time;
        this.triggerTime = triggerTime;
        timerRunning = true;
    }

    public void LG_Stop_Timer()
    {
        timerRunning = false;
    }
}
