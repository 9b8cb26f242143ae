/*
 * Spawns a skill object that flies forward and tests for monster hits as it goes. Install starts
 * startme, which builds the container mygo under this object and sets modelDone. From then on,
 * Update runs newupdate once per frame, and each step moves mygo 20 units along its own forward
 * axis. For the caster's own skill (isMe 1), a hit check runs each time the simplified coordinate
 * of mygo changes. A true result, or the 31st step, destroys mygo and this component.
 */
using UnityEngine;
using System.Collections;
public class Storm01:MonoBehaviour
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
               GameObject myItem;
               // When Config.hienskillme is false, only an empty child is made and mygo stays at
               // local origin with no rotation, but it still moves and checks hits.
               if(Config.hienskillme)
               {
                       myItem=(GameObject)Instantiate(skillClass.skillArr[myObj.loaiSkill].obj);
                       myItem.name="skill";
                       myItem.transform.SetParent(mygo.transform);
                       if (myItem==null)
                       {
                              myItem=new GameObject();
                              print("Fuck deck co ah");
                       }
                       myItem.transform.localScale=new Vector3(100,100,100);
                       mygo.transform.localPosition=new Vector3(myObj.x,myObj.y,myObj.z);
		       mygo.transform.localEulerAngles=new Vector3(myObj.gocX,myObj.gocY,myObj.gocZ);
               }
               else
               {
                   myItem=new GameObject();
                   myItem.transform.SetParent(mygo.transform);
               }
               modelDone=true;
		yield break;
	}
       int baonhieu;
       int checklanmay;
       Vector2 lastCheckPost;
       int tinhtien=5;
       IEnumerator newupdate()
       {
               // baonhieu counts steps, and the step that takes it to 31 still moves mygo, so mygo
               // travels 31 × 20 = 620 units before removal.
               baonhieu++;
               tinhtien+=2;
               if (checklanmay<6&&myObj.isMe==1)
               {
                       myObj.x=mygo.transform.localPosition.x;
                       myObj.z=mygo.transform.localPosition.z;
                       Vector2 toadoskill=lorvotro.getSimpleToaDo(myObj.x,myObj.z);
                       // lastCheckPost starts at (0,0), so a first coordinate of (0,0) is not
                       // checked.
                       if (toadoskill!=lastCheckPost)
                       {
                              if (Config.velvevelMonsterClass.checkSkillVsAllMonster(myObj,false,false))
                              {
                                   Destroy(mygo);
		                GameObject.Destroy(this);
		              yield break;
                              }
                              // checklanmay counts only checks that missed, because a hit returns
                              // first; after six misses the hit tests stop but movement goes on.
                              checklanmay++;
                       }
                       lastCheckPost=toadoskill;
               }
               mygo.transform.Translate(0,0,20);
               if (baonhieu>30)
		{
		    Destroy(mygo);
		GameObject.Destroy(this);
		yield break;
		}
		
       yield break;
       
	
       }
       void Update ()
       {
		if (modelDone&&this!=null)
		{
			// newupdate never waits, so each StartCoroutine call runs the whole step at once and
			// acts as a per-frame update.
			StartCoroutine("newupdate");
		}
       }
}
