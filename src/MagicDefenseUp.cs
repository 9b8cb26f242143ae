/*
 * Plays a ring-and-cup aura around the caster and applies its effect to monsters once. Install
 * stores the skill data and runs startme, which spawns three rings, a cup model and a star effect
 * 20 units above the caster, tints them, and attaches extra effects to bones of the caster's
 * model. modelDone then makes Update run newupdate each frame. newupdate tracks elapsed
 * milliseconds in km and fires one hit check at 300 ms. It then scales and fades the pieces and
 * destroys them and this component once both fades end, or at 10 seconds at the latest.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MagicDefenseUp : MonoBehaviour
{
    skillClass.objSkillForAttack myObj;
    bool modelDone;
    GameObject go1;
    GameObject[] listgo;
    GameObject tongvong, myItem, vong1, vong2, vong3, effsao, cup;
   
    /// <summary>
    /// km is elapsed time in milliseconds. alv1 starts at 0 and is vong1's fade-in alpha. myScale
    /// is vong3's growing scale, starting at 20.
    /// </summary>
    float km,alv1, myScale = 20f;

    float al1 = 1;
	float alv2 = 1;
	float alv3 = 1;
	bool attack;
	bool donev1;
    // Use this for initialization
    void Start()
    {
      
    }

    public void Install(skillClass.objSkillForAttack sobj)
    {
        myObj = sobj;

        StartCoroutine("startme");
    }

    IEnumerator startme()
    {

		// Skill 136 uses a red tint and effect 101 for the star; every other skill keeps effect 98
		// and the default tint.
		string skillll = "7AFFCA";
		int effsaox = 98;
		if (myObj.loaiSkill == 136){
			effsaox = 101;
			skillll = "FF0000";
		}
		Color xcolor = lorvotro.ParseColor (skillll);
		// Each effect index is passed to lorvotro.effchecker before Config.effnew is read at that
		// index.
		lorvotro.effchecker (97);
		vong1 = Instantiate (Config.effnew [97]) as GameObject;
		vong1.transform.parent = transform;
		vong1.transform.localEulerAngles = new Vector3 (0, 0, 0);
		vong1.transform.localScale = new Vector3 (100, 100, 100);
		vong1.transform.localPosition = new Vector3 (myObj.posPlayer.x, myObj.posPlayer.y + 20, myObj.posPlayer.z);

		lorvotro.effchecker (96);
		cup = Instantiate (Config.effnew [96]) as GameObject;
		cup.transform.parent = transform;
		cup.transform.localEulerAngles = new Vector3 (0, 0, 0);
		cup.transform.localScale = new Vector3 (80, 80, 80);
		cup.transform.localPosition = new Vector3 (myObj.posPlayer.x, myObj.posPlayer.y + 20, myObj.posPlayer.z);

		lorvotro.effchecker (effsaox);
		effsao = Instantiate (Config.effnew [effsaox]) as GameObject;
		effsao.transform.parent = transform;
		effsao.transform.localEulerAngles = new Vector3 (270, 0, 0);
		effsao.transform.localScale = new Vector3 (1, 1, 1);
		effsao.transform.localPosition = new Vector3 (myObj.posPlayer.x, myObj.posPlayer.y + 20, myObj.posPlayer.z);

		lorvotro.effchecker (97);
		vong2 = Instantiate (Config.effnew [97]) as GameObject;
		vong2.transform.parent = transform;
		vong2.transform.localEulerAngles = new Vector3 (0, 0, 0);
		vong2.transform.localScale = new Vector3 (30, 30, 30);
		vong2.transform.localPosition = new Vector3 (myObj.posPlayer.x, myObj.posPlayer.y + 20, myObj.posPlayer.z);


		lorvotro.effchecker (97);
		vong3 = Instantiate (Config.effnew [97]) as GameObject;
		vong3.transform.parent = transform;
		vong3.transform.localEulerAngles = new Vector3 (0, 0, 0);
		vong3.transform.localScale = new Vector3 (myScale, myScale, myScale);
		vong3.transform.localPosition = new Vector3 (myObj.posPlayer.x, myObj.posPlayer.y + 20, myObj.posPlayer.z);

		Material[] aoMaterialx = vong1.gameObject.GetComponent<Renderer> ().materials;
		if (aoMaterialx != null) {
			for (int i = 0; i < aoMaterialx.Length; i++) {
				aoMaterialx [i].SetColor ("_colorBase", xcolor);
				// vong1 starts fully transparent so newupdate can fade it in.
				aoMaterialx [i].SetFloat ("_alphabase", 0);
			}
		}
		Transform ptrans = World.arr[myObj.ai].obj.masterBone;
		// e4b lists bone names and e4bid the matching effect indices, read in parallel. Each
		// effect is parented to the named bone under the caster's masterBone and centered on it.
		listgo = new GameObject[skillClass.skillArr[myObj.loaiSkill].e4b.Length] ;
		
		for (int i = 0; i < skillClass.skillArr[myObj.loaiSkill].e4b.Length; i++)
		{
			lorvotro.effchecker(skillClass.skillArr[myObj.loaiSkill].e4bid[i]);
			listgo[i] = Instantiate(Config.effnew[skillClass.skillArr[myObj.loaiSkill].e4bid[i]]) as GameObject;
			listgo[i].name = "Eff "+myObj.loaiSkill+", id:"+i;
			listgo[i].transform.parent = ptrans.Find(skillClass.skillArr[myObj.loaiSkill].e4b[i]);
			listgo[i].transform.localPosition = Vector3.zero;
		}

		// Only the cup's SMDImport child carries the renderer that gets tinted.
		aoMaterialx = cup.transform.FindChild("SMDImport").gameObject.GetComponent<Renderer> ().materials;
		if (aoMaterialx != null) {
			for (int i = 0; i < aoMaterialx.Length; i++) {
				aoMaterialx [i].SetColor ("_colorBase", xcolor);				
			}
		}
		aoMaterialx = vong2.gameObject.GetComponent<Renderer> ().materials;
		if (aoMaterialx != null) {
			for (int i = 0; i < aoMaterialx.Length; i++) {
				aoMaterialx [i].SetColor ("_colorBase", xcolor);				
			}
		}

		aoMaterialx = vong3.gameObject.GetComponent<Renderer> ().materials;
		if (aoMaterialx != null) {
			for (int i = 0; i < aoMaterialx.Length; i++) {
				aoMaterialx [i].SetColor ("_colorBase", xcolor);				
			}
		}

        // The cup animation plays once at 0.15 speed; a missing clip only logs a message.
        if (cup.animation["Take 001"])
        {
            cup.animation["Take 001"].wrapMode = WrapMode.Once;
            cup.animation["Take 001"].speed = 0.15f;
        }
        else
        {
            print("Wing loi animation");
        }




        modelDone = true;
        yield break;
    }


    IEnumerator newupdate()
    {
		// At 60 frames per second km grows about 16.7 per frame.
		km += Time.deltaTime*1000;

		// Upper bound on lifetime: everything is torn down after 10 seconds even if the fades have
		// not finished.
		if (km > 10 * 1000)
		{
			Destroy (vong1);
			Destroy (vong2);
			Destroy (vong3);
			Destroy (effsao);
			Destroy (cup);
			for (int i = 0; i < listgo.Length; i++)
			{	
				if (listgo[i] != null)
				{
					Destroy (listgo[i]);
				}
			}
			Destroy (this);
			
			yield break;
		}
		// attack makes the monster check run only once, on the first frame past 300 ms.
		if (km > 300 && !attack)
		{
			attack = true;
			Config.velvevelMonsterClass.checkSkillVsAllMonster(myObj,true);
			attack = true;
		}
		if (!donev1){
			// Fades vong1 from 0 to 0.5 alpha at 0.5 per second, taking about one second, then
			// marks it done.
			if (alv1 < 0.5f){
				alv1 += Time.deltaTime * 0.5f;
				Material[] aoMaterial = vong1.gameObject.GetComponent<Renderer>().materials;
				if (aoMaterial != null) {
					for (int i = 0; i < aoMaterial.Length; i++) {
						aoMaterial[i].SetFloat("_alphabase", alv1);
					}
				}
			}else{
				donev1 = true;
			}
		}
		// vong3 grows from 20 to 100 at 50 per second, about 1.6 seconds. Once myScale passes 20
		// after the first step, its alpha falls from 1 at 1.5 per second and reaches 0 after about
		// 0.67 seconds.
		if (myScale < 100)
		{
			myScale+= Time.deltaTime * 50;
			vong3.transform.localScale = new Vector3(myScale,myScale,myScale);
		}
		if (myScale > 20)
		{
			alv3 -= Time.deltaTime*1.5f;
			Material[] aoMaterial = vong3.gameObject.GetComponent<Renderer>().materials;
			if (aoMaterial != null) {
				for (int i = 0; i < aoMaterial.Length; i++) {
					aoMaterial[i].SetFloat("_alphabase", alv3);
				}
			}
		}
		// Once vong3 is invisible, vong1 (only after its fade-in) and vong2 with the cup fade at
		// 0.5 per second. vong2 needs about two seconds from alpha 1, so the effect usually ends
		// near 2.7 seconds.
		if (alv3 <=0){
			float cantru = Time.deltaTime * 0.5f;
			if (alv1 >0 && donev1){
				alv1 -= cantru;
				Material[] aoMaterial = vong1.gameObject.GetComponent<Renderer>().materials;
				if (aoMaterial != null) {
					for (int i = 0; i < aoMaterial.Length; i++) {
						aoMaterial[i].SetFloat("_alphabase", alv1);
					}
				}
			}
			if (alv2>0) {
				alv2 -= cantru;
				Material[] aoMaterial = vong2.gameObject.GetComponent<Renderer>().materials;
				if (aoMaterial != null) {
					for (int i= 0; i < aoMaterial.Length; i++) {
						aoMaterial[i].SetFloat("_alphabase",alv2);
					}
				}
				aoMaterial = cup.transform.Find("SMDImport").gameObject.GetComponent<Renderer>().materials;
				if (aoMaterial != null) {
					for (int i= 0; i < aoMaterial.Length; i++) {
						// Materials read through .materials are instances named with an "
						// (Instance)" suffix; these two keep their alpha.
						if (aoMaterial[i].name !="flare01 (Instance)" && aoMaterial[i].name !="clouds2 (Instance)"){
							aoMaterial[i].SetFloat("_alphabase",alv2);
						}
					}
				}
			}
			// Normal end: both fades are done, so all spawned objects and this component are
			// destroyed.
			if (alv1 <= 0 && alv2<=0){
				Destroy (vong1);
				Destroy (vong2);
				Destroy (vong3);
				Destroy (effsao);
				Destroy (cup);
				for (int i = 0; i < listgo.Length; i++)
				{	
					if (listgo[i] != null)
					{
						Destroy (listgo[i]);
					}
				}
				Destroy (this);
				yield break;
			}
		}
			





        yield break;
    }
	void checkeffecttrung(){
		if (skillClass.skillArr [myObj.loaiSkill].efftrung != -1) {
		
		}
	}


    // Update is called once per frame
    void Update()
    {
        // Each frame starts a new newupdate. It reaches its yield break within the same call, so
        // it acts like a per-frame method.
        if (modelDone && this != null)
        {
            StartCoroutine("newupdate");
        }
    }
}
