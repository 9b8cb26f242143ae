/*
 * Fires six trail streaks from scattered points near the caster toward a target marker and applies
 * one hit check. Install stores the skill data and runs startme, which builds the trail objects,
 * the target marker dichla and an effect model, then sets modelDone. Neither coroutine yields
 * before finishing, so each StartCoroutine call runs its whole body at once. Update's call to
 * newupdate is therefore one step per frame: it advances the counter km, moves the trails and
 * finally destroys everything.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class damgio : MonoBehaviour {

	skillClass.objSkillForAttack myObj;
	bool modelDone;
	GameObject mygo;
	GameObject dichla;
	bool isattack;
	/// <summary>
	/// Grows by 30*deltaTime per frame but is compared with multiples of the current deltaTime, so
	/// at a steady frame rate the phases are frame counts: the hit comes after 10 frames and
	/// teardown after 40.
	/// </summary>
	float km;
	GameObject[] all=new GameObject[6];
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
		dichla=new GameObject();
		dichla.transform.SetParent(this.transform);
		dichla.transform.localPosition=new Vector3(myObj.dich.x,myObj.dich.y+100,myObj.dich.z);
			dichla.transform.localEulerAngles=new Vector3(myObj.gocX,myObj.gocY,myObj.gocZ);
		dichla.name="Dich dich"+myObj.dich;
		mygo.transform.localPosition=Vector3.zero;
		mygo.transform.localEulerAngles=Vector3.zero;
		Vector3 omg=new Vector3(myObj.gocX,myObj.gocY,myObj.gocZ);
 
		      for(int i=0;i<6;i++)
		      {
 			      GameObject tk=new GameObject();
			      tk.transform.SetParent(mygo.transform);
			      // Each streak starts up to 500 units to either side of the skill point and up to
			      // 500 above it, then is turned to the cast angles and pushed 1500 units back
			      // along its own z.
			      tk.transform.localPosition= new Vector3(myObj.x+Random.Range(-500,500),myObj.y+Random.Range(0,500),myObj.z);
			      tk.transform.localEulerAngles=omg;
			      tk.transform.Translate(0,0,-1500);
			      TrailRenderer tr1 = tk.AddComponent<TrailRenderer>();
			      int randomsize=Random.Range(0, 32);
			      tr1.startWidth    = 32f;
			      tr1.endWidth      = 48f;
			      tr1.time      = 0.2f;
			      tr1.material = Config.matedamgio;
			      // Atan2 of the x/y and z/y offsets, divided by the radians-per-degree constant,
			      // gives tilt angles in degrees that turn the streak toward dichla.
			      float huongGoc1 = Mathf.Atan2(tk.transform.localPosition.x - dichla.transform.localPosition.x, tk.transform.localPosition.y - dichla.transform.localPosition.y) / 0.017453292F;
			      float huongGoc2 = Mathf.Atan2(tk.transform.localPosition.z - dichla.transform.localPosition.z, tk.transform.localPosition.y - dichla.transform.localPosition.y) / 0.017453292F;
			      tk.transform.localEulerAngles = new Vector3(huongGoc2, 0, -huongGoc1);
			      all[i]=tk;
		      }
		// This runs after the loop, so streaks are aimed at the earlier marker position while
		// MoveTowards later pulls them to this shifted one.
		dichla.transform.Translate(0,0,300);
 
		    GameObject eff= lorvotro.loadModelFile(dichla,"skill","effect/damgioeff",11,-1,-1);
		modelDone=true;
		yield break;
	}

	IEnumerator newupdate()
	{
		if (this== null) {
			yield break;
		}
		km+=Time.deltaTime*30f;
		if (km>Time.deltaTime*1200f)
		{
			Destroy(dichla);
			Destroy(mygo);
			Destroy(this);
			yield break;
		}
 
			// isattack limits the hit check to one call, and it runs only for the local caster.
			if (km>=Time.deltaTime*300f&&myObj.isMe==1&&!isattack)
			{
				isattack=true;
				Config.velvevelMonsterClass.checkSkillVsAllMonster(myObj,true,false);
 
			}
		// Teardown at 40 frames comes before this bound is reached, so the streaks move on every
		// frame, each by at most 5000*deltaTime units.
		if (km<Time.deltaTime*3000f) {
			for (int i=0; i<6; i++) {
				all [i].transform.localPosition = Vector3.MoveTowards (all [i].transform.localPosition, dichla.transform.localPosition, Time.deltaTime * 5000f);

			}
 
	
			yield break;

		}
	}
	// Update is called once per frame
	void Update () {
		if (modelDone&&this!=null) {
			StartCoroutine("newupdate");
		}
	}
}
