/*
 * Join form: edits the server address and port as strings and, after validating the port, asks the
 * menu object to open a game connection with a new Guid.
 */
using System;
using UnityEngine;

public class GUIMenuConnexion: GUIMenu {
	public string Port = "29965";
	public string Adresse = "127.0.0.1";

	public void DrawGui(GameObject menuInst) {
		GUI.Label(
			GUIUtils.AlignOnGrid(14, 15, 14, 2),
			"Adresse du serveur:");

		Adresse = GUI.TextField(
			GUIUtils.AlignOnGrid(14, 17, 14, 2),
			Adresse);
		
		GUI.Label(
			GUIUtils.AlignOnGrid(14, 20, 14, 2),
			"Port:");

		Port = GUI.TextField(
			GUIUtils.AlignOnGrid(14, 22, 14, 2),
			Port);

		if (GUI.Button(GUIUtils.AlignOnGrid(14, 27, 7, 2), "Retour")) {
			menuInst.SendMessage("LG_Menu_SetGUI", new GUIMenuMain());
		}

		if (GUI.Button(GUIUtils.AlignOnGrid(21, 27, 7, 2), "Rejoindre")) {
			String error = GUIUtils.TestParseInt(Port, 0, 65535);
			if (error != null) {
				// Passing this as the return screen keeps the typed address and port when the user
				// comes back.
				menuInst.SendMessage("LG_Menu_SetGUI", new GUIMenuErreur(error, this));
			} else {
				// This parse runs only after TestParseInt returned null, so the text is a valid
				// port number.
				GameParameters.ConnexionParam connexion = GameParameters.CreateConnexionParams(Adresse, int.Parse(Port), Guid.NewGuid());
				menuInst.SendMessage("LG_Menu_CreateGameConnexion", connexion);
			}
		}
	}

}
