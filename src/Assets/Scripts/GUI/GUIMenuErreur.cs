/*
 * Error screen: shows a message in the red Error style and a Retour button that reinstates the
 * GUIMenu it was given, with that screen's entered values kept.
 */
using System;
using UnityEngine;

public class GUIMenuErreur: GUIMenu {

	private String erreur;
	private GUIMenu returnGui;

	public GUIMenuErreur(String erreur, GUIMenu returnGui) {
		this.erreur = erreur;
		this.returnGui = returnGui;
	}

	public void DrawGui(GameObject menuInst) {
		GUI.Label(
			GUIUtils.AlignOnGrid(0, 18, 42, 2),
			erreur,
			GUIUtils.Error);

		if (GUI.Button(GUIUtils.AlignOnGrid(14, 21, 14, 2), "Retour")) {
			menuInst.SendMessage("LG_Menu_SetGUI", returnGui);
		}
	}

}
