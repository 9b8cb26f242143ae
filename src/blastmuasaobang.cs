/*
 * Drops a falling skill object from a random point above the caster onto the target point
 * myObj.dich. Install starts startme, which places the marker dichla at the target, spawns the
 * object inside mygo, tilts mygo, and prepares the hidden end effect enddecay. Update then runs
 * newupdate each frame, moving mygo along its own negative y axis by a growing step until it is
 * below the marker. On landing it hides the object once, shows enddecay and runs the hit check at
 * the landing x/z. After 31 steps in all, it destroys dichla, mygo and this component.
 */
using UnityEngine;
using System.Collections;
public class blastmuasaobang:MonoBehaviour
{
	skillClass.objSkillForAttack myObj;
	bool modelDone;
	GameObject mygo;
	GameObject dichla;
	GameObject myItem;
	GameObject enddecay;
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
               dichla=new GameObject();
               dichla.transform.SetParent(this.transform);
               dichla.transform.localPosition=myObj.dich;
               dichla.name="Dich dich"+myObj.dich;
               myItem=(GameObject)Instantiate(skillClass.skillArr[myObj.loaiSkill].obj);
               myItem.name="skill";
               myItem.transform.SetParent(mygo.transform);
               if (myItem==null)
               {
                       myItem=new GameObject();
                       print("Fuck deck co ah");
               }
               myItem.transform.localScale=new Vector3(150,150,150);
               // Random.Range with ints leaves out the upper bound, so the start point is 0–399
               // units off in x, 400–1399 units above in y, and 0–499 units off in z.
               mygo.transform.localPosition=new Vector3(myObj.x+Random.Range(0,400),
               myObj.y+400+Random.Range(0,1000),myObj.z+Random.Range(0,500));
               myItem.transform.localEulerAngles=new Vector3(20,0,0);

               float huongGoc=Mathf.Atan2(mygo.transform.localPosition.x-dichla.transform.localPosition.x,mygo.transform.localPosition.z-dichla.transform.localPosition.z)/Mathf.Deg2Rad;
               // huongGoc1 and huongGoc2 are the angles, in degrees, of the x and z offsets from
               // the target measured against the height difference; they set mygo's z and x
               // rotation.
               float huongGoc1=Mathf.Atan2(mygo.transform.localPosition.x-dichla.transform.localPosition.x,mygo.transform.localPosition.y-dichla.transform.localPosition.y)/Mathf.Deg2Rad;
               float huongGoc2=Mathf.Atan2(mygo.transform.localPosition.z-dichla.transform.localPosition.z,mygo.transform.localPosition.y-dichla.transform.localPosition.y)/Mathf.Deg2Rad;
		mygo.transform.localEulerAngles=new Vector3(huongGoc2,0,-huongGoc1);

               // startme never waits, so it finishes inside Install, and Update only sees
               // modelDone after enddecay is ready.
               modelDone=true;
               enddecay=lorvotro.loadModelFile(mygo,"skill","effect/endmuasaobang",11,-1,-1);
               enddecay.transform.localPosition=new Vector3(0,50,0);
               enddecay.SetActive(false);
		yield break;
	}
       int baonhieu;
       int checklanmay;
       bool checkchua;
       Vector2 lastCheckPost;
       int tinhtien=10;
       IEnumerator newupdate()
       {
               if (this==null)
               {
                       yield break;
               }
               baonhieu++;
               // tinhtien is the fall step: 20, 30, 40 and so on. After n steps mygo has moved 10n
               // + 5n(n+1) units, so the smallest 400-unit drop takes 8 steps (440 units) if the
               // tilt is small.
               tinhtien+=10;
               if (mygo.transform.localPosition.y<dichla.transform.localPosition.y)
               {
                    // checkchua makes the landing work happen only once; after landing, mygo stays
                    // still until the removal step.
                    if (!checkchua)
                    {
                            Material[] aoMaterial=null;
                             // The spawned prefab must have a child named SMDImport with a
                             // renderer; setting its alpha to 0 hides the falling object.
                             aoMaterial=myItem.transform.FindChild("SMDImport").gameObject.renderer.materials;
                              if (aoMaterial!=null)
                              {
                                     for (int i=0;i<aoMaterial.Length;i++)
                                     {
                                             aoMaterial[i].SetFloat("_alphabase",0);
                                     }
                              }
                              enddecay.SetActive(true);
                              myObj.x=mygo.transform.localPosition.x;
                              myObj.z=mygo.transform.localPosition.z;
                              Config.velvevelMonsterClass.checkSkillVsAllMonster(myObj,true,false);
                              checkchua=true;
                              
                    }
                    // baonhieu counts from the first step, not from landing, so a landing after
                    // step 30 removes everything on that same step.
                    if (baonhieu>30)
	            {
			        Destroy(dichla);
                            Destroy(mygo);
		            GameObject.Destroy(this);
		            yield break;
		    }
               }
               else
               {
                       mygo.transform.Translate(0,-tinhtien,0);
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
