/*
 * install builds one of three prefabs, chosen by id 22, 23 or 24, under this object. Update then
 * makes it bob up and down while circling. Calling install with sudung false, or calling deleteme,
 * removes the effect and the component.
 */
using UnityEngine;

public class effectvukhisum : MonoBehaviour {
	private GameObject go;
	private bool donedone;
	private bool dilen;
	private float lenxuong;
	private float nextTime;
	private float endTime;
	private bool dangshow = true;
	// Use this for initialization
	public void install (int gr, int id, bool sudung) {
		if (!sudung) {
			if (go!=null) {
				Destroy(go);
			}
			Destroy(this);
			return;
		}
		if (id==22) {
            lorvotro.effchecker(138);
			go = Instantiate(Config.effnew[138]) as GameObject;
		}else if (id==23) {
            lorvotro.effchecker(137);
			go = Instantiate(Config.effnew[137]) as GameObject;
		}else if (id==24) {
            lorvotro.effchecker(136);
			go = Instantiate(Config.effnew[136]) as GameObject;
		}
		go.transform.SetParent(transform);
		go.transform.localEulerAngles = Vector3.zero;
		// Scale 100 and a 50-unit offset along local X place the effect beside this object's
		// origin.
		go.transform.localScale = new Vector3(100, 100, 100);
		go.transform.localPosition = Vector3.zero;
		go.transform.Translate(new Vector3(-50, 0, 0));
		dilen = true;
		endTime = Time.time + 3;
		donedone = true;
	}
	void Start () {
	}
	public void deleteme() {
		if (go!=null) {
			Destroy(go);
		}
		Destroy(this);
	}
	void Update () {

		if (!donedone) {
			return;
		}
		// lenxuong swings between 0 and about 200 at 20 per second, so each rise or fall takes
		// about 10 seconds, and toto is negated on the way down.
		float toto = Time.deltaTime*20;
		if (dilen) {
			lenxuong+=toto;
			if (lenxuong>200) {
				dilen = false;
			}
		}else {
			lenxuong-=toto;
			toto *= -1;
			if (lenxuong<0) {
				dilen = true;
			}
		}
		go.transform.Rotate(new Vector3(0, Time.deltaTime*100, 0));
		// The forward motion of 100 per second, combined with turning 100 degrees per second,
		// moves the effect in a circle while it bobs.
		go.transform.Translate(new Vector3(0, toto, Time.deltaTime * 100));
	}
}
