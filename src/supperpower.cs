/*
 * Fires a skill model forward, followed by three copies launched about 0.2 s apart, and tests for
 * hits each time one of them reaches its range. startme builds the model, makes the three inactive
 * clones, records the start time and fixes the hit position and the hit-effect spot. Update then
 * starts newupdate every frame, and newupdate runs to its end at once. newupdate activates the
 * clones on a timer, moves every active object forward, hides each one once it passes its
 * distance, and tears everything down about a second after the last launch step.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
public class supperpower : MonoBehaviour
{
	skillClass.objSkillForAttack myObj;
	bool modelDone;
	GameObject myItem;
	GameObject shot1;
	GameObject shot2;
	GameObject shot3;
	int xoay = 0;
	float go0 = 0;
	
	float go1 = 0;
	float go2 = 0;
	float go3 = 0;
	// Use this for initialization
	void Start ()
	{
	
	}

	public void Install ( skillClass.objSkillForAttack sobj )
	{
		
		myObj = sobj;
		StartCoroutine ("startme");
		
	}
	GameObject mygo;

	
	IEnumerator startme ()
	{
		mygo = new GameObject ();
		int ai = myObj.ai;
		print ("Adu skill supperpower");
		mygo.name = "SkillId" + myObj.loaiSkill;
		mygo.transform.SetParent (transform);

		if (Config.hienskillme) {
			myItem = ( GameObject )GameObject.Instantiate (skillClass.skillArr [myObj.loaiSkill].obj);
		} else {
			myItem = new GameObject ();
		}
		myItem.transform.SetParent (mygo.transform);
		mygo.transform.localPosition = new Vector3 (myObj.x, myObj.y + 50, myObj.z);
		myItem.transform.localScale = new Vector3 (150, 150, 150);
		mygo.transform.localEulerAngles = new Vector3 (myObj.gocX, myObj.gocY, myObj.gocZ);
		myItem.transform.localEulerAngles = new Vector3 (270, 0, 0);
		myItem.name = "skill";
		myItem.transform.SetParent (mygo.transform);
		
		// Translate is in local space: the start point goes 150 units back and 30 down along the
		// model's own axes.
		mygo.transform.Translate (new Vector3 (0, -30, -150));
		
		modelDone = true;
		// The clones are made before any movement, so each shot starts from the same pose as the
		// first.
		shot1 = ( GameObject ) GameObject.Instantiate (mygo);
		shot2 = ( GameObject ) GameObject.Instantiate (mygo);
		shot3 = ( GameObject ) GameObject.Instantiate (mygo);
		
		shot1.SetActive (false);
		shot2.SetActive (false);
		shot3.SetActive (false);
		
		shot1.transform.SetParent (transform);
		shot2.transform.SetParent (transform);
		shot3.transform.SetParent (transform);
		
		lastshot = Time.time;
		go0 = 0;

		go1 = 0;
		go2 = 0;
		go3 = 0;
		
		
		// The hit tests in checkAttack use this position for every shot, because nothing later
		// writes to myObj.x or myObj.z.
		myObj.x = mygo.transform.localPosition.x;
		myObj.z = mygo.transform.localPosition.z;
		
		// The hit effect is always placed at the target point raised by 100, not at the spot where
		// a shot stops.
		effday = new Vector3 (myObj.dich.x, myObj.dich.y + 100, myObj.dich.z);
		yield break;
	}
	Vector3 effday;
	int baonhieu = 0;
	int checklanmay = 0;
	Vector2 lastCheckPost;
	
	void checkAttack ()
	{
		if (Config.velvevelMonsterClass.checkSkillVsAllMonster (myObj, false, false)) {
			lorvotro.AddEff (effday, skillClass.skillArr [myObj.loaiSkill].efftrung, 1, 100f);
		}
	}

	IEnumerator newupdate ()
	{
		baonhieu++;
		tinhtien += 2;

		if (mayroi < 4) {
			// mayroi goes 1, 2, 3 with shots at about 0.2, 0.4 and 0.6 s; at about 0.8 s it
			// reaches 4 without launching anything, and that step's time starts the one-second
			// countdown to teardown.
			if (Time.time - lastshot > 0.2F) {
				lastshot = Time.time;
				mayroi++;

				if (mayroi == 1) {
					shot1.SetActive (true);
				} else if (mayroi == 2) {
					shot2.SetActive (true);
				} else if (mayroi == 3) {
					shot3.SetActive (true);
				}
			}
		} else {
			if (Time.time - lastshot > 1) {
				Destroy (mygo);
				Destroy (shot1);
				Destroy (shot2);
				Destroy (shot3);
				
				
				Destroy (this);
				yield break;
			}
		}
		
		// Speed is 2500 units per second; at 60 fps each frame covers about 41.7 units, so the 300
		// limit is passed on the 8th moving frame (about 333).
		float diduoc = 2500 * Time.deltaTime;
		
		if (mygo.activeSelf) {
			mygo.transform.Translate (0, 0, diduoc);
			go0 += diduoc;
			// Each object hides and tests for hits once, the first frame its distance passes its
			// limit: 300 for the model and shot2, 350 for shot1 and shot3.
			if (go0 > 300) {
				mygo.SetActive (false);
				checkAttack ();
			}
		}
		if (shot1.activeSelf) {
			shot1.transform.Translate (0, 0, diduoc);
			go1 += diduoc;
			if (go1 > 350) {
				shot1.SetActive (false);
				checkAttack ();
			}
		}
		if (shot2.activeSelf) {
			shot2.transform.Translate (0, 0, diduoc);
			go2 += diduoc;
			if (go2 > 300) {
				shot2.SetActive (false);
				checkAttack ();
			}
		}
		if (shot3.activeSelf) {
			shot3.transform.Translate (0, 0, diduoc);
			go3 += diduoc;
			if (go3 > 350) {
				shot3.SetActive (false);
				checkAttack ();
			}
		}

		yield break;
	}
	
	
	void checkeffecttrung ()
	{
		if (skillClass.skillArr [myObj.loaiSkill].efftrung != -1) {
			lorvotro.AddEff (mygo.transform.localPosition, skillClass.skillArr [myObj.loaiSkill].efftrung, 1, 100f);
		}
	}
	
	
	int mayroi = 0;
		
	float lastshot;
	
	// Update is called once per frame
	void Update ()
	{
		if (modelDone && this != null) {
			StartCoroutine ("newupdate");
		}
	}

	
	int tinhtien = 5;

	
	
}
