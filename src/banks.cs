/*
 * Runs a bank panel that shows three balances, lets the player move amounts of each currency, and
 * contains a card top-up sub-panel. Start wires every button, fills labels from
 * Config.sometextbutton450, stores the component in Config.mybanks and then deactivates the panel.
 * openbank toggles the panel and, when no load is running, fetches the balances over HTTP into
 * three strings that setsoluongmoney formats. Deposit and withdraw requests go out through
 * Config.dProtocols. The replies come back as XML attributes to rebankerror, retbankok and
 * showMessGuirut, which update the balances and notices.
 */
using System.Collections;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using System.Xml;
public class banks : MonoBehaviour {
	/// <summary>
	/// 0 when idle and 1 while openme's request is in flight. openbank only starts a load at 0.
	/// </summary>
	private int state = 0;
	/// <summary>
	/// Balances are kept as the raw strings received. setsoluongmoney parses them as int only for
	/// display.
	/// </summary>
	private string moneyzen = "0";
	private string dcoins = "0";
	private string golds = "0";
	/// <summary>
	/// Mode toggles, 0 or 1, one per currency. Each is sent as the mode argument of sendnhapruttien
	/// and mirrored in its button label.
	/// </summary>
	private int nhaprut;
	private int nhaprutdcoin;
	private int nhaprutgold;
	/// <summary>
	/// Selected card type, an index into textloaithe that cycles from 0 to 3.
	/// </summary>
	private int loaithe;
	private string[] textloaithe;
	GameObject napthego;
	void Start () {
	
		napthego = transform.Find ("napthein").gameObject;
		transform.Find ("kieu").GetComponent<Button>().onClick.AddListener (()=>{	nhaprutfun();	});	
		transform.Find ("ok").GetComponent<Button>().onClick.AddListener (()=>{	hanhdongrutnhapzen();	});	

		transform.Find ("kieudcoin").GetComponent<Button>().onClick.AddListener (()=>{	nhaprutfundcoin();	});	
		transform.Find ("okdcoin").GetComponent<Button>().onClick.AddListener (()=>{	hanhdongrutnhapdcoin();	});	

		transform.Find ("kieugold").GetComponent<Button>().onClick.AddListener (()=>{	nhaprutfungold();	});	
		transform.Find ("okgold").GetComponent<Button>().onClick.AddListener (()=>{	hanhdongrutnhapgold();	});	
		//napthe
		transform.Find ("napthe").GetComponent<Button>().onClick.AddListener (()=>{	shownapthe();	});
		napthego.SetActive (false);
		transform.Find ("napthe/Text").GetComponent<Text>().text = Config.sometextbutton450[4];
		transform.Find ("kieu/Text").GetComponent<Text>().text = Config.sometextbutton450[2];
		transform.Find ("kieudcoin/Text").GetComponent<Text>().text = Config.sometextbutton450[2];
		transform.Find ("kieugold/Text").GetComponent<Text>().text = Config.sometextbutton450[2];
		transform.Find ("ti1").GetComponent<Text>().text = Config.sometextbutton450[5];
		transform.Find ("ti2").GetComponent<Text>().text = Config.sometextbutton450[6];
		transform.Find ("ti3").GetComponent<Text>().text = Config.sometextbutton450[7];
		transform.Find ("ti4").GetComponent<Text>().text = Config.sometextbutton450[8];
		// Entry 9 is split on '-' and needs at least three parts, which are shown one per line.
		string[] ln = Config.sometextbutton450[9].Split('-');
		transform.Find ("napthein/loaitien").GetComponent<Text>().text =ln[0] +"\n"+ ln[1] +"\n"+ ln[2];
		transform.Find ("napthein/napthe/Text").GetComponent<Text>().text = Config.sometextbutton450[10]; //Nap
		transform.Find ("napthein/napthe").GetComponent<Button>().onClick.AddListener (()=>{	clicknap();	});
		//loaithe
		transform.Find ("napthein/loaithe").GetComponent<Button>().onClick.AddListener (()=>{	clickloaithe();	});
		transform.Find ("close").GetComponent<Button> ().onClick.AddListener (()=>{	closeme();	});

		// Entry 11 is split on ';' into the card type labels. clickloaithe reaches index 3, so at
		// least four labels are needed.
		textloaithe = Config.sometextbutton450[11].Split(';');
		loaitheshow ();
		// Config.mybanks keeps this instance reachable after the panel is hidden on the next line.
		Config.mybanks = this;
		gameObject.SetActive (false);
	}
	/// <summary>
	/// Deactivating the object stops its coroutines, so openme might never reach its own reset.
	/// Clearing the busy flag here lets the next openbank load again.
	/// </summary>
	void OnDisable()
	{
		state = 0;
	}
	void closeme()
	{
		this.gameObject.SetActive(false);
	}
	/// <summary>
	/// Toggles the top-up panel. Opening goes through Checknapthe, which shows the panel only when
	/// the server's reply allows it.
	/// </summary>
	void shownapthe()
	{
		if (napthego.activeSelf==false)
		{
			StartCoroutine("Checknapthe");
		}
		else
		{
			napthego.SetActive(false);
		}
	}
	/// <summary>
	/// Calling this while the panel is open closes it. Opening happens only when no load is
	/// pending, and it refreshes the balances.
	/// </summary>
	public void openbank()
	{
		if (this.gameObject.activeSelf)
		{
			this.gameObject.SetActive(false);
			return;
		}
		if (state==0)
		{
			this.gameObject.SetActive(true);
			StartCoroutine("openme");
		}
	}
	/// <summary>
	/// Expects three ';'-separated integer strings in the order zen, dcoins, golds. On a network
	/// error the panel closes again.
	/// </summary>
	IEnumerator openme()
	{
		state = 1;
		WWW www = new WWW (Config.linkprocessurl+"/bank.php?ac=open&&uid="+Config.accuid+"&&account="+Config.taikhoangame+"&&lang="+Config.ngonngu+"&&sv="+Config.servernao);
		yield return www;
		if (www.error != null)
		{
			this.gameObject.SetActive(false);
		}
		else
		{
			string[] moneys = www.text.Split(';');
			moneyzen =moneys[0];
			dcoins = moneys[1];
			golds = moneys[2];
			setsoluongmoney();
			www.Dispose();
			www = null;
		}
		// Reached on both success and error, so the busy flag is cleared whenever the coroutine
		// runs to the end.
		state = 0;
	}
	void setsoluongmoney()
	{
		// The "0,0" format adds the current culture's group separators and shows at least two
		// digits. For example, 0 displays as 00 and 1234567 as 1,234,567.
		transform.Find("soluong").GetComponent<Text>().text = int.Parse(moneyzen).ToString("0,0")+"\n"+int.Parse(dcoins).ToString("0,0")+"\n"+int.Parse(golds).ToString("0,0"); 
	}
	/// <summary>
	/// Asks the server whether top-up is available. The reply is '|'-separated: if the first field
	/// is "0" the panel stays hidden, otherwise fields 1 to 3 fill the three headings and then the
	/// panel is shown.
	/// </summary>
	IEnumerator Checknapthe()
	{
		WWW burl = new WWW(Config.linkprocessurl+"/napthecon.php?lang="+Config.ngonngu+"&&acc="+Config.accuid+"&&sv="+Config.servernao);
		yield return burl;
		if (burl.error != null)
		{
			print(burl.error);
		}
		else
		{
			string[] my = burl.text.Split('|');
			burl.Dispose();
			burl = null;
			if (my[0]=="0")
			{
				yield break;
			}
			transform.Find("napthein/tieude1").GetComponent<Text>().text = my[1];
			transform.Find("napthein/tieude2").GetComponent<Text>().text = my[2];
			transform.Find("napthein/tieude").GetComponent<Text>().text = my[3];
			napthego.SetActive(true);
			yield break;
		}
		// Reached only on the error path, because both success exits dispose and yield break
		// earlier.
		burl.Dispose();
		burl = null;
	}
	
