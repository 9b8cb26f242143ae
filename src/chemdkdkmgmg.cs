/*
 * Runs one monster hit check at myObj's current x and z, with both flags false, as soon as Install
 * is called, then removes this component.
 */
using UnityEngine;
using System.Collections;
public class chemdkdkmgmg:MonoBehaviour
{
	skillClass.objSkillForAttack myObj;
        public void Install(skillClass.objSkillForAttack sobj)
	{
		myObj=sobj;
		StartCoroutine("startme");
       
	}
       IEnumerator startme()
       {
               myObj.x=myObj.x;
               myObj.z=myObj.z;
               Config.velvevelMonsterClass.checkSkillVsAllMonster(myObj,false,false);
               Destroy(this);
		yield break;
	}
       void Start()
       {
       }
       void Update ()
       {
	}
}
