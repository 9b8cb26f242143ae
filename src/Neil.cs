/*
 * Plays a two-stage skill: a ring cluster and creature model at the caster, then blade and burst
 * effects at the target point, with one hit check there. Install stores the skill data and runs
 * startme, which spawns every piece, tints the ring group and hides the target-side pieces at
 * alpha 0. modelDone then lets Update run newupdate each frame. newupdate keeps elapsed
 * milliseconds in titi and schedules by it: target pieces appear at 1200 ms and fade in, and the
 * caster rings fade from 1500 ms. The target fade-out begins after 3000 ms, and all spawned
 * objects plus this component are destroyed after 4000 ms.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class Neil : MonoBehaviour
{
	bool modelDone;
	skillClass.objSkillForAttack myObj;

	GameObject vong1, vong2, vong3, vong4, vong5, vong6, ditvong,tongvong, concho,eff1,eff2,eff3,dao1,dao2,dao3;
	float maycm = 400;
	
	/// <summary>
	/// altt is the shared alpha of eff1, eff2 and eff3. titi is elapsed time in milliseconds. key1
	/// marks that their fade-in has reached 1.
	/// </summary>
	float altt, titi, trudi,okekm;
	bool fixcho, key1;
	GameObject effectbum;
	bool isattack;

	/// <summary>
	/// al1 is the alpha of the caster-side rings, starting opaque.
	/// </summary>
	float al1 = 1;
	public void Install(skillClass.objSkillForAttack sobj)
	{
		myObj = sobj;
		
		StartCoroutine("startme");
	}
	
	IEnumerator startme()
	{
		// tongvong is an empty parent 20 units above the caster. The ring objects are its
		// children, so a single rotation spins them together.
		tongvong = new GameObject();
		tongvong.transform.parent = transform;
		tongvong.transform.localPosition = new Vector3(myObj.posPlayer.x, myObj.posPlayer.y + 20, myObj.posPlayer.z);
		
		lorvotro.effchecker (86);
		ditvong = Instantiate (Config.effnew [86]) as GameObject;
		ditvong.transform.parent = tongvong.transform;
		ditvong.transform.localEulerAngles = new Vector3 (0, 0, 0);
		ditvong.transform.localScale = new Vector3 (30, 30, 30);
		ditvong.transform.localPosition = Vector3.zero;
		
		maycm = UnityEngine.Random.Range (200, 700);
		
		lorvotro.effchecker (126);
		concho = Instantiate (Config.effnew [126]) as GameObject;
		concho.transform.parent = transform;
		concho.transform.localEulerAngles = new Vector3 (myObj.gocX, myObj.gocY, myObj.gocZ);
		concho.transform.localScale = new Vector3 (100, 100, 100);
		concho.transform.localPosition = new Vector3(myObj.posPlayer.x, myObj.posPlayer.y + 20, myObj.posPlayer.z);
		// Translate works in the object's own space, so concho sits 80 units ahead of the caster
		// along the skill's rotation.
		concho.transform.Translate (new Vector3 (0, 0, 80));
		if (concho.animation["Take 001"]){
			concho.animation["Take 001"].speed = 0.25f;
		}
		
		lorvotro.effchecker (133);
		dao1 = Instantiate (Config.effnew [133]) as GameObject;
		dao1.transform.parent = transform;
		dao1.transform.localEulerAngles = new Vector3 (myObj.gocX, myObj.gocY, myObj.gocZ);
		dao1.transform.localScale = new Vector3 (100, 100, 100);
		// The three dao objects sit at the target point dich, 20 units up, and stay hidden until
		// 1200 ms.
		dao1.transform.localPosition = new Vector3(myObj.dich.x, myObj.dich.y + 20, myObj.dich.z);
		
		lorvotro.effchecker (134);
		dao2 = Instantiate (Config.effnew [134]) as GameObject;
		dao2.transform.parent = transform;
		dao2.transform.localEulerAngles = new Vector3 (myObj.gocX, myObj.gocY, myObj.gocZ);
		dao2.transform.localScale = new Vector3 (100, 100, 100);
		dao2.transform.localPosition = new Vector3(myObj.dich.x, myObj.dich.y + 20, myObj.dich.z);
		
		lorvotro.effchecker (135);
		dao3 = Instantiate (Config.effnew [135]) as GameObject;
		dao3.transform.parent = transform;
		dao3.transform.localEulerAngles = new Vector3 (myObj.gocX, myObj.gocY, myObj.gocZ);
		dao3.transform.localScale = new Vector3 (100, 100, 100);
		dao3.transform.localPosition = new Vector3(myObj.dich.x, myObj.dich.y + 20, myObj.dich.z);
		
		if (dao1.animation["Take 001"]){
			dao1.animation["Take 001"].speed = 0.25f;
		}
		if (dao2.animation["Take 001"]){
			dao2.animation["Take 001"].speed = 0.25f;
		}
		if (dao3.animation["Take 001"]){
			dao3.animation["Take 001"].speed = 0.25f;
		}
		
		dao1.SetActive(false);
		dao2.SetActive(false);
		dao3.SetActive(false);
		
		lorvotro.effchecker (131);
		eff1 = Instantiate (Config.effnew [131]) as GameObject;
		eff1.transform.parent = transform;
		eff1.transform.localEulerAngles = new Vector3 (myObj.gocX, myObj.gocY, myObj.gocZ);
		eff1.transform.localScale = new Vector3 (100, 100, 100);
		// eff1 starts at concho and is moved 20 units further forward. eff2 reuses effect 131 at
		// double scale on the target, next to eff3.
		eff1.transform.localPosition = concho.transform.localPosition;
		eff1.transform.Translate (new Vector3 (0, 0, 20));
		
		
		eff2 = Instantiate (Config.effnew [131]) as GameObject;
		eff2.transform.parent = transform;
		eff2.transform.localEulerAngles = new Vector3 (myObj.gocX, myObj.gocY, myObj.gocZ);
		eff2.transform.localScale = new Vector3 (200, 200, 200);
		eff2.transform.localPosition = new Vector3(myObj.dich.x, myObj.dich.y + 20, myObj.dich.z);
		
		lorvotro.effchecker (132);
		eff3 = Instantiate (Config.effnew [132]) as GameObject;
		eff3.transform.parent = transform;
		eff3.transform.localEulerAngles = new Vector3 (myObj.gocX, myObj.gocY, myObj.gocZ);
		eff3.transform.localScale = new Vector3 (100, 100, 100);
		eff3.transform.localPosition = new Vector3(myObj.dich.x, myObj.dich.y + 20, myObj.dich.z);
		
		lorvotro.effchecker (118);
		vong1 = Instantiate (Config.effnew [118]) as GameObject;
		vong1.transform.parent = tongvong.transform;
		vong1.transform.localEulerAngles = new Vector3 (0, 0, 0);
		vong1.transform.localScale = new Vector3(100, 100, 100);
		vong1.transform.localPosition = Vector3.zero;
		
		lorvotro.effchecker (130);
		effectbum = Instantiate (Config.effnew [130]) as GameObject;
		effectbum.transform.parent = transform;
		effectbum.transform.localEulerAngles = new Vector3 (0, 0, 0);
		effectbum.transform.localPosition = new Vector3(myObj.dich.x, myObj.dich.y + 100, myObj.dich.z);
		// effectbum is placed 100 units above the target and left inactive.
		effectbum.SetActive(false);
		
		lorvotro.effchecker (119);
		vong2 = Instantiate (Config.effnew [119]) as GameObject;
		vong2.transform.parent = tongvong.transform;
		vong2.transform.localEulerAngles = new Vector3 (0, 0, 0);
		vong2.transform.localScale = new Vector3(100, 100, 100);
		vong2.transform.localPosition = Vector3.zero;
		
		lorvotro.effchecker (121);
		vong3 = Instantiate (Config.effnew [121]) as GameObject;
		vong3.transform.parent = tongvong.transform;
		vong3.transform.localEulerAngles = new Vector3 (0, 0, 0);
		vong3.transform.localScale = new Vector3(100, 100, 100);
		vong3.transform.localPosition = Vector3.zero;
		
		lorvotro.effchecker (122);
		vong4 = Instantiate (Config.effnew [122]) as GameObject;
		vong4.transform.parent = tongvong.transform;
		vong4.transform.localEulerAngles = new Vector3 (0, 0, 0);
		vong4.transform.localScale = new Vector3(100, 100, 100);
		vong4.transform.localPosition = Vector3.zero;
		
		lorvotro.effchecker (123);
		vong5 = Instantiate (Config.effnew [123]) as GameObject;
		vong5.transform.parent = tongvong.transform;
		vong5.transform.localEulerAngles = new Vector3 (0, 0, 0);
		vong5.transform.localScale = new Vector3(100, 100, 100);
		vong5.transform.localPosition = Vector3.zero;
		
		lorvotro.effchecker (124);
		vong6 = Instantiate (Config.effnew [124]) as GameObject;
		vong6.transform.parent = tongvong.transform;
		vong6.transform.localEulerAngles = new Vector3 (0, 0, 0);
		vong6.transform.localScale = new Vector3(100, 100, 100);
		vong6.transform.localPosition = Vector3.zero;
		
		string skillll = "FF9C38";
		// Skills 140 and 141 pick their own tint; any other skill keeps the default color.
		if (myObj.loaiSkill == 140)
		{
			skillll = "389CFF";
		}else if (myObj.loaiSkill == 141)
		{
			skillll = "FF99FF";
		}
		
		Color xcolor = lorvotro.ParseColor (skillll);
		
		Material[] aoMaterial= null;
		// Walks every direct child of tongvong, which here is ditvong and the six rings. It tints
		// the SMDImport child's renderer when one exists, otherwise the child's own renderer.
		foreach (Transform tk in tongvong.transform){
			if (tk.FindChild("SMDImport") == null){
				aoMaterial = tk.gameObject.GetComponent<Renderer>().materials;
			}else{
				aoMaterial = tk.FindChild("SMDImport").gameObject.GetComponent<Renderer>().materials;
			}
			if (aoMaterial != null) {
				for (int i= 0; i < aoMaterial.Length; i++) {
					aoMaterial[i].SetColor("_colorBase",xcolor);
				}
			}
		}
		
		// eff1 to eff3 start transparent and inactive so newupdate can show them and fade them in.
		aoMaterial = eff1.transform.Find("SMDImport").gameObject.GetComponent<Renderer>().materials;
		if (aoMaterial != null) {
			for (int i= 0; i < aoMaterial.Length; i++) {
				aoMaterial[i].SetFloat("_alphabase",0);
			}
		}
		aoMaterial = eff2.transform.Find("SMDImport").gameObject.GetComponent<Renderer>().materials;
		if (aoMaterial != null) {
			for (int i= 0; i < aoMaterial.Length; i++) {
				aoMaterial[i].SetFloat("_alphabase",0);
			}
		}
		aoMaterial = eff3.transform.Find("SMDImport").gameObject.GetComponent<Renderer>().materials;
		if (aoMaterial != null) {
			for (int i= 0; i < aoMaterial.Length; i++) {
				aoMaterial[i].SetFloat("_alphabase",0);
			}
		}
		eff1.SetActive(false);
		eff2.SetActive(false);
		eff3.SetActive(false);	
		
		modelDone = true;
		yield break;
	}
	
	void Start()
	{

	}
	IEnumerator newupdate()
	{

		// Checked before titi advances, so teardown happens on the first frame after titi passes
		// 4000.
		if (titi > 4000)
		{
			Destroy (concho);
			Destroy (tongvong);
			Destroy (ditvong);
			Destroy (effectbum);
			
			Destroy (eff1);
			Destroy (eff2);
			Destroy (eff3);
			Destroy (dao1);
			Destroy (dao2);
			Destroy (dao3);
			
			Destroy (this);
			yield break;
		}	
		
		Material[] aoMaterial = null;
		if (titi > 1200)
		{
			if (!eff1.activeSelf){
				eff1.SetActive(true);
			}
			if (!eff2.activeSelf){
				eff2.SetActive(true);
			}
			if (!eff3.activeSelf){
				eff3.SetActive(true);
			}
			if (!dao1.activeSelf){
				dao1.SetActive(true);
			}
			if (!dao2.activeSelf){
				dao2.SetActive(true);
			}
			if (!dao3.activeSelf){
				dao3.SetActive(true);
			}
			// Fades eff1 to eff3 in at 1.5 per second, about 0.67 seconds from 1200 ms. The first
			// frame that sees altt at 1 or more sets key1 instead.
			if (!key1 && altt <1f) {
				altt += Time.deltaTime * 1.5f;
				aoMaterial = eff1.transform.Find("SMDImport").gameObject.GetComponent<Renderer>().materials;
				if (aoMaterial != null) {
					for (int i= 0; i < aoMaterial.Length; i++) {
						aoMaterial[i].SetFloat("_alphabase",altt);
					}
				}
				aoMaterial = eff2.transform.Find("SMDImport").gameObject.GetComponent<Renderer>().materials;
				if (aoMaterial != null) {
					for (int i= 0; i < aoMaterial.Length; i++) {
						aoMaterial[i].SetFloat("_alphabase",altt);
					}
				}
				aoMaterial = eff3.transform.Find("SMDImport").gameObject.GetComponent<Renderer>().materials;
				if (aoMaterial != null) {
					for (int i= 0; i < aoMaterial.Length; i++) {
						aoMaterial[i].SetFloat("_alphabase",altt);
					}		
				}	
			} else if (altt >= 1f && !key1){
				key1 = true;
			}
		}
		
		// After 3000 ms the same three fade out at the same rate. key1 keeps this from starting
		// before the fade-in has finished.
		if (altt > 0f && titi > 3000 && key1){
			altt -= Time.deltaTime * 1.5f;
			aoMaterial = eff1.transform.Find("SMDImport").gameObject.GetComponent<Renderer>().materials;
			if (aoMaterial != null) {
				for (int i= 0; i < aoMaterial.Length; i++) {
					aoMaterial[i].SetFloat("_alphabase",altt);
				}
			}
			aoMaterial = eff2.transform.Find("SMDImport").gameObject.GetComponent<Renderer>().materials;
			if (aoMaterial != null) {
				for (int i= 0; i < aoMaterial.Length; i++) {
					aoMaterial[i].SetFloat("_alphabase",altt);
				}
			}
			aoMaterial = eff3.transform.Find("SMDImport").gameObject.GetComponent<Renderer>().materials;
			if (aoMaterial != null) {
				for (int i= 0; i < aoMaterial.Length; i++) {
					aoMaterial[i].SetFloat("_alphabase",altt);
				}
			}
		}
		
		// The ring group turns 100 degrees per second about its vertical axis. ditvong's Plane
		// child turns 200 degrees per second in the opposite direction about its own axis.
		tongvong.transform.Rotate (new Vector3(0,Time.deltaTime*100,0));
		ditvong.transform.Find("Plane").Rotate(new Vector3(0,-Time.deltaTime*200,0));
		titi += Time.deltaTime*1000;
		
		// From 1500 ms al1 falls at 1.5 per second, reaching 0 about 0.67 seconds later. It is
		// applied to ditvong's Plane and every child of tongvong, using the same renderer lookup
		// as startme.
		if (titi > 1500)
		{
			al1 -= Time.deltaTime*1.5f;
			aoMaterial = ditvong.transform.Find("Plane").gameObject.GetComponent<Renderer>().materials;
			if (aoMaterial != null) {
				for (int i = 0; i < aoMaterial.Length; i++) {
					aoMaterial[i].SetFloat("_alphabase", al1);
				}
			}
			
			foreach (Transform tk in tongvong.transform){
				if (tk.FindChild("SMDImport") == null){
					aoMaterial = tk.gameObject.GetComponent<Renderer>().materials;
				}else{
					aoMaterial = tk.FindChild("SMDImport").gameObject.GetComponent<Renderer>().materials;
				}
				if (aoMaterial != null) {
					for (int i= 0; i < aoMaterial.Length; i++) {
						aoMaterial[i].SetFloat("_alphabase",al1);
					}
				}
			}
			
		}
		
		// Runs once, only for the local caster's skill. The skill position is moved to the target
		// point before the monster check, so hits are tested there rather than at the caster.
		if (titi > 1500 && !isattack && myObj.isMe==1)
		{
			myObj.x = myObj.dich.x;
			myObj.z = myObj.dich.z;
			Config.velvevelMonsterClass.checkSkillVsAllMonster(myObj,true);
			isattack = true;
		}
		
		yield break;
	}
	
	
	
	
	// Update is called once per frame
	void Update()
	{
		// Starting newupdate each frame works as a per-frame method because it ends at its yield
		// break inside the StartCoroutine call.
		if (modelDone && this != null)
		{
			StartCoroutine("newupdate");
		}
	}
}
