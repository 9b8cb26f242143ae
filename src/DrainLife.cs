/*
 * Sends three projectile effects from the caster to the target point, each looping after it
 * arrives, with a fixed effect at the caster; the whole skill ends about three seconds after
 * setup. Install runs startme, which spawns the objects, raises the target point by 100 and sets
 * modelDone. Update then starts newupdate each frame, and each run finishes within that frame.
 * newupdate first swings two of the projectiles outward, then homes all three on the target, and
 * each arrival calls checkAttack.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class DrainLife : MonoBehaviour {
    skillClass.objSkillForAttack myObj;
    bool modelDone;
    int trula = 1;
    GameObject mygo, myItem,dich,target, effx,vien2,vien3;
    int tinhtien = 5;
    float baonhieu;
    int checklanmay;
    float count;
    bool dendich;
    Vector2 lastCheckPost ;
    bool ischeckatt,ischeck;
    float thoigianchay;
    bool needtime;
    void Start() {
	}
	public void Install(skillClass.objSkillForAttack sobj) {
        myObj = sobj;
        StartCoroutine("startme");
	}
	System.Collections.IEnumerator startme() {
        lorvotro.effchecker(89);
        effx = Instantiate(Config.effnew[89]) as GameObject;
        effx.transform.SetParent(transform);
        effx.transform.localEulerAngles = new Vector3(270, 0, 0);
        effx.transform.localPosition = new Vector3(myObj.posPlayer.x, myObj.posPlayer.y + 50, myObj.posPlayer.z);
        lorvotro.effchecker(90);
        myItem = Instantiate(Config.effnew[90]) as GameObject;
        myItem.transform.SetParent(transform);
        myItem.transform.localPosition = new Vector3(myObj.posPlayer.x, myObj.posPlayer.y+UnityEngine.Random.Range(0, 100), myObj.posPlayer.z);
        myItem.transform.localEulerAngles = new Vector3(myObj.gocX, myObj.gocY, myObj.gocZ);
        myItem.transform.Rotate(new Vector3(0, 180, 0));
        // vien2 and vien3 are copies of myItem at their own heights; vien3 gets the caster's
        // angles without the 180-degree turn.
        vien2 = Instantiate(myItem) as GameObject;
        vien2.transform.SetParent(transform);
        vien2.transform.localPosition = new Vector3(myObj.posPlayer.x, myObj.posPlayer.y + UnityEngine.Random.Range(0, 100), myObj.posPlayer.z);
        vien2.transform.localEulerAngles = new Vector3(myObj.gocX, myObj.gocY, myObj.gocZ);
        vien2.transform.Rotate(new Vector3(0, 180, 0));
        vien3 = Instantiate(myItem) as GameObject;
        vien3.transform.SetParent(transform);
        vien3.transform.localPosition = new Vector3(myObj.posPlayer.x, myObj.posPlayer.y + 100, myObj.posPlayer.z);
        vien3.transform.localEulerAngles = new Vector3(myObj.gocX, myObj.gocY, myObj.gocZ);
        // Raising dich moves the point all three projectiles home on, not the x and z that
        // checkAttack copies.
        myObj.dich.y += 100;
        modelDone = true;
        yield break;
	}

	void checkAttack() {
        // ischeck limits the hit check to one call per component even though three arrivals call
        // it, and only the caster's client (isMe == 1) runs it.
        if (ischeck || myObj.isMe != 1) return;
        ischeck = true;
        myObj.x = myObj.dich.x;
        myObj.z = myObj.dich.z;
        Config.velvevelMonsterClass.checkSkillVsAllMonster(myObj, false,false);
	}

	float maynao;
	float tongconggoc1;
	int state1, state2;
	float goc1;
	float goc2;
	float goc3;
	int state3;
	float bienbien;

	System.Collections.IEnumerator newupdate() {
        // baonhieu is elapsed milliseconds; past 3000 the skill is removed.
        baonhieu += Time.deltaTime * 1000;
        tinhtien += 2;

        // maynao is both the turn angle and the move step. At 60 fps it is about 33.3, so
        // tongconggoc1 passes 180 on the sixth frame and the outward swing lasts five frames.
        maynao = 2000 * Time.deltaTime;
		bienbien = Time.deltaTime * 600;
 		tongconggoc1 += maynao;
		if (tongconggoc1 < 180) {
			myItem.transform.Rotate(new Vector3(0, maynao, 0));
			myItem.transform.Translate(0, 0,maynao+10);

			vien2.transform.Rotate(new Vector3(0, -maynao, 0));
			vien2.transform.Translate(0, 0,maynao+10);
		} else {
			// MoveTowards lands exactly on dich once it is within one step, which lets this
			// equality become true; the int Random.Range then pushes the projectile on by 30 to 99
			// units.
			if (myItem.transform.localPosition == myObj.dich && state1 == 0) {
				myItem.transform.Translate(0, 0, UnityEngine.Random.Range(30,100));
				state1 = 1;
				checkAttack();
			}
			if (state1 == 0) {
				myItem.transform.LookAt(myObj.dich);
				myItem.transform.localPosition = Vector3.MoveTowards(myItem.transform.localPosition, myObj.dich, maynao);
			}
			// After arrival, each projectile turns bienbien degrees a frame while moving forward,
			// until its angle total reaches 360.
			if (state1 == 1 && goc1 < 360) {
				goc1 += bienbien;
				myItem.transform.Rotate(new Vector3(0, bienbien, 0));
				myItem.transform.Translate(0, 0, Time.deltaTime * 800);
			}

			if (vien2.transform.localPosition == myObj.dich && state2 == 0) {
				state2 = 1;
				checkAttack();
				vien2.transform.Translate(0, 0, UnityEngine.Random.Range(30,100));
			}
			if (state2 == 0) {
				vien2.transform.LookAt(myObj.dich);
				vien2.transform.localPosition = Vector3.MoveTowards(vien2.transform.localPosition, myObj.dich, maynao);
			}
			if (state2 == 1 && goc2 < 360) {
				goc2 += bienbien;
				vien2.transform.Rotate(new Vector3(0, -bienbien, 0));
				vien2.transform.Translate(0, 0, Time.deltaTime * 800);
			}


			if (vien3.transform.localPosition == myObj.dich && state3 == 0) {
				state3 = 1;
				checkAttack();
				vien3.transform.Translate(0, 0,UnityEngine.Random.Range(50,100));
			}
			if (state3 == 0) {
				vien3.transform.LookAt(myObj.dich);
				vien3.transform.localPosition = Vector3.MoveTowards(vien3.transform.localPosition, myObj.dich, maynao);
			}
			if (state3 == 1 && goc3 < 360) {
				goc3 += bienbien;
				vien3.transform.Rotate(new Vector3(0, bienbien, 0));
				vien3.transform.Translate(0, 0, Time.deltaTime * 700);
			}    
		}
            

        if (baonhieu > 3000) {
            Destroy(effx);
            Destroy(vien2);
            Destroy(vien3);
            Destroy(myItem);
            Destroy(this);
            yield break;
        }

        yield break;
	}


	void Update() {
        if (modelDone && this != null) {
            StartCoroutine("newupdate");
        }
	}
}
