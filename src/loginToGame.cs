/*
 * Drives a login form: Start registers it as Config.duclogintogame, finds its fields, message text
 * and notice panel, and wires the buttons. A login click stores the account and password in
 * Config, clears every dSelect entry's active flag, builds the shared protocols object on first
 * use and connects to Config.iptest and porttest. showMessLogin and dangketnoinotice show an XML
 * element's dt attribute as the message or in the notice panel.
 */
using UnityEngine;
using System.Xml;
using UnityEngine.UI;

public class loginToGame : Scene {
	private InputField taikhoango;
	private InputField matkhaugo;
	private Text msgtext;
	private GameObject thongbaogo;

	// Use this for initialization
	void Start () {
		Config.duclogintogame = this;
		taikhoango = transform.Find ("taikhoan").GetComponent<InputField> ();
		matkhaugo = transform.Find ("matkhau").GetComponent<InputField> ();
		msgtext = transform.Find ("msg").GetComponent<Text> ();
		thongbaogo = transform.Find ("thongbao").gameObject;
		transform.Find ("dangnhap").GetComponent<Button> ().onClick.AddListener (delegate() {
			clickdangnhap ();
		});
		thongbaogo.transform.Find ("close").GetComponent<Button> ().onClick.AddListener (delegate() {
			thongbaogo.SetActive (false);
		});
		thongbaogo.SetActive (false);
		msgtext.text = string.Empty;
		if (Config.taikhoangame != null) {
			taikhoango.text = Config.taikhoangame;
		}
	}

	void clickdangnhap(){
		string tk = taikhoango.text;
		string mk = matkhaugo.text;
		// An empty or null field stops the login before any Config state changes.
		if (string.IsNullOrEmpty (tk) || string.IsNullOrEmpty (mk)) {
			showMess ("Enter account and password");
			return;
		}
		Config.taikhoangame = tk;
		Config.matkhaugame = mk;
		for (int i = 0; i < Config.dSelect.Length; i++) {
			Config.dSelect [i].active = false;
		}
		Config.needreconnect = 0;
		if (Config.dProtocols == null) {
			taoprotocols ();
		}
		// Clearing first means a failed connect shows only the offline text.
		showMess (string.Empty);
		if (!Config.dProtocols.connectToSv (Config.iptest, Config.porttest)) {
			showMess ("Server is offline");
		}
	}

	void taoprotocols(){
		// The static buffers are sized before the component is added, and DontDestroyOnLoad keeps
		// the object across scene loads.
		protocols.maxsizepacket = 16384;
		protocols.readBuffer = new byte[protocols.maxsizepacket];
		protocols.velvevelPacket = new protocols.myPacketList[100];
		GameObject go = new GameObject ("protocols");
		DontDestroyOnLoad (go);
		Config.dProtocols = go.AddComponent<protocols> ();
	}

	public void showMess(string str){
		msgtext.text = str;
	}

	public void showMessLogin(XmlAttributeCollection p){
		showMess (p ["dt"].Value);
	}

	public void dangketnoinotice(XmlAttributeCollection p){
		thongbaogo.transform.Find ("Text").GetComponent<Text> ().text = p ["dt"].Value;
		thongbaogo.SetActive (true);
	}
}
