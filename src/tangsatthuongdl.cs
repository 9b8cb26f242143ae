/*
 * Shows a skill's effect prefabs at the caster's pose, stops their emission after 1.5 s and
 * removes them at 2 s. startme builds and counts the effects, then sets modelDone and the start
 * time. From then on Update runs newupdate every frame to check both timers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
public class tangsatthuongdl : MonoBehaviour
{
	skillClass.objSkillForAttack myObj;
	bool modelDone;
	GameObject myItem;
	int xoay = 0;
	int trula = 0;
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
		print ("Tap hop nang luong nao");
		
		mygo = new GameObject ();
		int ai = myObj.ai;
		
		mygo.name = "SkillId" + myObj.loaiSkill;
		mygo.transform.SetParent (transform);

		mygo.transform.localPosition = new Vector3 (myObj.x, myObj.y + 50, myObj.z);
		mygo.transform.localEulerAngles = new Vector3 (myObj.gocX, myObj.gocY, myObj.gocZ);

		int[] efid = skillClass.skillArr [myObj.loaiSkill].effnew;
		if (skillClass.skillArr [myObj.loaiSkill].effnewenabled) {
			for (int i = 0; i < efid.Length; i++) {
				if (efid [i] >= 0) {
					lorvotro.effchecker (efid [i]);
					GameObject eff = ( GameObject ) GameObject.Instantiate (Config.effnew [efid [i]]) as GameObject;
					// The name uses the loop index, so it can skip numbers when negative effect
					// ids are passed over.
					eff.name = "eff" + i;
					
					eff.transform.SetParent (mygo.transform);
					eff.transform.localPosition = Vector3.zero;
					
					eff.transform.localScale = new Vector3 (100, 100, 100);
					soluongeff++;
				}
			}
		}
		
		
		
		// With no effects spawned, the object is destroyed before modelDone is set, so newupdate
		// never runs.
		if (soluongeff == 0) {
			Destroy (mygo);
			Destroy (this);
			yield break;
		}
		lasttime = Time.time;

		modelDone = true;
		yield break;
	}
	float lasttime;
	bool fixeff = false;
	IEnumerator newupdate ()
	{
		if (Time.time - lasttime >= 1.5 && !fixeff) {
			// Every child of mygo must carry a ParticleSystem on its root object. Turning off
			// emission only stops new particles, so the ones already out keep playing until
			// teardown at 2 s.
			for (int i = 0; i < mygo.transform.childCount; i++) {
				mygo.transform.GetChild (i).GetComponent<ParticleSystem> ().enableEmission = false;
			}
			fixeff = true;
		}

		if (Time.time - lasttime > 2f) {
			Destroy (mygo);
			Destroy (this);
			yield break;
		}

		
		yield break;
	}
	
	
	int soluongeff;

	
	
	// Update is called once per frame
	void Update ()
	{
		if (modelDone && this != null) {
			StartCoroutine ("newupdate");
		}
	}

	
}
