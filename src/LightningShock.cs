/*
 * Plays a lightning strike at the player: a bolt drops from above, then a ring of five blast
 * effects grows and fades, with one damage check. Install runs startme, which builds every piece,
 * hides the ring and sets modelDone. Update then starts newupdate every frame, and each call runs
 * to completion as a single step. km counts elapsed milliseconds, with 5000 ms as a hard limit;
 * slkm tracks how far the bolt has fallen; newscale and alvong drive the ring's growth and fade.
 */
using UnityEngine;
using System.Collections;

public class LightningShock : MonoBehaviour {
	
	private skillClass.objSkillForAttack myObj;
	private bool modelDone;
	GameObject go1;
	GameObject[] oh;
	GameObject tongvong;
	GameObject myItem;
	GameObject samseteff;
	float newscale=10;
	
	float al1=1;
	float alvong=1;
	float km;
	float slkm;
	float okekm;
	bool isattack;//Kiem tra xem da tan cong chua. tan cong moi lan 1 lan
	// Use this for initialization
	void Start () {
	
	}
	
	public void Install(skillClass.objSkillForAttack sobj){
		myObj=sobj;
		StartCoroutine("startme");
	}
	
	IEnumerator startme(){
		myItem =Instantiate(skillClass.skillArr[126].obj) as GameObject;
		myItem.transform.SetParent(transform);
		myItem.transform.localScale=new Vector3(30f,30f,30f);
		myItem.transform.localPosition=new Vector3(myObj.posPlayer.x,myObj.posPlayer.y,myObj.posPlayer.z);
		// The X angle of 90 lays the model flat on the ground, and the random yaw varies its
		// facing on each cast.
		myItem.transform.localEulerAngles=new Vector3(90,Random.Range(-360,360),0);
		
		lorvotro.effchecker(129);
		samseteff=Instantiate(Config.effnew[129]) as GameObject;
		samseteff.transform.SetParent(transform);
		samseteff.transform.eulerAngles=new Vector3(0,0,0);
		samseteff.transform.localPosition=new Vector3(myObj.posPlayer.x,myObj.posPlayer.y+30,myObj.posPlayer.z);
		
		
		oh=new GameObject[5];
		
		lorvotro.effchecker(83);
		go1=Instantiate(Config.effnew[83]) as GameObject;
		go1.transform.SetParent(transform);
		// The bolt starts 350 units above the player, matching the 350 units of descent that slkm
		// measures in newupdate.
		go1.transform.localPosition=new Vector3(myObj.posPlayer.x,myObj.posPlayer.y+350,myObj.posPlayer.z);
		go1.transform.localEulerAngles=new Vector3(myObj.gocX,myObj.gocY,myObj.gocZ);			
		go1.transform.Translate(new Vector3(0,0,-30));
		
		
		tongvong=new GameObject();
		tongvong.transform.SetParent(transform);
		tongvong.transform.localPosition=myObj.posPlayer;
		
		Color xcolor=lorvotro.ParseColor("FF3300");
		
		
		for(int i=0;i<5;i++){
			lorvotro.effchecker(71);
			oh[i]=Instantiate(Config.effnew[71]) as GameObject;
			oh[i].transform.SetParent(tongvong.transform);
			// Five copies spaced 72 degrees apart close the full 360-degree circle. Each is then
			// pushed 150 units outward along its own facing.
			oh[i].transform.localEulerAngles=new Vector3(0,72*i,0);
			oh[i].transform.localPosition=Vector3.zero;
			oh[i].transform.localScale=new Vector3(newscale,newscale,newscale);
			oh[i].transform.Translate(new Vector3(0,20,150));
			
			Material[] aoMaterial=oh[i].gameObject.renderer.materials;
			if(aoMaterial!=null){
			for(int ii=0;ii<aoMaterial.Length;ii++){
				aoMaterial[ii].SetColor("_colorBase",xcolor);
			}
			}
			
			
		}
		
		Material[] aoMaterialx=myItem.gameObject.renderer.materials;
		if(aoMaterialx!=null){
		for(int i=0;i<aoMaterialx.Length;i++){
			aoMaterialx[i].SetColor("_colorBase",xcolor);
		}
		}
		// The ring stays hidden until the bolt has finished its descent.
		tongvong.SetActive(false);
		modelDone=true;	
		yield break;
	}
	IEnumerator newupdate(){
		km+=Time.deltaTime*1000;
		if(km>5000){
			Destroy(myItem);
			Destroy(go1);
			Destroy(samseteff);
			for(int i=0;i<5;i++){
				Destroy(oh[i]);
			}
			
			Destroy(this);
			yield break;
		}
		
		// The bolt falls 1300 units per second while drifting forward 300 per second, so it covers
		// 350 units in about 0.27 s.
		if(slkm<350){
			okekm=Time.deltaTime*1300;
			slkm+=okekm;
			go1.transform.Translate(new Vector3(0,-okekm,Time.deltaTime*300));
			
		}else{
			if(!tongvong.activeSelf){
				
				tongvong.SetActive(true);
			}
			
			// Growing at 200 per second, the ring goes from scale 10 to 50 in about 0.2 s. It then
			// keeps growing while alvong falls 5 per second, so it is gone about 0.2 s later.
			if(newscale<50){
				newscale+=Time.deltaTime*200;
				for(int i=0;i<5;i++){
					oh[i].transform.localScale=new Vector3(newscale,newscale,newscale);
				}
			}else{
				if(alvong<0){
					for(int i=0;i<5;i++){
						Destroy(oh[i]);
					}
					Destroy(samseteff);
					Destroy(myItem);
					Destroy(tongvong);
					Destroy(go1);
					Destroy(this);	
					yield break;
				}
				alvong-=Time.deltaTime*5;
				newscale+=Time.deltaTime*200;
				
				for(int i=0;i<5;i++){
					oh[i].transform.localScale=new Vector3(newscale,newscale,newscale);
					Material[] aoMaterial=oh[i].gameObject.renderer.materials;
					if(aoMaterial!=null){
					for(int ii=0;ii<aoMaterial.Length;ii++){
						if(aoMaterial[ii]!=null){
							aoMaterial[ii].SetFloat("_alphabase",alvong);	
						}
					
					}
					}
				}
				
				
				
			}
		}
		
		
		
		// isattack limits damage to one check, made once 100 ms have passed and only on the
		// caster's own copy.
		if(km>=100){
			if(!isattack){//Kiem tra xem da tan cong x lan
				if(myObj.isMe==1){//kiem tra xem la cua may tan cong khong
					isattack=true;
					// The hit is centred on the player's x/z, where the strike lands.
					myObj.x=myObj.posPlayer.x;
					myObj.z=myObj.posPlayer.z;
						
					Config.velvevelMonsterClass.checkSkillVsAllMonster(myObj);
				}
				
			}
			
		}
		
		
		
		if(al1>0){
			// The ground model loses 0.1 alpha per frame, so it is faded after ten frames.
			al1-=0.1f;

			Material[] aoMaterial=null;
			aoMaterial=myItem.gameObject.renderer.materials;
			if(aoMaterial!=null){
			for(int i=0;i<aoMaterial.Length;i++){
				aoMaterial[i].SetFloat("_alphabase",al1);			
			}
			}
		}
		
		yield break;	
	}
	
	void checkeffecttrung(){
	
		if(skillClass.skillArr[myObj.loaiSkill].efftrung!=-1){
				
		}
				
		
	}
	
	
	// Update is called once per frame
	void Update () {		
		if(modelDone&&this!=null){
			
			StartCoroutine("newupdate");
		}
	}
	
	
}
