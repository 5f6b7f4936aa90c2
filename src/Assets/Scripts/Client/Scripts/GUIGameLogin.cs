/*
 * Collects the player's pseudo and, when the server asks for one, a password, then sends both in a
 * login packet when the join button is clicked.
 */
using System;
using UnityEngine;

public class GUIGameLogin : GUIGame {

    private bool needPassword;

    private string pseudo = "";
    private string password = "";
    private string pressetPassword = "";

    public GUIGameLogin(bool needPassword) {
        this.needPassword = needPassword;
    }

    /// <summary>
    /// Supplies a known password and hides the password field; the preset value takes priority when
    /// the packet is built.
    /// </summary>
    public GUIGameLogin(String pressetPassword) {
        needPassword = false;
        this.pressetPassword = pressetPassword;
    }

    public void DrawGui(GameObject gameInst) {
        // The box and the join button sit six grid units lower when the password rows are shown.
        GUI.Box(GUIUtils.AlignOnGrid(13, 14, 16, needPassword ? 17 : 11), "");
        GUI.Label(GUIUtils.AlignOnGrid(14, 15, 14, 2), "Pseudo: ");
        pseudo = GUI.TextField(GUIUtils.AlignOnGrid(14, 17, 14, 2), pseudo);

        if (needPassword) {
            GUI.Label(GUIUtils.AlignOnGrid(14, 20, 14, 2), "Mot de passe du serveur:");
            password = GUI.TextField(GUIUtils.AlignOnGrid(14, 22, 14, 2), password);
        }

        if (GUI.Button(GUIUtils.AlignOnGrid(14, needPassword ? 27 : 21, 14, 2), "Rejoindre")) {
            // Uses the preset password first, then the typed one if a password is required, and
            // otherwise an empty string.
            String passwordServer = pressetPassword != "" ? pressetPassword : needPassword ? password : "";
            gameInst.SendMessage("LG_Client_SendPacket", new LoginResponsePacket(pseudo, passwordServer));
        }
    }
}
