/*
 * Launches a skill model that travels forward from the caster and checks for monster hits as it
 * crosses map cells. startme instantiates the skill's prefab under mygo, adds any enabled extra
 * effects, places and orients mygo, then sets modelDone. newupdate is started by Update each frame
 * and finishes within that call; it moves mygo, runs the hit checks and removes the objects on a
 * timer.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class darkfirescrem : MonoBehaviour {

	skillClass.objSkillForAttack myObj;
	bool modelDone;
	GameObject mygo,myItem;
	/// <summary>
	/// Rises 20 per second: the model is removed once this passes 15 (about 0.75 s) and the whole
	/// skill once it passes 30 (about 1.5 s).
	/// </summary>
	float baonhieu;
	int tinhtien = 5;
	int checklanmay;
	Vector2 lastCheckPost;
	// Use this for initialization
	void Start () {
	
    }

	public void Install(skillClass.objSkillForAttack sobj)
	{
		myObj=sobj;
		StartCoroutine("startme");

	}
	
	IEnumerator startme()
	{
		mygo=new GameObject();
		mygo.name="SkillId"+myObj.loaiSkill;
		mygo.transform.SetParent(this.transform);
		myItem = (GameObject)Instantiate(skillClass.skillArr[myObj.loaiSkill].obj);
		myItem.name="skill";
		myItem.transform.SetParent(mygo.transform);
		if (myItem == null)
		{
			myItem = new GameObject();
			print("Fuck deck co ah");
		}
		mygo.transform.localPosition=new Vector3(myObj.x,myObj.y,myObj.z);
		myItem.transform.localScale=	new Vector3(150 ,150 ,150) ;
		mygo.transform.localEulerAngles=new Vector3(myObj.gocX,myObj.gocY,myObj.gocZ);
		int[] efid = skillClass.skillArr[myObj.loaiSkill].effnew;
		if (skillClass.skillArr[myObj.loaiSkill].effnewenabled) {
						for (int i = 0; i < efid.Length; i++) {
				// Negative ids in effnew are skipped, and effchecker is called with an id before
				// the effect at that id is instantiated.
				if (efid [i] >= 0) {
					lorvotro.effchecker (efid [i]);
					GameObject eff = Instantiate (Config.effnew [efid [i]])as GameObject;
					eff.transform.SetParent (mygo.transform);
					eff.transform.localPosition = new Vector3 (0, 50, 0);
					eff.transform.localScale = new Vector3 (100, 100, 100);
				}
			
							
			
			}
		}
		modelDone=true;
		yield break;
	}

	IEnumerator newupdate()
	{
		if (this== null) {
			yield break;
		}
		baonhieu += Time.deltaTime*20f;
		tinhtien += 2;
		// Only the local caster checks, and at most dist times, because checklanmay counts each
		// check.
		if (checklanmay < skillClass.skillArr [myObj.loaiSkill].dist && myObj.isMe == 1) {
			myObj.x=mygo.transform.localPosition.x;
			myObj.z=mygo.transform.localPosition.z;
			// The coarse cell from getSimpleToaDo is compared with the last one, so a check runs
			// only when the skill enters a new cell rather than on every frame.
			Vector2 toadoskill = lorvotro.getSimpleToaDo (myObj.x, myObj.z);
						if (toadoskill != lastCheckPost) {
								
				if (Config.velvevelMonsterClass.checkSkillVsAllMonster (myObj,false,false)) {
								}
								checklanmay++;
						}
						lastCheckPost = toadoskill;
		}
		if (baonhieu>15&&myItem!=null)
		{
			Destroy(myItem);
		}
 
			// Moves in local space: 2000 units per second along the cast heading and 200 per
			// second downward.
			mygo.transform.Translate(0,-200*Time.deltaTime,2000*Time.deltaTime);
		if (baonhieu>30) {
			Destroy(mygo);
			Destroy(this);
			yield break;
		}
 
	
	yield break;
	}
	// Update is called once per frame
	void Update () {
		if (modelDone) {
			StartCoroutine("newupdate");
		}
	}
}
