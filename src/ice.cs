/*
 * Places the skill's model at myObj.dich, plays its clip once, runs one hit test and removes
 * itself after 40 frames. Install starts startme to build it and set modelDone; Update then runs
 * newupdate each frame, which counts frames in km.
 */
using System.Diagnostics;
using System;
using System.Collections;
using System.Collections.Generic;
 
using UnityEngine;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;
 
using System.Net.Sockets ;

public class ice : MonoBehaviour {
	skillClass.objSkillForAttack myObj ;
	bool modelDone ;
	GameObject mygo ;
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
		 GameObject myItem ;
		 // With Config.hienskillme off, an empty object is used, so no model or animation is set
		 // up.
		 if (Config.hienskillme) {
			myItem  =  (GameObject)(UnityEngine.Object.Instantiate( skillClass.skillArr[myObj.loaiSkill].obj ) as GameObject);
		 } else{
			  myItem  =   new GameObject() ;
		 }
		// The name "skill" is what mygo.transform.Find looks up below to reach the animation.
		myItem.name = "skill";
		myItem.transform.SetParent((Transform)mygo.transform);
		
 if (myItem==null) {
				myItem =new GameObject() ;
				print ("Fuck deck co ah") ;
			}
		
		myItem.transform.localScale = new Vector3(100,100,100);
		mygo.transform.localPosition =  myObj.dich  ;
		mygo.transform.localEulerAngles =  new Vector3(myObj.gocX, myObj.gocY, myObj.gocZ) ;
		if (Config.hienskillme) {
		GameObject xgo= mygo.transform.Find("skill").gameObject ;
		if (xgo.animation["Take 001"]) {
				xgo.animation["Take 001"].wrapMode= UnityEngine.WrapMode.Once;
			xgo.animation["Take 001"].speed = 0.4f;
			} else{
				print ("Wing loi animation");
			}
		}
		modelDone = true;
		
		yield break;
	}
	
	
	IEnumerator  newupdate() {
		km ++;
		
		if (km > 40) {
			Destroy(mygo);
		
			Destroy(this);
		} else	if (km == 10 && myObj.isMe == 1) {
			myObj.x = mygo.transform.localPosition.x ;
			myObj.z = mygo.transform.localPosition.z ;
			Config.velvevelMonsterClass.checkSkillVsAllMonster(myObj , true , false) ; 
		}
		yield break;
	}
	
	
	
	// Update is called once per frame
	 void Update () {
		if (modelDone && this != null) {
			StartCoroutine ("newupdate");
		}
	}
	
}