	//napthe
	void clicknap()
	{
		// Hides the submit button while napthede runs. Its success path shows the button again.
		transform.Find("napthein/napthe").gameObject.SetActive(false);
		StartCoroutine("napthede");
	}
	void clickloaithe()
	{
		// Cycles 0, 1, 2, 3 and then back to 0.
		loaithe = loaithe+1;
		if (loaithe>3)
		{
			loaithe =0;
		}
		loaitheshow ();
		
	}
	void loaitheshow()
	{
		transform.Find ("napthein/loaithe/Text").GetComponent<Text>().text = textloaithe [loaithe];
	}
	/// <summary>
	/// Sends serial, code, card type, Config.accuid and Config.cid joined by ';' as a single query
	/// value. The reply is 'result|message'. The result is ';'-separated, and when its first field
	/// is "1" the second field becomes the new dcoins balance.
	/// </summary>
	IEnumerator napthede()
	{
		showmessnapthe("Loading.....");
		string mathe = transform.Find("napthein/mathe").GetComponent<InputField>().text;
		string seri = transform.Find("napthein/seri").GetComponent<InputField>().text;
		string datanap = seri+";"+mathe+";"+loaithe+";"+Config.accuid+";"+Config.cid;
		WWW www = new WWW (Config.linkprocessurl+"/napthecon.php?ac=nap&&da="+datanap+"&&lang="+Config.ngonngu+"&&sv="+Config.servernao);
		print (Config.linkprocessurl+"/napthecon.php?ac=nap&&lang="+Config.ngonngu);
		yield return www;
		if (www.error != null)
		{
			showmessnapthe("Error00009");
			yield break;
		}
		string[] rnp = www.text.Split('|');
		www.Dispose ();
		www = null;
		showmessnapthe(rnp[1]);
		string[] kq = rnp[0].Split(';');
		if (kq[0]=="1")
		{
			dcoins = kq[1];
			setsoluongmoney();
		}
		transform.Find("napthein/napthe").gameObject.SetActive(true);
		yield break;
	}
	/// <summary>
	/// The top-up heading doubles as the status line for loading text and server messages.
	/// </summary>
	public void showmessnapthe(string xstr)
	{
		transform.Find("napthein/tieude").GetComponent<Text>().text = xstr;
	}
	/// <summary>
	/// Attribute d is an index into textGame.arrThongBao, and the message at that index is shown as
	/// a notice.
	/// </summary>
	public void rebankerror(XmlAttributeCollection xxx)
	{
		int xid = int.Parse(xxx["d"].Value);
		newUIByVelvevel.setnoticenewtext(textGame.arrThongBao[xid].msg);
	}
	/// <summary>
	/// Attribute d holds three ';' fields. Field 1 becomes the stored balance of the currency given
	/// by field 2 (1 zen, 2 golds, 3 dcoins), and field 0 goes to newUIByVelvevel.updatemoney with
	/// the same currency number. Any other currency value only closes the notice and redraws the
	/// balances.
	/// </summary>
	public void retbankok(XmlAttributeCollection xxx)
	{
		string stv = xxx["d"].Value;
		string[] sa = stv.Split(';');
		newUIByVelvevel.noticenew.SetActive(false);
		if (sa[2]=="1")
		{
			moneyzen = sa[1];
			newUIByVelvevel.updatemoney(sa[0],1);
		}
		else if (sa[2]=="2")
		{
			golds = sa[1];
			newUIByVelvevel.updatemoney(sa[0],2);
		}
		else if (sa[2]=="3")
		{
			dcoins = sa[1];
			newUIByVelvevel.updatemoney(sa[0],3);
		}
		
		print ("Money ok :"+sa[0] +"/"+ sa[1]);
		setsoluongmoney ();
	}
	/// <summary>
	/// The third field of d indexes a message in textGame.arrThongBao, and the second field is
	/// appended straight after it. The first field is not used.
	/// </summary>
	public void showMessGuirut(XmlAttributeCollection xxx) // guirut
	{
		string stv = xxx["d"].Value;
		string[] sa = stv.Split(';');
		string stents = textGame.arrThongBao [int.Parse (sa [2])].msg + string.Empty + sa [1];
		newUIByVelvevel.setnoticenewtext (stents);
	}
	/// <summary>
	/// Each of the three toggles flips its mode between 0 and 1 and switches its label between
	/// entries 3 and 2.
	/// </summary>
	void nhaprutfungold()
	{
		if (nhaprutgold==0)
		{
			nhaprutgold = 1;
			transform.Find("kieugold/Text").GetComponent<Text>().text = Config.sometextbutton450[3];
		}
		else
		{
			nhaprutgold = 0;
			transform.Find("kieugold/Text").GetComponent<Text>().text = Config.sometextbutton450[2];
		}
	}
	void nhaprutfundcoin()
	{
		if (nhaprutdcoin==0)
		{
			nhaprutdcoin = 1;
			transform.Find("kieudcoin/Text").GetComponent<Text>().text = Config.sometextbutton450[3];
		}
		else
		{
			nhaprutdcoin = 0;
			transform.Find("kieudcoin/Text").GetComponent<Text>().text = Config.sometextbutton450[2];
		}
	}
	void nhaprutfun()
	{
		if (nhaprut==0)
		{
			nhaprut = 1;
			transform.Find("kieu/Text").GetComponent<Text>().text = Config.sometextbutton450[3];
		}
		else
		{
			nhaprut = 0;
			transform.Find("kieu/Text").GetComponent<Text>().text = Config.sometextbutton450[2];
		}
	}
	/// <summary>
	/// int.Parse throws on empty or non-numeric input, so in that case nothing is sent. Currency
	/// code 1 here, with 2 for gold and 3 for dcoin, matches the codes retbankok handles.
	/// </summary>
	void hanhdongrutnhapzen()
	{
		int val = int.Parse (transform.Find ("nhaprut").GetComponent<InputField>().text);
		print ("Hanh dong :"+nhaprut +"??"+val);
		newUIByVelvevel.opennoticenew ("Process.....");
		Config.dProtocols.sendnhapruttien (val, nhaprut,1);
	}
	void hanhdongrutnhapgold()
	{
		int valgold = int.Parse (transform.Find ("nhaprutgold").GetComponent<InputField>().text);
		print ("Hanh dong :"+nhaprutgold +"??"+valgold);
		newUIByVelvevel.opennoticenew ("Process.....");
		Config.dProtocols.sendnhapruttien (valgold, nhaprutgold,2);
	}
	void hanhdongrutnhapdcoin()
	{
		int valdcoin = int.Parse (transform.Find ("nhaprutdcoin").GetComponent<InputField>().text);
		print ("Hanh dong :"+nhaprutdcoin +"??"+valdcoin);
		newUIByVelvevel.opennoticenew ("Process.....");
		Config.dProtocols.sendnhapruttien (valdcoin, nhaprutdcoin,3);
	}
	void Update () {
	
	}
}
