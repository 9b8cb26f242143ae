/*
 * Creates a trail-drawing item at the player's position that sweeps round in steps for a few
 * frames, runs one hit test against monsters and then removes itself. Install starts startme,
 * which builds the objects and sets modelDone; Update then runs newupdate each frame, counting
 * frames in km.
 */
using System.Diagnostics;
using System;
using System.Collections;
using System.Collections.Generic;
 
using UnityEngine;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;
 
using System.Net.Sockets ;

public class hoadiem : MonoBehaviour {
	skillClass.objSkillForAttack myObj ;
	bool modelDone ;
	GameObject mygo ;
	GameObject myItem ;
	int km ;
	// Use this for initialization
	void Start () {
		
	}
	
	
	  public void Install(skillClass.objSkillForAttack sobj) {
		
		myObj = sobj;
		StartCoroutine("startme");
	}
	IEnumerator startme() {
		mygo = new GameObject ();
		mygo.name = ("SkillId" + myObj.loaiSkill);
		mygo.transform.SetParent(this.transform);
		 
		myItem=new GameObject();
		myItem.transform.SetParent((Transform)mygo.transform);
		
		
		// myItem is turned by the skill angles and then pushed 200 units along its own negative x
		// axis, so the trail starts off to the side of mygo.
		myItem.transform.localEulerAngles =  new Vector3(myObj.gocX, myObj.gocY, myObj.gocZ);
		myItem.transform.localPosition =  Vector3.zero;
		mygo.transform.localPosition = Vector3.zero   ;
		TrailRenderer myTra = myItem.AddComponent<TrailRenderer>();
		myTra.material = Config.trailMaterial[4];
		myTra.time = 0.35f;
		
		
		
		myTra.startWidth = 128;
		myTra.endWidth = 256;
		
				mygo.transform.localPosition =  new Vector3(myObj.posPlayer.x, myObj.posPlayer.y+100, myObj.posPlayer.z); ;
		myItem.transform.Translate(-200f, 0 , 0) ;
		mygo.transform.Rotate(0.0f ,180f , 0f) ;
		int[] efid = skillClass.skillArr[myObj.loaiSkill].effnew;
		if (skillClass.skillArr[myObj.loaiSkill].effnewenabled) {
			for (int i =0 ;  i < efid.Length ; i ++) {
				if (efid[i] >=0) {
					lorvotro.effchecker(efid[i]); 
					 
					           
					GameObject eff =(GameObject)(UnityEngine.Object.Instantiate(Config.effnew[efid[i]]) as GameObject);
					eff.transform.SetParent((Transform)myItem.transform); 
					eff.transform.localPosition =  Vector3.zero;
					eff.transform.localScale = new Vector3(100,100,100) ;
					
				}
			}
		}
		modelDone = true;
		
		yield break;
	}
	
	
	IEnumerator  newupdate() {
		km ++;
		
		if (km > 20) {
			Destroy(mygo);
			
			Destroy(this);
			yield break;
		}
		// The hit test runs once, at frame 10, after the skill's x and z are moved to the player's
		// position.
		if (km == 10) {
			myObj.x =   myObj.posPlayer.x  ;
			myObj.z =   myObj.posPlayer.z  ;
			 
			Config.velvevelMonsterClass.checkSkillVsAllMonster(myObj , true , false) ; 
		}
		
		// For the first 13 frames the item turns 30 degrees about world Y and steps 120 units
		// along its forward axis. With a level forward axis, twelve steps close a twelve-sided
		// loop of radius about 232, which the trail draws.
		if (km <14) {
			
			myItem.transform.Rotate (0f, 30f, 0f, Space.World) ;
			myItem.transform.Translate(0,0,120) ;
		}
		yield break;
	}
	
	void checkeffecttrung() {
	
		
		if (skillClass.skillArr[myObj.loaiSkill].efftrung!=-1) {
			lorvotro.AddEff(mygo.transform.localPosition , skillClass.skillArr[myObj.loaiSkill].efftrung , 1, 100) ; 
		} 
	}
	
	// Update is called once per frame
	 void Update () {
		if (modelDone && this != null) {
			StartCoroutine ("newupdate");
		}
	}
	
}
