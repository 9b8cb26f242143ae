/*
 * Drives the character reset panel. Start registers the component in Config.rsongame and wires the
 * panel buttons. Pressing reset asks Config.dProtocols to check; loadreset then fetches the reset
 * table from Config.linkreset, and loadinforeset parses it and opens the panel. The panel shows
 * ten table rows per page with the player's current row highlighted, and lets the player cycle
 * through reset kinds. Confirming sends another check, and okchophepreset sends the actual reset
 * request and shows the server's reply. Update separately shows the character-management button
 * while a character is selected.
 */
using UnityEngine;
using System.Collections;
using Util;
using System.Xml;
using UnityEngine.UI;

public class resetongame : MonoBehaviour {
	GameObject mcreset;
	GameObject quanlybuttongo;
	bool statenutquanly=false;
	GameObject myresetgo;
	/// <summary>
	/// Page count and zero-based current page.
	/// </summary>
	int tongsotrang,tranghientai;
	string charrs;
	string infonhanvatreset=string.Empty;
	string dkrstext=string.Empty;
	string noticereset;
	string tieudetext=string.Empty;
	string kieurs=string.Empty;
	int tongdk;
	string[] infochar;
	GameObject bgresetmygo;
	int loaihientai;
	int maxloai;
	/// <summary>
	/// Parsed table rows in 100 slots, allocated on the first load and reused afterwards.
	/// </summary>
	resetstr[] myresetlib;
	/// <summary>
	/// Up to five selectable reset kinds parsed from kieurs; maxloai counts how many are filled.
	/// </summary>
	KrsStr[] ducrstype=new KrsStr[5];
	struct resetstr{
		public bool active;
		public int resetfrom;
		public int resetto;
		public int levelneed;
		public int zendneed;
		public int pointadd;
		public int chaosneed;
		public int blueneed;
		public int creneed;
	}
	struct KrsStr{
		public bool active;
		public int loai;
		public string title;
	}
	// Use this for initialization
	void Start () {
		Config.rsongame = this;
		quanlybuttongo = transform.Find ("nutquanlynhanvat").gameObject;
		myresetgo = transform.Find ("reset").gameObject;
		myresetgo.transform.Find ("close").GetComponent<Button> ().onClick.AddListener (() => 
		{
			closereset();
		}
		);
		myresetgo.transform.Find ("resetdieukien/tien").GetComponent<Button> ().onClick.AddListener (() => 
		{
			tienluidieukien(1);
		}
		);
		myresetgo.transform.Find ("resetdieukien/lui").GetComponent<Button> ().onClick.AddListener (() => 
		{
			tienluidieukien(0);
		}
		);
		transform.Find ("otherUI/reset").GetComponent<Button> ().onClick.AddListener (() => 
		{
			bamvaoreset();
		}
		);
		myresetgo.transform.Find ("loaireset").GetComponent<Button> ().onClick.AddListener (() => 
		{
			chonloaireset();
		}
		);
		myresetgo.transform.Find ("reset").GetComponent<Button> ().onClick.AddListener (() => 
		{
			tienhanhreset();
		}
		);
		bgresetmygo = myresetgo.transform.Find ("resetdieukien/bgme").gameObject;

	}
	/// <summary>
	/// Applies layout overrides from Config. A posIn entry is 'path*x,y,z*sx,sy,sz': the path is
	/// looked up under this object, the second part sets its anchored position and the third its
	/// scale. For example, 'menu*10,20,0' moves menu to (10,20,0). A bare path instead shifts y by
	/// Config.ydownIn and sets y scale to Config.scaleY when those differ from 0 and 1.
	/// </summary>
	void ConfigFixInterFace(){
		if (Config.posIn.Length > 0) {
			for (int i=0; i<Config.posIn.Length; i++) {
				if (Config.posIn [i] != string.Empty) {
					string[] bb = Config.posIn [i].Split (new char[] {'*'});
					if (bb [0] == string.Empty) {
						continue;
					}
					Transform go = transform.Find (bb [0]);
					if (go != null) {
						RectTransform rme = go.GetComponent<RectTransform> ();
						if(bb.Length>1){
							if(bb.Length>1){
								string[] pos=bb [1].Split (new char[] {','});
								rme.anchoredPosition3D = new Vector3 (float.Parse (pos [0]), float.Parse (pos [1]), float.Parse (pos [2]));
							}


							if(bb.Length>2){
								string[] pos2=bb [2].Split (new char[] {','});
								rme.localScale= new Vector3 (float.Parse (pos2 [0]), float.Parse (pos2 [1]),float.Parse (pos2 [2]));
							}

						}else{
							if (Config.ydownIn != 0) {
								rme.anchoredPosition3D = new Vector3 (rme.anchoredPosition3D.x, rme.anchoredPosition3D.y + Config.ydownIn, rme.anchoredPosition3D.z);
							}


							if (Config.scaleY !=1) {
								rme.localScale = new Vector3 (rme.localScale.x, Config.scaleY, rme.localScale.z);
							}
						}
					}
				}
			}

		}
		// scaIn entries put scale before position, and each part is applied only when it has
		// exactly three numbers; a bare path sets y scale to Config.scaleY.
		if (Config.scaIn.Length > 0) {
			for (int i=0; i<Config.scaIn.Length; i++) {
				if (Config.scaIn [i] != string.Empty) {
					string[] bb = Config.scaIn [i].Split (new char[] {'*'});
					if (bb [0] != string.Empty) {
						Transform go = transform.Find (bb [0]);
						if (go != null) {
							RectTransform rme = go.GetComponent<RectTransform> ();
							if(bb.Length>1){
								if(bb.Length>1){
									string[] pos=bb [1].Split (new char[] {','});
									if(pos.Length==3){
										rme.localScale= new Vector3 (float.Parse (pos [0]), float.Parse (pos [1]),float.Parse (pos [2]));
									}


								}


								if(bb.Length>2){
									string[] pos2=bb [2].Split (new char[] {','});
									if(pos2.Length==3)
									rme.anchoredPosition3D = new Vector3 (float.Parse (pos2 [0]), float.Parse (pos2 [1]), float.Parse (pos2 [2]));
								}
							}else{
								rme.localScale= new Vector3 (rme.localScale.x, Config.scaleY,rme.localScale.z);
							}

						}
					}
				}
			}
		}
	}
	void bamvaoreset(){
		Config.dProtocols.checkForReset (3);
	}
	public void inforeset(XmlAttributeCollection xxx){
		print ("Info la :" + xxx ["d"].Value);
		string[] dt = xxx ["d"].Value.Split(new char[] {';'});
		loadreset ("velvevel");
	}
	void closereset(){
		myresetgo.SetActive (false);
	}
	void tienluidieukien(int gi){
		if (gi == 1) {
			tranghientai++;
		} else if (gi == 0) {
			tranghientai--;
		}
		// Indices 0 through tongsotrang are kept, and showdieukienreset displays index tongsotrang
		// as the first page; anything outside wraps to 0. Going back from 0, for example, gives -1
		// and lands on 0.
		if(tranghientai < 0 || tranghientai>tongsotrang) {
			tranghientai=0;
		}
		showdieukienreset (tranghientai);
		print ("Tien lui dieu kien :"+gi);
	}
	public void loadreset(string chargi){
		print ("Load reset char nay:"+chargi);
		charrs = chargi;
		StartCoroutine ("loadresetnow");
	}
	IEnumerator loadresetnow(){
		WWW rslink= new WWW(Config.linkreset+"?loadinfo&&char="+Config.cid+"&&acc="+Config.taikhoangame+"&&lang="+Config.ngonngu+"&&sv="+Config.servernao);
		print (Config.linkreset + "?loadinfo&&char=" + Config.cid + "&&acc=" + Config.taikhoangame + "&&lang=" + Config.ngonngu);
		yield return rslink;
		// On error the panel stays as it was; the request is disposed either way.
		if (rslink.error != null) {
			print ("Server error");
		}else{
			loadinforeset(rslink.text);
		}
		rslink.Dispose ();

		rslink = null;

	}

