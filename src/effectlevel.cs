/*
 * Plays a one-off spiral effect at a character's position. install checks the index, plays a sound
 * and builds a root under Config.effMc with the effect offset from it. Update lifts and spins the
 * root until 60 units have accumulated, which takes 2 seconds at 30 per second. It then holds
 * until 120 and destroys the root and the component.
 */
using UnityEngine;

public class effectlevel : MonoBehaviour {
	private Vector3 pos;
	private bool alldone;
	private GameObject eff;
	private GameObject effluon2;
	private float dodai;
	private float tongchieucao;
	// Use this for initialization
	void Start () {
		
	}
	public void install(int ai) {
		// An invalid index or a missing character removes the component before anything is
		// spawned.
		if (ai<0 || ai>=Config.maxPlayer) {
			Destroy(this);return;
		}
		if (World.arr[ai].obj==null) {
			Destroy(this);return;
		}
        soundmusic.playSound(34);
		pos = World.arr[ai].obj.transform.position;
		eff = new GameObject();
		eff.transform.SetParent(Config.effMc.transform);
		eff.transform.localPosition = pos;
		eff.transform.localScale = new Vector3(1,1,1);
		if (effluon2==null) {
			lorvotro.effchecker(50);
			effluon2 = Instantiate(Config.effnew[50]) as GameObject;
		}
		effluon2.transform.SetParent(eff.transform);
		effluon2.transform.localEulerAngles = Vector3.zero;
		effluon2.transform.localPosition = Vector3.zero;
		effluon2.transform.Translate(0, 0, -50);
		tongchieucao = 0;
		// Update does nothing until install has built the effect.
		alldone = true;
	}
	// Update is called once per frame
	void Update () {
		if (!alldone) {
			return;
		}
		float toto = 30 * Time.deltaTime;
		tongchieucao+=toto;
		if (tongchieucao>120) {
			Destroy(eff);
			Destroy(this);return;
		}else if (tongchieucao>60) {
			return;
		}
		eff.transform.Rotate(new Vector3(0, 600 * Time.deltaTime, 0));
		eff.transform.Translate(new Vector3(0, toto, 0));
	}
}
