/*
 * Shows a skill model that fades in, holds, and fades out together with its particle effects, then
 * removes itself. startme builds the model and its effects, records the start time and caches the
 * materials of the model's "Plane" child. Update then runs newupdate every frame. newupdate raises
 * the shared alpha to 2, waits until 3.5 s after start, then lowers it to 0 and destroys the
 * skill.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
public class trieuhoiparty : MonoBehaviour
{
	private skillClass.objSkillForAttack myObj;
	private bool modelDone;
	GameObject mygo;
	private GameObject myItem;
	int soluongeff;
	public trieuhoiparty ()
	{
	}

	private void Start ()
	{
	}

	public void Install (skillClass.objSkillForAttack sobj)
	{
		
		this.myObj = sobj;
		base.StartCoroutine ("startme");
		
	}

	private IEnumerator startme ()
	{
		
		this.mygo = new GameObject ();
		this.mygo.name = "SkillId" + this.myObj.loaiSkill;
		this.myItem = (GameObject)GameObject.Instantiate (skillClass.skillArr [this.myObj.loaiSkill].obj);
		if (this.myItem == null) {
			this.myItem = new GameObject ();
			print ("Fuck deck co ah");
		}
		this.mygo.transform.SetParent (base.transform);
		this.myItem.transform.SetParent (this.mygo.transform);
		this.myItem.transform.localScale = new Vector3 (1, 1, 1);

		
		this.mygo.transform.localPosition = new Vector3 (myObj.x, myObj.y, myObj.z);
		this.mygo.transform.localEulerAngles = new Vector3 (myObj.gocX, myObj.gocY, myObj.gocZ);
		int[] efid = skillClass.skillArr [this.myObj.loaiSkill].effnew;
		if (skillClass.skillArr [this.myObj.loaiSkill].effnewenabled) {
			for (int i = 0; i < efid.Length; i++) {
				if (efid [i] >= 0) {
					lorvotro.effchecker (efid [i]);
					GameObject eff = (GameObject)GameObject.Instantiate (Config.effnew [efid [i]]) as GameObject;
					eff.transform.SetParent (this.mygo.transform);
					eff.name = "eff" + this.soluongeff;
					
					eff.transform.localPosition = Vector3.zero;
					
					eff.transform.localScale = new Vector3 (100, 100, 100);
					this.soluongeff++;
				}
			}
		}
		this.modelDone = true;
		this.timeStart = Time.time;
		// The model prefab must have a child named "Plane" with a renderer; its materials are the
		// ones the fade drives through "_alphabase".
		this.aoMaterial = this.myItem.transform.FindChild ("Plane").gameObject.renderer.materials;

		yield break;
	}


	
	int km = 0;
	bool sanglen = false;
	float timeStart;
	float al = 0;
	Material[] aoMaterial;
	private IEnumerator newupdate ()
	{
		// This only fires after the fade-in has finished, so the starting alpha of 0 does not end
		// the skill early.
		if (sanglen && al <= 0) {
			Destroy (this.mygo);
			Destroy (this);
			yield break;
		}
		if (!sanglen) {
			// Alpha rises 2 per second, so it reaches 2 after about 1 s. It then holds until 3.5 s
			// and falls back to 0 by about 4.5 s.
			al += 2 * Time.deltaTime;
			for (int i = 0; i < aoMaterial.Length; i++) {
				aoMaterial [i].SetFloat ("_alphabase", al);
			}
			if (al >= 2) {
				sanglen = true;
			}
		} else if (Time.time - timeStart > 3.5) {
			al -= 2 * Time.deltaTime;
			for (int i = 0; i < aoMaterial.Length; i++) {
				aoMaterial [i].SetFloat ("_alphabase", al);
			}
			// Emission on every effect is switched off once, on the first fade-out frame, so
			// particles die out while the model fades.
			if (!fixa) {
				for (int i = 0; i < soluongeff; i++) {
					// Depends on the effect names matching 0 to soluongeff-1, which holds
					// because names are numbered by soluongeff.
					mygo.transform.Find (("eff" + i)).GetComponent<ParticleSystem> ().enableEmission = false;
				}
				fixa = true;
			}
		}



		yield break;
	}
	
	bool fixa = false;

	// Update is called once per frame
	void Update ()
	{
		if (this.modelDone && this != null) {
			
			base.StartCoroutine ("newupdate");
		}
	}

	
}
