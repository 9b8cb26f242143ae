/*
 * Flies a chain projectile along a curve to a target point, tests it against monsters on the way,
 * and shows a strike effect where it stops. startme puts three objects under this transform: mygo
 * carries the model and effects, target sits at the skill's dich point, and dich is a waypoint
 * that slides toward target while mygo chases it. newupdate, run each frame by Update after
 * modelDone, moves them and runs the hit tests. Once the flight ends, it uses thoigianchay to sink
 * and then destroy everything.
 */
using System.Diagnostics;
using System;
using System.Collections;
using System.Collections.Generic;
 
using UnityEngine;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;
 
using System.Net.Sockets ;
 
 
public class hoalongxich : MonoBehaviour {
	skillClass.objSkillForAttack myObj ;
	bool modelDone ;
	GameObject mygo;
	GameObject dich;
	GameObject target;
	GameObject myItem ;
	GameObject effectXich ;
	float baonhieu;
	 int trula = 1;
	int tinhtien =5 ;
	int checklanmay ;
	float count  ;
	 bool dendich ;
	UnityEngine.Vector2 lastCheckPost ;
	bool ischeckatt ;
	float thoigianchay ;
	bool needtime ;
	// Use this for initialization
	void Start () {
		
	}
	
	
	  public void Install(skillClass.objSkillForAttack sobj) {
		
		myObj = sobj;
		StartCoroutine("startme");
	}
	IEnumerator startme() {
		
		mygo = new GameObject ();
		dich = new GameObject () ;
		target = new GameObject () ;
		dich.transform.SetParent(this.transform) ;
		
		dich.transform.localPosition = new Vector3(myObj.x, myObj.y, myObj.z) ;
		Vector3 gocdich =  new Vector3(myObj.gocX,myObj.gocY , myObj.gocZ) ;
		if (UnityEngine.Random.Range(0, 100) < 50) {
			trula=-1;
		}
		// somay picks the waypoint's side: 0 turns its yaw 60 to 119 degrees one way, 2 the other
		// way, and 1 keeps it within 20 degrees; with the 400-unit step below, this bends the
		// path.
		if (myObj.somay == 0) {
			gocdich.y -= UnityEngine.Random.Range(60, 120)  ;
		}
			if (myObj.somay == 1) {
			gocdich.y +=UnityEngine.Random.Range(-20,20);
		}	if (myObj.somay == 2) {
			gocdich.y +=UnityEngine.Random.Range(60 ,120) ;
		}
			gocdich.z += UnityEngine.Random.Range(-30,30);
		dich.transform.localEulerAngles =gocdich ;
		dich.transform.Translate(0f, 0f, 400);
		dich.name = "DichXich" ;
		target.name = "Target" ;
		target.transform.SetParent(this.transform) ;
		// This raises the shared myObj.dich itself by 50 to 99 units, not a copy.
		myObj.dich.y += UnityEngine.Random.Range(50, 100);
		target.transform.localPosition = myObj.dich ;
		 
		mygo.name = ("SkillId" + myObj.loaiSkill);
		mygo.transform.SetParent(this.transform);
		 
if (Config.hienskillme) {
	myItem =lorvotro.loadModelFile( mygo , "skill" ,  "skill/" + skillClass.skillArr[myObj.loaiSkill].file ,11 , -1 , -1) ;
}
		// Reached with a null myItem when Config.hienskillme is off or the load returns null; an
		// empty object is created instead.
		if (myItem == null) {
			myItem = new GameObject();
			print("Fuck deck co ah");
		}
		
		myItem.transform.localScale = new Vector3(100,100,100);
		mygo.transform.localPosition = new Vector3(myObj.x,  myObj.posPlayer.y + UnityEngine.Random.Range(50,200) , myObj.z) ;
		mygo.transform.localEulerAngles =  new Vector3(myObj.gocX, myObj.gocY, myObj.gocZ) ;
		
		if (Config.hienskillme) {
			int[] efid = skillClass.skillArr[myObj.loaiSkill].effnew;
		if (skillClass.skillArr[myObj.loaiSkill].effnewenabled) {
			for (int i =0 ;  i < efid.Length ; i ++) {
				if (efid[i] >=0) {
					lorvotro.effchecker(efid[i]); 
					
					GameObject eff =(GameObject)(UnityEngine.Object.Instantiate(Config.effnew[efid[i]]) as GameObject);
							
							eff.transform.SetParent((Transform)mygo.transform);
							
							eff.transform.localPosition =  Vector3.zero;
							eff.transform.localScale = new Vector3(100,100,100) ;
				}
			}
		}
		}
		
		lorvotro.effchecker(143); 
		
		
		effectXich =  (GameObject)(UnityEngine.Object.Instantiate(Config.effnew[143]) as GameObject);
		effectXich.transform.SetParent(mygo.transform) ;
		 
		effectXich.transform.localPosition =  Vector3.zero;
		effectXich.transform.localScale = new Vector3(100,100,100) ;
							effectXich.SetActive(false)  ;
		modelDone = true;
		
		yield break;
	}
	
	
	IEnumerator  newupdate() {
		 baonhieu += Time.deltaTime*1000 ;
		tinhtien += 2;
		// After the flight ends, thoigianchay grows by 500 per second. Above 50 (about 7 frames at
		// 60 fps) the model is removed and mygo drops 100 units per frame; above 500 (about one
		// second) every object and this component are destroyed.
		if (needtime) {
			thoigianchay +=Time.deltaTime*500  ;
		}
		if (thoigianchay > 500) {
			
			Destroy(mygo);
			
			Destroy(target) ;
			Destroy(dich) ;
			Destroy(effectXich) ;
			
			Destroy(this);
			yield break;
		}if (thoigianchay>50) {
			mygo.transform.Translate(0,-100,0) ;
			if (myItem!=null) {
				Destroy(myItem);
				
			}
			yield break;
		}
		
		if (needtime) {
			
			yield break;
		}
		// Only the local player's chain is tested, at most 10 misses in all, and only when the
		// grid cell from lorvotro.getSimpleToaDo differs from the last one. A hit ends the flight
		// at once.
		if (checklanmay < 10 && myObj.isMe == 1  && !ischeckatt) {
			myObj.x = mygo.transform.localPosition.x ;
			myObj.z = mygo.transform.localPosition.z ;
			UnityEngine.Vector2 toadoskill =lorvotro.getSimpleToaDo(myObj.x, myObj.z) ;
			if (toadoskill != lastCheckPost) {
			if  (Config.velvevelMonsterClass.checkSkillVsAllMonster(myObj , false , false ))  {
				
				needtime= true ;
				yield break;
			}checklanmay ++;
			}lastCheckPost = toadoskill ;
		}
		if (dendich) {
			ischeckatt = true;
			
			needtime = true;
			Destroy(myItem) ;
			
			
			yield break;
		}
		
		
		dich.transform.LookAt(target.transform.position) ;
		dich.transform.localPosition =  UnityEngine.Vector3.MoveTowards(dich.transform.localPosition , target.transform.localPosition ,  Time.deltaTime*1000) ;
		
		
		// Arrival needs the waypoint on the target and mygo on the waypoint; Vector3 equality is
		// approximate, and MoveTowards returns the goal once it is within one step. The next
		// frame's dendich branch stops checks and starts the timer.
		if (dich.transform.localPosition== target.transform.localPosition && dich.transform.localPosition  ==mygo.transform.localPosition) {
			dendich = true ;
			effectXich.transform.localPosition = mygo.transform.localPosition ;
			effectXich.SetActive(true) ;
			yield break;
		}
		mygo.transform.LookAt(dich.transform.position) ;
		mygo.transform.localPosition =  UnityEngine.Vector3.MoveTowards(mygo.transform.localPosition , dich.transform.localPosition ,  Time.deltaTime*1000) ;
		
		
		yield break;
	}
	
	// Update is called once per frame
	 void Update () {
		if (modelDone && this != null) {
			StartCoroutine ("newupdate");
		}
	}
	
}
