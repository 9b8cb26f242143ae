/*
 * Flies a straight-moving skill projectile. Install stores the attack description and runs startme
 * once; startme builds a child object holding the model, an optional trail and effects at the
 * given position and angles, then sets modelDone. From then on, Update runs one newupdate step per
 * frame. Each step moves the child forward and rotates it when the skill says so. For the local
 * player's own attacks, it also tests the child against monsters whenever it enters a new cell.
 * The child and this component are removed on a blocking hit or after 31 steps.
 */
using UnityEngine;
using System.Collections;

public class Arrow01 : MonoBehaviour
{
	skillClass.objSkillForAttack myObj;
	bool modelDone=false;
	GameObject myItem;
	int xoay;
	GameObject mygo,effxuyentamtien;
	/// <summary>
	/// Steps taken so far; the projectile ends on the step that pushes this past 30.
	/// </summary>
	int baonhieu;

	/// <summary>
	/// Cell changes already checked against monsters; checking stops after 6.
	/// </summary>
	int checklanmay;
	/// <summary>
	/// Set when the original skill passes through, so a hit shows its effect but does not end the
	/// projectile.
	/// </summary>
	bool xuyenkhong;
	Vector2 lastCheckPost;
	int tinhtien=5;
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
		if (Config.hienskillme) {
			myItem = lorvotro.loadModelFile (mygo, "skill", "skill/" + skillClass.skillArr[myObj.loaiSkill].file, 11, -1, -1);
		} else {
			myItem = new GameObject ();
		}
				// The loader can return null; an empty object keeps the later transform calls
				// working.
				if (myItem == null) {
						myItem = new GameObject ();
						print ("Fuck deck co ah");
				}

		mygo.transform.localPosition =new Vector3 (myObj.x, myObj.y, myObj.z);
		myItem.transform.localScale =new Vector3 (100, 100, 100);

		mygo.transform.localEulerAngles =new Vector3 (myObj.gocX, myObj.gocY, myObj.gocZ);

		if (Config.hienskillme) {
			int idtrail=skillClass.skillArr[myObj.loaiSkill].trail;
			if(idtrail!=-1){
				TrailRenderer dtrai1=mygo.AddComponent<TrailRenderer>();
				dtrai1.material=Config.trailMaterial[idtrail];
				dtrai1.startWidth=skillClass.skillArr[myObj.loaiSkill].traildb.wstart;
				dtrai1.endWidth=skillClass.skillArr[myObj.loaiSkill].traildb.wend;
				dtrai1.time=skillClass.skillArr[myObj.loaiSkill].traildb.time;
				dtrai1.material.SetColor ("_RedColor", skillClass.skillArr[myObj.loaiSkill].traildb.rColor);
				dtrai1.material.SetColor ("_GreenColor", skillClass.skillArr[myObj.loaiSkill].traildb.gColor);
				dtrai1.material.SetColor ("_BlueColor", skillClass.skillArr[myObj.loaiSkill].traildb.bColor);
				dtrai1.material.SetFloat ("_alphabase", skillClass.skillArr[myObj.loaiSkill].traildb.alpha);
			}
			int[] efid = skillClass.skillArr[myObj.loaiSkill].effnew;
			if (skillClass.skillArr[myObj.loaiSkill].effnewenabled) {
			
			for(int i=0; i<efid.Length;i++){
					if(efid[i]>=0){
						lorvotro.effchecker(efid[i]);
						GameObject eff=Instantiate(Config.effnew[efid[i]]) as GameObject;
						eff.transform.SetParent(mygo.transform);
						eff.transform.localPosition=Vector3.zero;
						eff.transform.localScale =new Vector3 (100, 100, 100);
					}
				}				
			}
		}
		// The pass-through flag is read from the skillgocthat entry, not the loaiSkill one.
		if (skillClass.skillArr [myObj.skillgocthat].xuyentuong == 1) {
			xuyenkhong=true;
		}
		if (myObj.skillgocthat == 107) {
			lorvotro.effchecker(44);
			effxuyentamtien=Instantiate(Config.effnew[44]) as GameObject;
			effxuyentamtien.transform.SetParent(mygo.transform);
			effxuyentamtien.transform.localPosition=Vector3.zero;
			effxuyentamtien.transform.localScale =new Vector3 (1, 1, 1);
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
		if (checklanmay<6 && myObj.isMe == 1) {
			// The current position is written into myObj first so the monster check uses where the
			// projectile is now.
			myObj.x=mygo.transform.localPosition.x;
			myObj.z=mygo.transform.localPosition.z;
			Vector2 toadoskill=lorvotro.getSimpleToaDo(myObj.x,myObj.z);
			// lastCheckPost starts at zero, so a projectile whose first cell is (0,0) skips its
			// first check.
			if(toadoskill!=lastCheckPost){
				if (Config.velvevelMonsterClass.checkSkillVsAllMonster(myObj, false, false)){
					checkeffecttrung();
					if(!xuyenkhong){
						Destroy (mygo);
						// Destroy(this) removes only this component, which is why the child is
						// destroyed separately.
						Destroy (this);
						yield break;
					}
				}
				checklanmay++;
			}
				lastCheckPost=toadoskill;
		}
		
		if (xoay == 1) {
			myItem.transform.Rotate (new Vector3 (0, 0, 60));
		}
		// At 2000 units per second along the child's forward axis, a 60 fps frame moves it about
		// 33 units.
		mygo.transform.Translate (0, 0, 2000 * Time.deltaTime);
		if (effxuyentamtien != null) {
			effxuyentamtien.transform.Rotate (new Vector3 (0, 0, 60));
		}
		if (baonhieu > 30) {
			Destroy(mygo);
			Destroy(this);
			yield break;
		}
		
	}
	void checkeffecttrung(){
		if (skillClass.skillArr [myObj.loaiSkill].efftrung != -1) {
			lorvotro.AddEff(mygo.transform.localPosition, skillClass.skillArr[myObj.loaiSkill].efftrung,1,100);
		}
	}
	// Update is called once per frame
	void Update ()
{
		// newupdate never yields before it ends, so each StartCoroutine call runs one whole step
		// immediately.
		if (modelDone&&this!=null) {
			StartCoroutine("newupdate");
		}
}
}
