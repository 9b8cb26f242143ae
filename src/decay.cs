/*
 * Drops a skill object from a random point above the caster onto a target spot, applies one hit
 * check on arrival and fades out. startme creates the falling holder mygo, the target marker
 * dichla, the skill model and two effect models, tints the model and sets modelDone. startme never
 * yields, so all of this is done before Install returns. Update then starts newupdate each frame,
 * which runs at once. Above the target it moves and spins the holder; below it, it counts frames
 * in checkroi to trigger the landing effect, the hit check, the fade and the teardown.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class decay : MonoBehaviour {

	skillClass.objSkillForAttack myObj;
	bool modelDone;
	GameObject mygo,enddecay,dichla;
	GameObject myItem;
	float al=1;
	int baonhieu;
	/// <summary>
	/// Fall speed in units per frame. It grows by 10 each frame, so the first frame moves 20 and
	/// the next 30; after n frames the holder has dropped 10n + 5n(n+1) units, which is 650 after
	/// 10 frames.
	/// </summary>
	int tinhtien = 10;
	int checklanmay;
	int thoi;
	/// <summary>
	/// Counts frames spent below the target height: on frame 1 the landing effect and hit check
	/// fire, and above 30 everything is destroyed.
	/// </summary>
	int checkroi;
	Vector2 lastCheckPost;
	// Use this for initialization
	void Start () {
	
    }
	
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
		if (Config.hienskillme) {
			myItem = (GameObject)Instantiate (skillClass.skillArr [myObj.loaiSkill].obj);
		}else{
			myItem=new GameObject();
		}
		myItem.transform.SetParent(mygo.transform);
		if (myItem == null)
		{
			myItem = new GameObject();
			print("Fuck deck co ah");
		}
		myItem.transform.localScale=	new Vector3(100 ,100 ,100) ;
		// The start point is 0 to 400 along x, 400 to 1400 above and 0 to 500 along z from the
		// caster's skill point.
		mygo.transform.localPosition=new Vector3(myObj.x+Random.Range(0,400),myObj.y+400+Random.Range(0,1000),myObj.z+Random.Range(0,500));
		myItem.transform.localEulerAngles=new Vector3(20,0,0);
		float huongGoc = Mathf.Atan2(mygo.transform.localPosition.x - dichla.transform.localPosition.x, mygo.transform.localPosition.z - dichla.transform.localPosition.z) / 0.017453292F;
		float huongGoc1 = Mathf.Atan2(mygo.transform.localPosition.x - dichla.transform.localPosition.x, mygo.transform.localPosition.y - dichla.transform.localPosition.y) / 0.017453292F;
		float huongGoc2 = Mathf.Atan2(mygo.transform.localPosition.z - dichla.transform.localPosition.z, mygo.transform.localPosition.y - dichla.transform.localPosition.y) / 0.017453292F;
		// Tilts the holder by angles taken from its x/y and z/y offsets to dichla and converted to
		// degrees; the Translate in newupdate moves along this tilted local y axis.
		mygo.transform.localEulerAngles = new Vector3(huongGoc2, 0,-huongGoc1);
		modelDone=true;

		GameObject myeff = lorvotro.loadModelFile (mygo, "skill", "effect/khoidoc", 11, -1, -1);
		enddecay=lorvotro.loadModelFile(mygo,"skill" ,"effect/enddecay",11,-1,-1);
		enddecay.transform.localPosition=new Vector3(0,50,0);
		// Stays hidden until the first frame below the target.
		enddecay.SetActive(false);
		myeff.transform.localScale=new Vector3(100,100,100);

		Material[] aoMaterial=null;
		// The fade starts from 0.9 here, but only the colours are written now; the first
		// _alphabase write comes after landing.
		al-=0.1f;
				if (myItem.transform.FindChild("SMDImport")!=null)
				{
				aoMaterial = myItem.transform.FindChild("SMDImport").gameObject.renderer.materials;}
					if(aoMaterial!=null){
					for(int i=0;i<aoMaterial.Length;i++)
							{
							aoMaterial[i].SetColor("_BlueColor",Color.yellow);
							aoMaterial[i].SetColor("_GreenColor",Color.yellow);
							aoMaterial[i].SetColor("_RedColor",Color.white);
							}
					}
		yield break;
	}

	IEnumerator newupdate()
	{
		if (this== null) {
			yield break;
		}
		// Compares local heights only, so landing is decided by y alone.
		if (mygo.transform.localPosition.y<dichla.transform.localPosition.y)
		{
			checkroi ++;
			// Nine more steps of 0.1 bring alpha to about zero, well before the 30-frame teardown.
			if(al> 0)
			{
				Material[] aoMaterial=null;
				al-=0.1f;
				if (myItem.transform.FindChild("SMDImport")!=null)
				{
					aoMaterial = myItem.transform.FindChild("SMDImport").gameObject.renderer.materials;
				}
				if(aoMaterial!=null){
					for(int i=0;i<aoMaterial.Length;i++)
					{
						
						aoMaterial[i].SetFloat("_alphabase",al);
					}
				}
			}
			if (checkroi==1)
			{
				enddecay.SetActive(true);
			}
			if (checkroi==1){
 
				// The hit check uses the holder's landing x and z, not the original skill point.
				myObj.x=mygo.transform.localPosition.x;
				myObj.z=mygo.transform.localPosition.z;
				Config.velvevelMonsterClass.checkSkillVsAllMonster(myObj,true,false);
			}else if (checkroi>30)
			{
				Destroy(dichla);
				Destroy(enddecay);
				Destroy(myItem);
				Destroy(mygo);
				Destroy(this);
			}
		yield break;
		}
		baonhieu++;
		tinhtien +=10;
		mygo.transform.Translate(0,-tinhtien,0);
		myItem.transform.Rotate(0,10,0);

	yield break;
	}
	// Update is called once per frame
	void Update () {
		if (modelDone && this!=null) {
			StartCoroutine("newupdate");
		}
	}
}
