/*
 * Plays a roar skill at the caster's position: the skill model in a child container, a one-shot
 * effect above it and two growing wave effects, followed by a screen shake, one hit check and a
 * fade-out. Install runs Installxx, which builds everything and sets modelDone. Update then starts
 * NewUpdate every frame, and each run completes in that frame because it never waits. km counts
 * those frames and drives the timed events at 15 and 20, and the objects and component are
 * destroyed once al reaches zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class DragonRoar : MonoBehaviour {
    bool modelDone;
    skillClass.objSkillForAttack myObj;
    GameObject mygo1, kiem, waveskill, wave2, myobjxxx;
    float al1;
    int km;
    float al = 1;
    bool dilen = true, dis;
    float myscale = 100, myscale1 = 100,myscale2=100,kk1,km1;
    public void Install(skillClass.objSkillForAttack sobj) {
        myObj = sobj;
        StartCoroutine("Installxx");
	}
	System.Collections.IEnumerator Installxx() {
        int ai = myObj.ai;
        // An out-of-range caster index ends the skill before anything is created.
        if (ai < 0 || ai > World.arr.Length) {
            Destroy(this);
            yield break;
        }
        myobjxxx = new GameObject();
        myobjxxx.transform.SetParent( this.transform );
        myobjxxx.transform.localPosition = myObj.posPlayer;
        myobjxxx.name = "SkillId" + myObj.loaiSkill;
        GameObject myItem= Instantiate(skillClass.skillArr[myObj.loaiSkill].obj) as GameObject;
        myItem.transform.SetParent(myobjxxx.transform);
        myItem.transform.localPosition = Vector3.zero;
        myItem.transform.localScale = new Vector3(50, 50, 50);
        lorvotro.AddEff(new Vector3(myObj.posPlayer.x, myObj.posPlayer.y+100,myObj.posPlayer.z),58,1,100);
        lorvotro.effchecker(59);
        waveskill = Instantiate(Config.effnew[59]) as GameObject;
        waveskill.transform.SetParent( transform );
        waveskill.transform.localPosition = myObj.posPlayer;
        waveskill.transform.localScale = new Vector3(100, 100, 100);
        lorvotro.effchecker(60);
        wave2 = Instantiate(Config.effnew[60]) as GameObject;
        wave2.transform.SetParent(transform);
        wave2.transform.localPosition = new Vector3(myObj.posPlayer.x, myObj.posPlayer.y + 100, myObj.posPlayer.z);
        wave2.transform.localScale = new Vector3(100, 100, 100);
        // The lower wave's SMDImport child starts with _alphabase at 3 on every material.
        foreach (Transform tk  in waveskill.transform) {
            if (tk.name == "SMDImport") {
				Material[] aoMaterial = tk.renderer.materials;
				print("Render ao la :" + aoMaterial);
				if (aoMaterial != null) {
					for (int j = 0; j < aoMaterial.Length; j++) {
						aoMaterial[j].SetFloat("_alphabase", 3f);
					}
				}
            }
        }
        al1 = 2;
        myItem.transform.localEulerAngles = new Vector3(90, UnityEngine.Random.Range(-360, 360), 0);
        myobjxxx.SetActive(true);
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
	IEnumerator NewUpdate( ) {
        if (this == null) {
            yield break;
        }
        km++;
        if (al<= 0) {
            Destroy(myobjxxx);
            Destroy(waveskill);
            Destroy(wave2);
            Destroy(this);
            yield break;
        }
        if (km == 15) {
            dis = true;
            Config.myWorld.RungManHinh();
        }
        if (km == 20 && myObj.isMe == 1) {
            Config.velvevelMonsterClass.checkSkillVsAllMonster(myObj, true, false);
        }

        if (km == 8) {
            dilen = false;
        }
        // km1 and kk1 grow every frame, and the scales grow by ten times them, so expansion speeds
        // up: at 60 fps km1 rises by 0.5 per frame, adding 5, then 10, then 15 to myscale.
        km1 += 30 * Time.deltaTime;
        myscale += km1 * 10;
        kk1 += 40 * Time.deltaTime;
        myscale1 += kk1 * 10;
        wave2.transform.localScale = new Vector3(myscale1, myscale1, myscale1);
        // The upper wave also climbs 40 local units each frame.
        wave2.transform.Translate(0, 40, 0);
        waveskill.transform.localScale = new Vector3(myscale, myscale, myscale);
        Material[] aoMaterial = null;

        // From frame 16, al drops 0.05 per frame, so the container's materials fade out over
        // roughly 20 frames before the al check at the top destroys everything.
        if (km >15) {
            al -= 0.05f;
            foreach (Transform tk  in myobjxxx.transform) {
                // Each direct child uses its SMDImport child's materials when it has one,
                // otherwise its own renderer.
                if (tk.FindChild("SMDImport")==null) {
                    aoMaterial = tk.gameObject.renderer.materials;
                }else {
                    aoMaterial = tk.FindChild("SMDImport").gameObject.renderer.materials;
                }
                if (aoMaterial != null) {
                    for (int j = 0; j < aoMaterial.Length; j++) {
                        aoMaterial[j].SetFloat("_alphabase", al);
                    }
                }
            }
        }

        // al1 starts at 2 and loses 0.3 per frame: 2, 1.7 and so on down to 0.2 pass the test, so
        // the upper wave fades over 7 frames and ends at -0.1.
        if (al1> 0) {
            al1 -= 0.3f;
            foreach (Transform tk in wave2.transform) {
                if (tk.name == "SMDImport") {
                    aoMaterial = tk.gameObject.renderer.materials;
                    if (aoMaterial != null) {
                        for (int j = 0; j < aoMaterial.Length; j++) {
                            aoMaterial[j].SetFloat("_alphabase", al1);
                        }
                    }
                }
            }
        }
		yield break;
	}
}
