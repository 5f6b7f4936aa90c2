/*
 * Witch's night screen: on top of the chat layout it offers the revive potion for the first dead
 * survivor and the poison potion against a living player other than the local one. Both choices
 * stay in fields until Valider sends them together in a GameSessionWitchResponsePacket. An empty
 * string in either field means that potion is not used.
 */
using System;
using UnityEngine;

public class GUIGameSessionWitch : GUIGameWithChat {

	private String killedPlayer = "";
	private String revivedPlayer = "";

	private Vector2 scrollPoison;

	public GUIGameSessionWitch(RemoteServerInfos server)
		:base(server, "Sorcière, veut tu utiliser une de tes potions ?") {

	}


	public override void DrawGui(GameObject gameInst) {
		base.DrawGui(gameInst);
		if (this.infos.GameSessionWitchRevivePotion) {
			if (this.infos.GameSessionDeadSurvivors.Count > 0) {
				String deadPlayer = this.infos.GetFirstDeadSurvivor();

				GUI.Box(
					GUIUtils.AlignOnGrid(3, 7, 15, 4),
					""
				);

				GUI.Label(
					GUIUtils.AlignOnGrid(3, 7, 15, 2),
					"Cette Personne est morte:",
					GUIUtils.LabelCenter
				);

				GUI.Label(
					GUIUtils.AlignOnGrid(3, 9, 15, 2),
					deadPlayer,
					GUIUtils.LabelCenter
				);

				// The same button toggles: with a revive pending it reads Annuler and clears
				// revivedPlayer, otherwise it stores deadPlayer.
				if (GUI.Button(GUIUtils.AlignOnGrid(3, 11, 15, 2), this.revivedPlayer != "" ? "Annuler" : "Ressusciter cette personne"))
					this.revivedPlayer = this.revivedPlayer != "" ? "" : deadPlayer;
			} else {
				GUI.Box(
					GUIUtils.AlignOnGrid(3, 7, 15, 2),
					"Personne n'est mort cette nuit."
				);
			}
		}
		if (this.infos.GameSessionWitchKillPotion) {
			GUI.Box(
				GUIUtils.AlignOnGrid(3, 14, 15, 2),
				"Potion de poison"
			); 
			GUI.Box(
				GUIUtils.AlignOnGrid(3, 16, 15, 18),
				""
			);

			// The content height reserves 3 rows per survivor plus 2 for the none button, and
			// players filtered out below leave that space empty; e.g. 4 survivors with the local
			// player among them give buttons at rows 3, 6 and 9 in 14 rows.
			this.scrollPoison = GUI.BeginScrollView(
				GUIUtils.AlignOnGrid(4, 16, 14, 18),
				this.scrollPoison,
				GUIUtils.AlignOnGrid(0, 0, 13, 3 * this.infos.GameSessionSurvivorsName.Length + 2)
			);
			if (GUI.Button(GUIUtils.AlignOnGrid(0, 0, 13, 2), "[ Personne ]")) {
				this.killedPlayer = "";
			}
			int i = 3;
			foreach (String player in this.infos.GameSessionSurvivorsName) {
				if (player != this.infos.Pseudo && !this.infos.GameSessionDeadSurvivors.ContainsKey(player)) {
					if (GUI.Button(GUIUtils.AlignOnGrid(0, i, 13, 2), player)) {
						this.killedPlayer = player;
					}
					i += 3;
				}
			}
			GUI.EndScrollView();
			GUI.Box(
				GUIUtils.AlignOnGrid(3, 34, 15, 2), this.killedPlayer != "" ? this.killedPlayer :  "[ Personne ]"
			);
		}

		if (GUI.Button(GUIUtils.AlignOnGrid(3, 37, 15, 2), "Valider")) {
			gameInst.SendMessage("LG_Client_SendPacket", 
				new GameSessionWitchResponsePacket(killedPlayer, revivedPlayer)
			);
		}
	}
}
