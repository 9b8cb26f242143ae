/*
 * Relays a command taken from an XML attribute to a web endpoint and turns the reply into a chat
 * message or a protocol request. checkrequestweb reads the 'data' attribute, xuly builds the
 * escaped URL with account, character, language and server, and proweb parses the reply.
 */
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;

public class xulyweb : MonoBehaviour {
	// Use this for initialization
	void Start () {
		
	}

	public void checkrequestweb(XmlAttributeCollection xxx){
		string mgg = xxx["data"].Value;
		xuly (mgg);
	}

	public void xuly(string lenh){
		string doanurl = Config.linkprocessurl+"/wprocess.php?lenh="+ WWW.EscapeURL(lenh)+"&&acc="+ Config.accuid+"&&nv="+ Config.cid+"&&lang="+Config.ngonngu+"&&sv="+Config.servernao;
		StartCoroutine (proweb (doanurl));
	}
	IEnumerator proweb(string url) {
		WWW dwe = new WWW (url);
		yield return dwe;
		if (dwe.error != null) {
			chatclass.addTextChat("Process Error!!!",1,5);
		} else{
			// A reply without '|' is shown in chat as-is. Otherwise it reads 'lenh|cod|...': cod 1
			// adds id, group and idcid, and needs a free slot from checkPos before sending.
			string[] checkCode = dwe.text.Split('|');
			if(checkCode.Length > 1){
				int lenh = int.Parse(checkCode[0]);
				int cod = int.Parse(checkCode[1]);
				if(cod == 1){
					int id = int.Parse(checkCode[2]);
					int gr = int.Parse(checkCode[3]);
					int idcid = int.Parse(checkCode[4]);
					int posfree = Config.velvevelItemClass.checkPos(gr,id,20,84,1);
					if(posfree == -1){
						chatclass.addTextChat(textGame.arrThongBao[126].msg,1,5);
						dwe.Dispose ();
						dwe = null;
						yield break;
					}
					Config.dProtocols.sendRequestFromWeb(lenh,cod,idcid, posfree);
				}else
				{
					Config.dProtocols.sendRequestFromWeb(lenh,cod,0, 0);
				}
			} else{
				chatclass.addTextChat(dwe.text,1,10);
			}
		}
		dwe.Dispose ();
		dwe = null;
	}
	// Update is called once per frame
	void Update () {
		
	}
}
