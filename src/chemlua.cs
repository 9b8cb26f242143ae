/*
 * Draws a sweeping fire slash around the player and hits monsters once. Install starts startme,
 * which builds mygo 100 units above the player. It gives mygo a trailing child, myItem, and
 * attaches the skill's extra effects. Update then runs newupdate each frame: it swings myItem,
 * runs the hit check on frame 10, and removes everything on frame 31.
 */
using UnityEngine;
using System.Collections;
public class chemlua:MonoBehaviour
{
	skillClass.objSkillForAttack myObj;
	bool modelDone;
	GameObject mygo;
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
               myItem=new GameObject();
               myItem.transform.SetParent(mygo.transform);
		myItem.transform.localEulerAngles=new Vector3(myObj.gocX,myObj.gocY,myObj.gocZ);
		myItem.transform.localPosition=Vector3.zero;
               mygo.transform.localPosition=Vector3.zero;
		TrailRenderer xxx=myItem.AddComponent<TrailRenderer>();
		xxx.material=Config.trailMaterial[3];
		xxx.time=0.35f;
		xxx.startWidth=1f;
		xxx.endWidth=256;
               mygo.transform.localPosition=new Vector3(myObj.posPlayer.x,myObj.posPlayer.y+100,myObj.posPlayer.z);
		// Translate uses myItem's own axes, so where this 200-unit offset points depends on the
		// goc angles set above.
		myItem.transform.Translate(-200,0,0);
               int[] efid=skillClass.skillArr[myObj.loaiSkill].effnew;
		// Ids below zero in the skill's effnew list are skipped.
		if (skillClass.skillArr[myObj.loaiSkill].effnewenabled)
		{
			for (int i=0;i<efid.Length;i++)
			{
				if (efid[i]>=0)
				{
					lorvotro.effchecker(efid[i]);
					GameObject eff=(GameObject)Instantiate(Config.effnew[efid[i]]);
					eff.transform.SetParent(myItem.transform);
					eff.transform.localPosition=Vector3.zero;
					eff.transform.localScale=new Vector3(100,100,100);	
				}
			}
		}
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
               if (km>30)
               {
                       Destroy(mygo);
		       GameObject.Destroy(this);
                       yield break;
               }
               if (km==10)
               {
                     // The check uses the player's x/z and does not test isMe.
                     myObj.x=myObj.posPlayer.x;
               myObj.z=myObj.posPlayer.z;
                     Config.velvevelMonsterClass.checkSkillVsAllMonster(myObj,true,false);
               }
               // On frames 1 to 7, myItem turns 30° and then moves 90 units along its new forward
               // axis, so the trail traces a seven-step arc that turns 210° in all.
               if (km<8)
		{
                       myItem.transform.Rotate(0,30,0,Space.Self);
                       myItem.transform.Translate(0,0,90);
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
