// Stand-in for Unity (UnityEngine): not the engine, a plain replacement that lets the game's scripts build and run.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

    public enum FontStyle { Normal, Bold, Italic, BoldAndItalic }

    public static class GUI
    {
        private static GUISkin defaultSkin;

        public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
        public static int depth { get; set; }
        public static string tooltip { get; set; } = string.Empty;

        public static GUISkin skin
        {
            get { return defaultSkin ?? (defaultSkin = new GUISkin()); }
            set { defaultSkin = value; }
        }

        public static bool Button(Rect position, string text) { return DoButton(position, new GUIContent(text)); }
        /// <summary>
        /// The style argument is ignored in this stub, while Unity draws the button with it.
        /// </summary>
        public static bool Button(Rect position, string text, GUIStyle style) { return DoButton(position, new GUIContent(text)); }
        /// <summary>
        /// Nothing is drawn for the image in this stub, where Unity renders the texture.
        /// </summary>
        public static bool Button(Rect position, Texture image, GUIStyle style) { return DoButton(position, null); }
        public static bool Button(Rect position, GUIContent content, GUIStyle style) { return DoButton(position, content); }

        public static void Label(Rect position, string text) { GuiClicks.Draw(position, text); }
        public static void Label(Rect position, string text, GUIStyle style) { GuiClicks.Draw(position, text); }

        /// <summary>
        /// Empty body: this stub draws nothing, unlike Unity, which renders the texture.
        /// </summary>
        public static void DrawTexture(Rect position, Texture image) { }

        public static string TextField(Rect position, string text, int maxLength, GUIStyle style)
        {
            // Returns the given text, cut to maxLength when longer, with no editing from keyboard
            // input, where Unity lets the user type into the field.
            return text != null && maxLength >= 0 && text.Length > maxLength ? text.Substring(0, maxLength) : text;
        }

        internal static bool Holds(Rect position, Vector2 screenPoint)
        {
            return position.Contains(matrix.inverse.MultiplyPoint(screenPoint));
        }

        private static bool DoButton(Rect position, GUIContent content)
        {
            if (content != null && !string.IsNullOrEmpty(content.tooltip))
            {
                Vector3 mouse = Input.mousePosition;
                if (Holds(position, new Vector2(mouse.x, Screen.height - mouse.y))) tooltip = content.tooltip;
            }
            if (content != null) GuiClicks.Draw(position, content.text);
            return GuiClicks.Take(position);
        }
    }

    public class GUIContent
    {
        public string text;
        public Texture image;
        public string tooltip;

        public GUIContent(string text) { this.text = text; tooltip = string.Empty; }
        public GUIContent(Texture image, string tooltip) { text = string.Empty; this.image = image; this.tooltip = tooltip; }
    }

    public class GUIStyleState
    {
        public Color textColor = Color.black;
        public Texture2D background;
    }

    public class GUIStyle
    {
        private static GUIStyle noneStyle;

        public string name = string.Empty;
        public int fontSize;
        public FontStyle fontStyle;
        public TextAnchor alignment;
        public GUIStyleState normal = new GUIStyleState();

        public static GUIStyle none { get { return noneStyle ?? (noneStyle = new GUIStyle()); } }

        public Vector2 CalcSize(GUIContent content)
        {
            // The size is estimated from character counts and the font size, not measured with a
            // font as Unity does.
            return EstimateText(content != null ? content.text : null, fontSize, fontStyle);
        }

        internal static Vector2 EstimateText(string text, int fontSize, FontStyle fontStyle)
        {
            if (string.IsNullOrEmpty(text)) return Vector2.zero;
            float size = fontSize > 0 ? fontSize : 12f;
            float em = fontStyle == FontStyle.Bold || fontStyle == FontStyle.BoldAndItalic ? 0.55f : 0.5f;
            string[] lines = text.Split('\n');
            int longest = 0;
            foreach (string line in lines) longest = Math.Max(longest, line.Length);
            return new Vector2((float)Math.Ceiling(longest * size * em), (float)Math.Ceiling(lines.Length * size * 1.2f));
        }
    }

    public class GUISkin
    {
        private readonly Dictionary<string, GUIStyle> styles = new Dictionary<string, GUIStyle>(StringComparer.OrdinalIgnoreCase);

        public GUIStyle GetStyle(string styleName)
        {
            GUIStyle style;
            // A name the skin lacks gives a new white-text style, kept for later calls, where
            // Unity logs an error for a missing style.
            if (!styles.TryGetValue(styleName, out style))
            {
                style = new GUIStyle { name = styleName };
                style.normal.textColor = Color.white;
                styles[styleName] = style;
            }
            return style;
        }
    }
}

namespace UnityEngine.StandIn
{
    public static class GuiClicks
    {
        private static readonly List<Vector2> queued = new List<Vector2>();
        private static readonly List<KeyValuePair<Rect, string>> drawing = new List<KeyValuePair<Rect, string>>();
        private static KeyValuePair<Rect, string>[] drawn = new KeyValuePair<Rect, string>[0];

        // The texts that the last frame's OnGUI drew (labels and buttons), each with its screen rect.
        public static KeyValuePair<Rect, string>[] Drawn { get { lock (queued) return drawn; } }

        internal static void Draw(Rect position, string text)
        {
            if (string.IsNullOrEmpty(text)) return;
            Vector3 min = GUI.matrix.MultiplyPoint(new Vector3(position.x, position.y, 0f));
            Vector3 max = GUI.matrix.MultiplyPoint(new Vector3(position.xMax, position.yMax, 0f));
            lock (queued) drawing.Add(new KeyValuePair<Rect, string>(new Rect(min.x, min.y, max.x - min.x, max.y - min.y), text));
        }

        public static void Queue(Vector2 screenPoint) { lock (queued) queued.Add(screenPoint); }

        public static int Pending { get { lock (queued) return queued.Count; } }

        internal static bool Take(Rect position)
        {
            lock (queued)
            {
                for (int i = 0; i < queued.Count; i++)
                {
                    if (GUI.Holds(position, queued[i]))
                    {
                        queued.RemoveAt(i);
                        return true;
                    }
                }
            }
            return false;
        }

        public static void EndFrame()
        {
            lock (queued)
            {
                queued.Clear();
                drawn = drawing.ToArray();
                drawing.Clear();
            }
            GUI.tooltip = string.Empty;
        }
    }
}
