/*
 * Shows a confirmation popup with a countdown. install builds the popup from Config.popgo, picks
 * its text by a kind code and stores the index or id that kind needs, then starts tuhuydi. The
 * nutok button calls clickme(1), which passes the stored values to the handler for that kind, and
 * nutx1 calls clickme(2), which only closes. Both the countdown and clickme end in dieee, which
 * destroys the popup object and this component.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;using UnityEngine.Events;

public class clPop : MonoBehaviour {

	/// <summary>
	/// Value parsed from dt for kinds 1 and 2, passed to partyoke together with intdexnao.
	/// </summary>
	int type;
	/// <summary>
	/// Kind code saved by install and read by clickme to choose the handler; a kind with no branch
	/// there just closes on accept.
	/// </summary>
	int kieuginao;
	int intdexnao;
	/// <summary>
	/// Seconds left on the countdown; install sets 15 or 20 depending on the kind.
	/// </summary>
	int tuhuysau = 15;
	/// <summary>
	/// Id used by the accept handlers of kinds 4 to 8, 56 and 57.
	/// </summary>
	int idduoi;

	GameObject mypop;

	public clPop(){
	}
	// Use this for initialization
	void Startxxx () {
		print("hello i'm class pop haha");
		mypop = Instantiate(Config.popgo) as GameObject;
		mypop.SetActive(true);

		mypop.transform.SetParent(transform.Find("popclass"));
		// Parenting keeps the world position by default, so the local position and scale are reset
		// afterwards to place the popup at the parent's origin at normal size.
		mypop.transform.localPosition = Vector3.zero;

		mypop.transform.localScale = new Vector3(1f,1f,1f);
		mypop.transform.Find("nutok").GetComponent<Button>().onClick.AddListener(delegate{clickme(1);});
		mypop.transform.Find("nutx1").GetComponent<Button>().onClick.AddListener(delegate{clickme(2);});
	}

	/// <summary>
	/// For kinds 1 and 2, dt must be numeric, since int.Parse throws otherwise. A kind code with no
	/// branch here sets no text and starts no countdown, so the popup stays until a button is
	/// pressed.
	/// </summary>
	public void install(int kieugi, int ai, string dt){
		Startxxx ();
		kieuginao = kieugi;
		if (kieugi == 1) {//party
			type =  int.Parse(dt);
			intdexnao = ai;
			tuhuysau = 15;
			// If no object exists at index ai, the popup closes at once and no timer starts.
			if(World.arr[ai].obj == null){
				dieee();
				return;
			}
			// A dt of "1" selects message 62 and any other value selects 61; the name is placed
			// between the two messages in bold rich-text tags.
			if(dt == "1"){
				mypop.transform.Find("Text").GetComponent<Text>().text = textGame.arrThongBao[62].msg+"\n<b>"+World.arr[ai].obj.tennv+"</b>\n"+textGame.arrThongBao[63].msg;
			}else{
				print(mypop);
				print("???"+mypop.transform.Find("Text"));
				mypop.transform.Find("Text").GetComponent<Text>().text = textGame.arrThongBao[61].msg+"\n<b>"+World.arr[ai].obj.tennv+"</b>\n"+textGame.arrThongBao[63].msg;
			}
			StartCoroutine("tuhuydi");
		}else if (kieugi == 2) {//trade
			type =  int.Parse(dt);
			intdexnao = ai;
			tuhuysau = 15;
			if(World.arr[ai].obj == null){
				dieee();
				return;
			}
			mypop.transform.Find("Text").GetComponent<Text>().text = textGame.arrThongBao[66].msg+"\n<b>"+World.arr[ai].obj.tennv+"</b>\n"+textGame.arrThongBao[63].msg; 
			StartCoroutine("tuhuydi");
		}else if (kieugi == 3) {
			tuhuysau = 15;
			mypop.transform.Find("Text").GetComponent<Text>().text = textGame.arrThongBao[208].msg;
			StartCoroutine("tuhuydi");
		}else if (kieugi == 4) {
			tuhuysau = 15;
			mypop.transform.Find("Text").GetComponent<Text>().text = textGame.arrThongBao[212].msg;
			StartCoroutine("tuhuydi");
			idduoi = ai;
		}else if (kieugi == 5) {
			tuhuysau = 20;
			mypop.transform.Find("Text").GetComponent<Text>().text = textGame.arrThongBao[149].msg+"\n<b>"+World.arr[ai].obj.tennv+"</b>\n"+textGame.arrThongBao[63].msg;
			StartCoroutine("tuhuydi");
			idduoi = ai;
		}else if (kieugi == 6) {//kieu do
			idduoi = ai;
			tuhuysau = 20;
			// Kind 6 shows a name looked up from ai, followed by dt in brackets.
			mypop.transform.Find("Text").GetComponent<Text>().text = textGame.arrThongBao[425].msg + "\n"+Config.showTopTip.getname(ai)+" ["+dt+" zen]";
			StartCoroutine("tuhuydi");
		}else if (kieugi == 7) {//kieumoi chap nhan 
			idduoi = ai;
			tuhuysau = 20;
			// Kinds 7, 555, 56 and 57 show dt as given.
			mypop.transform.Find("Text").GetComponent<Text>().text = dt;
			StartCoroutine("tuhuydi");
		}else if (kieugi == 8) {//kieumoi chap nhan 
			tuhuysau = 20;
			mypop.transform.Find("Text").GetComponent<Text>().text = textGame.arrThongBao[65].msg+"\n<b>"+World.arr[ai].obj.tennv+"</b>\n"+textGame.arrThongBao[63].msg;
			StartCoroutine("tuhuydi");
			idduoi = ai;
		}else if (kieugi == 555) {//kieu name
			tuhuysau = 20;
			mypop.transform.Find("Text").GetComponent<Text>().text = dt;
			StartCoroutine("tuhuydi");
		}else if (kieugi == 56) {//kieu moi chap nhan lien minh
			tuhuysau = 20;
			mypop.transform.Find("Text").GetComponent<Text>().text = dt;
			StartCoroutine("tuhuydi");
			idduoi = ai;
		}else if (kieugi == 57) {
			tuhuysau = 20;
			mypop.transform.Find("Text").GetComponent<Text>().text = dt;
			StartCoroutine("tuhuydi");
			idduoi = ai;
		}
	}

	/// <summary>
	/// Each run decrements the count, shows it, waits one second, then starts a fresh copy of
	/// itself. Starting from 15, it shows 14 down to 0 over fifteen one-second waits, and the next
	/// run sees 0 and closes the popup.
	/// </summary>
	IEnumerator tuhuydi(){
		if(mypop == null){
			// If the popup was already destroyed, only this component is removed.
			Destroy(this);
			yield break;
		}
		if(tuhuysau <= 0){
			dieee();
			yield break;
		}
		tuhuysau--;
		mypop.transform.Find("timeout").GetComponent<Text> ().text = textGame.arrThongBao [64].msg + "[" + tuhuysau + "]s";
		yield return new WaitForSeconds(1);
		StartCoroutine("tuhuydi");
		yield break;
	}

	/// <summary>
	/// Every call ends in dieee. Destroying the component also stops the pending countdown
	/// coroutine.
	/// </summary>
	void clickme(int gi){
		if (gi == 1) {//accept
			if(kieuginao == 1){//Party
				Config.dProtocols.partyoke(type,intdexnao);
			}else if(kieuginao == 2){//trade
				Config.dProtocols.chapnhantrade(intdexnao);
			}else if(kieuginao == 3){
				Config.dProtocols.sendChat("/thoatguild", 0);
			}else if(kieuginao == 4){
				guild.kickMemberNow(idduoi);
			}else if(kieuginao == 5){
				guild.chophepvaoguild(idduoi);
			}else if(kieuginao == 6){
				Config.velvevelItemClass.checkBanDo(idduoi, 2);
			}else if(kieuginao == 7){
				guild.dongywarguild(idduoi);
			}else if(kieuginao == 8){
				Config.velvevelQuyetdau.chapnhanquyetdau(idduoi);
			}else if(kieuginao == 56){
				guild.dongylienminh(idduoi);
			}else if(kieuginao == 57){
				guild.dongydoidich(idduoi);
			}
		}
		dieee();
	}

	void dieee(){
		// Both destroys take effect at the end of the frame.
		Destroy(mypop);
		Destroy(this);
	}

	// Update is called once per frame
	void Update () {

	}
}
