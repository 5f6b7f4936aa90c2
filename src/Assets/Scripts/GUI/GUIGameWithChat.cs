/*
 * Abstract base for in-game screens: draws a header box whose text is typed out by
 * StepByStepAnimation, the chat history from infos.Messages, and a text field that sends
 * GameChatSendPacket. Subclasses call base.DrawGui first and draw their own controls in the left
 * columns.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class GUIGameWithChat : GUIGame, GUIAnimate {

	protected RemoteServerInfos infos;

	private string welcomeGuiMessageFinal;
	private string welcomeGuiMessage = "";
	private Vector3 scrollMessagesPosition = Vector3.zero;
	private string chatMessage = "";

	public GUIGameWithChat(RemoteServerInfos infos, string welcomeGuiMessage) {
		this.infos = infos;
		this.welcomeGuiMessageFinal = welcomeGuiMessage;
	}

	public virtual void DrawGui(GameObject gameInst) {
		GUI.Box(GUIUtils.AlignOnGrid(
			3,
			3,
			36,
			3), 
			welcomeGuiMessage
		);

		GUI.Box(
			GUIUtils.AlignOnGrid(21, 7,18, 2),
			"Messages"
		);
		GUI.Box(
			GUIUtils.AlignOnGrid(21, 9, 18, 30), ""
		);
		this.scrollMessagesPosition = GUI.BeginScrollView(
			GUIUtils.AlignOnGrid(21, 9, 18, 30),
			scrollMessagesPosition,
			GUIUtils.AlignOnGrid(0, 0, 17, this.infos.Messages.Count * 2)
		);
		int i = 0;
		foreach (String str in this.infos.Messages) {
			GUI.Label(
				GUIUtils.AlignOnGrid(1, i, 16, 2),
				str
			);
			i += 2;
		}
		GUI.EndScrollView();

		chatMessage = GUI.TextField(GUIUtils.AlignOnGrid(21, 39, 13, 2), chatMessage);
		// GUI.Button is evaluated before the empty check, so the button is drawn every frame, and
		// an empty message is never sent.
		if (GUI.Button(GUIUtils.AlignOnGrid(34, 39, 5, 2), "Envoyer") && chatMessage != "") {
			gameInst.SendMessage("LG_Client_SendPacket", new GameChatSendPacket(chatMessage));
			chatMessage = "";
		}
	}

	/// <summary>
	/// Appends one character every 0.05 s, so a 40-character message is complete after about 2 s;
	/// until then DrawGui shows the partial text.
	/// </summary>
	public IEnumerator StepByStepAnimation() {
		foreach (Char chaine in this.welcomeGuiMessageFinal) {
			this.welcomeGuiMessage += chaine;

			yield return new WaitForSeconds(0.05f);
		}
	}


}
