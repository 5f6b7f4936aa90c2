// Stand-in for Unity's immediate-mode GUI (not a renderer): it records the text of what each OnGUI draws,
// and the name of each image, in order, and answers the clicks and the typing that the host aims at a button or a text field.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TextAnchor { MiddleLeft, MiddleCenter, MiddleRight }

    public class GUIStyleState
    {
        public Color textColor { get; set; }
    }

    public class GUIStyle
    {
        public int fontSize { get; set; }
        public TextAnchor alignment { get; set; }
        public GUIStyleState normal { get; set; } = new GUIStyleState();

        public GUIStyle() { }
        public GUIStyle(string styleName) { }
        public GUIStyle(GUIStyle other)
        {
            fontSize = other.fontSize;
            alignment = other.alignment;
            normal = new GUIStyleState { textColor = other.normal.textColor };
        }
    }

    public class GUISkin : Object
    {
        public GUIStyle label { get; set; } = new GUIStyle();
        public GUIStyle button { get; set; } = new GUIStyle();
        public GUIStyle textField { get; set; } = new GUIStyle();
        public GUIStyle box { get; set; } = new GUIStyle();
    }

    public class Drawn
    {
        public GameObject Owner;
        public string Kind; // box, label, button, field, image
        public string Text;
    }

    public static class GUI
    {
        private class Aim { public string Text; public int Number; public string Typed; public GameObject Target; }

        public static GUISkin skin { get; set; }
        public static Color color { get; set; } = Color.white;

        // What the last frame drew, and whether the last click or typing found its target.
        public static List<Drawn> Screen { get; private set; } = new List<Drawn>();
        public static bool Hit { get; private set; }

        internal static GameObject current;
        private static List<Drawn> drawing = new List<Drawn>();
        private static Aim click, typing;

        // Clicks the button with this text, or the N-th button (from 1) of the screen; with a target, of that object's screen.
        public static void Click(string text, GameObject target = null) { click = new Aim { Text = text, Target = target }; Hit = false; }
        public static void Click(int number, GameObject target = null) { click = new Aim { Number = number, Target = target }; Hit = false; }
        public static void Type(int number, string text, GameObject target = null) { typing = new Aim { Number = number, Typed = text, Target = target }; Hit = false; }

        internal static void BeginFrame() { drawing = new List<Drawn>(); }

        internal static void EndFrame()
        {
            Screen = drawing;
            click = typing = null;
        }

        private static int Draw(string kind, string text)
        {
            drawing.Add(new Drawn { Owner = current, Kind = kind, Text = text ?? "" });
            int number = 0;
            foreach (Drawn d in drawing)
                if (d.Kind == kind && (d.Owner == current || AimedAtAll(kind))) number++;
            return number;
        }

        private static bool AimedAtAll(string kind)
        {
            Aim aim = kind == "button" ? click : typing;
            return aim == null || aim.Target == null;
        }

        private static bool Matches(Aim aim, string text, int number)
        {
            if (aim == null || aim.Target != null && aim.Target != current) return false;
            return aim.Text != null ? aim.Text == text : aim.Number == number;
        }

        /// <summary>
        /// Nothing is drawn here: position and style are ignored and only the kind and text are
        /// recorded.
        /// </summary>
        public static void Box(Rect position, string text) { Draw("box", text); }
        public static void Box(Rect position, string text, GUIStyle style) { Draw("box", text); }
        public static void Label(Rect position, string text) { Draw("label", text); }
        public static void Label(Rect position, string text, GUIStyle style) { Draw("label", text); }

        /// <summary>
        /// Unlike Unity, where a click by the user makes it true, this is true only for the button
        /// the host's Click aims at, once per Click.
        /// </summary>
        public static bool Button(Rect position, string text)
        {
            int number = Draw("button", text);
            if (!Matches(click, text, number)) return false;
            click = null;
            Hit = true;
            return true;
        }

        public static string TextField(Rect position, string text)
        {
            int number = Draw("field", text);
            if (!Matches(typing, null, number)) return text;
            string typed = typing.Typed;
            typing = null;
            Hit = true;
            drawing[drawing.Count - 1].Text = typed;
            return typed;
        }

        /// <summary>
        /// The scroll position comes back unchanged and groups do nothing, so no view scrolls or
        /// offsets its contents here.
        /// </summary>
        public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
        public static void EndScrollView() { }
        public static void BeginGroup(Rect position) { }
        public static void EndGroup() { }
        public static void DrawTexture(Rect position, Texture image) { Draw("image", image == null ? null : image.name); }
        public static void DrawTextureWithTexCoords(Rect position, Texture image, Rect texCoords, bool alphaBlend) { DrawTexture(position, image); }
    }
}
