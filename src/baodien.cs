/*
 * Shows a lightning strike: a ring of five vertical beams around the target point, each with a
 * ground effect that grows and then fades. Install starts startme, which builds the beams one at a
 * time and then sets modelDone. Update then grows the ground effects kept in grgr and runs one
 * monster hit check while they are small. After that it fades them and finally destroys mygo and
 * this component.
 */
using UnityEngine;
using System.Collections;
public class baodien:MonoBehaviour
{
       skillClass.objSkillForAttack myObj;
	bool modelDone;
	GameObject mygo;
	LineRenderer linrend;
	GameObject groundgongmau;
       void Start()
       {}
	public void Install(skillClass.objSkillForAttack sobj)
	{
		myObj=sobj;
		StartCoroutine("startme");
       
	}
	int km;
       bool isattack;
	/// <summary>
	/// mypos.Length, which is 2, sets the vertex count of each beam's line.
	/// </summary>
	Vector3[] mypos=new Vector3[2];	
       float sca=10;
       GameObject[] grgr=new GameObject[5];
       float al=1;
	IEnumerator startme()
	{
	
               myObj.y=myObj.posPlayer.y;
		mypos[0]=new Vector3(myObj.x,myObj.y,myObj.z);
             
		mygo=new GameObject();
		mygo.name="SkillId"+myObj.loaiSkill;
		mygo.transform.SetParent(this.transform);
		mygo.transform.localEulerAngles=new Vector3(myObj.gocX,myObj.gocY,myObj.gocZ);
		mygo.transform.localPosition=new Vector3(myObj.x,myObj.y,myObj.z);
		
		
		// concon is a template beam: its line and its "gr" ground effect are cloned five times,
		// and concon is destroyed once the clones exist.
		GameObject concon=new GameObject();
		concon.transform.SetParent(mygo.transform);
		concon.transform.localPosition=Vector3.zero;
		concon.transform.localEulerAngles=Vector3.zero;
		
			linrend=concon.AddComponent<LineRenderer>();
			linrend.SetPosition(0,new Vector3(myObj.x,myObj.y+1000,myObj.z));
			linrend.SetVertexCount(mypos.Length);
			linrend.SetWidth(64,64);
			linrend.material=Config.matelight;
			linrend.material.SetFloat("_XScrollSpeed",-50);
			linrend.material.SetFloat("_alphabase",5);
		lorvotro.effchecker(13);
			linrend.SetPosition(1,mygo.transform.localPosition);
		
		groundgongmau=Instantiate(Config.effnew[13]) as GameObject;
		groundgongmau.transform.SetParent(concon.transform);
		groundgongmau.name="gr";
		groundgongmau.transform.localPosition=Vector3.zero;
		groundgongmau.transform.localEulerAngles=Vector3.zero;
		groundgongmau.transform.localScale=new Vector3(sca,sca,sca);
		groundgongmau.renderer.material.SetFloat("_alphabase",1f);
		groundgongmau.renderer.material.SetColor("_RedColor",Color.white);
		groundgongmau.renderer.material.SetColor("_GreenColor",Color.white);
		groundgongmau.renderer.material.SetColor("_BlueColor",Color.blue);
		for (int i=0;i<5;i++)
		{
			Vector3  randomPos= Random.insideUnitSphere*400;
			randomPos.y=myObj.posPlayer.y;
			GameObject cloneto=Instantiate(concon) as GameObject;
			LineRenderer linetr;
			linetr=cloneto.GetComponent<LineRenderer>();
			float gtrd=(float)Random.Range(10,64);
			linetr.SetWidth(gtrd,gtrd);
			cloneto.transform.parent=mygo.transform;
			
			cloneto.transform.localPosition=Vector3.zero;
			// Each clone turns 72*i degrees (0, 72, 144, 216, 288) and moves out 200 to 299 units,
			// which spaces the beams evenly on a ring around mygo.
			cloneto.transform.Rotate(0,72*i,0);
			cloneto.transform.Translate(0,0,200+Random.Range(0,100));
		
			Vector3 po=cloneto.transform.TransformPoint(Vector3.zero);
			// Each beam runs from 1000 units above the clone's world point down to that point.
			linetr.SetPosition(0,new Vector3(po.x,po.y+1000,po.z));
			linetr.SetPosition(1,new Vector3(po.x,po.y,po.z));
		lorvotro.AddEff(po,21,1,100);
			// grgr keeps each clone's ground effect for Update; during the 0.01 s waits modelDone
			// is still false, so Update does nothing until all five exist.
			grgr[i]=cloneto.transform.Find("gr").gameObject;
			yield return new WaitForSeconds(0.01f);
		}
		modelDone=true;
		Destroy(concon);
		yield break;
	}
	void Update ()
       {
		if (!modelDone)
		{
			return;

		}
		// sca grows 80 per second from 10. For the 0.25 s it takes to reach 30 the ground effects
		// scale up; after that al falls 5 per second, and everything is removed about 0.2 s later.
		sca+=80.0f*Time.deltaTime;
               // The check runs once, while sca is between 10 and 20. At 60 fps sca is about 11.3
               // on the first frame, so it runs then; a first frame of 0.125 s or longer would
               // carry sca past 20 and skip the check.
               if (sca<20&&sca>10&&!isattack)
               {
                     Config.velvevelMonsterClass.checkSkillVsAllMonster(myObj,true,false);
                     isattack=true;

               }
               if (sca<30)
               {
                       for (int i=0;i<5;i++)
                       {
                               grgr[i].transform.localScale=new Vector3(sca,sca,sca);
                       }
               }
               else
               {
                       al-=5.0f*Time.deltaTime;
                       for (int i=0;i<5;i++)
                       {
                               grgr[i].renderer.material.SetFloat("_alphabase",al);
                       }
                       if (al<0)
		{
			GameObject.Destroy(mygo);
				        GameObject.Destroy(this);           
		}
               }
	}
}
