/*
 * Fires a skill model straight ahead from the player, speeding up each frame, and checks it
 * against monsters along the way. Install runs startme, which places the model at the player with
 * the caster's angles and sets modelDone. Update then starts newupdate every frame, and each call
 * runs to completion as one movement step. The projectile is removed on a confirmed hit or after
 * 31 frames.
 */
using UnityEngine;
using System.Collections;

public class Magic02 : MonoBehaviour {
	
	private skillClass.objSkillForAttack myObj;
	private bool modelDone;
	GameObject mygo;
	int baonhieu;
	int checklanmay;
	Vector2 lastCheckPost;
	int tinhtien=5;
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
		
		GameObject myItem =(GameObject)Instantiate(skillClass.skillArr[myObj.loaiSkill].obj);
		myItem.name="skill";
		myItem.transform.SetParent(mygo.transform);
		
		if(myItem==null){
			myItem=new GameObject();
			print("Fuck deck co ah");	
		}
		myItem.transform.localScale=new Vector3(100f,100f,100f);
		mygo.transform.localPosition=myObj.posPlayer;
		mygo.transform.localEulerAngles=new Vector3(myObj.gocX,myObj.gocY,myObj.gocZ);			
			
		modelDone=true;	
		yield break;
	}
	
	IEnumerator newupdate(){
		baonhieu++;
		tinhtien+=2;
		
		// Only the caster's copy checks for hits, and it makes at most six checks. A new check
		// runs only when lorvotro.getSimpleToaDo maps the position to a different value than on
		// the last frame.
		if(checklanmay<6&&myObj.isMe==1){
			
			myObj.x= mygo.transform.localPosition.x;
			myObj.z= mygo.transform.localPosition.z;
			Vector2 toadoskill=lorvotro.getSimpleToaDo(myObj.x,myObj.z);
			if(toadoskill!=lastCheckPost){
				// A true result means a monster was hit, so the projectile is removed at once.
				if(Config.velvevelMonsterClass.checkSkillVsAllMonster(myObj,false)){
					
					Destroy(mygo);
					Destroy(this);
					yield break;
				
				}
				
				checklanmay++;
			}
			lastCheckPost=toadoskill;	
		}


		// The step grows by 2 each frame: 17 units, then 19, then 21, along the model's facing.
		mygo.transform.Translate(0,0,10+tinhtien);
		if(baonhieu>30){
			Destroy(mygo);
			Destroy(this);
			yield break;
		}	
		
		
	}

	
	
	// Update is called once per frame
	void Update () {		
		if(modelDone&&this!=null){
			
			StartCoroutine("newupdate");
		}
	}
	

}
