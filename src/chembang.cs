/*
 * Builds a ground crack that runs from the player toward the target and then fades out. Install
 * starts Runrun, which loads the crack models under mygo and lines up segments along mygo's
 * forward axis. Their length comes from kc, the value gamerClass.getkhoangcach gives for the
 * player and target x/z. Update then counts frames, runs one hit check on frame 10 for the
 * caster's own skill, and fades every child of mygo through _alphabase. It removes mygo and this
 * component once the fade ends and at least 2 s have passed since Runrun.
 */
using UnityEngine;
using System.Collections;

public class chembang:MonoBehaviour
{
	skillClass.objSkillForAttack myObj;
	bool modelDone;
	GameObject mygo;
       public chembang()
       {}
	public void Install(skillClass.objSkillForAttack sobj)
	{
		myObj=sobj;
		StartCoroutine("Runrun");
       
	}
       IEnumerator Runrun()
       {
               mygo=new GameObject();
               mygo.name="SkillId"+myObj.loaiSkill;
               float kc=gamerClass.getkhoangcach(myObj.posPlayer.x,myObj.posPlayer.z,myObj.dich.x,myObj.dich.z);
               mygo.transform.SetParent(this.transform);
               mygo.transform.localPosition=myObj.posPlayer;
               mygo.transform.localEulerAngles=new Vector3(myObj.gocX,myObj.gocY,myObj.gocZ);
               GameObject partA=lorvotro.loadModelFile(mygo,"skill1","skill/knight_plancrack_a",11,-1,-1);
               GameObject partA1=lorvotro.loadModelFile(mygo,"skill","skill/knight_plancrack_b",11,-1,-1);
               GameObject partB=lorvotro.loadModelFile(mygo,"skill2","skill/knight_plancrack_grand",11,-1,-1);
               // Find("skill1") and Find("skill2") later return partA and partB, the only children
               // with those names.
               GameObject partC=lorvotro.loadModelFile(mygo,"skill","skill/nightwater01",11,-1,-1);
               partA.transform.localScale=new Vector3(120,120,120);
               partA1.transform.localScale=new Vector3(300,300,300);
               partB.transform.localScale=new Vector3(200,200,200);
               partC.transform.localScale=new Vector3(50,50,50);
               lorvotro.effchecker(16);
               GameObject eff=(GameObject)Instantiate(Config.effnew[16]);
               eff.transform.SetParent(partB.transform);
               eff.transform.localPosition=Vector3.zero;
	       eff.transform.localPosition=new Vector3(0,0.3f,0);
	       eff.transform.Rotate(270,0,0);
               partA.transform.localPosition=Vector3.zero;
               partA1.transform.localPosition=Vector3.zero;
               partB.transform.localPosition=Vector3.zero;
               partC.transform.localPosition=Vector3.zero;
               partA.transform.Translate(0,0,50);
	
	       // partB and the copy of partC sit kc units ahead at the far end, while partA and partC
	       // sit 50 units ahead at the near end; each ground piece gets a random yaw.
	       partB.transform.Translate(0,0,kc);
               partB.transform.Rotate(0,Random.Range(0,360),0);

               GameObject partA1Clone=(GameObject)Instantiate(partC);
               partA1Clone.transform.SetParent(mygo.transform);
               partA1Clone.transform.localEulerAngles=Vector3.zero;
               partA1Clone.transform.localScale=new Vector3(120,120,120);
               partA1Clone.transform.localPosition=Vector3.zero;
               partA1Clone.transform.Translate(0,0,kc);
               partC.transform.Translate(0,0,50);
               partC.transform.Rotate(0,Random.Range(0,360),0);
               // soluong is the number of whole hundreds in kc. partA1 sits at 150, and its copies
               // follow every 150 units from 300. Example: kc 650 gives soluong 6, so i runs from
               // 1 to 4 and copies land at 300, 450, 600 and 750. A kc under 300 gives no copies.
               int soluong=(int)(kc)/100;
               if (soluong>1)
               {
                       for (int i=1;i<soluong-1;i++)
                       {
                              GameObject lin=(GameObject)Instantiate(partA1);
                              lin.transform.SetParent(mygo.transform);
                              lin.transform.localScale=new Vector3(300,300,300);
                              lin.transform.localPosition=Vector3.zero;
                              lin.transform.localEulerAngles=new Vector3(0,0,0);
                              lin.transform.Translate(0,0,150*i+150);
                              lin.transform.Rotate(0,270,0);
                       }
               }
               partA1.transform.Translate(0,0,150);
              
               partA1.transform.Rotate(0,270,0);
               partA1Clone.transform.Rotate(0,Random.Range(0,360),0);
		modelDone=true;
               // lasttime marks the build time for the 2 s minimum lifetime checked in Update.
               lasttime=Time.time;
               GameObject xgo=mygo.transform.Find("skill1").gameObject;
               // The animation speed is changed only when the model has a "Take 001" clip.
               if (xgo.animation["Take 001"])
               xgo.animation["Take 001"].speed=0.4f;
              
               GameObject xgox=mygo.transform.Find("skill2").gameObject;
               if (xgox.animation["Take 001"])
               xgox.animation["Take 001"].speed=0.4f;

               
               Config.myWorld.RungManHinh();
               
		yield break;
       }
       void Start()
       {
       }
       int km;
       float lasttime;
       float al=1;
       void Update ()
       {
		if (!modelDone)
		{
			return;
		}
               km++;
               if (km==10&&myObj.isMe==1)
               {
                     Config.velvevelMonsterClass.checkSkillVsAllMonster(myObj,true,false);
               }
               // al drops 0.02 per frame, so the fade lasts about 50 frames. After that the method
               // returns early until 2 s have passed, and the models keep the last alpha that was
               // set.
               al-=0.02f; 
               if (al<=0)
               {
                    if (Time.time-lasttime>=2)
                    {
                       GameObject.Destroy(mygo);
				        GameObject.Destroy(this);
                    }
                    return;
               }
               Material[] aoMaterial=null;
               // Every direct child of mygo, including the segment copies and the partC copy, must
               // have an SMDImport child with a renderer.
               foreach(Transform tk in mygo.transform)
               {
                       aoMaterial=tk.FindChild("SMDImport").gameObject.renderer.materials;
				for (int i=0;i<aoMaterial.Length;i++)
				{
					aoMaterial[i].SetFloat("_alphabase",al);
				}
               }

	}
}
