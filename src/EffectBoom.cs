using UnityEngine;

/// <summary>
/// Blast on a player's body, following it, removed after the seconds given to settime.
/// </summary>
public class EffectBoom : MonoBehaviour {
	private GameObject myItems;
	private float ti;
	private float timeabc;

	public void settime(int timeend) {
		timeabc = timeend * 1000;
		lorvotro.effchecker(58);
		myItems = Instantiate(Config.effnew[58]) as GameObject;
		myItems.transform.SetParent(transform);
		myItems.transform.localEulerAngles = new Vector3(270, 0, 0);
		myItems.transform.localScale = new Vector3(100, 100, 100);
		myItems.transform.localPosition = Vector3.zero;
	}

	void Update() {
		ti += Time.deltaTime * 1000;
		if (ti > timeabc) {
			Destroy(myItems);
			Destroy(this);
		}
	}
}
