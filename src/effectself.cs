/*
 * Shows a prefab effect under this object for at most timeend seconds, removing it earlier if its
 * particle system reports stopped.
 */
using UnityEngine;

public class effectself : MonoBehaviour {
	private bool isdone;
	private GameObject myItems;
	private float ti;
	private float timeabc = 2000;
	// Use this for initialization

	public void install (Vector3 objMaster, int idEff, int timeend, float scal =100) {
		// Seconds become milliseconds to match ti; for example, timeend 3 gives 3000.
		timeabc = timeend * 1000;
		lorvotro.effchecker(idEff);
		myItems = Instantiate(Config.effnew[idEff]) as GameObject;
		myItems.transform.SetParent(transform);
		myItems.transform.localEulerAngles = new Vector3(270, 0 ,0);
		myItems.transform.localScale = new Vector3(scal, scal, scal);
		myItems.transform.localPosition = objMaster;
		isdone = true;
	}
	void Start () {
	}
	// Update is called once per frame
	void Update () {
		ti+= Time.deltaTime*1000;
		if (ti>timeabc) {
			Destroy(myItems);
			Destroy(this);return;
		}
		if (isdone) {
			if (myItems.particleSystem.isStopped) {
				Destroy(myItems);
				Destroy(this);return;
			}
		}
	}
	
}
