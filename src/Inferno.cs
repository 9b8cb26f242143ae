/*
 * Shows a skill model at a fixed position and angle for a short, frame-counted life, fading it out
 * and dealing one hit. Install runs startme, which builds the model, loops its animation and sets
 * modelDone. Update then starts newupdate every frame, and each call runs to completion as a
 * single step. When Config.hienskillme is false, an empty object stands in for the model, so the
 * timing and the hit still happen.
 */
using UnityEngine;
using System.Collections;

public class Inferno : MonoBehaviour {
	
	private skillClass.objSkillForAttack myObj;
	private bool modelDone;
	GameObject mygo;
	int km;
	float al=1;
	// Use this for initialization
	void Start () {
	
	}
	
	public void Install(skillClass.objSkillForAttack sobj){
		myObj=sobj;
		StartCoroutine("startme");
	}
	
	IEnumerator startme(){
		mygo=new GameObject();
		mygo.name="SkillId"+myObj.loaiSkill;
		mygo.transform.SetParent(transform);
		
		
		
		GameObject myItem;
		if(Config.hienskillme){
			myItem =(GameObject)Instantiate(skillClass.skillArr[myObj.loaiSkill].obj);
			
		}else{
			myItem=new GameObject();
		}
		myItem.name="skill";
		myItem.transform.SetParent(mygo.transform);
		
		if(myItem==null){
			myItem=new GameObject();
			print("Fuck deck co ah");	
		}
		myItem.transform.localScale=new Vector3(100f,100f,100f);
		mygo.transform.localPosition=new Vector3(myObj.x,myObj.y,myObj.z);
		mygo.transform.localEulerAngles=new Vector3(myObj.gocX,myObj.gocY,myObj.gocZ);			
			
		if(Config.hienskillme){
			GameObject xgo=mygo.transform.Find("skill").gameObject;
			if((bool)xgo.animation["Take 001"]){
				xgo.animation["Take 001"].wrapMode=WrapMode.Loop;
				xgo.animation["Take 001"].speed=0.4f;
			}else{
				print("Wing loi animation");	
			}
		}
		modelDone=true;	
		yield break;
	}
	
	IEnumerator newupdate(){
		
		km++;
		// The life is counted in frames, not time: the hit comes on frame 10 and removal after
		// frame 30.
		if(km>30){
			// Destroy takes effect at the end of the frame, so the fade loop below still runs on
			// this last frame.
			Destroy(mygo);
			Destroy(this);
		}
		else	if(km==10){
			if(myObj.isMe==1)
			Config.velvevelMonsterClass.checkSkillVsAllMonster(myObj);
		}
		
		
		
		Material[] aoMaterial=null;
		// Alpha drops 0.05 per frame, reaching zero on frame 20, before the object is removed.
		al-=0.05f;
		
		foreach(Transform tk in mygo.transform){
			
			if(tk.FindChild("SMDImport")==null) continue;
			aoMaterial=tk.FindChild("SMDImport").gameObject.renderer.materials;
			for(int i=0;i<aoMaterial.Length;i++){
			aoMaterial[i].SetFloat("_alphabase",al);			
			}
		}
				
		yield break;
	}
	
	// Update is called once per frame
	void Update () {		
		if(modelDone&&this!=null){
			
			StartCoroutine("newupdate");
		}
	}

}
