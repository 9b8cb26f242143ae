/*
 * Shows a skill model at the skill position and, for the local player, runs hit tests at evenly
 * spaced points along its facing. startme builds the model, precomputes the points in myPosAtt and
 * sets modelDone. Update then runs newupdate each frame, which counts frames in km, tests at frame
 * 10 and removes everything after frame 40.
 */
using System.Diagnostics;
using System;
using System.Collections;
using System.Collections.Generic;
 
using UnityEngine;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;
 
using System.Net.Sockets ;

public class kamezoko : MonoBehaviour {
	skillClass.objSkillForAttack myObj ;
	bool modelDone ;
	UnityEngine.Vector2[] myPosAtt;
	int km ;
	GameObject mygo;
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
		GameObject myItem =  (GameObject)(UnityEngine.Object.Instantiate( skillClass.skillArr[myObj.loaiSkill].obj ) as GameObject);
		myItem.name = "skill";
		myItem.transform.SetParent((Transform)mygo.transform);
		
 if (myItem==null) {
				myItem =new GameObject() ;
				print ("Fuck deck co ah") ;
			}
		
		myItem.transform.localScale = new Vector3(200,200,200);
		mygo.transform.localPosition = new Vector3(myObj.x,  myObj.y+100 , myObj.z) ;
		mygo.transform.localEulerAngles =  new Vector3(myObj.gocX, myObj.gocY, myObj.gocZ) ;
		
		GameObject mat =  new GameObject() ;
mat.transform.localPosition = new Vector3(myObj.x,  myObj.y  , myObj.z) ;
mat.transform.localEulerAngles =  new Vector3(myObj.gocX, myObj.gocY, myObj.gocZ) ;
		// The skill's dist, truncated to an int, is the number of points. A temporary object steps
		// 100 units forward per point, so dist 5.7 gives 5 points at 0, 100, 200, 300 and 400
		// units.
		float kccc = skillClass.skillArr[myObj.loaiSkill].dist;
			myPosAtt = new UnityEngine.Vector2[(int )kccc];
for(int i =0   ;i < myPosAtt.Length ;i ++) {
	myPosAtt[i] = new UnityEngine.Vector2(mat.transform.localPosition.x , mat.transform.localPosition.z) ;
	mat.transform.Translate(0,0,100) ;
} 
Destroy(mat);

		modelDone = true;
		
		yield break;
	}
	
	
	IEnumerator  newupdate() {
		km++ ;
		
		if (km > 40) {
			Destroy(mygo);
			
			Destroy(this);
		} else	if (km == 10 && myObj.isMe == 1) {
			 // One hit test per point; myObj.x and myObj.z are left at the last point afterwards.
			 for(int i =0   ;i < myPosAtt.Length ;i ++) {
				myObj.x =   myPosAtt[i].x ;
			    myObj.z =  myPosAtt[i].y  ;
			    Config.velvevelMonsterClass.checkSkillVsAllMonster(myObj, true , false) ;
			 }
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
