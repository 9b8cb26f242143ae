/*
 * Drives the local player's one-on-one duel panel: a request opens a popup, an accept message
 * fills both names, resets scores to [0] and turns on PK against the opponent, score messages
 * update it, and cancelling hides it. Start must run first, since it finds the panel's texts.
 */
using UnityEngine;
using System.Xml;
using System;
using UnityEngine.UI;
public class quyetdau : MonoBehaviour
{
	
	GameObject go;
	public int quyetdauvoiai=-1;

	Text name1;
	Text name2;
	Text diem1;
	Text diem2;

	bool codoidich;
	void Start ()
	{
		
		go = transform.Find ("quyetdau").gameObject;
		go.SetActive (false);
		name1 = go.transform.Find ("name1").GetComponent<Text> ();
		name2 = go.transform.Find ("name2").GetComponent<Text> ();
		diem1 = go.transform.Find ("diem1").GetComponent<Text> ();
		diem2 = go.transform.Find ("diem2").GetComponent<Text> ();
	}

	public void showRequestQuyetDau (XmlAttributeCollection xxx)
	{
		int ai = int.Parse (xxx ["dt"].Value);
		// Out-of-range indices and players without an object get no popup.
		if (ai < 0 || ai >= Config.maxPlayer) {
			return;
		}
		if (World.arr [ai].obj != null) {

			GameObject.Find("newUIByVelvevel").AddComponent<clPop>().install(8,ai,"0");
		}
	}

	public void okeQuyetDau (XmlAttributeCollection xxx)
	{
		// "d" holds "ai;target"; the opponent is whichever one is not the local player, and the
		// local name always goes on the left.
		string[] arr = xxx ["d"].Value.Split (new char[]{';'});
		int ai = int.Parse (arr [0]);
		int target = int.Parse (arr [1]);
		string targetname = string.Empty;
		codoidich = false;
		if (ai != Config._aIndex) {
			targetname = World.arr [ai].obj.tennv;
			codoidich =World.arr [ai].obj.myOp.doidich;
			quyetdauvoiai=ai;
		} else if (target != Config._aIndex) {
			quyetdauvoiai=target;
			targetname = World.arr [target].obj.tennv;
			codoidich = World.arr [target].obj.myOp.doidich;
		}
		name1.text = World.arr [Config._aIndex].obj.tennv;
		name2.text = targetname;
		go.SetActive (true);
		diem1.text="[0]";
		diem2.text="[0]";
		gamerClass.installPK(quyetdauvoiai,true);

	}

	public void infoQD (XmlAttributeCollection xxx)
	{
		string[] cc=xxx ["dt"].Value.Split(new char[]{';'});

		int ai=int.Parse(cc[0]);
		int target=int.Parse(cc[1]);

		// cc[2] is ai's score and cc[3] target's, swapped as needed so diem1 always shows the
		// local player.
		if(ai!=Config._aIndex){
			diem1.text="["+cc[3]+"]";
			diem2.text="["+cc[2]+"]";
		}else{
			diem2.text="["+cc[3]+"]";
			diem1.text="["+cc[2]+"]";
		}
	}

	public void huyquyetdau(){
		go.SetActive(false);
		// PK stays on if the opponent's doidich was set when the duel was accepted.
		if(!codoidich){
			gamerClass.installPK(quyetdauvoiai,false);
		}
		quyetdauvoiai=-1;
	}

	public void chapnhanquyetdau(int ai){
		Config.dProtocols.chapnhanquyetdau(ai);
	}
	void Update ()
	{
		
	}
}
