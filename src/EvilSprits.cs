/*
 * Flies a skill model with a trail along a wandering path from the caster, with a smaller trail
 * object alongside, and checks for monster hits along the way. Install runs startme, which builds
 * the objects and sets modelDone. Update then starts newupdate each frame, and each run completes
 * within that frame. The model, trail and companion exist only when Config.hienskillme is set;
 * otherwise an empty object flies the same path, so hit checks still happen. The skill ends when
 * km reaches 3500 or after two successful hit checks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class EvilSprits : MonoBehaviour {
    skillClass.objSkillForAttack myObj;
    bool modelDone;
    GameObject mygo, box1,box2, miniRong;
    int tinhtien = 5;
    int naonao = 1;
    int tocdo = 10;
    int baonhieu;
    int checklanmay;

    Vector2 lastCheckPost ;
    float al = 1,km;
    int stt, maylan;
    void Start() {
	}
	public void Install(skillClass.objSkillForAttack sobj) {
        myObj = sobj;
        StartCoroutine("startme");
	}
	System.Collections.IEnumerator startme() {
        mygo = new GameObject();
        mygo.name = "SkillId" + myObj.loaiSkill;
        mygo.transform.SetParent(transform);
        GameObject myItem;
        if (Config.hienskillme) {
            myItem = Instantiate(skillClass.skillArr[myObj.loaiSkill].obj) as GameObject;
        }else {
            myItem = new GameObject();
        }
        myItem.name = "skill";
        myItem.transform.SetParent(mygo.transform);
        if (myItem == null) {
            myItem = new GameObject();
        }


        // Start height varies from 0 to 199 above the caster, and the heading adds a random 0 to
        // 359 degrees of yaw.
        mygo.transform.localPosition = new Vector3(myObj.posPlayer.x, myObj.posPlayer.y + UnityEngine.Random.Range(0, 200), myObj.posPlayer.z);
        mygo.transform.localEulerAngles = new Vector3(myObj.gocX, myObj.gocY + UnityEngine.Random.Range(0, 360), myObj.gocZ);
        myItem.transform.localScale = new Vector3(150, 150, 150);
        // The model sits 70 units behind the container origin, where the trail is.
        myItem.transform.localPosition = new Vector3(0, 0, -70);
        box1 = new GameObject();
        box1.transform.SetParent(mygo.transform);
        box1.transform.localPosition = Vector3.zero;
        box1.name = "Trail1";
        if (Config.hienskillme) {
            TrailRenderer tr1 = box1.AddComponent<TrailRenderer>();
            tr1.startWidth = 120;
            tr1.endWidth = 50;
            tr1.time = 0.2f;
            tr1.material = Config.matengayrong;

        }
        modelDone = true;
        if (Config.hienskillme) {
            miniRong = new GameObject();
            miniRong.transform.SetParent(transform);
            miniRong.transform.localPosition = new Vector3(myObj.x, myObj.y + UnityEngine.Random.Range(0, 200), myObj.z);
            miniRong.transform.localEulerAngles = new Vector3(myObj.gocX, myObj.gocY + UnityEngine.Random.Range(0, 360), myObj.gocZ);
            miniRong.name = "MiniRong";

            // The companion's trails are copies of box1 narrowed to 32 to 24; the second copy is
            // turned 90 degrees on x.
            GameObject boxmini1 = Instantiate(box1) as GameObject;
            TrailRenderer tbox1 = boxmini1.GetComponent<TrailRenderer> ();
            tbox1.startWidth = 32;
            tbox1.endWidth = 24;
            GameObject boxmini2 = Instantiate(boxmini1) as GameObject;
            boxmini2.transform.localEulerAngles = new Vector3(90, 0, 0);
            boxmini1.transform.SetParent(miniRong.transform);
            boxmini2.transform.SetParent(miniRong.transform);
            boxmini1.transform.localPosition = Vector3.zero;
            boxmini2.transform.localPosition = Vector3.zero;
		}
        yield break;
	}
	System.Collections.IEnumerator newupdate() {
        if (this == null) {
            yield break;
        }
        if (km >= 3500) {
            Destroy(miniRong);
            Destroy(mygo);
            Destroy(this);
            yield break;
        }
        baonhieu++;
        tinhtien += 2;
        // naonao is +1 below 2000, -1 from 2000 up to 3000 and +1 again up to 3500, which flips
        // the turn direction.
        if (km < 100) {
            naonao = 1;
        } else  if (km < 1500) {
            naonao = 1;
        }else  if (km < 2000) {
            naonao = 1;
        }else  if (km < 2500) {
            naonao = -1;
        }else  if (km < 3000) {
            naonao = -1;
        }else  if (km < 3500) {
            naonao = 1;
        }else  if (km < 4000) {
            naonao = -1;
        }

        tocdo = 60;
        // km grows by 3000 per second, so the flight lasts about 1.17 seconds.
        km += tocdo * 50 * Time.deltaTime;
        // On about 60% of frames the container turns 800 * naonao degrees per second around world
        // Y, and the companion half as fast.
        if (UnityEngine.Random.Range(0, 100) < 60) {
            mygo.transform.Rotate(0, 20 * naonao * 40 * Time.deltaTime, 0, Space.World);
            if (miniRong != null) {
                miniRong.transform.Rotate(0, 10 * naonao * 40 * Time.deltaTime, 0, Space.World);
            }
        }
        mygo.transform.Translate(0, 0, tocdo * 40 * Time.deltaTime);
        if (miniRong != null) {
            miniRong.transform.Translate(0, 0, tocdo * 40 * Time.deltaTime/2);
        }
        
        stt++;
        // Every fifth frame the container's x and z become the hit point. This check has no isMe
        // test, and maylan counts true results across checks.
        if (stt >= 5) {
        myObj.x = mygo.transform.localPosition.x;
        myObj.z = mygo.transform.localPosition.z;
            if (Config.velvevelMonsterClass.checkSkillVsAllMonster(myObj, true, false)) {
                maylan++;
                if (maylan >= 2) {
                Destroy(miniRong);
                Destroy(mygo);
                    Destroy(this);
                    yield break;
                }
            }
            stt = 0;
        }
       
        yield break;
	}
	void Update() {
        if (modelDone) {
            StartCoroutine("newupdate");
        }
	}
}
