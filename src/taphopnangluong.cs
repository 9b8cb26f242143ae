/*
 * Launches a skill model forward while it spins, optionally with a trail and effect prefabs, and
 * runs a limited number of hit checks along its path for the local caster. startme builds the
 * container, model, trail and effects, then sets modelDone. Update starts newupdate every frame,
 * and newupdate runs to its end at once. newupdate moves and rolls the container for 29 frames,
 * checks hits whenever the container crosses into a new coarse cell, and destroys the skill on
 * frame 40.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System;
public class taphopnangluong : MonoBehaviour
{
	skillClass.objSkillForAttack myObj;
	bool modelDone;
	GameObject myItem;
	int xoay = 0;
	// Use this for initialization
	void Start ()
	{
	
	}
	int trula = 0;

	public void Install ( skillClass.objSkillForAttack sobj )
	{
		

		myObj = sobj;
		StartCoroutine ("startme");
		
	}
	GameObject mygo;
	int soluongeff = 0;
	IEnumerator startme ()
	{
		print ("Tap hop nang luong nao");
		
		mygo = new GameObject ();
		int ai = myObj.ai;
		
		mygo.name = "SkillId" + myObj.loaiSkill;
		mygo.transform.SetParent (transform);

		// Unlike the other spawners here, the model is created whatever Config.hienskillme holds.
		myItem = ( GameObject )GameObject.Instantiate (skillClass.skillArr [myObj.loaiSkill].obj);
		if (myItem == null) {
			myItem = new GameObject ();
			print ("Fuck deck co ah");
		}
		myItem.transform.SetParent (mygo.transform);
		
		
		mygo.transform.localPosition = new Vector3 (myObj.x, myObj.y + 50, myObj.z);
		myItem.transform.localScale = new Vector3 (100, 100, 100);
		mygo.transform.localEulerAngles = new Vector3 (myObj.gocX, myObj.gocY, myObj.gocZ);

		int idtrail = skillClass.skillArr [myObj.loaiSkill].trail;
		// A trail id of -1 means no trail; otherwise the trail's material, widths, lifetime,
		// colours and alpha all come from the skill's trail data.
		if (idtrail != -1) {
			TrailRenderer dtrai1 = mygo.AddComponent<TrailRenderer> ();
			dtrai1.material = Config.trailMaterial [idtrail];
			dtrai1.startWidth = (float)skillClass.skillArr [myObj.loaiSkill].traildb.wstart;
			dtrai1.endWidth = (float)skillClass.skillArr [myObj.loaiSkill].traildb.wend;
			dtrai1.time = skillClass.skillArr [myObj.loaiSkill].traildb.time;
			dtrai1.material.SetColor ("_RedColor", skillClass.skillArr [myObj.loaiSkill].traildb.rColor);
			dtrai1.material.SetColor ("_GreenColor", skillClass.skillArr [myObj.loaiSkill].traildb.gColor);
			dtrai1.material.SetColor ("_BlueColor", skillClass.skillArr [myObj.loaiSkill].traildb.bColor);
			dtrai1.material.SetFloat ("_alphabase", skillClass.skillArr [myObj.loaiSkill].traildb.alpha);
		}
		int[] efid = skillClass.skillArr [myObj.loaiSkill].effnew;
		if (skillClass.skillArr [myObj.loaiSkill].effnewenabled) {
			for (int i = 0; i < efid.Length; i++) {
				if (efid [i] >= 0) {
					lorvotro.effchecker (efid [i]);
					GameObject eff = ( GameObject ) GameObject.Instantiate (Config.effnew [efid [i]]) as GameObject;
					eff.name = "eff" + i;
					
					eff.transform.SetParent (mygo.transform);
					eff.transform.localPosition = Vector3.zero;
					
					eff.transform.localScale = new Vector3 (100, 100, 100);
					soluongeff++;
				}
			}
		}

		modelDone = true;
		yield break;
	}
	int baonhieu = 0;
	int checklanmay = 0;
	Vector2 lastCheckPost;
	bool endskill = false;
	bool dendich = false;
	IEnumerator newupdate ()
	{
		baonhieu++;
		tinhtien += 2;
		
		// For the local caster only, the container's current ground position is copied into myObj
		// before each check, and at most 6 checks run.
		if (checklanmay < 6 && myObj.isMe == 1) {
			myObj.x = mygo.transform.localPosition.x;
			myObj.z = mygo.transform.localPosition.z;
			Vector2 toadoskill = lorvotro.getSimpleToaDo (myObj.x, myObj.z);
			// A check runs only when the coarse cell from getSimpleToaDo differs from last
			// frame's. lastCheckPost starts at (0,0), so the first frame checks unless the skill
			// starts in that cell.
			if (toadoskill != lastCheckPost) {
				if (Config.velvevelMonsterClass.checkSkillVsAllMonster (myObj, false, false)) {
				}
				checklanmay++;
			}
			
			lastCheckPost = toadoskill;
		}
		
		if (xoay == 1) {
			myItem.transform.Rotate (new Vector3 (0, 0, 60));
		}

		
		if (baonhieu < 30) {
			// Speed is 5000 units per second for frames 1 to 29, about 2417 units in total at 60
			// fps. The random roll of 20 to 39 degrees turns about the local z axis, so the
			// forward path stays straight.
			mygo.transform.Translate (0, 0, 5000 * Time.deltaTime);
			mygo.transform.Rotate (new Vector3 (0, 0, UnityEngine.Random.Range (20, 40)));
		}
		
		// During frames 30 to 39 the container stays still, which leaves time for a trail to fade
		// before it is destroyed.
		if (baonhieu == 40) {
			Destroy (mygo);
			
			Destroy (this);
			yield break;
		}

		
		yield break;
	}
	
	
	void checkeffecttrung ()
	{
		if (skillClass.skillArr [myObj.loaiSkill].efftrung != -1) {
			lorvotro.AddEff (mygo.transform.localPosition, skillClass.skillArr [myObj.loaiSkill].efftrung, 1, 100f);
		}
	}
	
	

	
	// Update is called once per frame
	void Update ()
	{
		if (modelDone && this != null) {
			StartCoroutine ("newupdate");
		}
	}

	
	int tinhtien = 5;
	
	
}
