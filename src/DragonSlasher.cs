/*
 * Plays a slash skill as three ring effects and one spinning effect placed 100 units above the
 * caster. Install runs Installxx, which builds the objects with the ring animations stopped and
 * slowed, then sets modelDone. Update starts NewUpdate every frame, and each run finishes in that
 * frame. NewUpdate grows the rings and spins the fourth effect once around. When the rings reach
 * scale 200 it starts the ring animations and a fade, and it destroys everything after the fade.
 * The single hit check falls on the fifth frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DragonSlasher : MonoBehaviour {
    bool modelDone;
    skillClass.objSkillForAttack myObj;
    GameObject mygo1,vong1,vong2,vong3,vong4,waveskill;
    float al1;

    GameObject myobjxxx;
    int km;
    float al = 1;
    bool dilen = true, dis;
    float myscale = 100, myscale1 = 100,myscale2=100,kk1,km1;
    int tonggoc;
    bool isfix;
    public void Install(skillClass.objSkillForAttack sobj) {
        myObj = sobj;
        StartCoroutine("Installxx");
    }
    System.Collections.IEnumerator Installxx() {
        int ai = myObj.ai;
        if (ai < 0 || ai > World.arr.Length) {
            Destroy(this);
            yield break;
        }
		// The three rings share this container, tilted by the caster's angles, so the fade loop
		// reaches them through its children; vong4 sits under this transform and is not faded.
		myobjxxx = new GameObject();
		myobjxxx.transform.SetParent( transform );
		myobjxxx.transform.localPosition = new Vector3(myObj.posPlayer.x, myObj.posPlayer.y+100, myObj.posPlayer.z);
		myobjxxx.name = "SkillId" + myObj.loaiSkill;
        lorvotro.effchecker(67);
		vong1 = Instantiate(Config.effnew[67]) as GameObject;
		vong1.transform.SetParent(myobjxxx.transform);
		vong1.transform.localPosition = Vector3.zero;
		vong1.transform.localEulerAngles = new Vector3(myObj.gocX, myObj.gocY, myObj.gocZ);
		vong1.transform.localScale = new Vector3(100, 100, 100);
        lorvotro.effchecker(68);
        vong2 = Instantiate(Config.effnew[68]) as GameObject;
		vong2.transform.SetParent(myobjxxx.transform);
		vong2.transform.localEulerAngles = new Vector3(myObj.gocX, myObj.gocY, myObj.gocZ);
		vong2.transform.localPosition = Vector3.zero;
		vong2.transform.localScale = new Vector3(100, 100, 100);
        lorvotro.effchecker(69);
        vong3 = Instantiate(Config.effnew[69]) as GameObject;
		vong3.transform.SetParent(myobjxxx.transform);
		vong3.transform.localEulerAngles = new Vector3(myObj.gocX, myObj.gocY, myObj.gocZ);
		vong3.transform.localPosition = Vector3.zero;
		vong3.transform.localScale = new Vector3(100, 100, 100);
        lorvotro.effchecker(82);
        vong4 = Instantiate(Config.effnew[82]) as GameObject;
        vong4.transform.SetParent(transform);
        vong4.transform.localEulerAngles = new Vector3(0,0,0);
        vong4.transform.localPosition = new Vector3(myObj.posPlayer.x, myObj.posPlayer.y + 100, myObj.posPlayer.z);
        vong4.transform.localScale = new Vector3(1, 1, 1);
        // Animations stay stopped until NewUpdate plays them; the "Take 001" clip, when present,
        // runs at quarter speed.
        vong1.animation.Stop();
        vong2.animation.Stop();
        vong3.animation.Stop();
        myobjxxx.SetActive(true);
        if (vong1.animation["Take 001"]) {
            vong1.animation["Take 001"].speed = 0.25f;
		}
		if (vong2.animation["Take 001"]) {
			vong2.animation["Take 001"].speed = 0.25f;
		}
		if (vong3.animation["Take 001"]) {
			vong3.animation["Take 001"].speed = 0.25f;
		}

    modelDone = true;
        yield break;
    }
    void Start() {
    }
    void Update() {
        if (modelDone) {
            if (this != null) {
                StartCoroutine("NewUpdate");
            }
        }
    }
    IEnumerator NewUpdate() {
        if (this == null) {
            yield break;
        }
        km++;
        if (al <= 0) {

            Destroy(myobjxxx);
            Destroy(vong4);
            Destroy(this);
            yield break;
        }
        // Scales grow 300 units per second from 100, so they pass 200 after about a third of a
        // second.
        myscale += Time.deltaTime*300;
        myscale1 += Time.deltaTime*300;
        myscale2 += Time.deltaTime*300;
        vong1.transform.localScale = new Vector3(myscale, myscale,myscale);
        vong2.transform.localScale = new Vector3(myscale, myscale,myscale1);
        vong3.transform.localScale = new Vector3(myscale, myscale, myscale2);
        // Spin step in degrees. tonggoc keeps the truncated sum, so at 60 fps each frame adds 10
        // and the spin stops after 36 frames, while a step under one degree adds nothing.
        float ginao = 600 * Time.deltaTime;
        tonggoc += (int)ginao;
        if (tonggoc < 360) {
            vong4.transform.Rotate(new Vector3(0, -ginao, 0));
        }
        // isfix makes this switch happen once.
        if (myscale>200 && !isfix) {
            isfix = true;
            vong1.animation.Play();
            vong2.animation.Play();
            vong3.animation.Play();
        }
        if (isfix) {
            // al drops 0.15 per frame. After 7 frames it is -0.05 and the rings are destroyed, and
            // the check at the top of the next run removes the rest.
            al -= 0.15f;
            Material[] aoMaterial = null;
            foreach (Transform tk in myobjxxx.transform) {
	                if (tk.FindChild("SMDImport")==null) {
		                aoMaterial = tk.gameObject.renderer.materials;
	                } else {
		                aoMaterial = tk.FindChild("SMDImport").gameObject.renderer.materials;
	                }
                    if (aoMaterial != null) {
                        for (int j = 0; j < aoMaterial.Length; j++) {
                            aoMaterial[j].SetFloat("_alphabase", al);
                        }
                    }
            }
            if (al <= 0) {
                Destroy(vong1);
                Destroy(vong2);
                Destroy(vong3);
            }
        }
        // Only the caster's client (isMe == 1) runs the hit check.
        if (km == 5 && myObj.isMe==1) {
			Config.velvevelMonsterClass.checkSkillVsAllMonster(myObj, true, false);
        }
        if (km == 8) {
            dilen = false;
        }
        yield break;
    }
}
