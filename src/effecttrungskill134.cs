/*
 * Builds a layered hit effect 100 units above a given point from four prefabs and tints two of
 * them. Update removes everything after five seconds. Until then it grows and spins the two tinted
 * objects, and once their scale passes 80 it fades them out.
 */
using UnityEngine;

public class effecttrungskill134 : MonoBehaviour {
	private bool isdone;
	private GameObject myItems;
	private GameObject effx;
	private GameObject botbieneff;
	private GameObject vong2;
	private float ti;
	/// <summary>
	/// Alpha written into both tinted objects' materials. It drops by 0.05 per frame once the scale
	/// passes 80, so it reaches zero after about 20 frames; growth then stops, but the objects stay
	/// until the timeout.
	/// </summary>
	private float al1 = 1;

	/// <summary>
	/// Shared scale of both tinted objects, starting at 50 and growing by 100 per second.
	/// </summary>
	private float myScale = 50;

	// Use this for initialization
	
	public void install (Vector3 objMaster, int aiai) {
		// The colour is parsed once and set on every material of the SMDImport child of both
		// tinted objects.
		Color newCol = lorvotro.ParseColor("FF66FF");;
		lorvotro.effchecker(91);
		
		myItems = Instantiate(Config.effnew[91]) as GameObject;
		myItems.transform.SetParent(transform);
		myItems.transform.localEulerAngles = new Vector3(0f, 0 ,0f);
		myItems.transform.localScale = new Vector3(myScale, myScale, myScale);
		myItems.transform.localPosition = new Vector3(objMaster.x, objMaster.y + 100, objMaster.z);
		
		
		lorvotro.effchecker(92);
		
		vong2 = Instantiate(Config.effnew[92]) as GameObject;
		vong2.transform.SetParent(transform);
		vong2.transform.localEulerAngles = new Vector3(0f, 0 ,0f);
		vong2.transform.localScale = new Vector3(myScale, myScale, myScale);
		vong2.transform.localPosition = new Vector3(objMaster.x, objMaster.y + 100, objMaster.z);
		
		
		
		lorvotro.effchecker(87);
		botbieneff = Instantiate(Config.effnew[87]) as GameObject;
		botbieneff.transform.SetParent(transform);
		botbieneff.transform.localEulerAngles = new Vector3(0f, 0 ,0f);
		botbieneff.transform.localPosition = new Vector3(objMaster.x, objMaster.y + 100, objMaster.z);
		
		
		
		
		
		Material[] arrMa;
		// Reading renderer.materials gives per-renderer material instances, so the tint changes
		// only these objects.
		arrMa = myItems.transform.Find("SMDImport").gameObject.renderer.materials;
		if(arrMa!=null){
			for(int i=0; i<arrMa.Length;i++){
				
				arrMa[i].SetColor("_colorBase", newCol);
				
			}
		}
		arrMa = vong2.transform.Find("SMDImport").gameObject.renderer.materials;
		if(arrMa!=null){
			for(int i=0; i<arrMa.Length;i++){
				
				arrMa[i].SetColor("_colorBase", newCol);
				
			}
		}
		
		lorvotro.effchecker(85);
		
		effx = Instantiate(Config.effnew[85]) as GameObject;
		effx.transform.SetParent(transform);
		effx.transform.localEulerAngles = new Vector3(0f, 0 ,0f);
		effx.transform.localPosition = new Vector3(objMaster.x, objMaster.y + 100, objMaster.z);
		
		
		
		
		
		isdone = true;
	}
	void Start () {
		
		
		
		
		
		
		
		
	}
	// Update is called once per frame
	void Update () {
		
		ti+= Time.deltaTime*1000;
		// Lifetime is kept in milliseconds: 5000 means five seconds.
		if (ti>5000) {
			Destroy(botbieneff);
			Destroy(myItems);
			Destroy(effx);
			Destroy(vong2);
			Destroy(this);return;
		}
		if (al1>0) {
			myScale+= Time.deltaTime*100 ;
			myItems.transform.localScale = new Vector3(myScale, myScale, myScale);
			myItems.transform.Rotate(new Vector3(0f, 300f * Time.deltaTime, 0f));
			
			vong2.transform.localScale = new Vector3(myScale, myScale, myScale);
			vong2.transform.Rotate(new Vector3(0f, 300f * Time.deltaTime, 0f));
			// Example: from 50 at 100 per second, the scale passes 80 after about 0.3 seconds and
			// the fade begins.
			if (myScale > 80)
			{
				al1 -= 0.05f;
				
				Material[] arrMa;
				
				arrMa = myItems.transform.Find("SMDImport").gameObject.renderer.materials;
				if(arrMa!=null){
					for(int i=0; i<arrMa.Length;i++){
						
						arrMa[i].SetFloat("_alphabase", al1);
						
					}
				}
				arrMa = vong2.transform.Find("SMDImport").gameObject.renderer.materials;
				if(arrMa!=null){
					for(int i=0; i<arrMa.Length;i++){
						
						arrMa[i].SetFloat("_alphabase", al1);
						
					}
				}
				
				
			}
		}
		
		
	}
	
}
