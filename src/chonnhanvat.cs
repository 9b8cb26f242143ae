/*
 * Runs the character selection screen: six slot buttons, a creation panel with seven class
 * buttons, and a row of preview characters in front of a fixed camera. Server handlers are static
 * methods that write Config.dSelect and raise Config.buildList. The Update of the instance
 * registered in Config.chonnhanvatclass sees that flag and rebuilds the buttons and previews.
 * Entering, deleting and creating go out through Config.dProtocols, by character name or by class
 * index.
 */
using UnityEngine;
using System.Xml;
using UnityEngine.UI;

public class chonnhanvat : Scene {
	private GameObject[] nutnhanvat = new GameObject[6];
	private GameObject bangtaonv;
	private Text msgtext;
	private MuMap.Players players;
	private int dangchon = -1;
	private int lopchon = 0;

	void Awake () {
		// Registered in Awake so the static handlers below can reach this instance even before
		// Start has wired the buttons.
		Config.chonnhanvatclass = this;
		Config.stageState = 2;
		msgtext = transform.Find ("msg").GetComponent<Text> ();
	}

	// Use this for initialization
	void Start () {
		Config.lastclickchonnhanvat = -1;
		Config.PlayerUIStage2 = transform.Find ("PlayerUI").gameObject;
		for (int i = 0; i < nutnhanvat.Length; i++) {
			nutnhanvat [i] = transform.Find ("nhanvat" + i).gameObject;
			// A copy per iteration, so each listener keeps its own slot rather than the final loop
			// value.
			int gi = i;
			nutnhanvat [i].GetComponent<Button> ().onClick.AddListener (delegate() {
				clicknhanvat (gi);
			});
			nutnhanvat [i].SetActive (false);
		}
		transform.Find ("vaogame").GetComponent<Button> ().onClick.AddListener (delegate() {
			vaogame ();
		});
		transform.Find ("nutquanlynhanvat/xoanhanvat").GetComponent<Button> ().onClick.AddListener (delegate() {
			xoanhanvat ();
		});
		bangtaonv = transform.Find ("bangtaonv").gameObject;
		transform.Find ("taonhanvat").GetComponent<Button> ().onClick.AddListener (delegate() {
			bangtaonv.SetActive (true);
		});
		for (int i = 0; i < 7; i++) {
			int gi = i;
			bangtaonv.transform.Find ("lop" + i).GetComponent<Button> ().onClick.AddListener (delegate() {
				chonlop (gi);
			});
		}
		bangtaonv.transform.Find ("tao").GetComponent<Button> ().onClick.AddListener (delegate() {
			taonhanvat ();
		});
		bangtaonv.transform.Find ("close").GetComponent<Button> ().onClick.AddListener (delegate() {
			bangtaonv.SetActive (false);
		});
		transform.Find ("op/chonsv").GetComponent<Button> ().onClick.AddListener (delegate() {
			chonsv ();
		});
		transform.Find ("op/thoatgame").GetComponent<Button> ().onClick.AddListener (delegate() {
			Application.Quit ();
		});
		chonlop (0);
		bangtaonv.transform.Find ("msg").GetComponent<Text> ().text = string.Empty;
		bangtaonv.SetActive (false);

		GameObject camgo = new GameObject ("Main Camera");
		camgo.tag = "MainCamera";
		camgo.transform.position = Config.dfcamerapos;
		camgo.transform.eulerAngles = Config.dfcameraro;
		camgo.AddComponent<Camera> ().fieldOfView = Config.dfview;
		GameObject nhanvatgo = new GameObject ("nhanvat");
		players = nhanvatgo.AddComponent<MuMap.Players> ();
		players.setupParent (nhanvatgo);
	}

	// Update is called once per frame
	void Update () {
		// The flag is cleared before rebuilding, so several handler calls within one frame lead to
		// a single rebuild.
		if (Config.buildList == 1) {
			Config.buildList = 0;
			buildlist ();
		}
	}

