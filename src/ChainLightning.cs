/*
 * Attaches one effect to each of several named bones of the caster's model, runs a single hit
 * check partway through, and removes itself after about 30 frames. Install starts the setup
 * coroutine, which sets modelDone. From then on Update starts newupdate every frame, and since
 * that coroutine never waits, each call finishes within its frame and acts as one timed step.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ChainLightning : MonoBehaviour {
    skillClass.objSkillForAttack myObj;
    bool modelDone;
    GameObject go1, myItem,tongvong;
    GameObject[] listgo;
    int km;
    float slkm, okekm;
    float newscale = 10, al1 = 1;
    void Start() {
	}
	public void Install(skillClass.objSkillForAttack sobj) {
        myObj = sobj;
        StartCoroutine("startme");
	}
	System.Collections.IEnumerator startme() {
        Transform ptrans = World.arr[myObj.ai].obj.masterBone;
        // The e4b names and the e4bid effect ids are read at the same index, so entry i pairs a
        // bone name with an effect.
        listgo = new GameObject[skillClass.skillArr[myObj.loaiSkill].e4b.Length];
        for (int i = 0; i < skillClass.skillArr[myObj.loaiSkill].e4b.Length; i++) {
            lorvotro.effchecker(skillClass.skillArr[myObj.loaiSkill].e4bid[i]);
            listgo[i] = Instantiate(Config.effnew[skillClass.skillArr[myObj.loaiSkill].e4bid[i]]) as GameObject;
            listgo[i].name = "Eff 134, id:" + i;
            listgo[i].transform.SetParent(ptrans.Find(skillClass.skillArr[myObj.loaiSkill].e4b[i]));
            listgo[i].transform.localPosition = Vector3.zero;
        }
        modelDone = true;
        yield break;
	}
	System.Collections.IEnumerator newupdate() {
        km++;
        // km counts frames; on the 31st frame the bone effects and this component are removed.
        if (km > 30) {
            Destroy(myItem);
            Destroy(go1);
            for (int i = 0; i < listgo.Length; i++) {
                if (listgo[i] != null) {
                    Destroy(listgo[i]);
                }
            }
            Destroy(this);
            yield break;
        }
        // Only the caster's client (isMe == 1) copies the target's x and z into the hit point and
        // runs the monster hit check.
        if (km == 20 && myObj.isMe == 1) {
            myObj.x = myObj.dich.x;
            myObj.z = myObj.dich.z;
            Config.velvevelMonsterClass.checkSkillVsAllMonster(myObj, true, false);
        }
        yield break;
	}
	void checkeffecttrung() {
        if (skillClass.skillArr[myObj.loaiSkill].efftrung != -1) {
        }
	}
	void Update() {
        if (modelDone && this != null) {
            StartCoroutine("newupdate");
        }
	}
}
