/*
 * Spawns a patch of ground objects around the skill point, reveals it with a screen shake, applies
 * one hit check and fades it over time. Installxx checks the actor index, then builds the hidden
 * group myobjxxx from skill model 63, ten animated clones and effect 32, and sets modelDone.
 * Update starts NewUpdate each frame, and it runs at once. It uses the frame counter km to show
 * the group on frame 15, run the hit check on frame 20 and fade the group until teardown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class giamngua : MonoBehaviour {

	private bool modelDone;
	
 

	skillClass.objSkillForAttack myObj;
	   GameObject mygo1,myobjxxx;

	private int km;
	private float al=1;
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
		if (ai < 0 || ai > World.arr.Length) {
			Destroy(this);
			yield break;
		}
 
		myobjxxx=new GameObject();
		myobjxxx.transform.SetParent(this.transform);
		myobjxxx.transform.localPosition=new Vector3(myObj.x,myObj.y,myObj.z);
		myobjxxx.name="SkillId"+myObj.loaiSkill;
		// Uses entry 63 of skillArr rather than the cast skill's own id.
		GameObject myItem = Instantiate(skillClass.skillArr[63].obj)as GameObject;
		myItem.transform.SetParent(myobjxxx.transform);
		myItem.transform.localPosition=Vector3.zero;
		myItem.transform.localScale=new Vector3(100,100,100);
		// Each of the five passes adds one clone of skillngua[1] and one of skillngua[0], ten
		// clones in all.
		for(int i=0;i<5;i++)
		{
			// A point in a sphere of radius 350 with y overwritten spreads clones over a disc up
			// to 350 units out in x and z; skillngua[1] clones sit at y -160 and skillngua[0]
			// clones at y -10.
			Vector3 randomPos = Random.insideUnitSphere * 350;//tang do bao phu
			randomPos.y=-160;
			GameObject cloneto = Instantiate (skillClass.skillngua [1])as GameObject;
			// The clip named Take 001 is set to play once at 0.4 speed, but only when it exists.
			if (cloneto.animation["Take 001"]) {
				cloneto.animation["Take 001"].wrapMode = WrapMode.Once;//1 lan thoi
				cloneto.animation["Take 001"].speed = 0.4f;
			}
			cloneto.transform.parent=myobjxxx.transform;
			cloneto.transform.localPosition=randomPos;
			cloneto.transform.localScale=new Vector3(100,100,100);
			randomPos = Random.insideUnitSphere * 350;//tang do bao phu
			randomPos.y=-10;
			GameObject cloneto1 = Instantiate (skillClass.skillngua [0])as GameObject;
			if (cloneto1.animation["Take 001"]) {
				cloneto1.animation["Take 001"].wrapMode = WrapMode.Once;//1 lan thoi
				cloneto1.animation["Take 001"].speed = 0.4f;
			}
			cloneto1.transform.parent=myobjxxx.transform;
			cloneto1.transform.localPosition=randomPos;
			cloneto1.transform.localScale=new Vector3(100,100,100);

		}

		myItem.transform.localEulerAngles=new Vector3(90,Random.Range(-360,360),0);
		lorvotro.effchecker(32);
		GameObject eff = Instantiate(Config.effnew[32]) as GameObject;
		eff.transform.SetParent(myobjxxx.transform);
		eff.transform.localPosition=Vector3.zero;
		eff.transform.localScale = new Vector3(100,100,100);
		// Stays hidden until frame 15 of NewUpdate.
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
		km++;
		if (al<=0){
 
			Destroy(myobjxxx); 
			Destroy(this);
			yield break; 
		}
		if (km==15){
			dis=true;
			myobjxxx.SetActive(true);
			Config.myWorld.RungManHinh();
 
		}
		// Only the local caster runs the hit check, once, five frames after the reveal.
		if (km==20&&myObj.isMe==1)
		{
			Config.velvevelMonsterClass.checkSkillVsAllMonster(myObj,true,false);
		}
 
		 
		if (km>15)
		{   
			// This fade is time-based: at 1.2 per second alpha reaches zero about 0.83 s after
			// frame 15, and the al <= 0 check at the top then destroys the group.
			al-=1.2f*Time.deltaTime;
			Material[] aoMaterial=null;
			
			foreach (Transform tk in myobjxxx.transform)
			{
				// The alpha goes to each child's SMDImport renderer if present, otherwise to the
				// child's own renderer.
				if (tk.FindChild ("SMDImport") == null) {
					aoMaterial = tk.gameObject.renderer.materials; 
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
