/*
 * Holds static state for a disconnect message. install resets disconnectint, makes the closede
 * button quit the application and hides the message object. showDisconnect sets disconnectint to 1
 * only if that object exists, but starts automatic reconnect in every case.
 */
using UnityEngine;
using UnityEngine.UI;


using UnityEngine.Events;

public class disconnectfromserver : MonoBehaviour {
	public static int disconnectint;
	public static GameObject disconnectmsggo;

	private static UnityEngine.Events.UnityAction ol;

	public static void install(){
		disconnectint = 0;
		disconnectmsggo.transform.Find("closede").GetComponent<Button>().onClick.AddListener(delegate{closeme();});
		disconnectmsggo.SetActive(false);
	}
	public static void showDisconnect(){
		if(disconnectmsggo != null){
			disconnectint = 1;
		}
		Config.ducreconnect.startAutoReconnect();
	}
	public static void closeme(){
		Application.Quit();
	}
	// Use this for initialization
	void Start () {
	
	}
	// Update is called once per frame
	void Update () {
	}
}
