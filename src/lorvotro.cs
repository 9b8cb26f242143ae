/*
 * Static helpers for a Unity client, grouped by job. They build uGUI objects in code: a canvas, an
 * event system, text, buttons, images, chat bubbles and HP bars. They turn hex strings into
 * colours, pick player and item text colours, and check whether an item can be used, reading
 * ItemsClass and myPlayerStruct. They also load item prefabs, set up the prefabs' materials and
 * attached effects, and provide small coordinate, scene and memory utilities. Most builders add
 * components to a new GameObject under a given parent and return it. Later helpers such as
 * rebuildTextChat, resizeByText and changeColor look up children by the names the builders gave
 * them ("Text", "bgchattext", "maumau"), so those names must stay in step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System;
using System.Xml.Serialization;
using System.IO;

using UnityEngine.UI;
using UnityEngine.EventSystems;


public class lorvotro : MonoBehaviour {


	/// <summary>
	/// Layer 5 is Unity's built-in UI layer; the canvas, panels, texts and images built here use
	/// it, while a few builders assign other layer numbers directly.
	/// </summary>
	private const int LayerUI = 5;

    /// <summary>
    /// Mutable static background colour used only by rebuildTextChat for style 7.
    /// </summary>
    public static Color colorBG = new Color(0.258f, 0.525f, 0.956f, 1f);

    private static Dictionary<string, int> oo = new Dictionary<string, int>();

	public lorvotro() {

	}

	/// <summary>
	/// Reads six hex digits at fixed positions 0–5, so the string must not start with '#' and must
	/// have at least six characters or indexing throws. Each pair is high*16+low: "FF9933" gives
	/// r=15*16+15=255, g=153, b=51, and the result is scaled to 0–1 with alpha 1.
	/// </summary>
	public static Color HexToRGB(string color) {
		int r = (HexToInt(color[1]) + (HexToInt(color[0]) * 16));
		int g = (HexToInt(color[3]) + (HexToInt(color[2]) * 16));
		int b = (HexToInt(color[5]) + (HexToInt(color[4]) * 16));
		return new Color((float)r / 255, (float)g / 255, (float)b / 255, (float)1);
	}

	/// <summary>
	/// Maps one hex digit of either case to 0–15 through a string switch.
	/// </summary>
	public static int HexToInt(char hexChar) {
		var hc = hexChar.ToString();
		switch (hc) {
		case "0":
			return 0;
		case "1":
			return 1;
		case "2":
			return 2;
		case "3":
			return 3;
		case "4":
			return 4;
		case "5":
			return 5;
		case "6":
			return 6;
		case "7":
			return 7;
		case "8":
			return 8;
		case "9":
			return 9;
		case "A":
			return 10;
		case "B":
			return 11;
		case "C":
			return 12;
		case "D":
			return 13;
		case "E":
			return 14;
		case "F":
			return 15;
		case "a":
			return 10;
		case "b":
			return 11;
		case "c":
			return 12;
		case "d":
			return 13;
		case "e":
			return 14;
		case "f":
			return 15;
		}
		return 0;  // whatever to do when none of the above
	}

	/// <summary>
	/// Maps pk to a hex colour string by testing thresholds in order, so the first matching test
	/// wins: pk -3 or lower gives "0033FF", -2..-1 "7A95FF", 0 "96BDE4", 1 "FF9933", 2 "FF4747".
	/// </summary>
	public static string getTextColorPlayer(int pk) {
		if (pk < -2) {
			return "0033FF";
		}
		if (pk < 0) {
			return "7A95FF";
		}
		if (pk < 1) {
			return "96BDE4";
		}
		if (pk < 2) {
			return "FF9933";
		}
		if (pk < 3) {
			return "FF4747";
		}
		// This test only runs once pk is 3 or more, so 6 is singled out; 3–5 and 7–89 all fall
		// through to "CC0000".
		if (pk == 6) {
			return "3366FF";
		}
		if (pk < 90) {
			return "CC0000";
		}
		// pk above 90 is yellow; exactly 90 passes none of the tests and returns the final
		// "7A95FF".
		if (pk > 90) {
			return "FFFF00";
		}
		return "7A95FF";
	}

	// cot hay de free RAm
	public static void checkForFreememory() {
		// Only acts once checkFreeMemory has armed the timer; it never arms it itself, so calling
		// it alone does nothing.
		if (Config.needFree) {
			if (Config.timeForFreeM <= Time.time) {
				Config.needFree = false;
				freeMemory();
			}
		}
	}

	/// <summary>
	/// Two-phase timer meant for repeated calls: the first call arms Config.needFree with a
	/// deadline Config.thoigianAddFreeMemory seconds ahead, and a later call at or past the
	/// deadline disarms it and runs freeMemory. With a delay of 5 and a first call at time 10,
	/// freeing happens on the first call at time 15 or later.
	/// </summary>
	public static void checkFreeMemory() {
		if (Config.needFree) {
			if (Config.timeForFreeM <= Time.time) {
				Config.needFree = false;
				freeMemory();
			}
		} else {
			// Arming here means the next call after the delay frees memory, and the call after
			// that re-arms.
			Config.needFree = true;
			Config.timeForFreeM = Time.time + (Config.thoigianAddFreeMemory);
		}
	}

	/// <summary>
	/// Builds a solid-colour texture of width*height pixels. A non-empty hex string (no '#')
	/// replaces col, and alp always overwrites the alpha, whichever colour was used.
	/// </summary>
	public static Texture2D MakeTex(int width, int height, Color col, float alp = 1, string color = "") {
		if (color != string.Empty) {
			col = HexToRGB(color);
		}
		col.a = alp;
		Color[] pix = new Color[width * height];
		for (int i = 0; i < pix.Length; i++) {
			pix[i] = col;
		}
		Texture2D result = new Texture2D(width, height); ;
		result.SetPixels(pix);
		// Apply uploads the pixels set above; without it the texture keeps its default contents on
		// the GPU.
		result.Apply();
		return result;
	}

	public static Color getTextByPK(int pk) {
		return HexToRGB(getTextColorPlayer(pk));
	}

	public static void AddEff(Vector3 dist, int id, int time, float sca = 100) {
		Config.effMc.AddComponent<effectself>().install(dist, id, time, sca);
	}

	/// <summary>
	/// Scales integer tile coordinates by 100 into world units: (3, 4) gives (300, 400).
	/// </summary>
	public static Vector2 getXY(int tdx, int tdy) {
		Vector2 toado = new Vector2(tdx * 100, tdy * 100);
		return toado;
	}
	public struct effstr {
		public bool active;
		public int ideff;
		public int iconEff;
		public float timeOut;
	}
	public struct xsclstr {
		public int sttcl;
		public int sttlevelclass;
	}


	/// <summary>
	/// Creates a screen-space overlay canvas that scales with screen size and parents it under the
	/// given transform.
	/// </summary>
	public static GameObject CreateCanvas(Transform parent) {
		// init Canvar
		GameObject canvas = new GameObject("Canvas");
		canvas.layer = LayerUI;

		RectTransform rect = canvas.AddComponent<RectTransform>();

		Canvas c = canvas.AddComponent<Canvas>();
		c.renderMode = RenderMode.ScreenSpaceOverlay;
		c.pixelPerfect = true;

		CanvasScaler cs = canvas.AddComponent<CanvasScaler>();
		cs.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
		// UI built by the other helpers is laid out against 800x480 and scaled from it.
		cs.referenceResolution = new Vector2(800, 480);
		// The raycaster is what lets Buttons under this canvas receive clicks.
		GraphicRaycaster gr = canvas.AddComponent<GraphicRaycaster>();

		canvas.transform.SetParent(parent);

		return canvas;
	}

	/// <summary>
	/// Builds the EventSystem needed for uGUI input, with both keyboard/mouse and touch input
	/// modules.
	/// </summary>
	public static GameObject CreateEventSystem(Transform parent) {
		GameObject ob = new GameObject("EventSystem");
		EventSystem es = ob.AddComponent<EventSystem>();
		es.sendNavigationEvents = true;
		// A press must move more than 5 pixels before it counts as a drag.
		es.pixelDragThreshold = 5;
		StandaloneInputModule sim = ob.AddComponent<StandaloneInputModule>();
		sim.horizontalAxis = "Horizontal";
		sim.verticalAxis = "Vertical";
		TouchInputModule tm = ob.AddComponent<TouchInputModule>();
		ob.transform.SetParent(parent);
		return ob;
	}

    /// <summary>
    /// Creates a label that stretches to fill its parent, with layer 14, z -100 and a uniform scale
    /// of scalee.
    /// </summary>
    public static GameObject createTextSimple(GameObject parent, string tt, Color mColor, float scalee = 1) {
		GameObject goLabel = new GameObject("text");
		goLabel.transform.SetParent(parent.transform);
		goLabel.layer = 14;
		RectTransform goLabelRT = goLabel.AddComponent<RectTransform>();
		// Anchors 0..1 with zero offsets stretch the label over the parent's whole rect.
		goLabelRT.anchorMin = new Vector2(0f, 0f);
		goLabelRT.anchorMax = new Vector2(1f, 1f);
		goLabelRT.anchoredPosition3D = new Vector3(0, 0, 0);
		goLabelRT.anchoredPosition = new Vector2(0, 0);
		goLabelRT.offsetMin = new Vector2(0, 0);
		goLabelRT.offsetMax = new Vector2(0, 0);
		goLabelRT.localPosition = new Vector3(0, 0, -100);
		goLabelRT.sizeDelta = new Vector2(160, 30);
		goLabelRT.localScale = new Vector3(scalee, scalee, scalee);
		Text goLabelText = goLabel.AddComponent<Text>();
		goLabelText.horizontalOverflow = HorizontalWrapMode.Overflow;
		goLabelText.text = tt;
		goLabelText.alignment = TextAnchor.MiddleCenter;
		goLabelText.color = mColor;
        // The font depends on settings: when graphicsetting is neither 1 nor 4 and oldFont is 0,
        // it uses muducfont at size 32; otherwise MuFont at size 22.
        if (Config.graphicsetting != 1 && Config.graphicsetting != 4 && Config.oldFont == 0) {
            goLabelText.fontSize = 32;
			goLabelText.font = Config.muducfont;
        } else {
			goLabelText.fontSize = 22;
			goLabelText.font = Config.MuFont;
		}


		return goLabel;
	}

	/// <summary>
	/// Zero-offset stretched label used by createSimpleImageButton; it has no size, colour or
	/// alignment of its own beyond the defaults.
	/// </summary>
	public static GameObject createTextSimpleForInven(GameObject parent, string tt = "") {
		GameObject goLabel = new GameObject("text");
		goLabel.transform.SetParent(parent.transform);
		goLabel.layer = 14;
		RectTransform goLabelRT = goLabel.AddComponent<RectTransform>();
		goLabelRT.anchorMin = new Vector2(0f, 0f);
		goLabelRT.anchorMax = new Vector2(1f, 1f);
		goLabelRT.anchoredPosition3D = new Vector3(0, 0, 0);
		goLabelRT.anchoredPosition = new Vector2(0, 0);
		goLabelRT.offsetMin = new Vector2(0, 0);
		goLabelRT.offsetMax = new Vector2(0, 0);
		goLabelRT.localPosition = new Vector3(0, 0, -100);
		goLabelRT.sizeDelta = new Vector2(0, 0);
		goLabelRT.localScale = new Vector3(1, 1, 1);
		Text goLabelText = goLabel.AddComponent<Text>();
		goLabelText.text = tt;
		goLabelText.font = Config.MuFont;
		return goLabel;
	}

	/// <summary>
	/// Chooses a '#'-prefixed colour for an item name. Order matters: exl&gt;0 wins over level&gt;5
	/// or gr&gt;11, which win over op or luck. exl&gt;1 then replaces the exl colour, so exl=2
	/// gives "#00CC66", exl=0 with level 7 gives "#FFCC33", and a plain item stays white. The '#'
	/// means HexToRGB, which reads positions 0–5, cannot take this string as is.
	/// </summary>
	public static string getTextColorItems(ItemsClass.arrayMyItems obj){
		string str = "#FFFFFF";
		if (obj.exl > 0) {
			str = "#00FF66";
		} 
		else if(obj.level > 5 || obj.gr > 11){
			str = "#FFCC33";
		}
		else if( obj.op > 0 || obj.luck > 0){
			str = "#3399CC";
		}

		if (obj.exl > 1) {
			str = "#00CC66";
		}
		return str;
	}

	/// <summary>
	/// Creates a small label anchored and pivoted at the parent's top-left, sized to fit its own
	/// text.
	/// </summary>
	public static GameObject createTextSimpleItemsDrop(GameObject parent, string tt = "") {
		GameObject goLabel = new GameObject("text");
		goLabel.transform.SetParent(parent.transform);
		goLabel.layer = 14;
		RectTransform goLabelRT = goLabel.AddComponent<RectTransform>();
		goLabelRT.anchorMin = new Vector2(0f, 1f);
		goLabelRT.anchorMax = new Vector2(0f, 1f);

		goLabelRT.pivot = new Vector2(0f, 1f);

		goLabelRT.anchoredPosition3D = new Vector3(0, 0, 0);
		goLabelRT.anchoredPosition = new Vector2(0, 0);
		goLabelRT.offsetMin = new Vector2(0, 0);
		goLabelRT.offsetMax = new Vector2(0, 0);
		goLabelRT.localPosition = new Vector3(0, 0, -100);
		goLabelRT.localScale = new Vector3(1, 1, 1);
		Text goLabelText = goLabel.AddComponent<Text>();
		goLabelText.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
		goLabelText.horizontalOverflow = HorizontalWrapMode.Overflow;
		goLabelText.text = tt;
		goLabelText.font = Config.MuFont;
		goLabelText.fontSize = 12;
		// The preferred size is read only after text, font and size are set, because it is
		// measured from them; reading it earlier would size the rect for empty text.
		float bb = goLabelText.preferredWidth;
		float cc = goLabelText.preferredHeight;
		goLabelRT.sizeDelta = new Vector2(bb, cc);
		return goLabel;
	}

	/// <summary>
	/// Builds a panel that stretches over the parent's full height with zero width, backed by the
	/// "panel_bkg" texture from Resources.
	/// </summary>
	public static GameObject CreatePanel(Transform parent) {
		GameObject ob = new GameObject("Panel");
		ob.transform.SetParent(parent);
		ob.layer = LayerUI;
		RectTransform rt = ob.AddComponent<RectTransform>();
		rt.anchorMin = new Vector2(0, 0f);
		rt.anchorMax = new Vector2(0, 1f);
		rt.anchoredPosition3D = new Vector3(0, 0, 0);
		rt.anchoredPosition = new Vector2(0, 0);
		rt.offsetMin = new Vector2(0, 0);
		rt.offsetMax = new Vector2(0, 0);
		rt.localPosition = new Vector3(0, 0, 0);
		rt.sizeDelta = new Vector2(0, 0);
		CanvasRenderer cr = ob.AddComponent<CanvasRenderer>();
		Image img = ob.AddComponent<Image>();
		// If "panel_bkg" is not in a Resources folder, Load returns null and the sprite creation
		// on the next line fails.
		Texture2D rockTexture = Resources.Load<Texture2D>("panel_bkg");
		img.sprite = Sprite.Create(rockTexture, new Rect(0, 0, rockTexture.width, rockTexture.height), new Vector2(0.5f, 0.5f));
		return ob;
	}

	/// <summary>
	/// Creates a Text anchored at the parent's top-left and sized to its content. When warp is
	/// false the rect is the text's preferred size; when true its width is w and its height is the
	/// preferred height. The anchored position is half the size, offset down, so with the default
	/// centre pivot the rect's top-left corner sits on the anchor. For example, preferred 80x20
	/// unwrapped gives position (40, -10), spanning x 0..80 and y 0..-20.
	/// </summary>
	public static GameObject CreateText(Transform parent, float x, float y, float w, float h, string message, int fontSize, Color colorText, bool warp = false, bool center = false) {
		GameObject ob = new GameObject("Text");
		ob.transform.SetParent(parent);
		ob.layer = LayerUI;
		RectTransform rt = ob.AddComponent<RectTransform>();
		rt.anchoredPosition3D = new Vector3(0, 0, 0);
		rt.anchorMin = new Vector2(0, 1f);
		rt.anchorMax = new Vector2(0, 1f);
		rt.localScale = new Vector3(1, 1, 1);
		rt.localPosition.Set(0, 0, 0);
		CanvasRenderer c = ob.AddComponent<CanvasRenderer>();
		Text myText = ob.AddComponent<Text>();
		myText.supportRichText = true;
		myText.text = message;
		myText.fontSize = fontSize;
		myText.font = Config.MuFont;
		// UpperCenter alignment is used when center is true, MiddleLeft otherwise.
		if (center) {
			myText.alignment = TextAnchor.UpperCenter;
		} else {
			myText.alignment = TextAnchor.MiddleLeft;
		}
		if (warp) {
			myText.horizontalOverflow = HorizontalWrapMode.Wrap;
		} else {
			myText.horizontalOverflow = HorizontalWrapMode.Overflow;
		}
		myText.verticalOverflow = VerticalWrapMode.Overflow;
		myText.color = colorText;
		rt.sizeDelta.Set(myText.preferredWidth, myText.preferredHeight);
		// SetSize is used instead of sizeDelta so the size holds whatever the anchors are.
		if (warp) {
			rt.anchoredPosition = new Vector2(w / 2, -myText.preferredHeight / 2);
			SetSize(rt, new Vector2(w, myText.preferredHeight));
		} else {
			rt.anchoredPosition = new Vector2(myText.preferredWidth / 2, -myText.preferredHeight / 2);
			SetSize(rt, new Vector2(myText.preferredWidth, myText.preferredHeight));
		}
		return ob;
	}

	/// <summary>
	/// Resizes a container and its "Text" child to fit the text and returns the resulting width; a
	/// non-zero sizefix forces the width.
	/// </summary>
	public static float resizeByText(GameObject conchat, int type = 1, float sizefix = 0) {
		GameObject tg = conchat.transform.Find("Text").gameObject;
		float ww = 0;
		if (type == 1) {
			Text myTexr = tg.GetComponent<Text>();
			float textwidth = myTexr.preferredWidth;
			float textheight = myTexr.preferredHeight;
			RectTransform rtx = tg.GetComponent<RectTransform>();
			if (sizefix != 0) {
				textwidth = sizefix;
			}
			rtx.sizeDelta = new Vector2(textwidth, textheight);
			// Preferred height is read again after the width is applied, because wrapped text can
			// need a different height once its width changes; the second pass applies the settled
			// size.
			textwidth = myTexr.preferredWidth;
			textheight = myTexr.preferredHeight;
			if (sizefix != 0) {
				textwidth = sizefix;
			}
			rtx.sizeDelta = new Vector2(textwidth, textheight);
			// Half-size offsets put the child's top-left on its top-left anchor, and the container
			// is then given the same size.
			rtx.anchoredPosition = new Vector2(textwidth / 2, -textheight / 2);
			RectTransform rtx22 = conchat.GetComponent<RectTransform>();
			conchat.GetComponent<RectTransform>().sizeDelta = new Vector2(textwidth, textheight);
			ww = textwidth;
		} else {
			print ("Enter here?");
			// Any type other than 1 keeps the container's width and only sets its height to the
			// text's preferred height.
			RectTransform rtx = conchat.GetComponent<RectTransform>();
			conchat.GetComponent<RectTransform>().sizeDelta = new Vector2(rtx.sizeDelta.x, tg.GetComponent<Text>().preferredHeight);
			ww = rtx.sizeDelta.x;
		}
		return ww;
	}

	/// <summary>
	/// Sets the text of a chat container's "Text" child and sizes it. Chat text with size under 100
	/// takes its natural width; otherwise size is used as a fixed width. In chat mode the width is
	/// capped at 140.
	/// </summary>
	public static void chatSetTextPlayer(GameObject conchat, float size, string str, bool ischat = true) {
		GameObject tg = conchat.transform.Find("Text").gameObject;
		Text myTexr = tg.GetComponent<Text>();
		myTexr.text = str;
		float ww = 0;
		if (size < 100 && ischat ) {
			ww = resizeByText(conchat, 1);
		} else {
			ww = resizeByText(conchat, 1, size);
		}
		// Example: chat text whose natural width is 200 first lays out at 200, then is laid out
		// again at 140, so it wraps or overflows within that width.
		if (ww > 140 && ischat) {
			ww = resizeByText(conchat, 1, 140);
		}
	}

	/// <summary>
	/// Builds a clickable button with the "button_bkg" sprite, the given click listener, and a
	/// black size-24 label made by CreateText.
	/// </summary>
	public static GameObject CreateButton(Transform parent, float x, float y, float w, float h, string message, UnityEngine.Events.UnityAction eventListner) {
		GameObject ob = new GameObject("Button");
		ob.transform.SetParent(parent);
		ob.layer = LayerUI;
		RectTransform rt = ob.AddComponent<RectTransform>();

		// SetSize runs while the rect still has its default anchors and offsets, and the position
		// is set afterwards.
		SetSize(rt, new Vector2(w, h));
		rt.anchoredPosition3D = new Vector3(0, 0, 0);
		rt.anchoredPosition = new Vector2(x, y);
		rt.localScale = new Vector3(1, 1, 1);
		rt.localPosition.Set(0, 0, 0);

		CanvasRenderer c = ob.AddComponent<CanvasRenderer>();
		Image img = ob.AddComponent<Image>();
		Texture2D rockTexture = Resources.Load<Texture2D>("button_bkg");
		img.sprite = Sprite.Create(rockTexture, new Rect(0, 0, rockTexture.width, rockTexture.height), new Vector2(0.5f, 0.5f));

		Button b = ob.AddComponent<Button>();
		b.interactable = true;
		b.onClick.AddListener(eventListner);
		GameObject msg = CreateText(ob.transform, 0, 0, 0, 0, message, 24, Color.black);
		return ob;
	}

	/// <summary>
	/// Creates a named, initially invisible button, anchored top-left on layer 11, whose click
	/// forwards its captured i, j, fro and shop to eventListner. It adds an empty stretched label
	/// and a "maumau" child image that changeColor later recolours.
	/// </summary>
	public static GameObject createSimpleImageButton(Transform parent, float x, float y, float w, float h, string name, string dcolor = "FFFFFF", float alpha = 1, int i = 0, int j = 0, int fro = 0, int shop = 0, int equit = 0) {
		GameObject ob = new GameObject(name);
		ob.transform.SetParent(parent);
		ob.layer = 11;
		RectTransform rt = ob.AddComponent<RectTransform>();
		rt.anchorMin = new Vector2(0, 1f);
		rt.anchorMax = new Vector2(0, 1f);
		rt.anchoredPosition3D = new Vector3(0, 0, 0);
		// y is given as a downward distance and negated, since the anchor is the parent's
		// top-left.
		rt.anchoredPosition = new Vector2(x, -1 * y);
		rt.localScale = new Vector3(1, 1, 1);
		CanvasRenderer c = ob.AddComponent<CanvasRenderer>();
		Color thisColor = HexToRGB(dcolor);
		// The child image starts with alpha 0, so nothing shows until changeColor finds "maumau"
		// and gives it a visible alpha.
		thisColor.a = 0;
		Button b = ob.AddComponent<Button>();
		b.interactable = true;
		// The lambda captures the call's argument values, so each button reports its own i, j, fro
		// and shop; bamli keeps its default 0.
		b.onClick.AddListener(() => {
			eventListner(i, j, fro, shop);
			
			return;
		});
		SetSize(rt, new Vector2(w, h));
		createTextSimpleForInven(ob);
		GameObject tm = new GameObject();
		tm.name = "maumau";
		tm.transform.SetParent(ob.transform);
		RectTransform rtt = tm.AddComponent<RectTransform>();
		rtt.anchorMin = new Vector2(0, 1);
		rtt.anchorMax = new Vector2(0, 1);
		rtt.pivot = new Vector2(0, 1);
		rtt.anchoredPosition3D = new Vector3(0, 0, 0);

		rtt.localScale = new Vector3(1, 1, 1);

		// With equit 0 the colour square is 28x28, inset 2 pixels from the top-left; otherwise it
		// covers the whole w x h button.
		if (equit == 0) {
			rtt.anchoredPosition = new Vector2(2, -2);
			rtt.sizeDelta = new Vector2(28, 28);
		} else {
			rtt.anchoredPosition = new Vector2(0, 0);
			rtt.sizeDelta = new Vector2(w, h);
		}

		Image img2 = tm.AddComponent<Image>();
		img2.color = thisColor;

		return ob;
	}

	/// <summary>
	/// Click handler for createSimpleImageButton. When bamli is 1 it only prints and returns, with
	/// no sound and no forwarding; otherwise it plays sound 28 and passes the indices to
	/// newUIByVelvevel.checkClick.
	/// </summary>
	public static void eventListner(int i, int j, int fro, int shop, int bamli = 0) {
		if (bamli == 1) {
			print ("Dang bam li");
			return;
		}
		soundmusic.playSound (28);
		newUIByVelvevel.checkClick (i, j, fro, shop);
	}

	/// <summary>
	/// Returns "FF0000" or "003399" for an inventory slot. Only slots below 84 are checked; any
	/// other pos returns "003399" without looking at the item. It checks the level requirement and
	/// the per-class list in Iuse, but not the stat requirements that checkSudungDuocItemsNayKhong
	/// also tests.
	/// </summary>
	public static string getColor(int pos) {
		if (pos < 84) {
			if (ItemsClass.myArrayItem[pos].relv > myPlayerStruct._pObject.level) {
				return "FF0000";
			}

			// Iuse is only read when it is longer than five characters; shorter or null values
			// skip to the default "003399".
			if (ItemsClass.itemAr[ItemsClass.myArrayItem[pos].gr].itGr[ItemsClass.myArrayItem[pos].id].Iuse != null && ItemsClass.itemAr[ItemsClass.myArrayItem[pos].gr].itGr[ItemsClass.myArrayItem[pos].id].Iuse.Length > 5) {
				string[] ah = ItemsClass.itemAr[ItemsClass.myArrayItem[pos].gr].itGr[ItemsClass.myArrayItem[pos].id].Iuse.Split(',');
				string dofix = "FF0000";
				if (ah.Length > 4) {
					// The entry at the player's sttclass index must be a non-zero number no higher
					// than levelsttclass. For example, Iuse "0,2,0,1,0" with sttclass 1 and
					// levelsttclass 3 gives 2, so "003399". int.Parse throws on a non-numeric
					// entry, and an sttclass past the list's end throws too.
					int intf = int.Parse(ah[myPlayerStruct._pObject.sttclass]);
					if (intf != 0 && intf <= myPlayerStruct._pObject.levelsttclass) {
						dofix =  "003399";
					}
				}
				return dofix;
			}

		}
		return "003399";
	}

	/// <summary>
	/// Decides whether the item at pos can be used, checking in order: required level, then each of
	/// the five stat requirements, then the per-class Iuse list with the same rule as getColor. The
	/// first failure returns false.
	/// </summary>
	public static bool checkSudungDuocItemsNayKhong(int pos) {
		// step 1
		if (ItemsClass.myArrayItem[pos].relv > myPlayerStruct._pObject.level) {
			print ("Dech duoc vi level " + ItemsClass.myArrayItem[pos].relv + "/" + myPlayerStruct._pObject.level);
			return false;
		}
		// A single stat requirement above the player's value is enough to refuse.
		if (ItemsClass.myArrayItem[pos].restr > myPlayerStruct._pObject.str || ItemsClass.myArrayItem[pos].reagi > myPlayerStruct._pObject.agi ||
				ItemsClass.myArrayItem[pos].revit > myPlayerStruct._pObject.vit || ItemsClass.myArrayItem[pos].reene > myPlayerStruct._pObject.ene ||
				ItemsClass.myArrayItem[pos].recmd > myPlayerStruct._pObject.cmd) {
			print ("Loi do requit");
			return false;
		}
		bool dung = false;
		if (ItemsClass.itemAr[ItemsClass.myArrayItem[pos].gr].itGr[ItemsClass.myArrayItem[pos].id].Iuse != null && ItemsClass.itemAr[ItemsClass.myArrayItem[pos].gr].itGr[ItemsClass.myArrayItem[pos].id].Iuse.Length > 5) {
			string[] ah = ItemsClass.itemAr[ItemsClass.myArrayItem[pos].gr].itGr[ItemsClass.myArrayItem[pos].id].Iuse.Split(',');
			dung = false;
			print ("Su dung la :" + ah.Length + "??" + myPlayerStruct._pObject.sttclass );
			if (ah.Length > 4) {
				int intf = int.Parse(ah[myPlayerStruct._pObject.sttclass]);
				print ("Int su dung la :" + intf);
				if (intf != 0 && intf <= myPlayerStruct._pObject.levelsttclass) {
					print ("Duoc phep");
					dung = true;
				}
			}
			return dung;
		}
		// Items with no Iuse string, or one of five characters or fewer, pass once level and stats
		// are met.
		return true;
	}

	/// <summary>
	/// Returns the input with every '-', ';', '=', space, ',', '`', '@', '&amp;', '&lt;', '&gt;',
	/// '|' and '"' removed, so "a b-c;d" becomes "abcd".
	/// </summary>
	public static string fixInject(string gi) {
		string lal = gi;
		lal = Regex.Replace(lal, @"-", string.Empty);
		lal = Regex.Replace(lal, @";", string.Empty);
		lal = Regex.Replace(lal, @"=", string.Empty);
		lal = Regex.Replace(lal, @" ", string.Empty);
		lal = Regex.Replace(lal, @",", string.Empty);
		lal = Regex.Replace(lal, "`", string.Empty);
		lal = Regex.Replace(lal, "@", string.Empty);
		lal = Regex.Replace(lal, "&", string.Empty);
		lal = Regex.Replace(lal, "<", string.Empty);
		lal = Regex.Replace(lal, ">", string.Empty);
		// The pipe is escaped because an unescaped | in a regex pattern means alternation and
		// would not match the literal character.
		lal = Regex.Replace(lal, @"\|", string.Empty);
		lal = Regex.Replace(lal, "\"", string.Empty);

		return lal;
	}

    /// <summary>
    /// Same removals as fixInject except spaces are kept, so "my guild-1" becomes "my guild1".
    /// </summary>
    public static string fixInjectguild(string gi)
    {
        string lal = gi;
        lal = Regex.Replace(lal, @"-", string.Empty);
        lal = Regex.Replace(lal, @";", string.Empty);
        lal = Regex.Replace(lal, @"=", string.Empty);
        lal = Regex.Replace(lal, @",", string.Empty);
        lal = Regex.Replace(lal, "`", string.Empty);
        lal = Regex.Replace(lal, "@", string.Empty);
        lal = Regex.Replace(lal, "&", string.Empty);
        lal = Regex.Replace(lal, "<", string.Empty);
        lal = Regex.Replace(lal, ">", string.Empty);
        lal = Regex.Replace(lal, @"\|", string.Empty);
        lal = Regex.Replace(lal, "\"", string.Empty);
        return lal;
    }

	/// <summary>
	/// Creates a tinted image named "image" plus idkey at (x, y), with y used as given and not
	/// negated, and a CreateText child holding textstr.
	/// </summary>
	public static GameObject createImage(Transform parent, float x, float y, float w, float h, int idkey=0, string myColor = "FFFFFF", float alpha = 1,
			string textstr = "", string colorStr = "000000", int fontsize = 12) {
				GameObject ob = new GameObject("image" + idkey);
		ob.transform.SetParent(parent);
		ob.layer = LayerUI;
		RectTransform rt = ob.AddComponent<RectTransform>();
		rt.anchorMin = new Vector2(0, 1f);
		rt.anchorMax = new Vector2(0, 1f);
		rt.anchoredPosition3D = new Vector3(0, 0, 0);
		rt.anchoredPosition = new Vector2(x, y);
		rt.localScale = new Vector3(1, 1, 1);
		Image myIm = ob.AddComponent<Image>();
		Color thisColor = HexToRGB(myColor);
		thisColor.a = alpha;
		myIm.color = thisColor;
		GameObject newtextmss = CreateText(ob.transform, 0, 0, 0, 0, textstr, fontsize, HexToRGB(colorStr));
		float bb = newtextmss.GetComponent<Text>().preferredWidth;
		float cc = newtextmss.GetComponent<Text>().preferredHeight;
		// The image's size comes from the text child's preferred size, so the image tracks the
		// text and not the w or h arguments.
		SetSize(rt, new Vector2(bb, cc));
		return ob;
	}

	/// <summary>
	/// Fades a Text by 0.1 alpha per call through its material, clamping at 0; from full alpha
	/// about ten calls make it invisible.
	/// </summary>
	public static void changeAlpha(GameObject obj) {
		Text img = obj.GetComponent<Text>();
		// The shared default material is cloned first, so the fade changes only this Text and not
		// every Text using the default material.
		if (img.material == img.defaultMaterial) {
			img.material = new Material(img.material);
		}
		Color optColor = img.material.color;
		optColor.a -= 0.1f;
		if (optColor.a < 0) {
			optColor.a = 0;
		}
		img.material.color = optColor;
	}

	/// <summary>
	/// Moves a UI element with y given as a downward distance (negated). The scale changes only
	/// when updatescale is true, so the default call leaves scale alone.
	/// </summary>
	public static void changePos(GameObject obj, float x, float y, float scale = 0, bool updatescale = false) {
		RectTransform rt = obj.GetComponent<RectTransform>();
		rt.anchoredPosition = new Vector2(x, y * -1);
		if (updatescale) {
			rt.localScale = new Vector3(scale, scale, scale);
		}
	}

	/// <summary>
	/// Sets a hex colour with an explicit alpha. It prefers the "maumau" child that
	/// createSimpleImageButton adds and falls back to the object's own Image.
	/// </summary>
	public static void changeColor(GameObject obj, string color, float alpha) {
		Color thisColor = HexToRGB(color);
		thisColor.a = alpha;
		Transform check = obj.transform.Find("maumau");
		Image img;
		if (check != null) {
			img = check.gameObject.GetComponent<Image>();
		} else {
			img = obj.GetComponent<Image>();
		}
		img.color = thisColor;
	}


	/// <summary>
	/// Adds two overlapping sibling bars under parent, a 75%-opaque black "HPBar" and an opaque red
	/// "Process", and returns the black one. setSizeHPBarMonster later finds them by these names.
	/// </summary>
	public static GameObject createHpBarMonster(Transform parent, int per, float w, float h) {
		GameObject hpBar = cImageByVelvevel(parent, 50, -20, w, h, "HPBar", Color.black, 0.75f);
		GameObject hpPlayer = cImageByVelvevel(parent, 50, -20, w, h, "Process", Color.red, 1);
		return hpBar;
	}

	/// <summary>
	/// Resizes the named child of sour to w x h and returns quietly if it is missing. x is set to
	/// w/2, so with the centre pivot the left edge stays on the anchor and the bar shrinks or grows
	/// from the right: w=60 gives x 30, spanning 0..60.
	/// </summary>
	public static void setSizeHPBarMonster(Transform sour, float w, float h, string what, float yy = 0) {
		if (sour.Find(what) == null) {
			return;
		}
		GameObject HPmonster = sour.Find(what).gameObject;
		if (HPmonster != null) {
			RectTransform hpRect = HPmonster.GetComponent<RectTransform>();
			hpRect.sizeDelta = new Vector2(w, h);
			hpRect.anchoredPosition = new Vector2(w / 2, yy);
		}
	}

	/// <summary>
	/// Creates a coloured rectangle on the UI layer anchored at the parent's top-left. Its
	/// horizontal position is w/2, which puts the left edge on the anchor; alpha replaces the
	/// colour's own alpha.
	/// </summary>
	public static GameObject cImageByVelvevel(Transform parent, float x, float y, float w, float h, string name, Color thisColor, float alpha) {
		GameObject ob = new GameObject(name);
		ob.transform.SetParent(parent);
		ob.layer = LayerUI;
		RectTransform rt = ob.AddComponent<RectTransform>();
		rt.anchorMin = new Vector2(0, 1f);
		rt.anchorMax = new Vector2(0, 1f);
		rt.sizeDelta = new Vector2(w, h);
		rt.anchoredPosition3D = new Vector3(0, 0, 0);
		rt.anchoredPosition = new Vector2(w / 2, y);
		rt.localScale = new Vector3(1, 1, 1);
		CanvasRenderer c = ob.AddComponent<CanvasRenderer>();
		Image myIm = ob.AddComponent<Image>();
		thisColor.a = alpha;
		myIm.color = thisColor;
		return ob;
	}

	/// <summary>
	/// Builds a chat bubble "Chat"+id from a black "bgchattext" background and a white size-12
	/// "Text" child. center 1 places the container at x; otherwise at w/2. y is negated as a
	/// downward distance.
	/// </summary>
	public static GameObject CreateTextChat(Transform parent, float x, float y, float w, float h, string textstr, int style = 0, int id = 0, int center = 0) {

		GameObject ob = new GameObject("Chat" + id);
		ob.transform.SetParent(parent);
		ob.layer = LayerUI;
		RectTransform rt = ob.AddComponent<RectTransform>();
		rt.anchorMin = new Vector2(0, 1f);
		rt.anchorMax = new Vector2(0, 1f);
		rt.sizeDelta = new Vector2(w, h);
		rt.localScale = new Vector3(1, 1, 1);
		rt.anchoredPosition3D = new Vector3(0, 0, 0);
		if (center == 1) {
			rt.anchoredPosition = new Vector2(x, y * -1);
		} else {
			rt.anchoredPosition = new Vector2(w / 2, y * -1);
		}

		CanvasRenderer c = ob.AddComponent<CanvasRenderer>();
		GameObject bghold = cImageByVelvevel(ob.transform, 50, 00, w, h, "bgchattext", Color.black, 1f);
		GameObject textinput = CreateText(ob.transform, 0, 0, 200, 4, textstr, 12, Color.white);
		// Both children must exist before these two calls, since they look them up by name to fit
		// the background to the text and to apply the style colours.
		fixSizeChat(ob, 1);
		rebuildTextChat(ob, style,  string.Empty, center);
		return ob;
	}


	/// <summary>
	/// Like CreateTextChat, but named "Items"+id, and the background colour follows exl: black for
	/// 0 and Config.bgcolorfullitem for 2.
	/// </summary>
	public static GameObject CreateTextForItemsDr(Transform parent, float x, float y, float w, float h, string textstr, int style = 0, int id = 0, int center = 0, int exl = 0) {
		GameObject ob = new GameObject("Items" + id);
		ob.transform.SetParent(parent);
		ob.layer = LayerUI;
		RectTransform rt = ob.AddComponent<RectTransform>();
		rt.anchorMin = new Vector2(0, 1f);
		rt.anchorMax = new Vector2(0, 1f);
		rt.sizeDelta = new Vector2(w, h);
		rt.localScale = new Vector3(1, 1, 1);
		rt.anchoredPosition3D = new Vector3(0, 0, 0);
		if (center == 1) {
			rt.anchoredPosition = new Vector2(x, y * -1);
		} else {
			rt.anchoredPosition = new Vector2(w / 2, y * -1);
		}

		CanvasRenderer c = ob.AddComponent<CanvasRenderer>();
		GameObject bghold;
		// Only exl 0 and 2 create the "bgchattext" child that fixSizeChat and rebuildTextChat find
		// by name.
		if (exl == 0) {
			bghold = cImageByVelvevel(ob.transform, 00, 00, w, h, "bgchattext", Color.black, 1f);
		} else {
			if (exl == 2) {
				bghold = cImageByVelvevel(ob.transform, 00, 00, w, h, "bgchattext", Config.bgcolorfullitem, 1f);
			}
		}
		GameObject textinput = CreateText(ob.transform, 0, 0, 200, 4, textstr, 12, Color.white);
		// bgfix 0 leaves the background's position at the origin here; rebuildTextChat sets it
		// right after.
		fixSizeChat(ob, 0);
		rebuildTextChat(ob, style, string.Empty, center, exl);
		return ob;
	}

	/// <summary>
	/// Recolours the "Text" child of a bubble built by CreateTextChat or CreateTextForItemsDr.
	/// </summary>
	public static void setTextColorAlphaBlaBla(GameObject conchat, Color myColor) {
		GameObject textforex = conchat.transform.Find("Text").gameObject;
		Text myTexr = textforex.GetComponent<Text>();
		myTexr.color = myColor;
	}

	/// <summary>
	/// Refits and recolours a bubble. It optionally replaces the text, sizes "bgchattext" to the
	/// text's preferred size, aligns both children, applies the style's colours, and returns the
	/// text width.
	/// </summary>
	public static float rebuildTextChat(GameObject conchat, int style, string textstr = "", int center = 0, int exl = 0) {
		GameObject textforex = conchat.transform.Find("Text").gameObject;
		// An empty textstr keeps the current text, so a bubble can be restyled without passing its
		// text again.
		if (textstr != string.Empty) {
			textforex.GetComponent<Text>().text = textstr;
		}
		float textwidth = textforex.GetComponent<Text>().preferredWidth;
		float textheight = textforex.GetComponent<Text>().preferredHeight;

		GameObject bghold = conchat.transform.Find("bgchattext").gameObject;
		RectTransform rt = bghold.GetComponent<RectTransform>();
		rt.sizeDelta = new Vector2(textwidth, textheight);
		rt.anchoredPosition3D = new Vector3(0, 0, 0);

		// Centred bubbles keep the background at x 0; others shift it right by half its width so
		// its left edge sits on the anchor.
		if (center == 1) {
			rt.anchoredPosition = new Vector2(0, textheight / 2 * -1);
		} else {
			rt.anchoredPosition = new Vector2(textwidth / 2, textheight / 2 * -1);
		}

		RectTransform rt1 = textforex.GetComponent<RectTransform>();

		if (center == 1) {
			rt1.anchoredPosition = new Vector2(0, textheight / 2 * -1);
			textforex.GetComponent<Text>().alignment = TextAnchor.MiddleCenter;
		} else {
			rt1.anchoredPosition = new Vector2(0, textheight / 2 * -1);
			textforex.GetComponent<Text>().alignment = TextAnchor.MiddleLeft;
		}

		Image byIm = bghold.GetComponent<Image>();

		Color myc = Color.black;
		Color myc1 = Color.white;

		// Style table as background/text: default and 1 are black/white, 2 yellow/black, 3
		// cyan/black, 4 black/chatclass.myColor1, 5 black/red, 6 black/Config.colorExp, 10
		// black/yellow, 7 colorBG/red. Any other value keeps the default.
		float hh = 0.7f;
		if (style == 1) {
		} else if (style == 2) {
			myc = Color.yellow;
			myc1 = Color.black;
		} else if (style == 3) {
			myc = Color.cyan;
			myc1 = Color.black;
		} else if (style == 4) {
			myc = Color.black;
			myc1 = chatclass.myColor1;
		} else if (style == 5) {
			myc1 = Color.red;
		} else if (style == 6) {
			myc1 = Config.colorExp;
		} else if (style == 10) {
			myc = Color.black;
			myc1 = Color.yellow;
		}
		else if (style == 7) {
			myc = colorBG;
			myc1 = Color.red;
		}
		// exl 2 replaces whatever background the style chose; the 0.7 alpha below is applied
		// afterwards in every case, so the background is always 70% opaque.
		if (exl == 2) {

			myc = Config.bgcolorfullitem;
		}
		myc.a = hh;
		byIm.color = myc;
		textforex.GetComponent<Text>().color = myc1;
		return textwidth;
	}

	/// <summary>
	/// Sizes "bgchattext" to the "Text" child's preferred size and, when bgfix is 1, offsets it by
	/// half its size so its top-left sits on the anchor.
	/// </summary>
	public static void fixSizeChat(GameObject conchat, int bgfix = 1) {
		GameObject textforex = conchat.transform.Find("Text").gameObject;
		float textwidth = textforex.GetComponent<Text>().preferredWidth;
		float textheight = textforex.GetComponent<Text>().preferredHeight;

		GameObject bghold = conchat.transform.Find("bgchattext").gameObject;
		RectTransform rt = bghold.GetComponent<RectTransform>();
		rt.sizeDelta = new Vector2(textwidth, textheight);
		rt.anchoredPosition3D = new Vector3(0, 0, 0);
		if (bgfix == 1) {
			rt.anchoredPosition = new Vector2(textwidth / 2, textheight / 2 * -1);
		}
	}

	/// <summary>
	/// Creates an empty zero-size container anchored at the parent's top-left, used to group other
	/// UI under one transform.
	/// </summary>
	public static GameObject addSimpleToCanvans(Transform parent, string nameee) {
		GameObject ob = new GameObject(nameee);
		ob.transform.SetParent (parent);
		ob.layer = LayerUI;
		RectTransform rt = ob.AddComponent<RectTransform> ();
		rt.anchorMin = new Vector2 (0,1f);
		rt.anchorMax = new Vector2 (0,1f);
		rt.sizeDelta = new Vector2 (0,0);
		rt.localScale = new Vector3 (1,1,1);
		rt.anchoredPosition3D = new Vector3 (0, 0, 0);
		rt.anchoredPosition = new Vector2 (0,0);
		CanvasRenderer c = ob.AddComponent<CanvasRenderer>();
		return ob;
	}

	/// <summary>
	/// Instantiates an item model under parent and returns null when no prefab is found. When both
	/// gr and id are given, it uses the catalogue prefab after ItemsClass.loadFileChecker;
	/// otherwise it loads file through Util.Storage. The instance is renamed to path and reset to
	/// identity local rotation.
	/// </summary>
	public static GameObject loadModelFile(GameObject parent, string path, string file, int layer, int gr = -1, int id = -1) {
		GameObject item;
		if (gr != -1 && id != -1) {
			ItemsClass.loadFileChecker(gr, id);

			if (ItemsClass.itemAr[gr].itGr[id].go == null) {
				return null;
			}

			item = (GameObject)Instantiate(ItemsClass.itemAr[gr].itGr[id].go);
		} else {
			GameObject gg = Util.Storage.LoadPrefab(file);
			if (gg == null) {
				return null;
			}
			item = (GameObject)Instantiate(gg);
		}
		Util.GO.SetParent(item.transform, parent.transform);
		item.name = path;
		item.layer = layer;
		item.transform.localRotation = Quaternion.identity; ;
		// Iterating a Transform visits only direct children, so grandchildren keep their original
		// layer.
		foreach (Transform child in item.transform) {
			child.gameObject.layer = layer;
		}
		return item;
	}

	/// <summary>
	/// Instantiates the catalogue prefab for (gr, id) under parent. If the prefab is missing, it
	/// posts a "Not found" chat line and returns null. Note the parameter order is id then gr.
	/// </summary>
	public static GameObject loadModelFromClone(GameObject parent,int id, int gr, int layer) {
		ItemsClass.loadFileChecker(gr, id);
		if (ItemsClass.itemAr[gr].itGr[id].go == null) {
			chatclass.addTextChat("Not found:" + id + "/" + gr, 1, 1);
			return null;
		}
		GameObject item = (GameObject)Instantiate(ItemsClass.itemAr[gr].itGr[id].go);
		Util.GO.SetParent(item.transform, parent.transform);
		item.layer = layer;
		item.transform.localRotation = Quaternion.identity; ;
		foreach (Transform childx in item.transform) {
			childx.gameObject.layer = layer;
		}
		return item;
	}

	/// <summary>
	/// Collects managed garbage first so released references no longer hold assets, then asks Unity
	/// to unload assets nothing references.
	/// </summary>
	public static void freeMemory() {
		GC.Collect();
		Resources.UnloadUnusedAssets();
	}

    /// <summary>
    /// Updates blend strength and colours on the materials of an item model's "SMDImport" child
    /// without changing shaders. Items with gr above 12 are left untouched.
    /// </summary>
    public static void editShaderItems(GameObject tongtong, ItemsClass.arrayMyItems doituong)
    {
		if (tongtong == null) {
			return;
		}
		Material[] myMater = null;
		myMater = tongtong.transform.FindChild("SMDImport").gameObject.renderer.materials;
		if (myMater == null) {
			return;
		}
		if (doituong.gr > 12) {
			return;
		}
		// Strength grows with level: level 15 gives _BlendAlpha 1.0 and _alphabase 15/20+0.8 =
		// 1.55; level 0 gives 0 and 0.8.
		float alpha = doituong.level / 15f;
		float alphatostrong = doituong.level / 20f;
		for (int a1 = 0; a1 < myMater.Length; a1++)
		{
			myMater[a1].SetFloat("_alphabase", alphatostrong + 0.8f);
			myMater[a1].SetFloat("_BlendAlpha", alpha);
			myMater[a1].SetFloat("_BlendAlpha1", alpha);
			// A mycolor inside 1..palette length-1 picks from Config.myColorItem; 0, negative or
			// out-of-range values fall back to the catalogue's newcolor1 and newcolor2.
			if (doituong.mycolor > 0 && doituong.mycolor < Config.myColorItem.Length) {
				myMater[a1].SetColor("_colorDecan", Config.myColorItem[doituong.mycolor]);
				myMater[a1].SetColor("_colorDecan1", Config.myColorItem[doituong.mycolor]);
			} else {
                myMater[a1].SetColor("_colorDecan", ItemsClass.itemAr[doituong.gr].itGr[doituong.id].newcolor1);
                myMater[a1].SetColor("_colorDecan1", ItemsClass.itemAr[doituong.gr].itGr[doituong.id].newcolor2);
            }
        }
    }

	/// <summary>
	/// Maps world x/z to a 256-based grid with flipped axes: 256-(x+12850)/100, so x=0 gives 127.5
	/// and x=-12850 gives 256.
	/// </summary>
	public static Vector2 getToado(float x, float z) {
		return new Vector2(256 - (x + 50 + 12800) / 100, 256 - (z + 50 + 12800) / 100);
	}

	/// <summary>
	/// Casts to int before the integer division, so the result is whole: 250.7 gives 2, and -150
	/// gives -1 because division truncates toward zero.
	/// </summary>
	public static Vector2 getSimpleToaDo(float x, float z) {
		return new Vector2((int)x/ 100, (int)z / 100);
	}

    /// <summary>
    /// Assigns shaders and shader parameters to every visible material of an item model's
    /// "SMDImport" child and returns those materials. It returns null when the model or child is
    /// missing, when a group 12, 14 or 15 item lacks needshader 1, or when both level and exl are
    /// 0. renderer.materials hands back per-renderer instances, so the changes affect only this
    /// model.
    /// </summary>
    public static Material[] setShaderItems(GameObject tongtong, ItemsClass.arrayMyItems doituong)
    {
		if (tongtong != null) {
			if (doituong.gr == 12 || doituong.gr == 14 || doituong.gr == 15) {
				if (ItemsClass.itemAr[doituong.gr].itGr[doituong.id].needshader != 1) {
					return null;
				}
			}
            if (tongtong.transform == null) {
                return null;
            }
            if (tongtong.transform.FindChild("SMDImport") == null) {
                return null;
            }
            Material[] myMater = null;
            myMater = tongtong.transform.FindChild("SMDImport").gameObject.renderer.materials;
            if (myMater == null) {
                return null;
            }
            if (doituong.level == 0 && doituong.exl == 0) {
                return null;
            }
            for (int a1 = 0; a1 < myMater.Length; a1++)
            {
                // Materials whose main texture name starts with "hide" are skipped entirely.
                if (!myMater[a1].mainTexture.name.StartsWith("hide"))
                {
					Texture tex = myMater[a1].mainTexture;
                    Texture tex1 = Config.textBlend[0];
                    Texture tex2 = Config.textBlend[1];
                    Texture tex3 = Config.textBlend[2];
                    myMater[a1].mainTexture = tex;
                    bool daset = false;
					// Unity appends " (Instance)" to instanced material names, which is why these
					// four names and the catalogue's tenmaterial entries are compared with that
					// suffix.
					if (myMater[a1].name == "level_man01 (Instance)" || myMater[a1].name == "level_man02 (Instance)" || myMater[a1].name == "level_man022 (Instance)" || myMater[a1].name == "level_man033 (Instance)") {
						myMater[a1].shader = Config.shaderDisffuColor;
					} else if (ItemsClass.itemAr[doituong.gr].itGr[doituong.id].cshader != null) {
						for (int a2 = 0; a2 < ItemsClass.itemAr[doituong.gr].itGr[doituong.id].cshader.Length; a2++) {
							if (ItemsClass.itemAr[doituong.gr].itGr[doituong.id].cshader[a2].tenmaterial == myMater[a1].name) {
								if (ItemsClass.itemAr[doituong.gr].itGr[doituong.id].cshader[a2].loaishader == 1) {
									myMater[a1].shader = Config.shaderItemsWithAdd;
								} else if (ItemsClass.itemAr[doituong.gr].itGr[doituong.id].cshader[a2].loaishader == 2) {
									myMater[a1].shader = Config.velvevelShaderScroll;
								} else if (ItemsClass.itemAr[doituong.gr].itGr[doituong.id].cshader[a2].loaishader == 3) {
									myMater[a1].shader = Config.shaderItemsWithAddZWrite;
								} else if (ItemsClass.itemAr[doituong.gr].itGr[doituong.id].cshader[a2].loaishader == 4) {
									myMater[a1].shader = Config.shaderDisffuColor;
								} else if (ItemsClass.itemAr[doituong.gr].itGr[doituong.id].cshader[a2].loaishader == 999) {
									continue;
								}
								daset = true;
								break;
							}
						}
						if (!daset) {
							myMater[a1].shader = Config.shaderItems;
						}
					} else {
						myMater[a1].shader = Config.shaderItems;
					}
					// Blend textures come from Config.textBlend slots 0 and 2; slot 1 is kept for
					// the exl>1 layer below.
					myMater[a1].SetTexture("_BlendTex", tex1);
					myMater[a1].SetTexture("_BlendTex1", tex3);
						float alpha = doituong.level / 15f;
						float alphatostrong = doituong.level / 20f;
						myMater[a1].SetFloat("_alphabase", alphatostrong + 0.8f);
						myMater[a1].SetFloat("_BlendAlpha", alpha);
						myMater[a1].SetFloat("_BlendAlpha1", alpha);
						daset = false;
						if (ItemsClass.itemAr[doituong.gr].itGr[doituong.id].scrollShader != null) {
							for (int a2 = 0; a2 < ItemsClass.itemAr[doituong.gr].itGr[doituong.id].scrollShader.Length; a2++) {
								if (ItemsClass.itemAr[doituong.gr].itGr[doituong.id].scrollShader[a2].tenmaterial == myMater[a1].name) {
									myMater[a1].SetFloat("_XScrollSpeed", ItemsClass.itemAr[doituong.gr].itGr[doituong.id].scrollShader[a2].xx);
									myMater[a1].SetFloat("_YScrollSpeed", ItemsClass.itemAr[doituong.gr].itGr[doituong.id].scrollShader[a2].yy);
									myMater[a1].SetFloat("_XScrollSpeed1", ItemsClass.itemAr[doituong.gr].itGr[doituong.id].scrollShader[a2].xx1);
									myMater[a1].SetFloat("_YScrollSpeed1", ItemsClass.itemAr[doituong.gr].itGr[doituong.id].scrollShader[a2].yy1);
									daset = true;
									break;
								}
							}
						}
						// Materials with no scrollShader entry get fixed default speeds of 5,
						// -0.25, 10 and 0.25.
						if (!daset) {
							myMater[a1].SetFloat("_XScrollSpeed", 5f);
							myMater[a1].SetFloat("_YScrollSpeed", -0.25f);
							myMater[a1].SetFloat("_XScrollSpeed1", 10f);
							myMater[a1].SetFloat("_YScrollSpeed1", 0.25f);
						}

						myMater[a1].SetColor("_colorBase", ItemsClass.itemAr[doituong.gr].itGr[doituong.id].newcolor);
						if (doituong.mycolor > 0 && doituong.mycolor < Config.myColorItem.Length) {
							myMater[a1].SetColor("_colorDecan", Config.myColorItem[doituong.mycolor]);
							myMater[a1].SetColor("_colorDecan1", Config.myColorItem[doituong.mycolor]);
						} else {
							myMater[a1].SetColor("_colorDecan", ItemsClass.itemAr[doituong.gr].itGr[doituong.id].newcolor1);
							myMater[a1].SetColor("_colorDecan1", ItemsClass.itemAr[doituong.gr].itGr[doituong.id].newcolor2);
						}
						// exl above 1 adds the full-item layer: slot 1 blend texture at full
						// strength, scrolling along x, tinted cyan.
						if (doituong.exl > 1) {
						myMater[a1].SetTexture("_BlendTexFull", tex2);
						myMater[a1].SetFloat("_BlendAlphaFull", 1);
						myMater[a1].SetFloat("_XScrollSpeedFull", 10f);
						myMater[a1].SetFloat("_YScrollSpeedFull", 0f);
						myMater[a1].SetColor("_colorDecanFullItem", Color.cyan);
					}
                }
            }
            return myMater;
        }
        return null;

    }

	/// <summary>
	/// Sets a UI element's rotation in degrees around each axis.
	/// </summary>
	public static void setrotationCavans(GameObject obj, Vector3 newpos) {
		obj.GetComponent<RectTransform>().localEulerAngles = newpos;
	}

	/// <summary>
	/// The Vector3 converts implicitly to Vector2, so z is dropped.
	/// </summary>
	public static void setpositionCavans(GameObject obj, Vector3 newpos) {
		obj.GetComponent<RectTransform>().anchoredPosition = newpos;
	}

	public static void setsizeSimple(GameObject obj, Vector2 newsize) {
		obj.GetComponent<RectTransform>().sizeDelta = newsize;
	}

	public static void setTextSimple(GameObject obj, string text) {
		obj.GetComponent<Text>().text = text;
	}

	public static void updateCamera(float ptram = 1f, float ptrh = 1f) {
	}

	/// <summary>
	/// Sets a rect's size by moving its offsets around the pivot, so it works with stretched
	/// anchors, where sizeDelta is not the size. With pivot (0.5, 0.5), going from 100x20 to 160x20
	/// gives a delta of 60, so offsetMin.x drops by 30 and offsetMax.x rises by 30.
	/// </summary>
	private static void SetSize(RectTransform trans, Vector2 size) {
		Vector2 oldSize = trans.rect.size;
		Vector2 deltaSize = size - oldSize;
		trans.offsetMin = trans.offsetMin - new Vector2(deltaSize.x * trans.pivot.x, deltaSize.y * trans.pivot.y);
		trans.offsetMax = trans.offsetMax + new Vector2(deltaSize.x * (1f - trans.pivot.x), deltaSize.y * (1f - trans.pivot.y));
	}

	/// <summary>
	/// Passes (x, y) and the coordinates of the World.arr entry at Config._aIndex to
	/// gamerClass.getkhoangcach and returns its result.
	/// </summary>
	public static float getKhoangCachVoiMonster(int x, int y) {
		return gamerClass.getkhoangcach(x, y, World.arr[Config._aIndex].obj.Coord.x, World.arr[Config._aIndex].obj.Coord.y);
	}

    /// <summary>
    /// Finds the first scene object with this name and builds its slash-separated path from the
    /// root, leaving out any ancestor named "sample". For root/sample/Hips/Bone01 and "Bone01", the
    /// result is "root/Hips/Bone01".
    /// </summary>
    public static string findBoneByShortBone(string shortbone) {
        GameObject daf = GameObject.Find(shortbone);
        string asdf = shortbone;
        Transform ttrf = daf.transform;
        while (ttrf.parent != null) {
            ttrf = ttrf.parent;
			// Only the name "sample" is dropped; every other ancestor, including the root, is
			// prefixed.
			if (ttrf.name != "sample") {
            	asdf = ttrf.name + "/" + asdf;
			}
        }
		return asdf;
    }

	/// <summary>
	/// Loads effect prefab id into Config.effnew at most once, using loadchua as its state: 0
	/// loads, while 1 or 2 return at once. Nothing loads while effects are off.
	/// </summary>
	public static void effchecker(int id) {
		if (!Config.effectOn) {
			return;
		}
		if (Config.dataeff[id].loadchua == 2) {
			return;
		}
		if (Config.dataeff[id].loadchua == 1) {
			return;
		}
		// The flag is set before loading, so an entry with an empty file name is still marked 1
		// and never retried.
		Config.dataeff[id].loadchua = 1;
		if (Config.dataeff[id].file != string.Empty) {
			Config.effnew[id] = (GameObject)Resources.Load(Config.dataeff[id].file, typeof(GameObject));
		}
	}

	/// <summary>
	/// Attaches each of an item's configured effects (e4b) to model go when coe4b is 1. Entries are
	/// skipped when their id is outside Config.effnew or their attach string is empty or null. Each
	/// effect is loaded on demand, instantiated, and placed at the entry's local position and
	/// rotation.
	/// </summary>
	public static void checkEffectForItems(int gr, int id, GameObject go) {
		if (!Config.effectOn) {
			return;
		}
		if (ItemsClass.itemAr[gr].itGr[id].coe4b == 1) {
			{
				Transform checker;
				for (int a1 = 0; a1 < ItemsClass.itemAr[gr].itGr[id].e4b.Length; a1++) {
					if (ItemsClass.itemAr[gr].itGr[id].e4b[a1].id < 0 || ItemsClass.itemAr[gr].itGr[id].e4b[a1].id >= Config.effnew.Length || ItemsClass.itemAr[gr].itGr[id].e4b[a1].e4bstr == string.Empty) {
						continue;
					}
					if (ItemsClass.itemAr[gr].itGr[id].e4b[a1].e4bstr == null) {
						continue;
					}
					// "center" attaches to the model root; any other string is a child path
					// resolved with Transform.Find, which accepts slash-separated paths like those
					// findBoneByShortBone builds.
					if (ItemsClass.itemAr[gr].itGr[id].e4b[a1].e4bstr == "center") {
						checker = go.transform;
					} else {
						checker = go.transform.Find(ItemsClass.itemAr[gr].itGr[id].e4b[a1].e4bstr);
					}
					if (checker != null) {
						effchecker(ItemsClass.itemAr[gr].itGr[id].e4b[a1].id);
						GameObject con = (GameObject)Instantiate(Config.effnew[ItemsClass.itemAr[gr].itGr[id].e4b[a1].id]);
						con.transform.SetParent(checker);
						con.transform.localEulerAngles = ItemsClass.itemAr[gr].itGr[id].e4b[a1]._rotate;
						con.transform.localPosition = ItemsClass.itemAr[gr].itGr[id].e4b[a1]._postion;
					} else {
						print("Khong tim duoc :" + ItemsClass.itemAr[gr].itGr[id].e4b[a1].e4bstr + " cho eff:" + ItemsClass.itemAr[gr].itGr[id].e4b[a1].id);
					}
				}
			}
		}
	}

	/// <summary>
	/// Parses the first six hex digits after removing any "0x" or "#", so "#FF9933" gives bytes
	/// 255, 153, 51. Fewer than six digits make Substring throw, and non-hex digits make byte.Parse
	/// throw.
	/// </summary>
	public static Color32 ParseColor(string hexstring) {
		hexstring = hexstring.Replace("0x", "");
		hexstring = hexstring.Replace("#", "");
		byte a = byte.Parse(hexstring.Substring(0, 2), System.Globalization.NumberStyles.HexNumber);
		byte b = byte.Parse(hexstring.Substring(2, 2), System.Globalization.NumberStyles.HexNumber);
		byte c = byte.Parse(hexstring.Substring(4, 2), System.Globalization.NumberStyles.HexNumber);
		return new Color32(a, b, c, 1);
	}

	/// <summary>
	/// Coroutine to run with StartCoroutine: it starts loading the named scene asynchronously and
	/// yields once per frame until loading is done.
	/// </summary>
	public static IEnumerator NextScene(string name) {
		AsyncOperation async = Application.LoadLevelAsync(name);
		while (!async.isDone) {
			if (name == "MuWorld") {
			}
			yield return null;
		}
	}

    /// <summary>
    /// Catalogue-driven variant taking gr, id, level and exl directly. It needs an "SMDImport"
    /// child with materials and has no level/exl early exit. Unlike the item overload, it uses
    /// textBlend slot 0 for both blend textures, its own scroll defaults, and cyan colours for exl
    /// above 1 in place of the palette.
    /// </summary>
    public static Material[] setShaderItems(GameObject model,int gr, int id, int level, int exl)
    {

        GameObject tongtong = model;
        if (tongtong == null) {
            return null;
        }

        Material[] myMater = null;
        myMater = tongtong.transform.FindChild("SMDImport").gameObject.renderer.materials;
        for (int a1 = 0; a1 < myMater.Length; a1++)
        {
            if (!myMater[a1].mainTexture.name.StartsWith("hide"))
            {
				Texture tex = myMater[a1].mainTexture;
                Texture tex1 = Config.textBlend[0];
                Texture tex2 = Config.textBlend[0];
                myMater[a1].mainTexture = tex;
                bool daset = false;
                // materialAdd 1 forces the additive shader on every visible material, skipping the
                // per-material cshader list.
                if (ItemsClass.itemAr[gr].itGr[id].materialAdd == 1) {
                    myMater[a1].shader = Config.shaderItemsWithAdd;
                } else {
                    if (ItemsClass.itemAr[gr].itGr[id].cshader != null) {
                        for (int a2 = 0; a2 < ItemsClass.itemAr[gr].itGr[id].cshader.Length; a2++) {
                            if (ItemsClass.itemAr[gr].itGr[id].cshader[a2].tenmaterial == myMater[a1].name) {
                                if (ItemsClass.itemAr[gr].itGr[id].cshader[a2].loaishader == 1) { 
                                    myMater[a1].shader = Config.shaderItemsWithAdd;
                                } else if (ItemsClass.itemAr[gr].itGr[id].cshader[a2].loaishader == 2) {
                                    myMater[a1].shader = Config.velvevelShaderScroll;
								} else if (ItemsClass.itemAr[gr].itGr[id].cshader[a2].loaishader == 3) {
									myMater[a1].shader = Config.shaderItemsWithAddZWrite;
								}
                                daset = true;
                                break;
                            }
                        }
                        if (!daset) {
                            myMater[a1].shader = Config.shaderItems;
                        }
                    } else {
                        myMater[a1].shader = Config.shaderItems;
                    }
                }
                myMater[a1].SetTexture("_BlendTex", tex1);
                myMater[a1].SetTexture("_BlendTex1", tex2);

                float alpha = level / 15f;
                float alphatostrong = level / 20f;
                myMater[a1].SetFloat("_alphabase", alphatostrong + 0.8f);
                myMater[a1].SetFloat("_BlendAlpha", alpha);
                myMater[a1].SetFloat("_BlendAlpha1", alpha);
                daset = false;

                if (ItemsClass.itemAr[gr].itGr[id].scrollShader != null) {
                    for (int a2 = 0; a2 < ItemsClass.itemAr[gr].itGr[id].scrollShader.Length; a2++) {
                        if (ItemsClass.itemAr[gr].itGr[id].scrollShader[a2].tenmaterial == myMater[a1].name) {
                            myMater[a1].SetFloat("_XScrollSpeed", ItemsClass.itemAr[gr].itGr[id].scrollShader[a2].xx);
                            myMater[a1].SetFloat("_YScrollSpeed", ItemsClass.itemAr[gr].itGr[id].scrollShader[a2].yy);
                            myMater[a1].SetFloat("_XScrollSpeed1", ItemsClass.itemAr[gr].itGr[id].scrollShader[a2].xx1);
                            myMater[a1].SetFloat("_YScrollSpeed1", ItemsClass.itemAr[gr].itGr[id].scrollShader[a2].yy1);
                            daset = true;
                            break;
                        }
                    }
                }
                // Defaults here differ from the other overload: speeds -10, 0, 5 and 0.
                if (!daset) {
                    myMater[a1].SetFloat("_XScrollSpeed", -10f);
                    myMater[a1].SetFloat("_YScrollSpeed", 0f);
                    myMater[a1].SetFloat("_XScrollSpeed1", 5f);
                    myMater[a1].SetFloat("_YScrollSpeed1", 0f);
                }

				// Since exl>1 sets cyan, a mycolor palette choice has no path in this overload.
				if (exl > 1) {
					myMater[a1].SetColor("_colorDecan", Color.cyan);
					myMater[a1].SetColor("_colorDecan1", Color.cyan);
				} else {
					myMater[a1].SetColor("_colorDecan", ItemsClass.itemAr[gr].itGr[id].newcolor1);
					myMater[a1].SetColor("_colorDecan1", ItemsClass.itemAr[gr].itGr[id].newcolor2);
				}
            }
        }
        return myMater;
    }

    /// <summary>
    /// Looks up the sound name for id through soundmusic.getsound and loads the clip with
    /// Util.Audio.GetFile.
    /// </summary>
    public static AudioClip getSound(int id)
    {
        AudioClip a = Util.Audio.GetFile(soundmusic.getsound(id));
        return a;
    }
	/// <summary>
	/// Returns a fixed number per (what, traigai) pair: what 1, 2 or 3 picks one value when traigai
	/// is 0 and another otherwise, so what=2 with traigai 1 gives 240. Any other what is returned
	/// unchanged, e.g. 5 gives 5.
	/// </summary>
	public static int getBoneOfSitDownFromPlayer(int what, int ccla, int traigai) {
		int trar = what;
			if (what == 1) {
				if (traigai == 0) {
					return 233;
				}
				return 235;
			}
			if (what == 2) {
				if (traigai == 0) {
					return 239;
				}
				return 240;
			}
			if (what == 3) {
				if (traigai == 0) {
					return 237;
				}
				return 238;
			}
		return trar;
	}


}
