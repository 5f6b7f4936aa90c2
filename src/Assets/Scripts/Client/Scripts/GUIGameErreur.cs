/*
 * Shows an error message with a return button. In critical mode, clicking the button asks the game
 * object to stop the game; otherwise the stored screen is handed back to the game object so the
 * user resumes where they were.
 */
using System;
using UnityEngine;

/*
 * Gui affichant une erreur du serveur
 */
public class GUIGameErreur : GUIGame {

    private String erreur;
    private bool critical;
    private GUIGame returnGui;

    /*
     * Message critique, erreur fatale
     */
    public GUIGameErreur(String erreur) {
        this.erreur = erreur;
        this.critical = true;
    }

    /*
     * Message simple, avec possibilitée de retour
     */
    public GUIGameErreur(String erreur, GUIGame returnGui) {
        this.erreur = erreur;
        this.critical = false;
        this.returnGui = returnGui;
    }

    public void DrawGui(GameObject gameInst) {
        GUI.Box(GUIUtils.AlignOnGrid(3, 17, 36, 9), "");
        GUI.Label(GUIUtils.AlignOnGrid(4, 18, 34, 4), erreur, GUIUtils.Error);
        if (DrawControls(gameInst)) {
            if (critical) {
                gameInst.SendMessage("LG_Game_Stop");
            } else {
                gameInst.SendMessage("LG_GUI_SetGUI", returnGui);
            }
        }
    }

    /// <summary>
    /// Returns true on the frame the return button is clicked; subclasses override it to add
    /// buttons while keeping that contract.
    /// </summary>
    public virtual bool DrawControls(GameObject gameInst) {
        if (GUI.Button(GUIUtils.AlignOnGrid(14, 23, 14, 2), "Retour")) {
            return true;
        }
        return false;
    }
}
