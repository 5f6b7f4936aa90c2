/*
 * Main menu: Heberger and Rejoindre swap in a new form instance on each click, and Quitter closes
 * the application (ignored in the editor).
 */
using UnityEngine;

public class GUIMenuMain: GUIMenu {

	public void DrawGui(GameObject menuInst) {
		if (GUI.Button(GUIUtils.AlignOnGrid(14, 15, 14, 2), "Heberger")) {
			menuInst.SendMessage("LG_Menu_SetGUI", new GUIMenuHebergement());
		}

		if (GUI.Button(GUIUtils.AlignOnGrid(14, 18, 14, 2), "Rejoindre")) {
			menuInst.SendMessage("LG_Menu_SetGUI", new GUIMenuConnexion());
		}

		if (GUI.Button(GUIUtils.AlignOnGrid(14, 23, 14, 2), "Quitter")) {
			Application.Quit();
		}
	}

}
