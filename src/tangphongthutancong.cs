/*
 * Shows a skill's effect prefabs at the caster's pose for a fixed time, then removes them. startme
 * builds the container with its effects and sets modelDone, and Update destroys the container and
 * the component once 700 ms have passed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
public class tangphongthutancong : MonoBehaviour
{
	skillClass.objSkillForAttack myObj;
	bool modelDone;
	GameObject myItem;
	int xoay = 0;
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
		mygo.name = "SkillId" + myObj.loaiSkill;
		mygo.transform.SetParent (transform);

		int[] efid = skillClass.skillArr [myObj.loaiSkill].effnew;
		if (skillClass.skillArr [myObj.loaiSkill].effnewenabled) {
			for (int i = 0; i < efid.Length; i++) {
				if (efid [i] >= 0) {
					lorvotro.effchecker (efid [i]);
					GameObject eff = ( GameObject ) GameObject.Instantiate (Config.effnew [efid [i]]) as GameObject;
					eff.transform.SetParent (mygo.transform);
					eff.transform.localPosition = Vector3.zero;
					
					eff.transform.localScale = new Vector3 (1, 1, 1);
				}
			}
		}
		
		
		// The container is positioned after the effects are parented, so effects placed at local
		// zero move with it.
		mygo.transform.localPosition = new Vector3 (myObj.x, myObj.y + 100, myObj.z);
		mygo.transform.localEulerAngles = new Vector3 (myObj.gocX, myObj.gocY, myObj.gocZ);

		modelDone = true;
		
		yield break;
	}

	
	// Update is called once per frame
	void Update ()
	{
		if (!modelDone) {
			return;
		}
		// ti counts milliseconds from the first frame after setup, so the cutoff comes after about
		// 0.7 s whatever the frame rate.
		ti += Time.deltaTime * 1000;
		if (ti > 700) {
			Destroy (mygo);
			Destroy (this);
			return;
		}
	
	}
	
	float ti = 0;
	
}
