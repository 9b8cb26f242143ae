/*
 * Shows a short-lived skill model and, for the local caster, runs hit checks along a straight line
 * in front of it. Install stores the attack data and runs startme, which builds the visual,
 * samples the line's points and sets modelDone. From then on Update starts newupdate every frame,
 * and since that coroutine has no yield before its end, its whole body runs at once each frame.
 * newupdate counts frames, runs the hit pass on frame 10, fades the model, and removes everything
 * after frame 30.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;


public class songam : MonoBehaviour
{
	skillClass.objSkillForAttack myObj;
	bool modelDone;
	GameObject mygo;
	Vector2[] myPosAtt;
	GameObject myItem;
	int km = 0;
	float al = 1;
	// Use this for initialization
	void Start ()
	{
	
	}

	public void Install ( skillClass.objSkillForAttack sobj )
	{
		
		myObj = sobj;
		StartCoroutine ("startme");
		
	}
	
	IEnumerator startme ()
	{
		mygo = new GameObject ();
		mygo.name = "SkillId" + myObj.loaiSkill;
		mygo.transform.SetParent (transform);

		if (Config.hienskillme) {
			// The model prefab is only instantiated when Config.hienskillme is set; otherwise the
			// empty fallback below stands in, so the scale and child lookup later still have an
			// object.
			myItem = ( GameObject )GameObject.Instantiate (skillClass.skillArr [myObj.loaiSkill].obj);
			myItem.name = "skill";
			myItem.transform.SetParent (mygo.transform);
		}
		if (myItem == null) {
			myItem = new GameObject ();
			myItem.transform.SetParent (mygo.transform);
			print ("Fuck deck co ah");
		}
		myItem.transform.localScale = new Vector3 (200, 200, 150);

		
		mygo.transform.localPosition = new Vector3 (myObj.x, myObj.y + 100, myObj.z);
		mygo.transform.localEulerAngles = new Vector3 (myObj.gocX, myObj.gocY, myObj.gocZ);
		// Translate defaults to local space, so after the rotation the visual moves 100 units
		// along its own facing.
		mygo.transform.Translate (0, 0, 100);
		// Unparented helper placed at the raw attack pose, only for sampling hit points; it is
		// destroyed before startme ends.
		GameObject mat = new GameObject ();
		mat.transform.localPosition = new Vector3 (myObj.x, myObj.y, myObj.z);
		mat.transform.localEulerAngles = new Vector3 (myObj.gocX, myObj.gocY, myObj.gocZ);
		int kccc = skillClass.skillArr [myObj.loaiSkill].dist;
		myPosAtt = new Vector2[kccc];
		// Each step moves 100 units forward and keeps the ground x/z; e.g. dist 3 at the origin
		// facing +z gives (0,100), (0,200), (0,300).
		for (int i = 0; i < myPosAtt.Length; i++) {
			mat.transform.Translate (0, 0, 100);
			myPosAtt [i] = new Vector2 (mat.transform.localPosition.x, mat.transform.localPosition.z);
		}
		
		int[] efid = skillClass.skillArr [myObj.loaiSkill].effnew;
		if (skillClass.skillArr [myObj.loaiSkill].effnewenabled) {
			for (int i = 0; i < efid.Length; i++) {
				if (efid [i] >= 0) {
					lorvotro.effchecker (efid [i]);
					GameObject eff = ( GameObject ) GameObject.Instantiate (Config.effnew [efid [i]]) as GameObject;
					eff.transform.SetParent (mygo.transform);
					eff.transform.localPosition = new Vector3 (0, 50, 0);
					
					eff.transform.localScale = new Vector3 (100, 100, 100);
				}
			}
		}
		Destroy (mat);
		modelDone = true;
		yield break;
	}
	
	IEnumerator newupdate ()
	{
		km++;
		if (km > 30) {
			Destroy (mygo);
			Destroy (this);
		} else if (km == 10) {
			if (myObj.isMe == 1) {
				// myObj.x/z are overwritten for each sample point before the check, so afterwards
				// they hold the last point.
				for (int i = 0; i < myPosAtt.Length; i++) {
					myObj.x = myPosAtt [i].x;
					myObj.z = myPosAtt [i].y;
					Config.velvevelMonsterClass.checkSkillVsAllMonster (myObj, true, false);
				}
			}
		}
		Material[] aoMaterial = null;
		// Alpha starts at 1 and falls by 5 per second, so it reaches 0 after about 0.2 s.
		al -= 5 * Time.deltaTime;
		Transform smd = myItem.transform.FindChild ("SMDImport");
		aoMaterial = smd != null ? smd.gameObject.renderer.materials : new Material[0];
		for (int i = 0; i < aoMaterial.Length; i++) {
			aoMaterial [i].SetFloat ("_alphabase", al);
		}
		
		yield break;
	}

	
	// Update is called once per frame
	void Update ()
	{
		if (modelDone && this != null) {
			StartCoroutine ("newupdate");
		}
	}
	
	
}
