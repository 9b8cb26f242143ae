/*
 * Plays two expanding ring effects at the player's position, applies a single hit check early on,
 * then fades both rings and removes itself. Installxx validates the actor index, builds the marker
 * object and the rings from effects 70 and 71, and sets modelDone without yielding, so setup is
 * complete once Install returns. Update then starts NewUpdate every frame. It runs to completion
 * in that call, growing, spinning and fading the rings from per-frame counters.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class darkside : MonoBehaviour {

	private bool modelDone;
	
 

	skillClass.objSkillForAttack myObj;
	   GameObject mygo1;
	   GameObject vong1,vong2,vong3,waveskill,myobjxxx;

	/// <summary>
	/// km is elapsed milliseconds. al and al1 are the alpha values written to the rings' _alphabase
	/// shader property, and al reaching zero or below ends the skill.
	/// </summary>
	private float km,al=1,al1=1;
	private bool dis;
	private float kk1;
	private float km1;
	bool isfix;
 
	/// <summary>
	/// Stays 0 until the hit check has run, then becomes 1, so the check happens once.
	/// </summary>
	int state;//checke ben skill
	bool dilen=true;

	/// <summary>
	/// vong1 starts at scale 100 and vong2 at 20, matching the values set in Installxx.
	/// </summary>
	float myscale=100;
	float myscale1=20;
	float myscale2=100;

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
		myobjxxx.transform.localPosition=new Vector3(myObj.posPlayer.x,myObj.posPlayer.y+100,myObj.posPlayer.z);
		myobjxxx.name="SkillId"+myObj.loaiSkill;
		lorvotro.effchecker(70);
		vong1 = Instantiate (Config.effnew [70])as GameObject;
		vong1.transform.SetParent(this.transform);
		vong1.transform.localPosition=myObj.posPlayer;
		vong1.transform.localEulerAngles=new Vector3(myObj.gocX,myObj.gocY,myObj.gocZ);
		vong1.transform.localScale=new Vector3(100,100,100);

		lorvotro.effchecker(71);
		vong2 = Instantiate (Config.effnew [71])as GameObject;
		vong2.transform.SetParent(this.transform);
		vong2.transform.localPosition=myObj.posPlayer;
		vong2.transform.localEulerAngles=new Vector3(myObj.gocX,myObj.gocY,myObj.gocZ);
		vong2.transform.localScale=new Vector3(20,20,20);
 


		myobjxxx.SetActive(true);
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
		km+=Time.deltaTime*1000;
		// This is checked before the frame's fade, so teardown happens on the frame after al first
		// drops to zero or below.
		if (al<=0){

		    Destroy(myobjxxx);
			Destroy(vong1);
			Destroy(vong2);
			Destroy(vong3);
			Destroy(this);
			yield break; 
		}
		// vong1 grows 200 per second and passes 200 after 0.5 s; vong2 grows 100 per second and
		// passes 40 after 0.2 s.
		myscale+=Time.deltaTime*200;
		myscale1+=Time.deltaTime*100;
		vong1.transform.localScale=new Vector3(myscale,myscale,myscale);
		vong1.transform.Rotate(new Vector3(0,1000*Time.deltaTime,0));
		vong2.transform.localScale=new Vector3(myscale1,myscale1,myscale1);
 
		Material[] aoMaterial =null;
		if(myscale>200){
			// The fade is a fixed 0.1 per frame, not per second, so vong1 vanishes about ten
			// frames after passing scale 200, and the skill ends then.
			al-=0.1f;
        foreach (Transform tk in vong1.transform)
        { 
            // Only children named SMDImport get the alpha; other children of the ring keep theirs.
            if (tk.name == "SMDImport")
            { 
                aoMaterial = tk.gameObject.renderer.materials; 
                if (aoMaterial != null)
                { 
                 
                    for (int i = 0; i < aoMaterial.Length; i++)
                    {
                        aoMaterial[i].SetFloat("_alphabase", al);
                    }
 
                }
            } 
        }
		}if(myscale1>40&&al1>0){
			aoMaterial=vong2.gameObject.renderer.materials;
			if(aoMaterial!=null){	
				// Five frames of 0.2 take vong2 to zero, after which the al1 > 0 guard stops
				// further writes.
				al1-=0.2f;
				{
					for(int i=0;i<aoMaterial.Length;i++)
					{
						aoMaterial[i].SetFloat("_alphabase",al1);
					}				
				}
			}			
		}
		// The local caster's hit check runs once, 150 ms after the start.
		if (km>150&&state==0&&myObj.isMe==1)
		{

			state=1;
			Config.velvevelMonsterClass.checkSkillVsAllMonster(myObj,true,false);
		}
	 
	
		if (km==8)
		{
			dilen=false;
		}
yield break;
	}
}
