/*
 * Three Unity components share game state through `Config` statics. `logomap` shows the current
 * map's logo, holds it for three seconds and then fades it out. `myPlayerStruct` holds static
 * player data. `mybot` builds a non-player character from an XML element and keeps its name label
 * over its head. A `mybot` builds its parts in a coroutine started by `install`, then removes
 * itself when `Config.iddiebot` names its index, when the map id changes, or when `Config.timeMap`
 * moves past its spawn time.
 */
#region
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;
#endregion
/// <summary>
/// Registers itself in `Config.duclogomap` so other code can call `setupLogoMap`, then stays
/// inactive until a new map with a usable logo texture arrives.
/// </summary>
public class logomap : MonoBehaviour {
	
	private Texture mytexture;
	/// <summary>
	/// True while the logo is shown or fading. `setupLogoMap` ignores calls while it is set, and
	/// `Update` does nothing while it is clear.
	/// </summary>
	private bool dangload = false;
	/// <summary>
	/// The `RawImage`'s original colour. Only its alpha is replaced during the fade, so the RGB
	/// tint is kept.
	/// </summary>
	private Color tecolor;
	private Color xcolor;
	private float timeToOut;
	/// <summary>
	/// Starts at -1, so the first call with any other map id goes ahead. Calling again with the
	/// same map id returns early, so each map switch shows the logo at most once.
	/// </summary>
	private int lastmap = -1;
	/// <summary>
	/// Current alpha of the logo. It is reset to 1 on every new map.
	/// </summary>
	private float gta = 1;
	void Start() {
		dangload = false;
		Config.duclogomap = this;
		mytexture = gameObject.GetComponent<RawImage>().texture;
		tecolor   = gameObject.GetComponent<RawImage>().color;
		// Deactivating the object also stops `Update` until `setupLogoMap` reactivates it.
		gameObject.SetActive(false);
	}
	public void setupLogoMap() {
		if (dangload) {
			return;
		}
		if (lastmap == Config.myMapId) {
			return;
		}
		// Set before the logo checks, so a map without a logo is also marked as handled and is not
		// checked again until the map id changes.
		lastmap = Config.myMapId;
		gta = 1;
		if (Config.ducmapsettings[Config.myMapId].logo == null) {
			return;
		} else {
			// A logo string shorter than three characters counts as no logo.
			if (Config.ducmapsettings[Config.myMapId].logo.Length < 3) {
				return;
			}
		}
		if (Config.ducmapsettings[Config.myMapId].texturelogo == null) {
			return;
		}
		gameObject.GetComponent<RawImage>().texture = Config.ducmapsettings[Config.myMapId].texturelogo;
		// The logo stays at full alpha for three seconds before `Update` starts fading it.
		timeToOut                                   = Time.time + 3;
		dangload                                    = true;
		gameObject.SetActive(true);
		gameObject.GetComponent<RawImage>().color = new Color(tecolor.r, tecolor.g, tecolor.b, 1);
		lastmap                                   = Config.myMapId;
	}
	void Update() {
		if (!dangload) {
			return;
		}
		if (Time.time < timeToOut) {
			return;
		}
		// Alpha drops by one per second. At 60 fps each frame subtracts about 0.0167, so the fade
		// takes about one second, or about four seconds from setup to hidden.
		gta                                       -= 1 * Time.deltaTime;
		gameObject.GetComponent<RawImage>().color =  new Color(tecolor.r, tecolor.g, tecolor.b, gta);
		// Reaching zero hides the object and clears `dangload`, so the next map change can show a
		// logo again.
		if (gta <= 0) {
			dangload = false;
			gameObject.SetActive(false);
		}
	}

}
/// <summary>
/// `Start` and `Update` are empty, so the class serves only as a holder for static player values
/// and two data structs.
/// </summary>
public class myPlayerStruct : MonoBehaviour {
	public static  int      seti1;
	public static  int      seti2;
	public static  int      slseti1;
	public static  int      slseti2;
	public static  int      _playerClass;
	/// <summary>
	/// Because `pObj` is a struct, copying `_pObject` into a local gives an independent copy.
	/// Changes must be written back to this static field.
	/// </summary>
	public static  pObj     _pObject     = new pObj();
	void Start() {
	}
	void Update() {
	}
	public struct chatStr {
		public string str;
		public string name;
		public string g;
		public int    type;
		public int    color;
		public int    aIndex;
		public int    post;
		public int    typeG;
		public string callFrom;
	}
	public struct pObj {
		public int     mocuahang;
		public int     cClass;
		public int     str;
		public int     ene;
		public int     vit;
		public int     agi;
		public int     cmd;
		public int     level;
		public int     reset;
		public int     relife;
		public string  lienminhguild;
		public string  name;
		public int     buahomenh;
		public float   myScale;
		public bool    isMe;
		public bool    isSleep;
		public float   timeEndSleep;
		public bool    doidich;
		public int     die;
		public string  guild;
		public string  myLove;
		public int     trungbangice;
		public string  cuahang;
		public short   sttclass;
		public short   levelsttclass;
		public int     pk;
		public int     mapNum;
		public int     x;
		public int     y;
		public int     z;
		public Vector2 posQuaTinh;
		public int     pX;
		public int     pY;
		public int     effFull;
		public int     aIndex;
		public int     point;
		public long    money;
		public int     gold;
		public int     ddv;
		public long    cexp;
		public long    nextExp;
		public int     lm;
		public int     lm1;
		public int     lmn;
		public int     lmn1;
		public string  cn;
		public string  dh;
		public int     guildId;
		public int     guildlevel;
		public int     seti1;
		public int     seti2;
		public int     slseti1;
		public int     slseti2;
		public int     _st;
		public int     _st1;
		public int     _pt;
		public int     _td;
		public int     _tc;
		public int     phepmin;
		public int     phepmax;
		public int     addstr;
		public int     addagi;
		public int     addvit;
		public int     addene;
		public int     addcmd;
		public int     _knpt;
		public int     diemSD;
		public int     diemSDConlai;
	}
	
}		
/// <summary>
/// `install` must be called first. `Update` is gated on `alldone`, which only `install` sets.
/// </summary>
public class mybot : WorldScene {
	public GameObject         mybotgo;
	public Config.itemofbotstr vktrai;
	public int                aindex;
	private string            namebot;
	private string            itemsstr;
	private MuCoord           myCorrd;
	private GameObject        aocl;
	private GameObject        quancl;
	private GameObject        chancl;
	private GameObject        taycl;
	private int               mapid;
	private GameObject        mucl;
	/// <summary>
	/// Split from the `op` attribute. Index 1 is the class number, index 5 the pose state, and
	/// index 6 the suffix of the animation name.
	/// </summary>
	private string[]          opbot;
	private int               goc;
	private GameObject        BoxBox;
	private float             myTime;
	private Transform         masterbone;
	/// <summary>
	/// Pose read from op[5]. With 0, weapons are attached to the back bone `wingwing`. With 1, they
	/// go to the hand bones.
	/// </summary>
	private int               state;
	/// <summary>
	/// Set when the first slot-0 weapon is placed, so any later slot-0 or slot-1 weapon takes the
	/// second position.
	/// </summary>
	private bool              benphai;
	private Transform         handtrai;
	private Transform         handphai;
	private Transform         wingwing,headPos;
	private bool              alldone;
	private GameObject        textnameGO;
	private bool              createTextUI;
	/// <summary>
	/// Animation name played on all parts once building ends. `install` replaces it with "bone"
	/// plus op[6].
	/// </summary>
	private string boneok = "1";
	/// <summary>
	/// Reads the attributes id, name, op and it. The id attribute is "aindex,mapid,x,y,angle". A
	/// missing attribute, a short list or a non-integer field makes this throw before `alldone` is
	/// set.
	/// </summary>
	public void install(XmlAttributeCollection xxx) {
		InitGlobal();
		// Runs before `setCoord`, which reads `world.map.terrain`.
		InitWorld();
		mybotgo                     = new GameObject();
		mybotgo.transform.parent    = gameObject.transform;
		string[] arr                = xxx["id"].Value.Split(',');
		namebot                     = xxx["name"].Value;
		myCorrd                     = new MuCoord();
		opbot                       = xxx["op"].Value.Split(',');
		myCorrd.x                   = int.Parse(arr[2]);
		myCorrd.y                   = int.Parse(arr[3]);
		// For example, a default scale of 0.01 becomes a uniform scale of 1 on the root.
		float scalex                = Config.defaultScalePlayer * 100;
		mybotgo.transform.localScale = new Vector3(scalex, scalex, scalex);
		state                       = int.Parse(opbot[5]);
		boneok = "bone"+opbot[6];
		goc                         = int.Parse(arr[4]);
		setCoord(myCorrd);
		itemsstr                    = xxx["it"].Value;
		mapid                       = int.Parse(arr[1]);
		aindex                      = int.Parse(arr[0]);
		// `CreatePrimitive` gives the cube a `BoxCollider`. The renderer is disabled, and with a
		// centre at y=1 and height 2 the box covers local y 0 to 2, named "bot_" plus the index.
		BoxBox                      = GameObject.CreatePrimitive(PrimitiveType.Cube);
		BoxBox.transform.parent     = mybotgo.transform;
		BoxBox.name                 = "bot_" + arr[0];
		BoxBox.renderer.enabled     = false;
		BoxBox.transform.localPosition = new Vector3(0, 1, 0);
		BoxBox.transform.localScale = new Vector3(0.55f, 2, 0.55f);
		// Building continues over later frames, but `alldone` is set right away. `Update` can
		// therefore run before the parts exist, and the label only appears once `createUIForme`
		// runs at the end of the build.
		StartCoroutine(buildBotClass(xxx["op"].Value));
		alldone              = true;
		// Spawn time. `Update` removes the bot when `Config.timeMap` is later than this.
		myTime               = Time.time;
	}

