/*
 * Hosting form: edits address, port and server password, validates the port the same way as the
 * join form, and sends a HebergementParam with a new Guid to the menu object.
 */
using System;
using System.Net;
using UnityEngine;

public class GUIMenuHebergement: GUIMenu {
	public string adresse = "127.0.0.1";
	public string Port = "29965";
	public string MotDePasse = "";

	public Vector2 scrollViewIP;
	private IPAddress[] adresses;

	public GUIMenuHebergement() {
		// The DNS lookup of the local host runs in the constructor, so it happens each time this
		// form is created from the main menu.
		IPHostEntry ipEntry = Dns.GetHostEntry(Dns.GetHostName());
		adresses = ipEntry.AddressList;
	}

	public void DrawGui(GameObject menuInst) {
		GUI.Label(
			GUIUtils.AlignOnGrid(14, 10, 14, 2),
			"Adresse:");
		
		adresse = GUI.TextField(
			GUIUtils.AlignOnGrid(14, 12, 14, 2),
			adresse);

		GUI.Label(
			GUIUtils.AlignOnGrid(14, 15, 14, 2),
			"Port:");

		Port = GUI.TextField(
			GUIUtils.AlignOnGrid(14, 17, 14, 2),
			Port);

		GUI.Label(
			GUIUtils.AlignOnGrid(14, 20, 14, 2),
			"Mot de passe du serveur:");

		MotDePasse = GUI.TextField(
			GUIUtils.AlignOnGrid(14, 22, 14, 2),
			MotDePasse);

		if (GUI.Button(GUIUtils.AlignOnGrid(14, 27, 7, 2), "Retour")) {
			menuInst.SendMessage("LG_Menu_SetGUI", new GUIMenuMain());
		}

		if (GUI.Button(GUIUtils.AlignOnGrid(21, 27, 7, 2), "Heberger")) {
			String error = GUIUtils.TestParseInt(Port, 0, 65535);
			if (error != null) {
				// On an invalid port the error screen returns to this same instance, so the
				// entered fields are kept.
				menuInst.SendMessage("LG_Menu_SetGUI", new GUIMenuErreur(error, this));
			} else {
				GameParameters.HebergementParam hebergementArgs = GameParameters.CreateHebergementParams(adresse, int.Parse(Port), MotDePasse, Guid.NewGuid());
				menuInst.SendMessage("LG_Menu_CreateGameHebergement", hebergementArgs);
			}
		}
	}

}
