/*
 * Drives the character-selection screen's manage button and its reset panel. Start wires the panel
 * buttons and registers the instance in Config. ConfigFixInterFace then repositions UI elements
 * from Config strings, and Update shows the manage button only while Config.lastclickchonnhanvat
 * is not -1. Pressing reset fetches the reset table over HTTP; loadinforeset parses it into
 * myresetlib and the text fields, and showdieukienreset renders one ten-row page plus the
 * reset-type choices. The reset button calls checkForReset on Config.dProtocols, and
 * okchophepreset sends the reset request and shows the server's reply.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class uichonnhanvat : MonoBehaviour {
	private GameObject quanlybuttongo;
	/// <summary>
	/// Mirrors whether the manage button is shown, so Update only toggles it when the selection
	/// changes.
	/// </summary>
	private bool statenutquanly = false;

	private GameObject myresetgo;
	/// <summary>
	/// Page count, computed as tongdk / 10 + 1; tranghientai is the zero-based page on screen.
	/// </summary>
	private int tongsotrang;
	private int tranghientai;
	private string charrs = string.Empty;
	private string noticereset = string.Empty;
	/// <summary>
	/// Fixed pool of 100 parsed rows, allocated on the first load and reused after; page p reads
	/// indices p*10 to p*10+9.
	/// </summary>
	private resetstr[] myresetlib;
	private int tongdk;
	/// <summary>
	/// Field 6 of the reset response split on ';'; index 3 is compared against each row's range to
	/// pick the highlighted row.
	/// </summary>
	private string[] infochar;
	private string infonhanvatreset = string.Empty;
	private GameObject bgresetmygo;
	private string dkrstext = string.Empty;
	private string tieudetext = string.Empty;
	/// <summary>
	/// Raw reset-type spec, 'label-type;title*type;title...', parsed into ducrstype on every page
	/// render.
	/// </summary>
	private string kieurs = string.Empty;
	/// <summary>
	/// Up to five selectable reset types; maxloai counts the active ones and loaihientai is the
	/// chosen index.
	/// </summary>
	private krsstr[] ducrstype = new krsstr[5];
	private int loaihientai;
	private int maxloai;
	// Use this for initialization
	void Start () {
		quanlybuttongo = transform.Find ("nutquanlynhanvat").gameObject;
		myresetgo = transform.Find ("reset").gameObject;
		myresetgo.transform.Find ("close").GetComponent<Button>().onClick.AddListener(()=>{
			closereset();
		});
		myresetgo.transform.Find("resetdieukien/tien").GetComponent<Button>().onClick.AddListener(()=>{
			tienluidieukien(1);
		});
		myresetgo.transform.Find("resetdieukien/lui").GetComponent<Button>().onClick.AddListener(()=>{
			tienluidieukien(0);
		});
		transform.Find ("nutquanlynhanvat/resetnut").GetComponent<Button>().onClick.AddListener(()=>{
			bamvaoreset();
		});
		myresetgo.transform.Find("loaireset").GetComponent<Button>().onClick.AddListener(()=>{
			chonloaireset();
		});
		myresetgo.transform.Find("reset").GetComponent<Button>().onClick.AddListener(()=>{
			tienhanhreset();
		});
		bgresetmygo = myresetgo.transform.Find("resetdieukien/bgme").gameObject;
		transform.Find ("op/chonsv/Text").GetComponent<Text> ().text = Config.sometext465 [2];
		transform.Find ("op/thoatgame/Text").GetComponent<Text> ().text = Config.sometext465 [4];

		// Panel and manage button start hidden; Update reveals the button once a character is
		// selected.
		statenutquanly = false;
		myresetgo.SetActive (false);
		quanlybuttongo.SetActive (false);
		// Registers this instance in Config so other code can reach its public methods.
		Config.uichonnhanvatclass = this;
		ConfigFixInterFace ();
	}
	/// <summary>
	/// Applies per-element layout overrides from Config. Each posIn entry is 'path*x,y,z*sx,sy,sz'.
	/// A bare path instead shifts y by Config.ydownIn and sets the y scale to Config.scaleY, each
	/// only when it differs from 0 and 1 respectively.
	/// </summary>
	void ConfigFixInterFace(){
		if (Config.posIn.Length > 0) {
			for (int i = 0; i < Config.posIn.Length; i++) {
				if(Config.posIn[i] != string.Empty){
					string[] loaiposin = Config.posIn[i].Split('*');
					if(loaiposin[0] != string.Empty){
						Transform trans = transform.Find(loaiposin[0]);
						if(trans != null ){
							RectTransform mygo = trans.GetComponent<RectTransform>();
							if(loaiposin.Length > 1){
								if(loaiposin.Length > 1){
									string[] mypos = loaiposin[1].Split(',');
									mygo.anchoredPosition3D = new Vector3(float.Parse(mypos[0]),float.Parse(mypos[1]),float.Parse(mypos[2]));
								}
								if(loaiposin.Length > 2){
									string[] myscal = loaiposin[2].Split(',');
									mygo.localScale = new Vector3(float.Parse(myscal[0]),float.Parse(myscal[1]),float.Parse(myscal[2]));
								}
							}
							else
							{
								if(Config.ydownIn != 0f){
									mygo.anchoredPosition3D = new Vector3(mygo.anchoredPosition3D.x,mygo.anchoredPosition3D.y + Config.ydownIn,mygo.anchoredPosition3D.z);
								}
								if(Config.scaleY != 1f){
									mygo.localScale = new Vector3(mygo.localScale.x,Config.scaleY,mygo.localScale.z);
								}
							}
						}
					}
				}
			}
		}
		// fix tọ độ UI
		if (Config.scaIn.Length > 0) {
			// scaIn entries put scale first and position second, 'path*sx,sy,sz*x,y,z', and each
			// part is applied only if it has exactly three components.
			for (int i = 0; i < Config.scaIn.Length; i++) {
				if(Config.scaIn[i] != string.Empty){
					string[] loaiposin = Config.scaIn[i].Split('*');
					if(loaiposin[0] != string.Empty){
						Transform trans = transform.Find(loaiposin[0]);
						if(trans != null ){
							RectTransform mygo = trans.GetComponent<RectTransform>();
							if(loaiposin.Length > 1){
								if(loaiposin.Length > 1){
									string[] myscal = loaiposin[1].Split(',');
									if(myscal.Length == 3)
									mygo.localScale = new Vector3(float.Parse(myscal[0]),float.Parse(myscal[1]),float.Parse(myscal[2]));
								}
								if(loaiposin.Length > 2){
									string[] mypos = loaiposin[2].Split(',');
									if(mypos.Length == 3)
									mygo.anchoredPosition3D = new Vector3(float.Parse(mypos[0]),float.Parse(mypos[1]),float.Parse(mypos[2]));
								}
							}
							else
							{
								// A bare path in scaIn sets the y scale to Config.scaleY
								// unconditionally, unlike the posIn branch.
								mygo.localScale = new Vector3(mygo.localScale.x,Config.scaleY,mygo.localScale.z);
							}
						}
					}
				}
			}
		}
	}
	void bamvaoreset(){
		loadreset ("velvevel");
	}
	void closereset(){
		myresetgo.SetActive (false);
	}
	/// <summary>
	/// Steps the page forward (1) or back (0); any other value just redraws. Going back from page 0
	/// gives -1, which is reset to 0.
	/// </summary>
	void tienluidieukien(int gi){
		if (gi == 1) {
			tranghientai++;
		} else if (gi == 0) {
			tranghientai--;
		}
		// With three pages, forward from index 2 gives 3, which showdieukienreset draws as page
		// 1/3; one more forward gives 4, reset to 0.
		if (tranghientai < 0 || tranghientai > tongsotrang) {
			tranghientai = 0;
		}
		showdieukienreset (tranghientai);
		print ("Tien lui dieu kien :"+gi);
	}
	/// <summary>
	/// Records the given name in charrs and starts loadresetnow by name; the request itself uses
	/// Config.lastclickchonnhanvat, not chargi.
	/// </summary>
	public void loadreset(string chargi){
		print ("Load reset char nay:"+chargi);
		charrs = chargi;
		StartCoroutine ("loadresetnow");
	}
	IEnumerator loadresetnow() {
		// Query carries the selected character, account, language and server from Config; a failed
		// request leaves the panel unchanged.
		WWW rslink = new WWW(Config.linkreset+"?loadinfo&&char="+Config.lastclickchonnhanvat+"&&acc="+Config.taikhoangame+"&&lang="+Config.ngonngu+"&&sv="+Config.servernao);
		yield return rslink;
		if (rslink.error != null) {
			
		}
		else
		{
			loadinforeset(rslink.text);
		}
		rslink.Dispose ();
		rslink = null;
	}
	/// <summary>
	/// Parses the '|'-separated reset response: field 0 is the ';'-separated row list, fields 1 to
	/// 4 are panel texts, 5 is the reset-type spec and 6 the character info. Responses shorter than
	/// 50 characters are ignored and the panel stays closed.
	/// </summary>
	void loadinforeset(string gi){
		print (gi);
		if (gi.Length < 50) {
			return;
		}
		if (myresetlib == null) {
			myresetlib = new resetstr[100];
		}
		string[] mg = gi.Split('|');
		string[] dieukienreset = mg[0].Split(';');
		int tongdktam = 0;
		noticereset = mg[1];
		dkrstext = mg[2];
		tieudetext = mg[3];
		infonhanvatreset = mg[4];
		kieurs = mg[5];
		tongdk = 0;
		infochar = mg [6].Split (';');
		for (int i = 0; i < dieukienreset.Length; i++) {
			if(dieukienreset[i] == string.Empty)
				continue;
			// Each row is '-'-separated as from, to, level, zen, points, chaos, create, blue; rows
			// with fewer than eight parts are skipped and do not advance tongdktam.
			string[] dk = dieukienreset[i].Split('-');
			if(dk.Length > 7){
				myresetlib[tongdktam].active = true;
				myresetlib[tongdktam].resetfrom = int.Parse(dk[0]);
				myresetlib[tongdktam].resetto = int.Parse(dk[1]);
				myresetlib[tongdktam].levelneed = int.Parse(dk[2]);
				myresetlib[tongdktam].zendneed = int.Parse(dk[3]);
				myresetlib[tongdktam].pointadd = int.Parse(dk[4]);
				myresetlib[tongdktam].chaosneed = int.Parse(dk[5]);
				myresetlib[tongdktam].creneed = int.Parse(dk[6]);
				myresetlib[tongdktam].blueneed = int.Parse(dk[7]);
				tongdktam ++;
			}
		}
		tongdk = tongdktam;
		
		// For example, 23 rows give 3 pages, and 20 rows also give 3, the last page showing no
		// rows.
		tongsotrang = (tongdk / 10)+1;
		tranghientai = 0;
		showdieukienreset (tranghientai);
		myresetgo.SetActive (true);
	}
	/// <summary>
	/// Renders page may into the column texts, one line per active row, with page tongsotrang
	/// wrapping to 0. It then rebuilds the reset-type list and resets the selection to the first
	/// type.
	/// </summary>
	void showdieukienreset(int may){
		if (may == tongsotrang) {
			may = 0;
		}
		myresetgo.transform.Find ("resetdieukien/sotrang").GetComponent<Text> ().text = (may + 1) + "/" + tongsotrang;
		string a = string.Empty;
		string b = string.Empty;
		string c = string.Empty;
		string d = string.Empty;
		string e = string.Empty; // chaos
		string f = string.Empty; // blue soul
		string g = string.Empty;
		int trangthensangmau = -1;
		int tongtam = 0;
		// Value compared with each row's half-open range [resetfrom, resetto) to choose the
		// highlighted row.
		int chaytuday = int.Parse (infochar [3]);
		for (int i = (may*10);i < ((may+1)*10); i++) {
			if (myresetlib [i].active) {
				if(myresetlib[i].resetfrom <= chaytuday && myresetlib[i].resetto > chaytuday){
					// Stores the position among displayed rows, not the array index, so it matches
					// the text line.
					trangthensangmau = tongtam;
				}
				a += myresetlib [i].resetfrom+" - "+myresetlib[i].resetto+"\n";
				b += myresetlib [i].levelneed + "\n";
				c += myresetlib [i].zendneed + "\n";
				d += myresetlib [i].pointadd +"\n";
				e += myresetlib [i].chaosneed +"\n";
				g += myresetlib [i].creneed +"\n";
				f += myresetlib [i].blueneed+"\n";
				tongtam ++;
			}
		}

		if (trangthensangmau != -1) {
			bgresetmygo.SetActive(true);
			// Each text line is 22 units tall: row 0 sits at y -25, row 2 at -25 - 44 = -69.
			bgresetmygo.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(-11,-25-(22*trangthensangmau),0);
		}
		else
		{
			bgresetmygo.SetActive(false);
		}
		myresetgo.transform.Find ("resetdieukien/muclevel").GetComponent<Text> ().text = a;
		myresetgo.transform.Find ("resetdieukien/levelcan").GetComponent<Text> ().text = b;
		myresetgo.transform.Find ("resetdieukien/zencan").GetComponent<Text> ().text = c;
		myresetgo.transform.Find ("resetdieukien/point").GetComponent<Text> ().text = d;
		myresetgo.transform.Find ("resetdieukien/chao").GetComponent<Text> ().text = e;
		myresetgo.transform.Find ("resetdieukien/create").GetComponent<Text> ().text = g;
		myresetgo.transform.Find ("resetdieukien/blue").GetComponent<Text> ().text = f;
		myresetgo.transform.Find ("notice").GetComponent<Text> ().text = noticereset;
		myresetgo.transform.Find ("dieukienreset").GetComponent<Text> ().text = dkrstext;
		myresetgo.transform.Find ("tieude").GetComponent<Text> ().text = tieudetext;
		myresetgo.transform.Find ("msg").GetComponent<Text> ().text = infonhanvatreset;
		// kieurs is 'label-list'; the label goes to Textloairs and the list holds '*'-separated
		// 'type;title' items, of which only the first five are used.
		string[] abc = kieurs.Split ('-');
		myresetgo.transform.Find ("Textloairs").GetComponent<Text>().text = abc[0];
		string[] def = abc [1].Split ('*');
		maxloai = 0;
		for (int i = 0; i < 5; i++) {
			ducrstype[i].active = false;
			if(i < def.Length){
				string[] ceg = def[i].Split(';');
				ducrstype[i].active = true;
				ducrstype[i].loai =int.Parse(ceg[0]);
				ducrstype[i].title = ceg[1];
				maxloai++;
			}
		}
		// Redrawing a page also resets the chosen type to the first one.
		loaihientai = 0;
		myresetgo.transform.Find ("loaireset/Text").GetComponent<Text>().text = ducrstype[loaihientai].title;
	}
	/// <summary>
	/// Cycles to the next active reset type, wrapping after maxloai; with three types the index
	/// runs 0, 1, 2, 0.
	/// </summary>
	void chonloaireset(){
		loaihientai++;
		if (loaihientai >= maxloai)
			loaihientai=0;
		myresetgo.transform.Find ("loaireset/Text").GetComponent<Text>().text = ducrstype[loaihientai].title;
	}
	/// <summary>
	/// Hides the reset button until resetnhanvatngay shows it again after its request completes,
	/// then asks Config.dProtocols to check the reset.
	/// </summary>
	void tienhanhreset(){
		myresetgo.transform.Find ("reset").gameObject.SetActive (false);
		Config.dProtocols.checkForReset(1);
	}
	/// <summary>
	/// Public entry that starts the actual reset request.
	/// </summary>
	public void okchophepreset(){
		StartCoroutine("resetnhanvatngay");
	}
	IEnumerator resetnhanvatngay() {
		// rstype comes from the loai of the currently selected ducrstype entry.
		WWW xreset = new WWW(Config.linkreset+"?cmd=reset&&char="+Config.lastclickchonnhanvat+"&&rstype="+ducrstype[loaihientai].loai+"&&acc="+Config.taikhoangame+"&&lang="+Config.ngonngu+"&&sv="+Config.servernao);
		yield return xreset;
		if (xreset.error != null) {
			// On error the msg line shows a fixed offline text; otherwise it shows the server's
			// raw reply.
			myresetgo.transform.Find ("msg").GetComponent<Text> ().text = "Server is offline";
		}
		else
		{
			myresetgo.transform.Find ("msg").GetComponent<Text> ().text = xreset.text;
		}
		myresetgo.transform.Find ("reset").gameObject.SetActive (true);
		xreset.Dispose ();
		xreset = null;
	}
	// Update is called once per frame
	void Update () {
		if (statenutquanly) {
			if (Config.lastclickchonnhanvat == -1) {
				statenutquanly = false;
				quanlybuttongo.SetActive (false);
			}
		} else {
			if (Config.lastclickchonnhanvat != -1) {
				statenutquanly = true;
				quanlybuttongo.SetActive (true);
			}
		}
	}
	/// <summary>
	/// One selectable reset type: loai is sent as rstype, and title is shown on the loaireset
	/// button.
	/// </summary>
	struct krsstr{
		public bool active;
		public int loai;
		public string title;
	}
	/// <summary>
	/// One reset-table row parsed from the response; active marks the filled slots in myresetlib.
	/// </summary>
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
}
