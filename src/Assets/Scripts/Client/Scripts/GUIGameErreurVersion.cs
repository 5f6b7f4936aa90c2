/*
 * A critical error screen for an incompatible server version, which adds a download button beside
 * a half-width return button.
 */
using System;
using UnityEngine;

public class GUIGameErreurVersion : GUIGameErreur {

    private string telechargement;

    public GUIGameErreurVersion(string version, string telechargement)
				: base("La version du serveur n'est pas compatible: serveur " + version) {
        this.telechargement = telechargement;
    }

    public override bool DrawControls(GameObject gameInst) {
        if (GUI.Button(GUIUtils.AlignOnGrid(14, 23, 7, 2), "Retour")) {
            return true;
        }
        if (GUI.Button(GUIUtils.AlignOnGrid(21, 23, 7, 2), "Telecharger")) {
            Uri uri;
            // The link is opened with the system's default handler only when it parses as an
            // absolute http or https address; any other value makes the button do nothing. The
            // method still returns false, so the error screen stays up.
            if (Uri.TryCreate(telechargement, UriKind.Absolute, out uri)
                    && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)) {
                System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(telechargement) { UseShellExecute = true });
            }
        }
        return false;
    }
}
