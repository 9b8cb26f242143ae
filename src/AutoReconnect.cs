/*
 * Shows a reconnect popup on this object, counts down 15 seconds in its "msg" text, then asks
 * Config.dProtocols to connect again to Config.hostIP and Config.portIP. install must run first,
 * since it binds the child text and buttons and hides the panel. startAutoReconnect starts a
 * countdown and reconnectdone hides the panel and counts a success.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class autoreconnect : MonoBehaviour {
	private Text mytext;
	private bool  isautoconnect;
	private int soluongreconnect;
	private int reconnectthanhcong;

	/// <summary>
	/// Binds child "msg" text, "closede" to quitting the app and "doisv" to leaving for the
	/// "loginToGame" scene.
	/// </summary>
	public void install() {
		mytext =this.transform.Find ("msg").GetComponent<Text> ();

		this.transform.Find("closede").GetComponent<Button>().onClick.AddListener(() =>
		                                                                           {closeme();});
		this.transform.Find("doisv").GetComponent<Button>().onClick.AddListener(() =>
		                                                                           {doisv();});
		this.transform.gameObject.SetActive (false);
	}

	public void reconnectdone(){
		print ("Reconnect done");
		reconnectthanhcong++;
		this.transform.gameObject.SetActive (false);
	}

	private void doisv() {
		Config.dProtocols.closeSocket ();
		AsyncOperation opinOut = Application.LoadLevelAsync ("loginToGame");
	}
	private void closeme(){
		Application.Quit ();
	}

	public void startAutoReconnect() {
		// Only starts in stage state 3, and never while a countdown is already pending.
		if (Config.stageState != 3)
			return;
		if(isautoconnect)
			return;
		Config.connectlailanthumay++;
		isautoconnect = true;
		this.transform.gameObject.SetActive (true);
		StartCoroutine("StartMe");
	}
	
	IEnumerator StartMe() {
		int sogiay=15;
		// Quits the app after more than 50 attempts or more than 10 completed reconnects.
		if(soluongreconnect>50 || reconnectthanhcong>10){
			Application.Quit();
		}
		
		// Shows 15 s down to 1 s; after the fifteenth one-second wait sogiay reaches 0 and the
		// reconnect starts.
		for (int i=0;i<15;i++) {
			mytext.text = textGame.arrThongBao[429].msg +" ["+ Config.connectlailanthumay 
				+"] \n"+ textGame.arrThongBao[433].msg +" "+ sogiay+" s";
			sogiay--;
			yield return new WaitForSeconds(1f);
			if(sogiay<=0){
				mytext.text = textGame.arrThongBao[432].msg;
				ConnectLaiNao();
			}
		}
	}
	
	
	private void ConnectLaiNao() {
		soluongreconnect++;

		// Clearing the flag lets a later startAutoReconnect call begin another countdown.
		isautoconnect=false;
		Config.needreconnect=1;
		Config.dProtocols.connectToSv(Config.hostIP, Config.portIP);
		print ("Connect lai nao");
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
