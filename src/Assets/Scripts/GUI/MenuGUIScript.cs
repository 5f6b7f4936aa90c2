/*
 * MonoBehaviour hosting the menu: Start loads the skin and deck, OnGUI reapplies the skin and
 * draws the current GUIMenu, and screens reach it by SendMessage to swap screens or spawn the Game
 * prefab.
 */
using UnityEngine;

public class MenuGUIScript : MonoBehaviour {
	private GUIMenu actualGui = new GUIMenuMain();

	void Start() {
		GUIUtils.InitializeSkin();
		LGDeck.InitializeDeck();
	}

	void OnGUI() {
		GUI.skin = GUIUtils.LGSkin;
		actualGui.DrawGui(gameObject);
	}

	public void LG_Menu_SetGUI(GUIMenu gui) {
		this.actualGui = gui;
	}

	public void LG_Menu_CreateGameHebergement(GameParameters.HebergementParam infos) {
		Instantiate(Resources.Load<GameObject>("Prefabs/Game")).SendMessage("LG_Game_StartHebergement", infos);
	}

	public void LG_Menu_CreateGameConnexion(GameParameters.ConnexionParam infos) {
		Instantiate(Resources.Load<GameObject>("Prefabs/Game")).SendMessage("LG_Game_StartConnexion", infos);
	}
}
