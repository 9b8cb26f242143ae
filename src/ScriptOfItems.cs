/*
 * Makes each material passed to install pulse its _BlendExl shader value up and down at 0.6 per
 * second, storing the direction in the material's _updown value.
 */
using UnityEngine;

public class ScriptOfItems : MonoBehaviour {
	private Material[] forAo;
	public void install(ItemsClass.arrayMyItems myop,Material[] mateitem){
		this.forAo =mateitem;
		if(myop.exl==1){
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(this.forAo==null) return;
		float bb =0f;
		float uu =0;
		for(int i=0;i<forAo.Length;i++){
			// Materials whose texture name starts with "hide" or that lack _updown are left alone.
			if(forAo[i].mainTexture.name.StartsWith("hide")) continue;
			if(!forAo[i].HasProperty("_updown")) continue;

			bb =forAo[i].GetFloat("_BlendExl");
			uu =forAo[i].GetFloat("_updown");

			if(uu==0){
				// Rising from 0, it passes 1.5 after about 2.5 seconds and then turns downward.
				bb+=0.6f*Time.deltaTime;
				if(bb>1.5f) 
					forAo[i].SetFloat("_updown",1);
			}else{
				bb-=0.6f*Time.deltaTime;
				if(bb<0f) 
					forAo[i].SetFloat("_updown",0);
			}
			forAo[i].SetFloat("_BlendExl",bb);
		}
	}
}
