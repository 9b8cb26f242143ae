/*
 * Counts Update calls in windows of about one second and draws the last finished count as a label;
 * the object survives scene loads.
 */
using UnityEngine;
public class FPSDisplayScript: MonoBehaviour
{
	float timeA;
	
	public int fps;
	public int lastFPS;
	public GUIStyle textStyle;
	
	void Start()
	{		
		timeA = Time.time;
		DontDestroyOnLoad(this);
	}
	void Update()
	{
		
		
		if(Time.time - timeA <= 1)
		{
			fps++;
		}else{
			lastFPS = fps+1;
			timeA = Time.time;
			fps = 0;
		}
	}
	void OnGUI()
	{
		GUI.Label(new Rect(450,5,30,30), ""+lastFPS, textStyle);
	}
}