	/// <summary>
	/// Runs in three passes. Non-weapon items come first. Class body parts follow for slots 3, 4,
	/// 6, 5 and 2 when that slot's model flag is 1. Weapons in slots 0, 1 and 7 come last, because
	/// `buildvukhi` attaches them to bones found on the first part `buildItems` creates.
	/// </summary>
	private IEnumerator buildBotClass(string xxx) {
		string[] botop = xxx.Split(',');
		int classbot = int.Parse(botop[1]);
		string socuabotclass = getnumclass(classbot);
		mybotgo.name = namebot + " - Class:" + classbot;
		float startti = Time.time;
		int[] modelok = new int[10];
		// Items are separated by ';', and each item is "id,gr,level,exl". `modelok` has ten
		// entries, so any item slot must be between 0 and 9.
		string[] mystr = itemsstr.Split(';');
	for (int i = 0; i < mystr.Length; i++) {
		string[] xtk   = mystr[i].Split(',');
		int      id    = int.Parse(xtk[0]);
		int      gr    = int.Parse(xtk[1]);
		int      level = int.Parse(xtk[2]);
		int      exl   = int.Parse(xtk[3]);
		int      slot  = ItemsClass.itemAr[gr].itGr[id].slot;
		modelok[slot] = ItemsClass.itemAr[gr].itGr[id].model;
		if (slot != 1 && slot != 0 && slot != 7) {
			// Yielding a non-`YieldInstruction` value makes Unity resume the coroutine on the next
			// frame, so each part is built one frame apart.
			yield return buildItems(string.Empty, gr, id, level, exl);
		}
	}

	if (modelok[3] == 1) {
		// `getnumclass` picks the prefab suffix. For example, class 17 gives "202", which loads
		// "Player/ArmorClass202".
		yield return aocl = buildItems("Player/ArmorClass" + socuabotclass);
	}

	if (modelok[4] == 1) {
		yield return quancl = buildItems("Player/PantClass" + socuabotclass);
	}

	if (modelok[6] == 1) {
		yield return chancl = buildItems("Player/BootClass" + socuabotclass);
	}

	if (modelok[5] == 1) {
		yield return taycl = buildItems("Player/GloveClass" + socuabotclass);
	}

	if (modelok[2] == 1) {
		yield return mucl = buildItems("Player/HelmClass" + socuabotclass);
	}

	for (int i = 0; i < mystr.Length; i++) {
		string[] xtk   = mystr[i].Split(',');
		int      id    = int.Parse(xtk[0]);
		int      gr    = int.Parse(xtk[1]);
		int      level = int.Parse(xtk[2]);
		int      exl   = int.Parse(xtk[3]);
		int      slot  = ItemsClass.itemAr[gr].itGr[id].slot;
		modelok[slot] = ItemsClass.itemAr[gr].itGr[id].model;
		if (slot == 0 || slot == 1 || slot == 7) {
			yield return buildvukhi(slot, id, gr, level, exl);
		}
	}

		// Turns the finished model by the angle from id[4] around the vertical axis.
		mybotgo.transform.Rotate(new Vector3(0, goc, 0));
		createUIForme();
		PlayWithString(boneok, 1, false);
	}
	/// <summary>
	/// Returns null without building anything when the item has no prefab. Position and rotation
	/// are relative to the bone the weapon is parented to.
	/// </summary>
	private GameObject buildvukhi(int slot,int id,int gr,int level,int exl) {
		ItemsClass.loadFileChecker(gr, id);
		if (ItemsClass.itemAr[gr].itGr[id].go == null) {
			return null;
		}

		GameObject c = (GameObject)Instantiate(ItemsClass.itemAr[gr].itGr[id].go);
		if (c != null) {
			// Loops the "Take 001" clip at the configured speed when the prefab has that clip.
			if (c.animation && c.animation["Take 001"]) {
				c.animation["Take 001"].wrapMode = WrapMode.Loop;
				c.animation["Take 001"].speed    = Config.AnimationSpeedWorldObjectsPlayer;
			}

			c.transform.localPosition = Vector3.zero;
			c.transform.localRotation = Quaternion.identity;
			c.transform.localRotation = Quaternion.Euler(0, 0, 0);
			// Parenting happens only when `state` is 0 or 1.
			if (state == 0) {
				if (slot == 0 && !benphai) {
					benphai = true;
					c.transform.SetParent(wingwing);
					c.transform.localPosition    = new Vector3(-0.15f, 0.3f, 0.45f);
					c.transform.localEulerAngles = new Vector3(0, 160, 90);
				} else if (slot == 1 || (benphai && slot != 7)) {
					c.transform.SetParent(wingwing);
					c.transform.localPosition    = new Vector3(0.22f, 0.3f, 0.45f);
					c.transform.localEulerAngles = new Vector3(0, 200, 90);
				} else if (slot == 7) {
					c.transform.SetParent(wingwing);
					c.transform.localPosition    = new Vector3(0f, 0.25f, 0f);
				}
			} else if (state == 1) {
				if (slot == 0 && !benphai) {
					benphai = true;
					c.transform.SetParent(handphai);
					c.transform.localPosition = Vector3.zero;
					Vector3 newPos = new Vector3(0, 0, 0);
					Vector3 newRo  = new Vector3(90, 0, 0);
					c.transform.localPosition    = newPos;
					c.transform.localEulerAngles = newRo;
				} else if (slot == 1 || (benphai && slot != 7)) {
					c.transform.SetParent(handtrai);
					c.transform.localPosition = Vector3.zero;
					Vector3 newPos = new Vector3(0, 0, 0);
					Vector3 newRo  = new Vector3(90, 0, 0);
					c.transform.localPosition    = newPos;
					c.transform.localEulerAngles = newRo;
				} else if (slot == 7) {
					c.transform.SetParent(wingwing);
					c.transform.localPosition    = new Vector3(0f, 0.25f, 0f);
				}
			}
			// Only slots 0 and 1 reach this among weapons, so a slot-7 item gets no item shader.
			if (slot <3) {
				ItemsClass.arrayMyItems it = new ItemsClass.arrayMyItems();
				it.level = level;
				it.exl   = exl;
				it.gr    = gr;
				it.id    = id;
				lorvotro.setShaderItems (c, it);
			}
			c.transform.localScale = new Vector3(1, 1, 1);
		}
		return c;
	}
	public void setCoord(MuCoord dcoord) {
		Vector3 md = world.map.terrain.GetHeight(dcoord);
		mybotgo.transform.localPosition = md;
	}
	/// <summary>
	/// With `gr` and `id` both -1, it loads a prefab by path. Otherwise it uses the item table.
	/// Each part gets its own `PlayerDetail` so `PlayWithString` can animate it.
	/// </summary>
	private GameObject buildItems(string file,int gr=-1,int id=-1,int level=0,int exl=0) {
		GameObject b;
		if (gr == -1 && id == -1) {
			GameObject k = (GameObject)Util.Storage.LoadPrefab(file);
			if (k == null) {
				return null;
			}
			b = (GameObject)Instantiate(k);
		} else {
			ItemsClass.loadFileChecker(gr, id);
			if (ItemsClass.itemAr[gr].itGr[id].go == null) {
				return null;
			}
			b = (GameObject)Instantiate(ItemsClass.itemAr[gr].itGr[id].go);
		}

		if (b != null) {
			b.transform.SetParent(mybotgo.transform);
			MuPlayer.PlayerDetail bplay = b.AddComponent<MuPlayer.PlayerDetail>();
			bplay.Init(Config.animationmybot,0);
			b.transform.localScale         = new Vector3(1, 1, 1);
			b.transform.localPosition      = Vector3.zero;
			// The first part built supplies the bone references. Later parts do not change them.
			if (masterbone == null) {
				masterbone                 = b.transform;
				handtrai                   = b.transform.FindChild("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 L Clavicle/Bip01 L UpperArm/Bip01 L Forearm/Bip01 L Hand/hand_bofdgne01");
				handphai                   = b.transform.FindChild("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 R Clavicle/Bip01 R UpperArm/Bip01 R Forearm/Bip01 R Hand/knife_gdf");
				wingwing                   = b.transform.FindChild("Bip01/Bip01 Pelvis/Bip01 Spine/Bone01");
				headPos                   = b.transform.FindChild("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 Head");
			}
			ItemsClass.arrayMyItems xul = new ItemsClass.arrayMyItems();
			xul.level = level;
			xul.exl   = exl;
			xul.gr    = gr;
			xul.id    = id;
			lorvotro.setShaderItems (b, xul);
			// Items at level 15 or above also get an `effItems15Check` component.
			if (level >= 15) {
				effItems15Check eftem = b.AddComponent<effItems15Check>();
				eftem.install(level, gr, id, -1);
			}
		}
		
		return b;
	}
	public void PlayWithString(string ac,float speed = 1,bool stop = false) {
		MuPlayer.PlayerDetail[] playfriend = mybotgo.GetComponentsInChildren<MuPlayer.PlayerDetail>();
		foreach (MuPlayer.PlayerDetail tek in playfriend) {
			tek.Play(ac, speed, stop);
		}
	}
	/// <summary>
	/// Maps a class number to a body prefab suffix. Any class not listed falls back to "01".
	/// </summary>
	private string getnumclass(int classbot) {
		string bodys = "01";
		switch (classbot) {
		case 0:
			bodys = "01";
			break;
		case 1:
			bodys = "201";
			break;
		case 2:
			bodys = "301";
			break;
		case 16:
			bodys = "02";
			break;
		case 17:
			bodys = "202";
			break;
		case 18:
			bodys = "302";
			break;
		case 32:
			bodys = "03";
			break;
		case 33:
			bodys = "203";
			break;
		case 34:
			bodys = "303";
			break;
		case 48:
			bodys = "04";
			break;
		case 50:
			bodys = "304";
			break;
		case 64:
			bodys = "05";
			break;
		case 66:
			bodys = "305";
			break;
		}
		return bodys;
	}
	private void builditemsboot(string it) {
		
	}
	/// <summary>
	/// Destroys the model root and the name label, drops references and removes this component,
	/// then calls `checkFreeMemory`.
	/// </summary>
	void dieme() {
		Destroy (mybotgo);
		Destroy (textnameGO);
		namebot = null;
		itemsstr = null;
		myCorrd = null;
		aocl = null;
		quancl = null;
		chancl = null;
		taycl = null;
		mucl = null;
		opbot = null;
		BoxBox = null;
		Destroy(this);
		lorvotro.checkFreeMemory ();
	}
	string buildUIThisPlayer() {
		return namebot;	
	}
	/// <summary>
	/// The first call creates the label only if the head bone exists and `Config.stageState` is 3.
	/// Later calls only move it. `Update` calls this only after creation, so a label not made at
	/// the end of the build is never made.
	/// </summary>
	private void createUIForme() {
		if (createTextUI && textnameGO!=null&&headPos!=null) {
			Vector3 vpos = Camera.main.WorldToScreenPoint(headPos.position);
			// Converts the head's screen position to a percentage and scales it by the configured
			// factors. For example, x=480 on a 960-wide screen gives 50 times
			// `Config.macdinhpmtdai`.
			float posx = (vpos.x / Screen.width) * 100;
			float posy = (vpos.y / Screen.height) * 100;
			vpos.x = posx * Config.macdinhpmtdai;
			vpos.y = posy * Config.macdinhpmtcao;
				// Y is flipped against `Config.defaultResY` and raised by 50 units so the label
				// sits above the head.
				lorvotro.changePos(textnameGO,vpos.x,(Config.defaultResY-vpos.y)-50,0,false);
			return;
		}

		if (headPos!=null && Config.stageState == 3) {
			Vector3 vpos = Camera.main.WorldToScreenPoint(headPos.position);
			textnameGO = lorvotro.cImageByVelvevel(Config.PlayerUI.transform, 0, 0, 100, 30, namebot, Color.black, 0.7f);
			lorvotro.CreateText(textnameGO.transform, 50, 200, 100, 30, buildUIThisPlayer(), 12, Color.white, true);
			lorvotro.changePos(textnameGO, vpos.x, Screen.height-vpos.y, 0, false);
			float fskew = lorvotro.resizeByText(textnameGO, 1, 0);
			createTextUI = true;
		}
	}
	void Start() {
	}
	/// <summary>
	/// Runs in this order: move the label, check whether this bot's index was named for removal,
	/// then check for a map change or reload.
	/// </summary>
	void Update() {
		if (!alldone) {
			return;
		}

		if (createTextUI) {
			createUIForme();
		}

		if (Config.iddiebot != -1) {
			if (Config.iddiebot == aindex) {
				// Cleared after a match, so one id removes only one bot.
				Config.iddiebot = -1;
				dieme();
				return;
			}
		}

		if (mapid != Config.myMapId || myTime < Config.timeMap) {
			Config.iddiebot = -1;
			dieme();
		}
	}

}