	void loadinforeset(string gi){
		print ("loaaaaoddd" + gi);
		// Replies under 50 characters are ignored and leave the panel closed.
		if (gi.Length < 50) {
			return;
		}
		if (myresetlib == null) {
			myresetlib = new resetstr[100];
		}
		// The reply is '|'-separated: 0 the ';'-separated table rows, 1 notice, 2 condition text,
		// 3 title, 4 character message, 5 reset kinds, 6 ';'-separated character info.
		string[] tach1 = gi.Split(new char[] {'|'});
		string[] tach2=tach1[0].Split(new char[] {';'});

		int loadhientai=0;
		noticereset = tach1 [1];
		dkrstext = tach1 [2];
		tieudetext = tach1[3];
		infonhanvatreset = tach1[4];
		kieurs = tach1 [5];
		tongdk = 0;

		infochar = tach1 [6].Split (new char[] {';'});
		for(int i=0;i<tach2.Length;i++){
			if (tach2 [i] == string.Empty) {
				continue;
			}
			string[] dh = tach2[i].Split(new char[] {'-'});
			// A row is loaded only when it has all eight '-' separated fields: from, to, level,
			// zen, points, chaos, creation, blue.
			if (dh.Length > 7) {
				myresetlib[loadhientai].active=true;
				myresetlib [loadhientai].resetfrom = int.Parse (dh [0]);
				myresetlib [loadhientai].resetto = int.Parse (dh [1]);
				myresetlib [loadhientai].levelneed = int.Parse (dh [2]);
				myresetlib [loadhientai].zendneed = int.Parse (dh [3]);
				myresetlib [loadhientai].pointadd= int.Parse (dh [4]);
				myresetlib [loadhientai].chaosneed= int.Parse (dh [5]);
				myresetlib [loadhientai].creneed= int.Parse (dh [6]);
				myresetlib [loadhientai].blueneed= int.Parse (dh [7]);
				loadhientai++;
			}
		}

		tongdk = loadhientai;

		// Ten rows per page plus one, so 23 rows give 3 pages.
		tongsotrang = tongdk / 10+1;
		tranghientai = 0;

		showdieukienreset(tranghientai);

		myresetgo.SetActive (true);

		print ("olalalala");
	}
	void showdieukienreset(int may){
		if (may == tongsotrang) {
			may = 0;
		}
		myresetgo.transform.Find ("resetdieukien/sotrang").GetComponent<Text> ().text = (may + 1)+"/"+tongsotrang;
		string txt1 = string.Empty;
		string txt2 = string.Empty;
		string txt3 = string.Empty;
		string txt4 = string.Empty;
		string txt5 = string.Empty;
		string txt6 = string.Empty;
		string txt7 = string.Empty;
		int myat = -1;
		int countline = 0;
		// Field 3 of the character info is the current reset count used to pick the highlighted
		// row.
		int cs = int.Parse (infochar [3]);
		for(int i=may*10;i<(may+1)*10;i++){
			if (myresetlib [i].active) {
				// A row matches when the count lies in [resetfrom, resetto); if several rows on
				// the page match, the last one wins.
				if (myresetlib [i].resetfrom <= cs&& myresetlib [i].resetto > cs) {
					myat = countline;
				}
				txt1 += myresetlib [i].resetfrom +" - "+myresetlib [i].resetto+ "\n";
				txt2 += myresetlib [i].levelneed  + "\n";
				txt3 += myresetlib [i].zendneed  + "\n";
				txt4 += myresetlib [i].pointadd  + "\n";
				txt5 += myresetlib [i].chaosneed + "\n";
				txt6 += myresetlib [i].creneed + "\n";
				txt7 += myresetlib [i].blueneed + "\n";
				countline++;
			}
		}
		if (myat != -1) {
			bgresetmygo.SetActive (true);
			// Rows are 22 units apart, so the third shown row (myat 2) puts the bar at y -69.
			bgresetmygo.GetComponent<RectTransform> ().anchoredPosition3D = new Vector3 (-11, -25-22*myat, 0);
		} else {
			bgresetmygo.SetActive (false);
		}
		myresetgo.transform.Find ("resetdieukien/muclevel").GetComponent<Text> ().text = txt1;
		myresetgo.transform.Find ("resetdieukien/levelcan").GetComponent<Text> ().text = txt2;
		myresetgo.transform.Find ("resetdieukien/zencan").GetComponent<Text> ().text = txt3;
		myresetgo.transform.Find ("resetdieukien/point").GetComponent<Text> ().text = txt4;
		myresetgo.transform.Find ("resetdieukien/chao").GetComponent<Text> ().text = txt5;
		myresetgo.transform.Find ("resetdieukien/create").GetComponent<Text> ().text = txt6;
		myresetgo.transform.Find ("resetdieukien/blue").GetComponent<Text> ().text = txt7;
		myresetgo.transform.Find ("notice").GetComponent<Text> ().text = noticereset;
		myresetgo.transform.Find ("dieukienreset").GetComponent<Text> ().text = dkrstext;
		myresetgo.transform.Find ("tieude").GetComponent<Text> ().text = tieudetext;
		myresetgo.transform.Find ("msg").GetComponent<Text> ().text = infonhanvatreset;

		// kieurs is 'label-kind;title*kind;title...': the label is shown first, then at most five
		// kinds are read.
		string[] mybs = kieurs.Split (new char[]{ '-' });
		myresetgo.transform.Find ("Textloairs").GetComponent<Text> ().text = mybs [0];
		string[] myb = mybs [1].Split (new char[]{ '*' });
		maxloai = 0;
		for (int i=0; i<5; i++) {
			ducrstype [i].active = false;
			if (i < myb.Length) {
				string[] tach = myb [i].Split (new char[]{ ';' });
				ducrstype [i].active = true;
				ducrstype [i].loai = int.Parse (tach [0]);
				ducrstype [i].title = tach [1];
				maxloai++;
			}
		}
		// Redrawing a page also resets the chosen kind to the first one.
		loaihientai = 0;
		myresetgo.transform.Find ("loaireset/Text").GetComponent<Text> ().text =  ducrstype[loaihientai].title;
	}
	/// <summary>
	/// Cycles the chosen reset kind, wrapping back to 0 after maxloai.
	/// </summary>
	void chonloaireset(){
		loaihientai++;
		if (loaihientai >= maxloai) {
			loaihientai = 0;
		}
		myresetgo.transform.Find ("loaireset/Text").GetComponent<Text> ().text =  ducrstype[loaihientai].title;
	}
	void tienhanhreset(){
		// The reset button stays hidden until resetnhanvatngay gets a reply.
		myresetgo.transform.Find ("reset").gameObject.SetActive (false);
		Config.dProtocols.checkForReset (0);
	}
	public void okchophepreset(){
		StartCoroutine ("resetnhanvatngay");
	}
	IEnumerator resetnhanvatngay(){
		// rstype sends the loai of the currently chosen kind.
		WWW xreset= new WWW(Config.linkreset+"?stage=3&&cmd=reset&&char="+Config.cid+"&&rstype="+ducrstype[loaihientai].loai+"&&acc="+Config.taikhoangame+"&&lang="+Config.ngonngu+"&&sv="+Config.servernao);
		yield return xreset;
		if (xreset.error != null) {
			myresetgo.transform.Find ("msg").GetComponent<Text> ().text = "Server is offline";
		}else{
			myresetgo.transform.Find ("msg").GetComponent<Text> ().text = xreset.text;
		}
		// The button is re-enabled after both success and failure.
		myresetgo.transform.Find ("reset").gameObject.SetActive (true);
		xreset.Dispose ();
		
		xreset = null;
	}
	// Update is called once per frame
	void Update () {
		// statenutquanly remembers the button state, so SetActive runs only when
		// Config.lastclickchonnhanvat switches between -1 and another value.
		if (statenutquanly) {
			if (Config.lastclickchonnhanvat == -1) {
				statenutquanly=false;
				quanlybuttongo.SetActive(false);
			}
		} else if (Config.lastclickchonnhanvat != -1) {
			statenutquanly=true;
			quanlybuttongo.SetActive(true);
		}
	}
}
