/*
 * Plays a timed area skill around the player: four wandering ghosts, a spinning stack of ring
 * effects and a smoke effect, with repeated damage checks. Install runs startme, which builds
 * everything, tints the rings by skill type and sets modelDone. Update then starts newupdate every
 * frame, and each call runs to completion as a single step. titi collects elapsed milliseconds and
 * drives each phase in turn: ring fade, five damage ticks, ghost fade, and teardown.
 */
using UnityEngine;
using System.Collections;

public class GhostPhantom : MonoBehaviour {
	
	private bool modelDone;
	private skillClass.objSkillForAttack myObj;
	private GameObject vong1;
	private GameObject vong2;
	private GameObject vong3;
	private GameObject vong4;
	private GameObject vong5;
	private GameObject vong6;
	
	
	private GameObject ditvong;
	private GameObject tongvong;
	/// <summary>
	/// Always holds exactly four ghosts; newupdate loops over indices 0–3 without checking for
	/// null.
	/// </summary>
	private GameObject[] ghost;
	private GameObject effkhoi;
	private float titi;
	private int att;
	
	private float al1=1;
	private float alghost=1;
	
	public void Install(skillClass.objSkillForAttack sobj){
		myObj=sobj;
		StartCoroutine("startme");
	}
	
	IEnumerator startme(){
		
		// Each Config.effnew slot is preceded by a lorvotro.effchecker call with the same index
		// before it is instantiated.
		ghost=new GameObject[4];
		
		lorvotro.effchecker(125);
		GameObject motghost=Instantiate(Config.effnew[125]) as GameObject;
		motghost.transform.SetParent(transform);
		motghost.transform.eulerAngles=new Vector3(0,0,0);
		motghost.transform.localScale=new Vector3(150,150,150);
		motghost.transform.localPosition=new Vector3(myObj.posPlayer.x+Random.Range(-100,300),myObj.posPlayer.y+20,myObj.posPlayer.z+Random.Range(-100,300));
		if((bool)motghost.animation["Take 001"]){
			motghost.animation["Take 001"].wrapMode=WrapMode.Loop;
			motghost.animation["Take 001"].speed=0.25f;
		}

		ghost[0]=motghost;
		
		for(int i=1;i<4;i++){
			// The copies come from motghost after its animation has been set, so they inherit the
			// same looping animation state.
			ghost[i]=Instantiate(motghost) as GameObject;
			ghost[i].transform.SetParent(transform);
			ghost[i].transform.eulerAngles=new Vector3(0,Random.Range(0,360),0);
			ghost[i].transform.localScale=new Vector3(150,150,150);
			ghost[i].transform.localPosition=new Vector3(myObj.posPlayer.x+Random.Range(-100,300),myObj.posPlayer.y+20,myObj.posPlayer.z+Random.Range(-100,300));
			// Translate runs after the random yaw is set, so this extra ±300 scatter follows each
			// ghost's own facing.
			ghost[i].transform.Translate(new Vector3(Random.Range(-300,300),0,Random.Range(-300,300)));
			if((bool)ghost[i].animation["Take 001"]){
			ghost[i].animation["Take 001"].wrapMode=WrapMode.Loop;
			ghost[i].animation["Take 001"].speed=0.25f;
		}

		}
		
		// tongvong is the parent of the centre piece and all six rings, so a single Rotate spins
		// them together and a single Destroy removes them all.
		tongvong=new GameObject();
		tongvong.transform.SetParent(transform);

		tongvong.transform.localPosition=new Vector3(myObj.posPlayer.x,myObj.posPlayer.y+20,myObj.posPlayer.z);

		lorvotro.effchecker(86);
		ditvong=Instantiate(Config.effnew[86]) as GameObject;
		ditvong.transform.SetParent(tongvong.transform);
		ditvong.transform.localEulerAngles=new Vector3(0,0,0);
		ditvong.transform.localScale=new Vector3(30,30,30);
		ditvong.transform.localPosition=Vector3.zero;
		
		
		lorvotro.effchecker(118);
		vong1=Instantiate(Config.effnew[118]) as GameObject;
		vong1.transform.SetParent(tongvong.transform);
		vong1.transform.localEulerAngles=new Vector3(0,0,0);
		vong1.transform.localScale=new Vector3(100,100,100);
		vong1.transform.localPosition=Vector3.zero;
		
		lorvotro.effchecker(128);
		effkhoi=Instantiate(Config.effnew[128]) as GameObject;
		// The smoke effect sits at the same spot but is parented to this object, not tongvong, so
		// it does not spin.
		effkhoi.transform.SetParent(transform);
		effkhoi.transform.localEulerAngles=new Vector3(0,0,0);
		effkhoi.transform.localScale=new Vector3(1,1,1);
		effkhoi.transform.localPosition=new Vector3(myObj.posPlayer.x,myObj.posPlayer.y+20,myObj.posPlayer.z);
		
		lorvotro.effchecker(119);
		vong2=Instantiate(Config.effnew[119]) as GameObject;
		vong2.transform.SetParent(tongvong.transform);
		vong2.transform.localEulerAngles=new Vector3(0,0,0);
		vong2.transform.localScale=new Vector3(100,100,100);
		vong2.transform.localPosition=Vector3.zero;
		
		lorvotro.effchecker(121);
		vong3=Instantiate(Config.effnew[121]) as GameObject;
		vong3.transform.SetParent(tongvong.transform);
		vong3.transform.localEulerAngles=new Vector3(0,0,0);
		vong3.transform.localScale=new Vector3(100,100,100);
		vong3.transform.localPosition=Vector3.zero;
		
		lorvotro.effchecker(122);
		vong4=Instantiate(Config.effnew[122]) as GameObject;
		vong4.transform.SetParent(tongvong.transform);
		vong4.transform.localEulerAngles=new Vector3(0,0,0);
		vong4.transform.localScale=new Vector3(100,100,100);
		vong4.transform.localPosition=Vector3.zero;
		
		lorvotro.effchecker(123);
		vong5=Instantiate(Config.effnew[123]) as GameObject;
		vong5.transform.SetParent(tongvong.transform);
		vong5.transform.localEulerAngles=new Vector3(0,0,0);
		vong5.transform.localScale=new Vector3(100,100,100);
		vong5.transform.localPosition=Vector3.zero;
		
		lorvotro.effchecker(124);
		vong6=Instantiate(Config.effnew[124]) as GameObject;
		vong6.transform.SetParent(tongvong.transform);
		vong6.transform.localEulerAngles=new Vector3(0,0,0);
		vong6.transform.localScale=new Vector3(100,100,100);
		vong6.transform.localPosition=Vector3.zero;
		
		// Skill 140 gets a blue tint, skill 141 pink, and every other skill keeps this orange
		// default.
		string skillll="FF9C38";
		//Xet loai skill
		if(myObj.loaiSkill==140){
			skillll="389CFF";	
		}else if(myObj.loaiSkill==141){
			skillll="FF99FF";	
		}
		Color xcolor=lorvotro.ParseColor(skillll);
		Material[] aoMaterial=null;
		
		foreach(Transform tk in tongvong.transform){
			// Some effect prefabs keep their renderer on a child named SMDImport; otherwise the
			// renderer is expected on the ring object itself.
			if(tk.FindChild("SMDImport")==null){
				aoMaterial=tk.gameObject.renderer.materials;
			}else{
				aoMaterial=tk.FindChild("SMDImport").gameObject.renderer.materials;
			}
			




			if(aoMaterial!=null){
			for(int i=0;i<aoMaterial.Length;i++){
					aoMaterial[i].SetColor("_colorBase",xcolor);
			}
			}

		}		
		

		
		modelDone=true;
		yield break;
		
	}
	
	
	void Start () {
		
	}
	
