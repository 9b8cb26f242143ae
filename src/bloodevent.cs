/*
 * Holds static state and UI for a timed map event that applies only on maps 11 to 19. Server
 * messages set the countdown, the monster count and the event state. updateme subtracts
 * Time.deltaTime, so it expects one call per frame; it shows or hides the panel and draws the
 * remaining time. goBlood is found by path and cached in a static field, and updateslquai and
 * bloodEnd depend on it having been found first. setupnewblood clears different cells of
 * Config.myWorld.players.zones for each state.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;
using System.Xml;
using System.Security.Cryptography;

/// <summary>
/// State
/// 0: Not begi
/// 1: Br quai
/// 2: Boss ko da
/// 3: Boss da da
/// 4: countdoen,st:4;data:120
/// </summary>
public class bloodevent : MonoBehaviour {
	/// <summary>
	/// Target count, shown as the denominator of the progress text.
	/// </summary>
	public static int slquai;
	public static Text texttime;
	public static int myState =0;
	public static bool startBlood =false;
	/// <summary>
	/// Remaining seconds. setupInfo sets it from minutes, and updateme counts it down.
	/// </summary>
	public static float time=0;
	public static GameObject goBlood;
	public static Text slquaitext;
	void Start () {
	
	}
	void Update () {
	
	}
	public static void bloodEnd()
	{
		goBlood.SetActive (false);
		startBlood = false;
		Config.velvevelMonsterClass.removeAll ();
	}
	public static void ShowMesChuaDenGio(XmlAttributeCollection _pObj)
	{
		chatclass.addTextChat ("Chua den gio blood", 1, 1);
	}
	public static void ShowCat()
	{
		
	}
	public static void newmoninfo(XmlAttributeCollection _pObj)
	{
		slquai = int.Parse(_pObj["data"].Value);
		updateslquai (0, slquai);
	}
	public static void quaiquai(XmlAttributeCollection _pObj)
	{
		// The current count arrives in attribute dat and is shown against the stored slquai.
		updateslquai (int.Parse (_pObj ["dat"].Value), slquai);
	}
	public static void updateState(XmlAttributeCollection _pObj)
	{
		// States 2 and 3 clear further zone cells, and state 2 also blanks the count text. State 4
		// and other values are only stored.
		myState = int.Parse (_pObj ["st"].Value);
		if (myState == 2) {
			setupnewblood(2);
			updateslquai(0, 0,true);
		} else if (myState == 3)
		{
			setupnewblood(3);
		}
		else if (myState == 4)
		{
		}
	}

	public static void setupInfo(XmlAttributeCollection _pObj)
	{
		string[] info = _pObj ["data"].Value.Split(';');
		// The first field is minutes and the second the monster count. For example, "5;20" gives
		// 300 seconds and a count of 20; a negative count is clamped to 0.
		float tim = int.Parse (info [0]);
		slquai = int.Parse(info [1]);
		if (slquai < 0) {slquai= 0;}
		time = tim * 60;
		setupnewblood (1);
		updateslquai (0, slquai);
	}
	/// <summary>
	/// Each state sets cells of the zone grid to 0. State 1 clears rows 13 to 15 at column 15 and
	/// row 14 at columns 15 to 25, state 2 clears rows 13 to 15 at columns 69 to 75, and state 3
	/// clears rows 13 to 15 at columns 76 to 78. Only state 1 starts the timer.
	/// </summary>
	public static void setupnewblood(int state)
	{
		if (state == 1)
		{
			startBlood = true;
			print ("Bat dau blood "+Config.myMapId);
			Config.myWorld.players.zones[13,15]=0 ;
			Config.myWorld.players.zones[14,15]=0 ;
			Config.myWorld.players.zones[15,15]=0 ;
			for (var i=15; i < 26;i++)
			{
				Config.myWorld.players.zones[14,i] = 0;
			}
			soundmusic.playSound(190);
		}
		else if (state == 2)
		{
			for (var i=13; i < 16;i++)
			{
				for (var ij =69; ij<76;ij++)
				{
					Config.myWorld.players.zones[i,ij ] = 0;
				}
			}
			soundmusic.playSound(189);
		}
		else if (state == 3)
		{
			for (var i=13; i < 16;i++)
			{
				for (var ij =76; ij<79;ij++)
				{
					Config.myWorld.players.zones[i,ij ] = 0;
				}
			}
		}
	}
	public static void checkCongBlood(GameObject go, int id, Vector3 pos)
	{
		if (Config.myMapId >= 11 && Config.myMapId < 20) {
			if (id == 37) {
				print ("Day la cong blood ma kakaka:" + go +"//"+pos);
			}
		}
	}
	/// <summary>
	/// When isnull is true the text is cleared and both counts are ignored.
	/// </summary>
	public static void updateslquai(int quai, int slquaix,bool isnull=false)
	{
		if (slquaitext ==null)
		{
				slquaitext = goBlood.transform.Find ("titlequai").GetComponent<Text>();
		}
        if (isnull)
        {
            slquaitext.text = string.Empty;
            return;
        }
		slquaitext.text = textGame.arrThongBao[178].msg +": ("+quai+"/"+slquaix+")";
	}
	public static void updateme()
	{
		// Outside maps 11 to 19, the panel is looked up once, kept hidden, and the method returns.
		if (Config.myMapId >10 && Config.myMapId < 20)
		{
		}
		else
		{
			if (goBlood==null)
			{
				goBlood = GameObject.Find("newUIByVelvevel/blood");
				if (goBlood!=null){
					goBlood.SetActive(false);}
			}
			if (goBlood!=null && goBlood.activeSelf)
			{
				goBlood.SetActive(false);
			}
			return;
		}
		if (goBlood==null)
		{
			
			goBlood = GameObject.Find("newUIByVelvevel/blood");
			if (goBlood==null)
			{
				print ("Null ma :");
				return;
			}
			texttime = goBlood.transform.Find("time").GetComponent<Text>();
		}
		
		if (goBlood==null)
		{
			return;
		}

		if (startBlood)
		{
			if (!goBlood.activeSelf)
			{
				goBlood.SetActive(true);
			}
			time -= Time.deltaTime;
			// Milliseconds are shown as two digits: 456 becomes 45, 7 becomes 07, and 10 to 99
			// stay as they are. D1 has no effect on a string argument, so 75.456 seconds is shown
			// as 01:15:45.
			System.TimeSpan span = System.TimeSpan.FromSeconds(time);
			string mile=  span.Milliseconds.ToString();
			if (span.Milliseconds > 99)
			{
				mile = mile[0]+string.Empty+mile[1];
			}else if (span.Milliseconds < 10)
			{
				mile = "0"+mile;
			}
			string xx = string.Format("{0:D2}:{1:D2}:{2:D1}",span.Minutes,span.Seconds, mile);
			if (texttime==null)
			{
				texttime = goBlood.transform.Find("time").GetComponent<Text>();
			}
			texttime.text = xx;
		}
		else 
		{
			if (goBlood.activeSelf)
			{
				goBlood.SetActive(false);
			}
		}
	}
}
