/*
 * Roughly once per second, redraws a status line with the UTC time, the player's name, level,
 * reset and relife values, and the current map name and position.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class battatden : MonoBehaviour {
	private float lastupdate;
	private Text xxtext;
	
	void Start () {

		xxtext = transform.Find ("Text").GetComponent<Text> ();
		lastupdate = Time.time;

	}
	
	// Update is called once per frame
	void Update () {
		if (Time.time - lastupdate >1){
			// Map ids 11 to 19 all display map entry 12, and 30 to 39 display entry 30.
			int mapx = Config.myMapId;
			if (mapx >= 11 && mapx < 20)
			{
				mapx = 12;
			}
			if (mapx >= 30 && mapx < 40)
			{
				mapx = 30;
			}
			xxtext.text = "Time:"+System.DateTime.UtcNow.ToString("HH:mm") +"....|..." +myPlayerStruct._pObject.name +" lv."+myPlayerStruct._pObject.level+" rs."+myPlayerStruct._pObject.reset+" rl."+myPlayerStruct._pObject.relife +"...|..."+ Config.ducmapsettings[mapx].name+"("+myPlayerStruct._pObject.pX+":"+myPlayerStruct._pObject.pY+")";
			lastupdate = Time.time;
		}
	}
}