	IEnumerator newupdate(){
		
		// The rings turn at 100 degrees per second, while the centre plane turns the other way at
		// 200.
		tongvong.transform.Rotate(new Vector3(0,Time.deltaTime*100,0)); 
		ditvong.transform.Find("Plane").Rotate(new Vector3(0,-Time.deltaTime*200,0)); 
		
		

		Material[] aoMaterial=null;
		
		titi+=Time.deltaTime*1000;
		// After 1.5 s, al1 loses 1.5 per second, so the rings are transparent about 0.67 s later,
		// near 2170 ms.
		if(titi>1500){
			al1-=Time.deltaTime*1.5f;
			
			aoMaterial=ditvong.transform.Find("Plane").gameObject.renderer.materials;
			if(aoMaterial!=null){
			for(int i=0;i<aoMaterial.Length;i++){
				aoMaterial[i].SetFloat("_alphabase",al1);			
			}
			}


			
			
			foreach(Transform tk in tongvong.transform){
				if(tk.FindChild("SMDImport")==null){
					aoMaterial=tk.gameObject.renderer.materials;
				}else{
					aoMaterial=tk.FindChild("SMDImport").gameObject.renderer.materials;
				}
				if(aoMaterial!=null){
					for(int i=0;i<aoMaterial.Length;i++){
						aoMaterial[i].SetFloat("_alphabase",al1);		
					}
				}

			}			
			
		}
		
		
		
		
		
		// Only the caster's own copy deals damage. att marks the last tick fired, so each
		// threshold (200, 800, 1500, 2200, 3000 ms) hits once. Because this is an else-if chain,
		// at most one tick can fire per frame.
		if(myObj.isMe==1){
		if(titi>200&&att==0){
			att=1;				
			Config.velvevelMonsterClass.checkSkillVsAllMonster(myObj,true);
		}else if(titi>800&&att==1){
			att=2;				
			Config.velvevelMonsterClass.checkSkillVsAllMonster(myObj,true);
		}else if(titi>1500&&att==2){
			att=3;				
			Config.velvevelMonsterClass.checkSkillVsAllMonster(myObj,true);
		}else if(titi>2200&&att==3){
			att=4;				
			Config.velvevelMonsterClass.checkSkillVsAllMonster(myObj,true);
		}else if(titi>3000&&att==4){
			att=5;				
			Config.velvevelMonsterClass.checkSkillVsAllMonster(myObj,true);
		}
		}

		
		
		
		for(int i=0;i<4;i++){
			// Each frame a ghost turns by a fresh random rate (0–359 degrees per second) and moves
			// forward 400 units per second, so it wanders.
			ghost[i].transform.Rotate(new Vector3(0,Random.Range(0,360)*Time.deltaTime,0));
			ghost[i].transform.Translate(new Vector3(0,0,Time.deltaTime*400));
		}
		
		// The ghost fade starts at 4000 ms and drops 1.5 per second, which takes alghost below
		// zero near 4670 ms, before the 6000 ms limit.
		if(titi>4000&&alghost>0){
			alghost-=Time.deltaTime*1.5f;
			
			for(int i=0;i<4;i++){
			aoMaterial=ghost[i].transform.Find("SMDImport").gameObject.renderer.materials;
				if(aoMaterial!=null){
					for(int ii=0;ii<aoMaterial.Length;ii++){
						aoMaterial[ii].SetFloat("_alphabase",alghost);		
					}
				}
			}
			
			
		}
		
		
		// Teardown runs on whichever comes first, the time limit or the finished ghost fade. The
		// rings and centre piece go with tongvong.
		if(titi>6000||alghost<0){
			Destroy(effkhoi);
			Destroy(tongvong);
			for(int i=0;i<4;i++){
				Destroy(ghost[i]);
			}
			Destroy(this);
			yield break;
		}
		

		
	}
	 
	
	
	
	// Update is called once per frame
	void Update () {		
		if(modelDone&&this!=null){
			
			StartCoroutine("newupdate");
		}
	}
	
}
