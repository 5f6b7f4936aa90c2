/*
 * Lobby screen: lists connected players with the host prefixed by an asterisk, counts them against
 * a 6-player minimum and shows pings while F2 is held. Once infos reports the session ready it
 * offers Jouer, which swaps the GUI to GUIGameChooseDeck.
 */
using System;
using UnityEngine;

public class GUIGameWaitingSession : GUIGameWithChat, GUIUpdatable {

	private Vector2 scrollPlayersPosition;

	private float timer;
	private bool showPing = false;

	public GUIGameWaitingSession(RemoteServerInfos infos): base(infos, "Bienvenue dans le jeu \"Loup Garou\" développé par Alex Martin.") {
		
	}


	public override void DrawGui (GameObject gameInst) {
		base.DrawGui(gameInst);
		GUI.Box(
			GUIUtils.AlignOnGrid(3, 7, 10, 
			2), "Liste des joueurs"
		);
		GUI.Box(
			GUIUtils.AlignOnGrid(13, 7, 5, 2), 
			this.infos.Players.Count + " / 6 (min)"
		);
		GUI.Box(
			GUIUtils.AlignOnGrid(3, 9, 15, 27), ""
		);
		scrollPlayersPosition = GUI.BeginScrollView(
			GUIUtils.AlignOnGrid(3, 9, 15, 27), this.scrollPlayersPosition,
			GUIUtils.AlignOnGrid(0, 0, 14, this.infos.Players.Count * 2)
		);
		int i = 0;
		foreach (RemotePlayerInfos player in this.infos.Players) {
			GUI.Label(
				GUIUtils.AlignOnGrid(1, i, 9, 2), (player.Hote ? "* " : "")+player.Pseudo
			);
			if (showPing) {
				GUI.Label(
					GUIUtils.AlignOnGrid(11, i, 3, 2), 
					Mathf.Round(player.Ping) + " ms",
					GUIUtils.LabelRight
				);
			}
			i += 2;
		}
		GUI.EndScrollView();
		if (this.infos.GameSessionReady) {
			if (GUI.Button(
				GUIUtils.AlignOnGrid(3, 37, 15, 2), 
				"Jouer"
			)) {
				gameInst.SendMessage("LG_GUI_SetGUI",
					new GUIGameChooseDeck(this.infos)
				);
			}
		} else {
			// With 4 players this reads En attente de joueurs: 2; at 6 or more it waits on the
			// host.
			String message = this.infos.Players.Count >= 6 ? "En attente de l'hôte." : "En attente de joueurs: " + (6 - this.infos.Players.Count);
			GUI.Box(
				GUIUtils.AlignOnGrid(3, 37, 15, 2),
				message
			);
		}
	}

	public void UpdateGUI(GameObject gameInst) {
		if (Input.GetKeyDown(KeyCode.F2)) {
			// Resetting timer to 0 makes the next check pass at once, so a PlayerInfosRequest goes
			// out on the press frame; e.g. pressed at Time.time 10, it sends and stores 10, then
			// sends again once the time passes 12.5 while F2 stays down.
			this.timer = 0;
			this.showPing = true;
		}
		if (Input.GetKey(KeyCode.F2) && Time.time - timer > 2.5) {
			this.timer = Time.time;
			gameInst.SendMessage("LG_Client_SendPacket", new PlayerInfosRequest());
		}
		if (Input.GetKeyUp(KeyCode.F2)) {
			this.showPing = false;
		}
	}

}