	void buildlist(){
		// If the selected slot has since been deleted, the selection is dropped, so entering and
		// deleting do nothing until another slot is clicked.
		if (dangchon != -1 && !Config.dSelect [dangchon].active) {
			dangchon = -1;
			Config.lastclickchonnhanvat = -1;
		}
		for (int i = 0; i < Config.dSelect.Length; i++) {
			nutnhanvat [i].SetActive (Config.dSelect [i].active);
			nutnhanvat [i].transform.Find ("Text").GetComponent<Text> ().text = Config.dSelect [i].name + "\nLv." + Config.dSelect [i].level;
			// Each old preview is removed through dieMe before any new one is made, including for
			// slots that are now empty.
			if (Config.chonnhanvatar [i] != null) {
				Config.chonnhanvatar [i].dieMe ();
				Config.chonnhanvatar [i] = null;
			}
		}
		Vector3 hangngang = Quaternion.Euler (0f, Config.dfcameraro.y, 0f) * Vector3.right;
		for (int i = 0; i < Config.dSelect.Length; i++) {
			if (!Config.dSelect [i].active) {
				continue;
			}
			Config.chonnhanvatar [i] = players.CreateCharacter (new MuCoord (), i, Config.dSelect [i].name, Config.dSelect [i].cClass, false, i);
			Config.chonnhanvatar [i].myInfo.level = Config.dSelect [i].level;
			Config.chonnhanvatar [i].myOp.pk = Config.dSelect [i].pk;
			Config.chonnhanvatar [i].myOp.guild = Config.dSelect [i].guild;
			// Slots sit 150 units apart along the camera's horizontal axis, with the six centred
			// on the origin: slot 0 at -375 and slot 5 at +375. Each is turned to face the camera.
			Config.chonnhanvatar [i].setPosition (hangngang * ((i - 2.5f) * 150f));
			Config.chonnhanvatar [i].setRotation (new Vector3 (0f, Config.dfcameraro.y - 180f, 0f));
			Config.chonnhanvatar [i].parseItemView (Config.dSelect [i].it);
		}
	}

	void clicknhanvat(int gi){
		dangchon = gi;
		Config.lastclickchonnhanvat = Config.dSelect [gi].cid;
	}

	void vaogame(){
		if (dangchon == -1) {
			return;
		}
		Config.dProtocols.sendEnterGame (Config.dSelect [dangchon].name);
	}

	void xoanhanvat(){
		if (dangchon == -1) {
			return;
		}
		Config.dProtocols.deleteCharacter (Config.dSelect [dangchon].name);
	}

	void chonlop(int gi){
		lopchon = gi;
		// Class index gi shows the label at textGame.arrThongBao[gi + 1], so class 0 uses entry 1.
		bangtaonv.transform.Find ("lop").GetComponent<Text> ().text = textGame.arrThongBao [gi + 1].msg;
	}

	void taonhanvat(){
		bangtaonv.transform.Find ("msg").GetComponent<Text> ().text = string.Empty;
		Config.dProtocols.sendTaoNhanVat (bangtaonv.transform.Find ("ten").GetComponent<InputField> ().text, lopchon);
	}

	void taoxong(int gi){
		bangtaonv.SetActive (false);
		// Closes the panel and selects the new slot; its button appears only after the next Update
		// rebuilds the list.
		clicknhanvat (gi);
	}

	void chonsv(){
		Config.dProtocols.closeSocket ();
		// The socket is closed before the game returns to the loginToGame scene.
		StartCoroutine (NextScene ("loginToGame", "LoadingUI", 0));
	}

	public void shownoticechonnhanvat(XmlAttributeCollection p){
		msgtext.text = p ["dt"].Value;
	}

	public static void addPlayer(XmlAttributeCollection p, int type){
		// dt holds slot;name;level;class;pk;cid;guild level;guild, so "2;Hero;10;1;0;55;0;" fills
		// slot 2 with level 10, class 1, cid 55 and an empty guild; the slot number indexes
		// Config.dSelect directly.
		string[] dt = p ["dt"].Value.Split (';');
		int i = int.Parse (dt [0]);
		Config.dSelect [i].name = dt [1];
		Config.dSelect [i].level = int.Parse (dt [2]);
		Config.dSelect [i].cClass = int.Parse (dt [3]);
		Config.dSelect [i].pk = int.Parse (dt [4]);
		Config.dSelect [i].cid = int.Parse (dt [5]);
		Config.dSelect [i].guildlevel = int.Parse (dt [6]);
		Config.dSelect [i].guild = dt [7];
		Config.dSelect [i].it = p ["it"].Value;
		Config.dSelect [i].active = true;
		Config.buildList = 1;
		// With type 1, the new slot is selected and the creation panel closed, provided a scene
		// instance exists.
		if (type == 1 && Config.chonnhanvatclass != null) {
			Config.chonnhanvatclass.taoxong (i);
		}
	}

	public static void removeCharacter(XmlAttributeCollection p){
		for (int i = 0; i < Config.dSelect.Length; i++) {
			// Every active slot whose name matches dt is cleared, not just the first one.
			if (Config.dSelect [i].active && Config.dSelect [i].name == p ["dt"].Value) {
				Config.dSelect [i].active = false;
			}
		}
		Config.buildList = 1;
	}

	public static void checksetthongbao(XmlAttributeCollection p){
		if (Config.chonnhanvatclass != null) {
			Config.chonnhanvatclass.bangtaonv.transform.Find ("msg").GetComponent<Text> ().text = p ["dt"].Value;
		}
	}
}
