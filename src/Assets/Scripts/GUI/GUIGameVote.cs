/*
 * Voting screen: shows each voter's current target and a list of candidates whose buttons send a
 * GameVoteBallotPacket on every click. myVote only echoes the last local choice in the bottom box,
 * while the tally itself is read from infos.
 */
using System;
using UnityEngine;

public class GUIGameVote : GUIGameWithChat {

	private String myVote = "";

	private Vector2 scrollSubmits;
	private Vector2 scrollOptions;

	public GUIGameVote(RemoteServerInfos server, String raisonDuVote)
	: base(server, raisonDuVote) {


	}

	public override void DrawGui(GameObject gameInst) {
		base.DrawGui(gameInst);
		GUI.Box(
			GUIUtils.AlignOnGrid(3, 7, 15, 2), "Votes"
		);
		GUI.Box(
			GUIUtils.AlignOnGrid(3, 9, 15, 6), ""
		);
		// Both collections must be present before the tally is drawn; otherwise only the empty
		// frame shows.
		if (this.infos.GameVoteSubmits != null && this.infos.GameVoteVoters != null) {
			this.scrollSubmits = GUI.BeginScrollView(
				GUIUtils.AlignOnGrid(4, 9, 14, 6), scrollSubmits,
				GUIUtils.AlignOnGrid(0, 0, 13, 2 * this.infos.GameVoteVoters.Length)
			);
			int i = 0;
			foreach (String voter in this.infos.GameVoteVoters) {
				GUI.Label(
					GUIUtils.AlignOnGrid(0, i, 5, 2), 
					voter
				);
				GUI.Label(
					GUIUtils.AlignOnGrid(5, i, 3, 2),
					"->",
					GUIUtils.LabelCenter
				);
				// Voters with no submitted ballot yet show ?.
				String target = this.infos.GameVoteSubmits.ContainsKey(voter) ? this.infos.GameVoteSubmits[voter] : "?";
				GUI.Label(
					GUIUtils.AlignOnGrid(8, i, 5, 2), 
					target,
					GUIUtils.LabelRight
				);
				i += 2;
			}


			GUI.EndScrollView();
		}
		GUI.Box(
			GUIUtils.AlignOnGrid(3, 16, 15, 2), "Candidats"
		);
		GUI.Box(
			GUIUtils.AlignOnGrid(3, 18, 15, 18), ""
		);
		if (this.infos.GameVoteOptions != null) {
			this.scrollOptions = GUI.BeginScrollView(
				GUIUtils.AlignOnGrid(4, 19, 14, 16), scrollOptions,
				GUIUtils.AlignOnGrid(0, 0, 13, 3 * this.infos.GameVoteOptions.Length + 2)
			);
			// Voting for nobody sends an empty target string.
			if (GUI.Button(GUIUtils.AlignOnGrid(0, 0, 13, 2), "[ Personne ]")) {
				this.myVote = "";
				gameInst.SendMessage("LG_Client_SendPacket",
					new GameVoteBallotPacket("")
				);
			}
			int i = 3;
			// The local player is never offered as a candidate, and rows step by 3 from row 3,
			// leaving the top rows for the none button.
			foreach (String player in this.infos.GameVoteOptions) {
				if (player != this.infos.Pseudo) {
					if (GUI.Button(GUIUtils.AlignOnGrid(0, i, 13, 2), player)) {
						this.myVote = player;
						gameInst.SendMessage("LG_Client_SendPacket",
							new GameVoteBallotPacket(player)
						);
					}
					i += 3;
				}
			}
			GUI.EndScrollView();
		}
		GUI.Box(
			GUIUtils.AlignOnGrid(3, 37, 15, 2), this.myVote
		);
	}

}
