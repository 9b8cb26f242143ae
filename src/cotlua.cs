/*
 * Shows a fire column effect at the target point myObj.dich and runs one hit check. Install starts
 * startme, which places the effect. Update then runs newupdate each frame, which counts frames. On
 * frame 10 the caster's own skill runs the check at the column's x/z, and on frame 51 mygo and
 * this component are removed.
 */
using UnityEngine;
using System.Collections;
public class cotlua:MonoBehaviour
{
	skillClass.objSkillForAttack myObj;
	bool modelDone;
	GameObject mygo;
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
               lorvotro.effchecker(26);
               GameObject myItem=(GameObject)Instantiate(Config.effnew[26]);
               myItem.name="skill";
               myItem.transform.SetParent(mygo.transform);
               myItem.transform.localEulerAngles=new Vector3(270,0,0);
               myItem.transform.localPosition=Vector3.zero;
               mygo.transform.localPosition=myObj.dich;
               modelDone=true;
		yield break;
	}
       int km;
       IEnumerator newupdate()
       {
		if (this==null)
		{
			yield break;
		}
               km++;
               // km counts frames; destroying this component also ends the per-frame calls,
               // because Update runs no longer.
               if (km>50)
               {
		    Destroy(mygo);
		GameObject.Destroy(this);
               }
               else
               if (km==10&&myObj.isMe==1)
               {
                     myObj.x=mygo.transform.localPosition.x;
                     myObj.z=mygo.transform.localPosition.z;
                     Config.velvevelMonsterClass.checkSkillVsAllMonster(myObj,true,false);
               }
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
