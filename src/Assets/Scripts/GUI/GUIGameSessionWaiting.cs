/*
 * Chat screen with no controls of its own; all drawing and the typed-out header come from
 * GUIGameWithChat.
 */
using System;
using UnityEngine;

public class GUIGameSessionWaiting : GUIGameWithChat, GUIAnimate {

	public GUIGameSessionWaiting(RemoteServerInfos serverInfos, String finalText)
		: base(serverInfos, finalText) {

	}

}
