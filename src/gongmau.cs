/*
 * Builds a one-off ring effect for a skill: a ground decal, a burst effect and twelve copies of a
 * model that fly outward from one point. Install queues startme, which instantiates everything
 * from Config.effnew and then sets modelDone. From then on, Update runs newupdate once per frame.
 * newupdate counts frames in km, moves the ring, fades the decal's materials through al, and
 * finally destroys the effects and this component.
 */
using System.Diagnostics;
using System;
using System.Collections;
using System.Collections.Generic;
 
using UnityEngine;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;
 
using System.Net.Sockets ;
 
 
 
 
public class gongmau : MonoBehaviour {
	skillClass.objSkillForAttack myObj ;
	bool modelDone ;
	GameObject mytong ;
	GameObject  eff1 ;
	 GameObject groundgongmau ;
	 float  al  =  1 ; 
 	float   km ;
	 bool isatt ;
	bool xoahieuung ;
	bool batdaulammo ;
	// Use this for initialization
	void  Start () {
		
	}
	
	  public void Install(skillClass.objSkillForAttack sobj) {
		
		myObj = sobj;
		// startme is not called directly but passed through Loom.RunAsync and
		// Loom.QueueOnMainThread; modelDone stays false until it has run, so Update does nothing
		// before the objects exist.
		Loom.RunAsync (() =>
						{
			Loom.QueueOnMainThread(() =>{
				startme();
			}) ;
		}) ;
		
	}
	void startme(){
		mytong = new GameObject ();
		mytong.name = "SkillGongMau" ;
		mytong.transform.SetParent (this.transform) ;
		GameObject mygo = new GameObject ();
		mygo.name   = ("SkillId" + myObj.loaiSkill);
		mygo.transform.SetParent((Transform)mytong.transform);
		
		
		
		
		lorvotro.effchecker(13); 
		
		
		// Each Config.effnew index is passed to lorvotro.effchecker just before it is
		// instantiated.
		groundgongmau=(GameObject)(UnityEngine.Object.Instantiate(Config.effnew[13]) as GameObject);
		groundgongmau.transform.SetParent((Transform)this.transform);
		
		lorvotro.effchecker(12); 
		
		
		GameObject myItem = (GameObject)(UnityEngine.Object.Instantiate(Config.effnew[12]) as GameObject);
		if (myItem == null) {
			myItem = new GameObject();
			print("Fuck deck co ah");
		}
		myItem.transform.SetParent((Transform)mygo.transform);
		
		lorvotro.effchecker(11);
		
		
		eff1=(GameObject)(UnityEngine.Object.Instantiate(Config.effnew[11]) as GameObject);
		eff1.transform.SetParent((Transform)this.transform);
		
		eff1.transform. localEulerAngles  =   new Vector3(270f ,  0f  ,  0f)  ;
		
		
		
		myItem.transform.localPosition = Vector3.zero;myItem.transform.localPosition = Vector3.zero;myItem.transform.localEulerAngles =  Vector3.zero;
		myItem.isStatic = true;
		myItem.transform.Rotate(0,0,0);
		myItem.transform.Translate(0,0,0) ;
		myItem.transform.Rotate(0, 90  , 0);
		mygo.transform.localPosition =  new Vector3(myObj.x, myObj.y+100, myObj.z); ;
		
		groundgongmau. transform.localPosition = new Vector3(myObj.x, myObj.y, myObj.z); 
		eff1. transform.localPosition = new Vector3(myObj.x, myObj.y, myObj.z); 
		
		
		

		// Clones mygo, with its myItem child, eleven times at k*30 degrees of yaw; with the
		// original at 0 degrees this gives twelve copies 30 degrees apart around the full circle.
		for (int k = 1; k < 12; k++) {
 
			GameObject mygo2 = (GameObject)(UnityEngine.Object.Instantiate(mygo) as GameObject);
	 
			mygo2.transform.SetParent((Transform)mytong.transform) ;
			mygo2.transform. localEulerAngles  =  new Vector3(0, k*30f, 0);
			mygo2.transform. localPosition   =      new Vector3(myObj.x, myObj.y+100, myObj.z); ;
			mygo2.isStatic = true ;
			
		}
		modelDone = true;
		
	}
	
	
	IEnumerator  newupdate() {
		
		km ++;
		
		
		// Timeline by frame: the decal starts fading at km 6, the ring is destroyed at km 21, and
		// the rest at km 31. At 60 fps the decal's al has dropped by about 25/60, to 0.58, when it
		// is destroyed.
		if (km>20 && !xoahieuung) {
			
			Destroy(mytong);xoahieuung = true;
			
		}
		if (km>5 && !batdaulammo) {
			
			batdaulammo= true;
		}if (km>30) {
			Destroy(eff1);
			Destroy(this.groundgongmau) ;
			
			Destroy(this);
			yield break;
		}
		if (mytong != null) {
			// Each child of mytong moves along its own forward axis at 2000 units per second;
			// since the copies face 30 degrees apart, they spread out radially.
			foreach (Transform transform in mytong.transform) {
				transform.transform.Translate(0, 0 , 2000 * Time.deltaTime);
				
			}
		}if (batdaulammo) {
			al -= 1f*Time.deltaTime ;
			Material[]	aoMaterial1 = null;
			aoMaterial1  = groundgongmau.renderer.materials ;
			
			for (int i =0 ;  i < aoMaterial1.Length ; i++ ) {
				aoMaterial1[i].SetFloat("_alphabase", al); 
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
