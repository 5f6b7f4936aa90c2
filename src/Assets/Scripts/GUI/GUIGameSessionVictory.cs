/*
 * Shows the session's end message and an Ok button that sends one GameSessionEndResponsePacket,
 * then a waiting notice.
 */
using UnityEngine;

public class GUIGameSessionVictory : GUIGame {

	private RemoteServerInfos infos;
	private bool responseSended = false;


	public GUIGameSessionVictory(RemoteServerInfos infos) {
		this.infos = infos;
	}

	public void DrawGui (GameObject gameInst) {
		GUI.Box(GUIUtils.AlignOnGrid(
			3, 
			3,
			36,
			3),
			infos.GameSessionVictoryMessage??""
		);

		// The flag is set on the first click, so the button becomes the waiting box and the packet
		// goes out only once per instance.
		if (!responseSended) {
			if (GUI.Button(GUIUtils.AlignOnGrid(
				13, 
				35,
				16,
				2),
				"Ok")) {
				responseSended = true;
				gameInst.SendMessage("LG_Client_SendPacket", new GameSessionEndResponsePacket());
			}
		} else {
			GUI.Box(GUIUtils.AlignOnGrid(
				13, 
				35,
				16,
				2),
				"En attente des autres joueurs"
			);
		}
	}
}
