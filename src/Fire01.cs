/*
 * Drops a skill model from a random point above a target down onto it, then reports the hit.
 * Install stores the attack data and runs startme, which builds the model and sets modelDone. From
 * then on Update starts newupdate each frame; newupdate never pauses, so each call is one falling
 * step. Once the model passes below the target, the hit is checked and every object the script
 * created is destroyed.
 */
using UnityEngine;
using System.Collections;

public class Fire01 : MonoBehaviour {
	
	private skillClass.objSkillForAttack myObj;
	private bool modelDone;
	GameObject mygo;
	GameObject dichla;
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
		
		
		dichla=new GameObject();

		dichla.transform.SetParent(transform);
		dichla.transform.localPosition=myObj.dich;
		
		dichla.name="Dich dich"+myObj.dich;
			
		GameObject myItem =(GameObject)Instantiate(skillClass.skillArr[myObj.loaiSkill].obj);
		myItem.name="skill";
		myItem.transform.SetParent(mygo.transform);
		
		if(myItem==null){
			myItem=new GameObject();
			print("Fuck deck co ah");	
		}
		myItem.transform.localScale=new Vector3(200f,200f,200f);
		
		// With int bounds, Random.Range excludes the upper bound, so the start is 0–399 across,
		// 200–699 above and 0–499 ahead of the attack point.
		mygo.transform.localPosition=new Vector3(myObj.x+Random.Range(0,400),myObj.y+200+Random.Range(0,500),myObj.z+Random.Range(0,500));
		
		
		// Dividing by 0.017453292 (pi/180) turns each Atan2 result from radians into degrees for
		// the Euler angles.
		float huongGoc = Mathf.Atan2(mygo.transform.localPosition.x-dichla.transform.localPosition.x, mygo.transform.localPosition.z-dichla.transform.localPosition.z) / 0.017453292f;
		float huongGoc1 = Mathf.Atan2(mygo.transform.localPosition.x-dichla.transform.localPosition.x, mygo.transform.localPosition.y-dichla.transform.localPosition.y) / 0.017453292f;
		float huongGoc2 = Mathf.Atan2(mygo.transform.localPosition.z-dichla.transform.localPosition.z, mygo.transform.localPosition.y-dichla.transform.localPosition.y) / 0.017453292f;

		mygo.transform.localEulerAngles=new Vector3(huongGoc2,0,-huongGoc1);
		


			
		modelDone=true;	
		yield break;
	}
	
	IEnumerator newupdate(){
		baonhieu++;
		
		// The step grows by 5 each frame, so the fall speeds up: 10, then 15, then 20 units, for
		// 45 after three frames.
		tinhtien+=5;
		
		
		mygo.transform.Translate(0,-tinhtien,0,Space.Self);	
		
		
		if(mygo.transform.localPosition.y<dichla.transform.localPosition.y){
			// The landing x/z are written back so the hit check runs at the point of impact.
			myObj.x=mygo.transform.localPosition.x;
			myObj.z=mygo.transform.localPosition.z;
			Config.velvevelMonsterClass.checkSkillVsAllMonster(myObj);
			Destroy(dichla);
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
