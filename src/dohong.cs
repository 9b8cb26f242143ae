/*
 * Shows durability warning icons for equipped slots. install binds slot indices 0 to 7 and 9 to 11
 * to child objects of dobengo, caches their RectTransforms and hides them. checkDobenItems
 * computes a slot's durability percentage from ItemsClass.myArrayItem, then shows and fills the
 * icon when the percentage is below 70. sapxepicon then lays out the visible icons two per row.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Net.Sockets;
using System.Diagnostics;
using System.Security.Cryptography;
using Debug = UnityEngine.Debug;
using System.Collections.Generic;using UnityEngine.Events;

public class dohong : MonoBehaviour
{
	public static GameObject dobengo;

	/// <summary>
	/// Per-slot state: go is the icon, rect is its inner mask, rectTong is its outer transform, and
	/// phantram is the last computed percentage.
	/// </summary>
	public struct dohongstr{
		public GameObject go;
		public float doben;
		public float tongdoben;
		public bool active;
		
		public RectTransform rect;
		public RectTransform rectTong;
		public float phantram;

	}
	/// <summary>
	/// Twenty slots; slot 8 and slots 12 to 19 are never marked active, so every loop skips them.
	/// </summary>
	public static dohongstr[] dobenitem = new dohongstr[20];
	public static void install(){

		// dobengo must be assigned and must contain each named child, or the access to .gameObject
		// throws.
		dobenitem[0].go = dobengo.transform.Find("sword").gameObject;
		dobenitem[1].go = dobengo.transform.Find("shield").gameObject;
		dobenitem[2].go = dobengo.transform.Find("helm").gameObject;
		dobenitem[3].go = dobengo.transform.Find("armor").gameObject;
		dobenitem[4].go = dobengo.transform.Find("pant").gameObject;
		dobenitem[5].go = dobengo.transform.Find("glove").gameObject;
		dobenitem[6].go = dobengo.transform.Find("boot").gameObject;
		dobenitem[7].go = dobengo.transform.Find("wing").gameObject;
		dobenitem[9].go = dobengo.transform.Find("pedan").gameObject;
		dobenitem[10].go = dobengo.transform.Find("ring1").gameObject;
		dobenitem[11].go = dobengo.transform.Find("ring2").gameObject;

		dobenitem[0].active = true;
		dobenitem[1].active = true;
		dobenitem[2].active = true;
		dobenitem[3].active = true;
		dobenitem[4].active = true;
		dobenitem[5].active = true;
		dobenitem[6].active = true;
		dobenitem[7].active = true;
		dobenitem[9].active = true;
		dobenitem[10].active = true;
		dobenitem[11].active = true;
		for (int i = 0; i < 20; i++) {
			if(dobenitem[i].active){
				dobenitem[i].rect = dobenitem[i].go.transform.Find("mask").GetComponent<RectTransform>();
				dobenitem[i].rectTong = dobenitem[i].go.GetComponent<RectTransform>();
				dobenitem[i].go.SetActive(false);
			}
		}
	}
	/// <summary>
	/// Hides one slot's icon and recomputes the layout; inactive slots are ignored.
	/// </summary>
	public static void thaoItem(int id){
		if(dobenitem[id].active){
			dobenitem[id].go.SetActive(false);
			sapxepicon();
		}
	}
	public static void checkDobenItems(int id){
		
		// Runs only while Config.stageState is 3, and ids of 20 or more are ignored.
		if (Config.stageState != 3){
			return;
		}
		if(id >= 20){
			return;
		}
		if (ItemsClass.myArrayItem [id].active && dobenitem [id].active) {
			// Example: durability 30 of 100 gives 30, and the result is clamped to the range 0 to
			// 100.
			float phtram = (float)(ItemsClass.myArrayItem[id].doben)/(float)(ItemsClass.myArrayItem[id].tongdoben)*100;
			if(phtram >= 100){
				phtram = 100;
			}else if(phtram < 0){
				phtram = 0;
			}
			
			if(phtram < 70){//70
				// The value is flipped to the worn share, so 30 becomes 70. The mask height is
				// then 0.23 × 70 = 16.1, and its y position is -(23 − 16.1) = -6.9, so the 23-unit
				// icon fills in proportion to wear. phantram stores this flipped value while the
				// icon shows, and the raw value otherwise.
				phtram = 100-phtram;
				dobenitem[id].go.SetActive(true);

				float mmm = 0.23f*phtram;
				float ccc = 23-mmm;
				dobenitem[id].rect.sizeDelta = new Vector2(23,mmm);
				dobenitem[id].rect.anchoredPosition = new Vector2(dobenitem[id].rect.anchoredPosition.x,-ccc);

			}else{
				dobenitem[id].go.SetActive(false);
			}
			dobenitem[id].phantram = phtram;
			sapxepicon();
		}
	}
	/// <summary>
	/// Walks the slots in index order and places each visible icon alternately at x -23 and x 0,
	/// moving down 23 units after every second icon. For example, three visible icons land at
	/// (-23,0), (0,0) and (-23,-23).
	/// </summary>
	public static void sapxepicon(){
		bool right = false;
		int tang = 0;
		for (int i = 0; i < 20; i++) {
			if(dobenitem[i].active){
				if(dobenitem[i].go.activeSelf){
					if(right == false){
						dobenitem[i].rectTong.anchoredPosition = new Vector2(-23,-23*tang);
						right = true;
					}else{
						dobenitem[i].rectTong.anchoredPosition = new Vector2(0,-23*tang);
						right = false;
						tang++;
					}
				}
			}
		}
	}
	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	}
}
