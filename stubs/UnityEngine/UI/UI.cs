// Stand-in for Unity (UnityEngine.UI): the uGUI components the scripts use, state only; nothing is laid out or drawn.
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        static Material s_defaultMaterial;
        Material m_material;

        public Color color = Color.white;

        public RectTransform rectTransform { get { return transform as RectTransform; } }

        public virtual Material material
        {
            get { return m_material ?? defaultMaterial; }
            set { m_material = value; }
        }

        public virtual Material defaultMaterial
        {
            get { return s_defaultMaterial ?? (s_defaultMaterial = new Material { name = "Default UI Material" }); }
        }
    }

    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        static readonly Regex richTags = new Regex("</?(b|i|size|color|material|quad)(=[^>]*)?>");

        string m_text = string.Empty;

        public Font font;
        public int fontSize = 14;
        public TextAnchor alignment;
        public bool supportRichText = true;
        public HorizontalWrapMode horizontalOverflow;
        public VerticalWrapMode verticalOverflow;

        public string text { get { return m_text; } set { m_text = value ?? string.Empty; } }

        public float preferredWidth { get { return Measure(0f).x; } }

        public float preferredHeight
        {
            get
            {
                RectTransform rt = rectTransform;
                float width = horizontalOverflow == HorizontalWrapMode.Wrap && (object)rt != null ? rt.rect.width : 0f;
                return Measure(width).y;
            }
        }

        /// <summary>
        /// Unity measures text with the font's glyph metrics, but this stub estimates it. Rich-text
        /// tags are stripped, the text is wrapped at one character per half the font size, and
        /// GUIStyle.EstimateText measures the result. For example, a wrap width of 100 at fontSize
        /// 14 gives (int)(100 / 7) = 14 characters per line.
        /// </summary>
        Vector2 Measure(float wrapWidth)
        {
            string plain = supportRichText ? richTags.Replace(m_text, string.Empty) : m_text;
            int perLine = (int)(wrapWidth / (fontSize * 0.5f));
            if (perLine > 0) plain = Wrap(plain, perLine);
            return GUIStyle.EstimateText(plain, fontSize, FontStyle.Normal);
        }

        static string Wrap(string text, int perLine)
        {
            StringBuilder sb = new StringBuilder();
            foreach (string line in text.Split('\n'))
            {
                if (sb.Length > 0) sb.Append('\n');
                int used = 0;
                foreach (string word in line.Split(' '))
                {
                    string w = word;
                    if (used > 0 && used + 1 + w.Length > perLine) { sb.Append('\n'); used = 0; }
                    else if (used > 0) { sb.Append(' '); used++; }
                    while (w.Length > perLine) { sb.Append(w, 0, perLine).Append('\n'); w = w.Substring(perLine); }
                    sb.Append(w);
                    used += w.Length;
                }
            }
            return sb.ToString();
        }
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        internal override void ResetCopy(GameObject go)
        {
            base.ResetCopy(go);
            onClick = new ButtonClickedEvent();
        }
    }

    public class InputField : Selectable
    {
        string m_text = string.Empty;

        public Text textComponent;

        public string text
        {
            get { return m_text; }
            set
            {
                m_text = value ?? string.Empty;
                if ((object)textComponent == null && gameObject.authored) textComponent = transform.Find("Text").GetComponent<Text>();
                if ((object)textComponent != null) textComponent.text = m_text;
            }
        }
    }

    public class CanvasScaler : MonoBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }

        public ScaleMode uiScaleMode;
        public Vector2 referenceResolution = new Vector2(800f, 600f);
    }

    public class GraphicRaycaster : MonoBehaviour { }
}

namespace UnityEngine
{
    public enum HorizontalWrapMode { Wrap, Overflow }

    public enum VerticalWrapMode { Truncate, Overflow }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public bool pixelPerfect;
    }

    public class CanvasRenderer : Component { }
}
