/*
 * Copies the caster's right-hand weapon, throws it up and back down in a spin, then reveals a
 * ground skill model with a screen shake, applies one hit check and fades out. Installxx checks
 * the actor index and that the weapon has a vkphaicon child. It then builds the spinning copy
 * under mygo1 and the hidden skill group myobjxxx, hides the real weapon and sets modelDone.
 * NewUpdate, started by Update every frame and finished within that call, drives everything from
 * the frame counter km. The real weapon is shown again on frame 15 unless the actor or weapon is
 * gone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class diachan : MonoBehaviour {

	private bool modelDone;
	
 

	skillClass.objSkillForAttack myObj;
	   GameObject mygo1,kiem,myobjxxx;

	/// <summary>
	/// Frame counter, raised by one in each NewUpdate.
	/// </summary>
	private int km;
	private float al=1;
	/// <summary>
	/// Set on frame 15 when the thrown copy is destroyed, so the copy is no longer moved.
	/// </summary>
	private bool dis;
	 
	bool dilen=true;

	public void Install(skillClass.objSkillForAttack sobj)
	{
		myObj=sobj;
		StartCoroutine("Installxx");
		
	}
	
	IEnumerator Installxx()
	{
		int ai=myObj.ai;
		if (ai < 0 || ai >= World.arr.Length) {
			Destroy(this);
			yield break;
		}
		// Without a vkphaicon child there is nothing to copy, so the component removes itself
		// before building anything.
		if (World.arr [ai].obj.vukhitayphai.transform.Find ("vkphaicon") == null) {
			Destroy(this);
			yield break;
		}
		mygo1=new GameObject();
		mygo1.transform.SetParent(this.transform);
		mygo1.name="KiemSword";
		kiem = Instantiate (World.arr [ai].obj.vukhitayphai.transform.Find ("vkphaicon").gameObject)as GameObject;
		// The real weapon stays hidden while its copy flies, until frame 15 turns it back on.
		World.arr [ai].obj.vukhitayphai.SetActive (false);
		kiem.transform.parent=mygo1.transform;
		kiem.transform.localScale=new Vector3(100,100,100);
		kiem.transform.localEulerAngles=Vector3.zero;
		kiem.transform.localPosition=new Vector3(0,0,0);
		myobjxxx=new GameObject();
		myobjxxx.transform.SetParent(this.transform);
		myobjxxx.transform.localPosition=new Vector3(myObj.x,myObj.y,myObj.z);
		myobjxxx.name="SkillId"+myObj.loaiSkill;
		GameObject myItem;

		if (Config.hienskillme) {
			myItem = Instantiate(skillClass.skillArr[myObj.loaiSkill].obj)as GameObject;
		}else{
			myItem=new GameObject();
		}
		myItem.transform.SetParent(myobjxxx.transform);
		myItem.transform.localPosition=Vector3.zero;
		myItem.transform.localScale=new Vector3(100,100,100);
		if (Config.hienskillme) {
						lorvotro.effchecker(14);
						GameObject flasing = Instantiate (Config.effnew [14])as GameObject;
						flasing.transform.SetParent (myobjxxx.transform);
						flasing.transform.localPosition = Vector3.zero;
						flasing.transform.localEulerAngles = new Vector3 (0, 145, 0);
						flasing.transform.localScale = new Vector3 (4, 4, 4);
		}

		mygo1.transform.localEulerAngles=new Vector3(0,0,0);
		// The copy starts 100 units above the skill point.
		mygo1.transform.localPosition=new Vector3(myObj.x,myObj.y+100,myObj.z);
		myItem.transform.localEulerAngles=new Vector3(90,Random.Range(-360,360),0);
		// Kept hidden until frame 15, when it appears together with the screen shake.
		myobjxxx.SetActive(false);
		modelDone=true;
		
	}

	void Start()
	{ 
	}
	void Update () {

		if (modelDone&&this!=null){

			StartCoroutine("NewUpdate");
		}
	}
	
	IEnumerator NewUpdate()
	{
		if (this== null) {
			yield break;
		}
		km++;
		if (al<=0){
 
			Destroy(mygo1);
			Destroy(myobjxxx); 
			Destroy(this);
			yield break; 
		}
		// Each early exit below also destroys myobjxxx, so the skill group never appears if the
		// actor or weapon is missing.
		if (km==15){
			dis=true;
			Destroy(mygo1);
			if (World.arr [myObj.ai].obj == null) {
				Destroy(mygo1);
				Destroy(myobjxxx); 
				Destroy(this);
				yield break; 
			}
			if (World.arr [myObj.ai].obj.vukhitayphai==null){
				Destroy(mygo1);
				Destroy(myobjxxx); 
				Destroy(this);
				yield break; 
			}
 
			World.arr[myObj.ai].obj.vukhitayphai.SetActive(true);
			myobjxxx.SetActive(true);
			Config.myWorld.RungManHinh();
 
		}
		if (km==20&&myObj.isMe==1)
		{
			Config.velvevelMonsterClass.checkSkillVsAllMonster(myObj,true,false);
		}
		// This is set before the frame's move, so frames 1 to 7 rise 70 each (490 units) and
		// frames 8 to 14 fall the same 490, back to the start height just before frame 15.
		if (km==8)
		{
			dilen=false;
		}
		if (!dis){
		if (dilen)
		{
			mygo1.transform.Translate(0,70,0);
		}else
		{
			mygo1.transform.Translate(0,-70,0);
		}
			// Turns 60 degrees per frame about x, a full circle every six frames.
			kiem.transform.Rotate (60, 0, 0);
		}
		if (km>15)
		{al-=0.05f;
		Material[] aoMaterial=null;
		 
        foreach (Transform tk in myobjxxx.transform)
        {
			// Each child's alpha goes to its SMDImport child's renderer if it has one, otherwise
			// to its own renderer if it has one.
			if (tk.FindChild ("SMDImport") == null) {
				aoMaterial = tk.gameObject.renderer != null ? tk.gameObject.renderer.materials : null; 
			}else{
				aoMaterial=tk.FindChild("SMDImport").gameObject.renderer.materials; 
			}
            if (aoMaterial != null)
            { 
                 
                    for (int i = 0; i < aoMaterial.Length; i++)
                    {
                        aoMaterial[i].SetFloat("_alphabase", al);
                    }
 
            }
        }
		}
 yield break;
	}
}
