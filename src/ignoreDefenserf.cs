/*
 * Plays an expanding, fading ring-and-wave effect around the player, tinted per skill. Install
 * starts Installxx, which checks myObj.ai and instantiates rings vong1 and vong2, waves waveskill
 * and wave2, and an optional eff from Config.effnew. It tints their materials with one color and
 * sets modelDone. Update then runs NewUpdate each frame, which grows and spins the pieces, fades
 * each on its own alpha, and destroys them all and this component when al reaches zero.
 */
using System.Diagnostics;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;
using System.Net.Sockets ;



public class ignoreDefenserf : MonoBehaviour{
	void Start () {}
		bool modelDone ;
	skillClass.objSkillForAttack myObj ;
	float   al = 1;
	
	 float myscalev1 = 100;
	 float myscalev2 = 20;
	 float myscale = 50;
	 float myscale1 = 100;
	GameObject mygo1;
	 float   alv1 = 1;
	 float   alv2 = 1;
	GameObject kiem ;
	GameObject vong1 ;
	GameObject vong2 ;
	GameObject vong3 ;
	 GameObject eff;
	GameObject waveskill ;
	 float   al1 = 0;
	GameObject wave2 ;
	GameObject myobjxxx;
	int km ;
	bool dilen = true ;
	float myscale2 = 100;
	bool dis ;
	float  kk1 = 0 ;
	float  km1 = 10;
	public void Install(skillClass.objSkillForAttack sobj) {
		myObj = sobj;
		StartCoroutine("Installxx");
	}
	IEnumerator   Installxx () {
		
		int  ai = myObj.ai ;
		// On an out-of-range ai the component removes itself before anything is built, so
		// modelDone stays false and NewUpdate never starts.
		if (ai < 0 || ai > World.arr.Length) {
			Destroy(this) ; yield break;
		}
		myobjxxx = new GameObject() ;
		myobjxxx.transform. SetParent(this.transform) ;
		myobjxxx.transform.localPosition = new Vector3(myObj.x,  myObj.posPlayer.y , myObj.z) ;
		myobjxxx.name = ("SkillId" + myObj.loaiSkill) ;
		
		
	
		
		lorvotro.effchecker(70); 
		
		
		vong1=(GameObject)(UnityEngine.Object.Instantiate(Config.effnew[70]) as GameObject);
		vong1.transform.SetParent((Transform)this.transform);
		vong1.transform. localPosition = myObj.posPlayer ;
		vong1.transform. localEulerAngles  =   new Vector3(myObj.gocX, myObj.gocY, myObj.gocZ)  ;
		vong1.transform. localScale =  new Vector3(100, 100, 100) ;
		 
		  lorvotro.effchecker(71);
		
		
		vong2=(GameObject)(UnityEngine.Object.Instantiate(Config.effnew[71]) as GameObject);
		vong2.transform.SetParent((Transform)this.transform);
		vong2.transform. localPosition =  new Vector3( myObj.posPlayer.x , myObj.posPlayer.y+30,myObj.posPlayer.z)  ;
		vong2.transform. localEulerAngles  =   new Vector3(myObj.gocX, myObj.gocY, myObj.gocZ)  ;
		vong2.transform. localScale =   new Vector3(20, 20, 20) ;
		 int idef = -1;
		// Skills 122 and 123 get their own effect and color, 124 its own effect with the default
		// color, and any other skill no extra effect and the default color.
		string maume = "E5F2FF";
		if (myObj.loaiSkill == 122) {
			idef =74 ;
				  maume = "FF0033";
		} else if (myObj.loaiSkill == 123) {
			idef =75  ;
			 maume="BD7AFF";
			
		} else if (myObj.loaiSkill == 124) {
			idef= 76 ;
			
		}
		
		Color32 xcolor = lorvotro.ParseColor(maume);
		if (idef != -1) {
			lorvotro.effchecker(idef);
			
			
			eff=(GameObject)(UnityEngine.Object.Instantiate(Config.effnew[idef]) as GameObject);
			eff.transform.SetParent((Transform)this.transform);
			eff.transform. localPosition =  new Vector3( myObj.posPlayer.x , myObj.posPlayer.y+100,myObj.posPlayer.z)  ;
			eff.transform. localEulerAngles  =   new Vector3(myObj.gocX,myObj.gocY,myObj.gocZ)  ;
		}
		
		
		 
		
		lorvotro.effchecker(73); 
		
		
		waveskill=(GameObject)(UnityEngine.Object.Instantiate(Config.effnew[73]) as GameObject);
		waveskill.transform.SetParent((Transform)this.transform);
		waveskill.transform. localPosition = myObj.posPlayer;
		waveskill.transform. localScale =   new Vector3(50, 50, 50) ;
		
		
		
		
		
		 lorvotro.effchecker(60) ; 
		
		
		wave2=(GameObject)(UnityEngine.Object.Instantiate(Config.effnew[60]) as GameObject);
		wave2.transform.SetParent((Transform)this.transform);
		wave2.transform. localPosition =  new Vector3( myObj.posPlayer.x , myObj.posPlayer.y+100,myObj.posPlayer.z) ;
		wave2.transform. localScale =  new Vector3(100, 100, 100)  ;
		
		
		
		
		 // Sets full alpha and xcolor on every material found: for waveskill on an "SMDImport"
		 // grandchild, for wave2 and vong1 on children named "SMDImport", and for vong2 on its own
		 // renderer.
		 Material[] aoMaterial  ;
		 foreach (Transform tk in waveskill.transform) {
		if (tk.Find("SMDImport") != null) {
			aoMaterial  = tk.Find("SMDImport").gameObject.renderer.materials ;
		    if (aoMaterial != null) {
		   
		    for (int i =0 ;  i < aoMaterial.Length ; i++ ) {
				aoMaterial[i].SetFloat("_alphabase", 1); 
				aoMaterial[i].SetColor("_colorBase", xcolor);
			} 
		    }
		  }  
		}	  foreach (Transform tk in wave2.transform) {
		if (tk.name== "SMDImport") {
			aoMaterial  = tk.gameObject.renderer.materials ;
		    if (aoMaterial != null) {
		   
		    for (int i =0 ;  i < aoMaterial.Length ; i++ ) {
				aoMaterial[i].SetFloat("_alphabase", 1); 
				aoMaterial[i].SetColor("_colorBase", xcolor);
			} 
		    }
		  }  
		}	   foreach (Transform tk in vong1.transform) {
		if (tk.name== "SMDImport") {
			aoMaterial  = tk.gameObject.renderer.materials ;
		    if (aoMaterial != null) {
		   
		    for (int i =0 ;  i < aoMaterial.Length ; i++ ) {
				aoMaterial[i].SetFloat("_alphabase", 1); 
				aoMaterial[i].SetColor("_colorBase", xcolor);
			} 
		    }
		  }  
		}	  aoMaterial  = vong2.gameObject.renderer.materials ;
		    if (aoMaterial != null) {
		   
		    for (int i =0 ;  i < aoMaterial.Length ; i++ ) {
				aoMaterial[i].SetFloat("_alphabase", 1); 
				aoMaterial[i].SetColor("_colorBase", xcolor);
			} 
		    }
		  
		  // al1 starts at 2, so wave2 fades over seven frames, 1.7, 1.4 and so on down to -0.1,
		  // after which its branch is skipped.
		  al1 = 2 ;
		
		 
		myobjxxx.SetActive(true);
				modelDone = true;
		  
		
	  yield break ;
	}
	// Update is called once per frame
	 void Update (){
		  if (modelDone && this != null) {
			StartCoroutine ("NewUpdate");
		}
	}
	
	
	 IEnumerator NewUpdate () {
		
		
		if (this == null) {
			yield break ;
		}
		km++ ;
		// Destroy is deferred to the end of the frame, so the calls after Destroy(this) still run.
		if (al <= 0) {
			
			Destroy(myobjxxx) ;
			Destroy(waveskill) ;
			Destroy(wave2) ;
			Destroy(vong1) ;
			Destroy(vong2) ;
			Destroy(vong3) ;
			Destroy(this) ;
			Destroy(eff) ;
			yield break ;
		}
		
		if (km == 8) {
			 dilen = false ;
		}
		
		//thay doi scale
		myscalev1 += Time.deltaTime*200 ;
		myscalev2 += Time.deltaTime*100 ;
		vong1.transform. localScale =   new Vector3(myscalev1, myscalev1, myscalev1) ;
			vong1.transform.Rotate(new Vector3(0, 1000* Time.deltaTime, 0));
		vong2.transform. localScale =   new Vector3(myscalev2, myscalev2, myscalev2) ;
		
		// Wave growth speeds up and is applied per frame: km1 and kk1 rise with time, and their
		// scaled values are added to the wave scales every frame. At 60 fps the first frame takes
		// waveskill from 50 to 50 + 10.5*20 = 260 and wave2 from 100 to about 106.7.
		km1 += 30 * Time.deltaTime ;
		myscale += km1  *20;
		kk1 +=  40 * Time.deltaTime;
		myscale1 +=     kk1 *10;
			wave2.transform. localScale =   new Vector3(myscale1, myscale1, myscale1) ;
		// wave2 also rises 40 units per frame along its local y axis.
		wave2.transform.Translate(0,40,0) ;
		
		waveskill.transform. localScale =   new Vector3(myscale, myscale     , myscale) ;
		Material[] aoMaterial  = null;
// From frame 16, al drops 0.05 per frame, so teardown comes about 20 frames later. Children of
// myobjxxx use their "SMDImport" child's materials when it exists, otherwise their own.
if (km > 15) {
		//mat trong suot va ketthuc
		 al -= 0.05f ;
		foreach  ( Transform tk in   myobjxxx.transform) {
			
			if (tk.FindChild("SMDImport")==null) {
				 aoMaterial  = tk.gameObject.renderer.materials ;
				
			} else{
				 
			aoMaterial  = tk.FindChild("SMDImport").gameObject.renderer.materials ;
			}
		    if (aoMaterial != null) {
		   
		    for (int i =0 ;  i < aoMaterial.Length ; i++ ) {
				aoMaterial[i].SetFloat("_alphabase", al); 
			}
				  
			   
		    }
		    
		} }  if (al1 >0) {
			   
			al1 -= 0.3f ;
			
			
		 foreach (Transform tk in wave2.transform) {
		if (tk.name== "SMDImport") {
			aoMaterial  = tk.gameObject.renderer.materials ;
		    if (aoMaterial != null) {
		   
		    for (int i =0 ;  i < aoMaterial.Length ; i++ ) {
				aoMaterial[i].SetFloat("_alphabase", al1); 
			} 
		    }
		    
		  } 
		} 
		}if (alv1 >0) {
			   
			// vong1 fades by 0.05 per frame over about 20 frames and vong2 by 0.1 over about 10,
			// both starting on the first frame.
			alv1 -= 0.05f ;
			
			
		 foreach (Transform tk in vong1.transform) {
		if (tk.name== "SMDImport") {
			aoMaterial  = tk.gameObject.renderer.materials ;
		    if (aoMaterial != null) {
		   
		    for (int i =0 ;  i < aoMaterial.Length ; i++ ) {
				aoMaterial[i].SetFloat("_alphabase", alv1); 
			} 
		    }
		    
		  } 
		} 
		} if (alv2 >0) {
			   
			alv2 -= 0.1f ;
			
			
		 
			aoMaterial  = vong2.gameObject.renderer.materials ;
		    if (aoMaterial != null) {
		   
		    for (int i =0 ;  i < aoMaterial.Length ; i++ ) {
				aoMaterial[i].SetFloat("_alphabase", alv2); 
			} 
		    }
		   
		  
		} 
		yield break ;
		
	}
			
		
}
