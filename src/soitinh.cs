/*
 * Shows a one-off effect at the skill position, runs a single hit check for isMe == 1 and removes
 * itself after 0.3 seconds. Install runs Installxx to completion at once. When myObj.ai is
 * negative or above World.arr.Length, Installxx destroys only this component and creates nothing.
 */
using UnityEngine;
using System.Collections;

public class soitinh : MonoBehaviour
{

    bool modelDone;
    skillClass.objSkillForAttack myObj;
    GameObject mygo1;
    GameObject myobjxxx;
    float km;
    bool dis;
    bool ischeck;
    float al=1;
    bool dilen=true;
    public void Install(skillClass.objSkillForAttack sobj)
    {
        myObj = sobj;
        StartCoroutine("Installxx");






    }
    IEnumerator Installxx()
    {

        int ai = myObj.ai;
        if (ai < 0 || ai > World.arr.Length)
        {
            Destroy(this);
            yield break;
        }
        myobjxxx = new GameObject();
        myobjxxx.transform.SetParent(transform);
        myobjxxx.transform.localPosition = new Vector3(myObj.x, myObj.y, myObj.z);
        myobjxxx.name = "SkillId" + myObj.loaiSkill;


        lorvotro.effchecker(49);
        GameObject eff = Instantiate(Config.effnew[49]) as GameObject;
        eff.transform.SetParent(myobjxxx.transform);
        eff.transform.localPosition = Vector3.zero;
        eff.transform.localScale = new Vector3(100, 100, 100);
    
        myobjxxx.SetActive(true);
        modelDone = true;
    }
    void Start()
    {

    }
    void Update()
    {
        if (modelDone)
        {
            if (this != null)
            {
                StartCoroutine("NewUpdate");
            }
        }
    }
    IEnumerator NewUpdate()
    {
        // km grows 100 per second, so the test below ends the skill after 0.3 s.
        km += Time.deltaTime * 100;

        if (km > 30)
        {
            Destroy(myobjxxx);
            Destroy(this);

            yield break;
        }
        // ischeck limits the check to the first frame. A first frame longer than 0.3 s removes the
        // skill before any check runs.
        if (!ischeck && myObj.isMe == 1)
        {
            ischeck = true;
            Config.velvevelMonsterClass.checkSkillVsAllMonster(myObj, true, false);
        }

    }

}
