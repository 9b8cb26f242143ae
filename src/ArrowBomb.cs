/*
 * Flies a lobbed bomb-style skill. startme builds a child with the model and its effects, and
 * Update then runs one newupdate step per frame. The child moves forward at 700 units per second
 * while dropping by a growing amount, follows the terrain once it reaches the launch height, and
 * stops moving after 500 units of travel. Past 600 units the model is removed, end effects spawn,
 * and the object lingers 21 more steps before being destroyed. A monster hit by the local player's
 * attack ends it at once.
 */
using UnityEngine;
using System.Collections;

public class ArrowBomb : MonoBehaviour
{
	skillClass.objSkillForAttack myObj;
	bool modelDone=false;
	GameObject myItem;
	int xoay;
	GameObject mygo;
	int baonhieu;
	bool isdown;
	int checklanmay;
	/// <summary>
	/// dachayduoc is distance travelled; cangtien is the downward step, which grows by 89 per
	/// second.
	/// </summary>
	float dachayduoc,cangtien;
	Vector2 lastCheckPost;
	int tinhtien=5;
	/// <summary>
	/// Set once the bomb finishes; every later step only counts down to removal.
	/// </summary>
	bool chono;
	void Start ()
	{
	}
	public void Install(skillClass.objSkillForAttack sobj){
		myObj = sobj;
		StartCoroutine ("startme");
	}
	IEnumerator startme(){
		mygo = new GameObject();
		mygo.name="SkillId"+myObj.loaiSkill;
		mygo.transform.SetParent(transform);
		xoay = skillClass.skillArr [myObj.loaiSkill].xoay;
		myItem = lorvotro.loadModelFile (mygo, "skill", "skill/" + skillClass.skillArr[myObj.loaiSkill].file, 11, -1, -1);
		if (myItem == null) {
			myItem = new GameObject ();
			print ("Fuck deck co ah");
		}

		mygo.transform.localPosition =new Vector3 (myObj.x, myObj.y, myObj.z);
		myItem.transform.localScale =new Vector3 (100, 100, 100);

		mygo.transform.localEulerAngles =new Vector3 (myObj.gocX, myObj.gocY, myObj.gocZ);
		int[] efid = skillClass.skillArr[myObj.loaiSkill].effnew;
		if (skillClass.skillArr[myObj.loaiSkill].effnewenabled) {

			for (int i=0; i<efid.Length; i++) {
				if (efid [i] >= 0) {
					lorvotro.effchecker (efid [i]);
					GameObject eff = Instantiate (Config.effnew [efid [i]]) as GameObject;
					eff.transform.SetParent (mygo.transform);
					eff.transform.localPosition = Vector3.zero;
					eff.transform.localScale = new Vector3 (100, 100, 100);
				}
			}				
		}


		modelDone = true;
		yield break;
	}
	IEnumerator newupdate(){
		if (this == null) {
			yield break;
		}
		baonhieu++;
		tinhtien+=2;
		if (chono) {
			if (baonhieu > 20) {
				Destroy (mygo);
				Destroy (this);
				yield break;		
			}
			yield break;
		}
		if (checklanmay < 6 && myObj.isMe == 1) {
			myObj.x = mygo.transform.localPosition.x;
			myObj.z = mygo.transform.localPosition.z;
			Vector2 toadoskill = lorvotro.getSimpleToaDo (myObj.x, myObj.z);
			if (toadoskill != lastCheckPost) {
				if (Config.velvevelMonsterClass.checkSkillVsAllMonster (myObj, false, false)) {
					Destroy (mygo);
					Destroy (this);
					yield break;

				}
				checklanmay++;
			}

			lastCheckPost = toadoskill;

		}
		if (xoay == 1) {
			myItem.transform.Rotate (new Vector3 (0, 0, 60));
		}
		// At 60 fps this adds about 11.7 per step, so forward flight stops after about 43 steps
		// and the finish at 600 comes about 9 steps later.
		dachayduoc += 700 * Time.deltaTime;
		if(dachayduoc>500){
		}else{
			cangtien+=89*Time.deltaTime;
			mygo.transform.Translate (0, -cangtien, 700 * Time.deltaTime);
			// Once the world height reaches the launch y, isdown stays set and every later moving
			// step snaps the position onto the terrain.
			if (mygo.transform.position.y <= myObj.y) {
				isdown = true;
			}
			if (isdown) {
				mygo.transform.position=Config.myWorld.map.terrain.GetHeight(mygo.transform.position);
			}
		}


		if (dachayduoc > 600) {
			// baonhieu restarts at zero so the chono branch waits another 21 steps; that branch
			// returns early, so this block runs only once.
			baonhieu=0;
			Destroy (myItem);
			chono=true;
			finshEffect();
		}
		
	}
	// Update is called once per frame
	void Update ()
{

		if (modelDone&&this!=null) {
			StartCoroutine("newupdate");
		}
	}
	void checkeffecttrung(){
		if (skillClass.skillArr [myObj.loaiSkill].efftrung != -1) {
			lorvotro.AddEff(mygo.transform.localPosition, skillClass.skillArr[myObj.loaiSkill].efftrung,1,100);
		}
	}
	void finshEffect(){
		int[] efidrong = skillClass.skillArr[myObj.loaiSkill].effnewEnd;
		if (skillClass.skillArr[myObj.loaiSkill].endeffectnewenabled) {			
			for (int i=0; i<efidrong.Length; i++) {
				if (efidrong [i] >= 0) {
					lorvotro.effchecker (efidrong [i]);
					GameObject eff = Instantiate (Config.effnew [efidrong [i]]) as GameObject;
					eff.transform.SetParent (mygo.transform);
					eff.transform.localPosition = Vector3.zero;
					eff.transform.localScale = new Vector3 (100, 100, 100);
				}
			}				
		}
	}
}
