/*
 * Shared GUI helpers: a skin and styles sized to the screen height, a 42×42 screen grid for
 * layout, integer range validation and solid-color textures. InitializeSkin must run before any
 * style property is read, as they are null until then.
 */
using UnityEngine;

public class GUIUtils
{
	public static GUISkin LGSkin { get; private set; }
	public static GUIStyle Error { get; private set; }
	public static GUIStyle LabelRight { get; private set; }
	public static GUIStyle LabelCenter { get; private set; }
	public static GUIStyle LargeTextBox { get; private set; }
	public static GUIStyle OpaqueBox { get; private set; }

	public static void InitializeSkin() {
		LGSkin = Resources.Load<GUISkin>("DefaultSkin");
		// Font sizes equal one grid row; at 840 px height that is 20 px. They are fixed at call
		// time, so a later resolution change keeps the old sizes.
		LGSkin.label.fontSize = Screen.height / 42;
		LGSkin.label.alignment = TextAnchor.MiddleLeft;
		LGSkin.button.fontSize = Screen.height / 42;
		LGSkin.textField.fontSize = Screen.height / 42;
		LGSkin.textField.alignment = TextAnchor.MiddleLeft;
		LGSkin.box.fontSize = Screen.height / 42;
		LGSkin.box.alignment = TextAnchor.MiddleCenter;

		GUIUtils.Error = new GUIStyle("label");
		GUIUtils.Error.fontSize = Screen.height / 42;
		GUIUtils.Error.normal.textColor = new Color(1.0f, 0.2f, 0.2f);
		GUIUtils.Error.alignment = TextAnchor.MiddleCenter;

		GUIUtils.LabelRight = new GUIStyle("label");
		GUIUtils.LabelRight.fontSize = Screen.height / 42;
		GUIUtils.LabelRight.normal.textColor = Color.white;
		GUIUtils.LabelRight.alignment = TextAnchor.MiddleRight;

		GUIUtils.LargeTextBox = new GUIStyle(LGSkin.box);
		GUIUtils.LargeTextBox.fontSize = Screen.height / 24;
		GUIUtils.LargeTextBox.alignment = TextAnchor.MiddleCenter;
		GUIUtils.LargeTextBox.normal.textColor = Color.white;

		GUIUtils.LabelCenter = new GUIStyle("label");
		GUIUtils.LabelCenter.fontSize = Screen.height / 42;
		GUIUtils.LabelCenter.normal.textColor = Color.white;
		GUIUtils.LabelCenter.alignment = TextAnchor.MiddleCenter;
	}

	/// <summary>
	/// Coordinates are in units of 1/42 of the screen on each axis; at 1680×840, AlignOnGrid(3, 3,
	/// 36, 3) gives Rect(120, 60, 1440, 60).
	/// </summary>
	public static Rect AlignOnGrid(int x, int y, int width, int height) {
		float grid_x = Screen.width/42f;
		float grid_y = Screen.height/42f;

		return new Rect(grid_x * x, grid_y * y, grid_x * width, grid_y * height);
	}

	/// <summary>
	/// Returns a square whose side is size grid rows, centered in the given cell block; at
	/// 1680×840, (0, 0, 2, 2, 1) gives Rect(30, 10, 20, 20).
	/// </summary>
	public static Rect AlignOnGridCenter(int x, int y, int width, int height, float size) {
		float grid_x = Screen.width/42f;
		float grid_y = Screen.height/42f;

		return new Rect(grid_x * x + grid_x * width / 2f - grid_y * size / 2f, grid_y * y + grid_y * height / 2f - grid_y * size / 2f, grid_y * size, grid_y * size);
	}

	/// <summary>
	/// Returns null when toParse is an int within [min, max], otherwise a message; null,
	/// non-numeric and out-of-int-range text all land in the catch and get the non-numeric message.
	/// </summary>
	public static string TestParseInt(string toParse, int min, int max) {
		try {
			int parsed = int.Parse(toParse);
			if (parsed > max) {
				return "valeur non valide: valeur au dessus du maximum de " + max + ".";
			} else if (parsed < min) {
				return "valeur non valide: valeur en dessous du minimum de " + min + ".";
			}
		} catch {
			return "valeur non valide: contient des caractere non numerique.";
		}
		return null;
	}

	public static Texture2D MakeTexture(int width, int height, Color color) { 
		Color[] pixels = new Color[width * height]; 
		for(int i = 0; i < pixels.Length; ++i) { 
			pixels[i] = color; 
		} 
		Texture2D result = new Texture2D(width, height); 
		result.SetPixels(pixels); 
		result.Apply(); 
		return result; 
	} 

}
