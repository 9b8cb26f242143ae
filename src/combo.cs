/*
 * Shows two skill models with the skill's extra effects at myObj's position, grows and fades them,
 * and runs one hit check. Install starts startme, which builds mygo, both models and the effects,
 * then sets modelDone. Update then runs newupdate each frame: km grows with time, both models
 * scale up, the check runs, and every child of mygo fades. Everything is removed when km passes
 * 40.
 */
using UnityEngine;
using System.Collections;
public class combo:MonoBehaviour
{
	skillClass.objSkillForAttack myObj;
	bool modelDone;
	GameObject mygo;
       GameObject myItem1;
	GameObject myItem;
       void Start()
       {}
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
               myItem=(GameObject)Instantiate(skillClass.skillArr[myObj.loaiSkill].obj);
               myItem.name="skill";
               myItem.transform.SetParent(mygo.transform);
              
                myItem1=(GameObject)Instantiate(Config.combo1);
               myItem1.name="skill1";
               myItem1.transform.SetParent(mygo.transform);
               if (myItem==null)
               {
                       myItem=new GameObject();
                       print("Fuck deck co ah");
               }
               myItem1.transform.localScale=new Vector3(30,30,30);
               myItem.transform.localScale=new Vector3(50,50,50);
               mygo.transform.localPosition=new Vector3(myObj.x,myObj.y,myObj.z);
		mygo.transform.localEulerAngles=new Vector3(myObj.gocX,myObj.gocY,myObj.gocZ);
		int[] efid=skillClass.skillArr[myObj.loaiSkill].effnew;
		if (skillClass.skillArr[myObj.loaiSkill].effnewenabled)
		{
			for (int i=0;i<efid.Length;i++)
			{
				if (efid[i]>=0)
				{
					lorvotro.effchecker(efid[i]);
					GameObject eff=(GameObject)Instantiate(Config.effnew[efid[i]]);
					eff.transform.SetParent(mygo.transform);
					eff.transform.localPosition=Vector3.zero;
					eff.transform.localScale=new Vector3(100,100,100);	
				}
			}
		}
               modelDone=true;
		yield break;
	}
              
       float km;
     float myscale=100;
     float myscale1=50;
	float al=1;
       bool checkdone;
       IEnumerator newupdate()
       {
               if (this==null)
               {
                       yield break;
               }
               // km rises 50 per second, so the check comes at 0.2 s and removal after 0.8 s.
               // myscale adds km*10 each frame, so growth speeds up and depends on frame rate: at
               // 60 fps the first frame gives km about 0.83 and myscale about 108.
               km+=50.0f* Time.deltaTime;
               // The first scale applied from myscale replaces the 50 set in startme.
               myscale+=km*10;
               if (km>40)
               {
		    Destroy(mygo);
		GameObject.Destroy(this);
                       yield break;
               }
                 // checkdone limits the check to one call, and only the caster's own skill (isMe
                 // 1) runs it.
                 if (km>=10&&myObj.isMe==1&&!checkdone)
               {
                     checkdone=true;
                     Config.velvevelMonsterClass.checkSkillVsAllMonster(myObj,true,false);
               }
               if (km>10)
               {
                        // al falls 5 per second once km passes 10 and reaches 0 about 0.2 s later,
                        // so the models are invisible well before removal at km 40.
                        al-=Time.deltaTime*5f;
					    Material[] aoMaterial=null;
                        foreach(Transform tk in mygo.transform)
                        {
                                // Children without an SMDImport child, such as the effect
                                // instances, fade through their own renderer's materials.
                                if (tk.FindChild("SMDImport")== null){
                                aoMaterial=tk.gameObject.renderer.materials;
                                }else{
                                aoMaterial=tk.FindChild("SMDImport").gameObject.renderer.materials;
                                }
				
				if (aoMaterial!=null)
				{
					for (int i=0;i<aoMaterial.Length;i++)
					{
						aoMaterial[i].SetFloat("_alphabase",al);
					}
				}
                        }
               }
               // myItem1 keeps growing until its scale reaches 200 or more, then stays at that
               // size.
               if (myscale1<200)
               {
                       myscale1+=km*10;
                       myItem1.transform.localScale=new Vector3(myscale1,myscale1,myscale1);
               }
               myItem.transform.localScale=new Vector3(myscale,myscale,myscale);
       yield break;
       
	
       }
       void Update ()
       {
		if (modelDone&&this!=null)
		{
			StartCoroutine("newupdate");
		}
       }
}
