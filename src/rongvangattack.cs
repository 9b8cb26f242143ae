/*
 * Builds and animates one fixed monster model, entry 413 of Config.velvevelMonsterClass.arMon.
 * CreateMonster loads and parents the prefab, scales the parent, sets up its numbered animation
 * clips and starts clip 7. When the entry's goldenMonster value is 1 or 2, it then replaces the
 * shaders on the model's materials.
 */
using UnityEngine;
using Util;

public class rongvangattack : MonoBehaviour {
	GameObject rongvangbay,gotken;
	Animation boneMons;
	GameObject monObj;
	float hangso;
	int idrong=413;
	// Use this for initialization
	void Start ()
	{
		string uaa;

	}

	void CreateMonster(GameObject parent ,string path,string file){
		GameObject prefab = Storage.LoadPrefab (file);
		if (prefab == null) {
			print("Khong tim duoc monster :"+file);
			return;
		}
		gotken = (GameObject)Instantiate (prefab);
		GO.SetParent (gotken.transform, parent.transform);
		gotken.name = path + " Rongang";
		// The scale is applied to the parent, not to the new instance.
		parent.transform.localScale=Config.velvevelMonsterClass.arMon [idrong].scale;
		boneMons = gotken.animation;
		if (boneMons != null) {
			// Clips are named by digits; only those from "0" to "9" that exist are rewound, looped
			// and given the world monster speed.
			for(int i=0;i<10;i++){
				if(boneMons[""+i]){
					boneMons[""+i].time=0;
					boneMons[""+i].wrapMode = WrapMode.Loop;
					boneMons[""+i].speed=Config.AnimationSpeedWorldObjectsMonster;
				}
			}
			hangso=1/(Config.AnimationSpeedWorldObjectsMonster);

			bonechange("7");

			// Clip 6 alone is then set to play once.
			if (boneMons ["6"] != null)
				boneMons ["6"].wrapMode =WrapMode.Once;
		}
		if (Config.velvevelMonsterClass.arMon [idrong].goldenMonster == 1) {
			Material[] mt=null;
			// renderer.materials returns this renderer's own material copies, so the changes
			// affect only this instance.
			mt = gotken.transform.FindChild ("SMDImport").gameObject.renderer.materials;
			if (mt != null) {
				for(int i=0;i<mt.Length;i++){
					
					// The main texture is saved before the shader swap and set back afterwards.
					Texture tt=mt[i].mainTexture;
					mt[i].shader= Config.glodenMonster;
					
					mt[i].mainTexture=tt;
					mt[i].SetTexture ("_BlendTex", Config.textBlend[0]);
					mt[i].SetTexture ("_BlendTex1", Config.textBlend[0]);
					
					mt[i].SetColor("_colorBase",Config.velvevelMonsterClass.arMon [idrong].glodenMonsterColor);
					mt[i].SetColor("_colorDecan",Config.velvevelMonsterClass.arMon [idrong].glodenMonsterColor);
					mt[i].SetColor("_colorDecan1",Config.velvevelMonsterClass.arMon [idrong].glodenMonsterColor);
					mt[i].SetFloat ("_alphabase", Config.velvevelMonsterClass.arMon [idrong].glodenMonsterColorAlpha);
					mt[i].SetFloat ("_BlendAlpha", 1);
					mt[i].SetFloat ("_BlendAlpha1", 1);
					
					mt[i].SetFloat ("_XScrollSpeed", 0.25f);
					mt[i].SetFloat ("_XScrollSpeed1", -0.25f);
					mt[i].SetFloat ("_YScrollSpeed", -0.25f);
					mt[i].SetFloat ("_YScrollSpeed1", 0.25f);
				}
			}
		}
		else if(Config.velvevelMonsterClass.arMon [idrong].goldenMonster == 2){
			Material[] mt=null;
			mt = gotken.transform.FindChild ("SMDImport").gameObject.renderer.materials;
			if (mt != null) {
				for(int i=0;i<mt.Length;i++){
					
					Texture tt=mt[i].mainTexture;
					mt[i].shader= Config.addShaderMonster;
					mt[i].SetFloat ("_alphabase", Config.velvevelMonsterClass.arMon [idrong].glodenMonsterColorAlpha);
					mt[i].SetColor("_colorBase",Config.velvevelMonsterClass.arMon [idrong].glodenMonsterColor);
				}
			}
		}
	}

	void bonechange (string bon){
		// Rewinds the clip to 0 before playing so it starts from the beginning.
		float cc =0;
		boneMons [bon].time = cc;
		boneMons.Play (bon);
	}
	// Update is called once per frame
	void Update ()
	{

	}
}
