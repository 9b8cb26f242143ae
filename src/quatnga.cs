/*
 * Runs two hit checks at the player's position with no visible model, one after 50 ms and one
 * after 300 ms, then removes itself after one second. km counts elapsed milliseconds, and tancong
 * steps from 0 to 1 to 2 so that each check runs once.
 */
using UnityEngine;
using System.Collections;

public class quatnga : MonoBehaviour
{
    private skillClass.objSkillForAttack myObj;
    private bool modelDone;
    GameObject mygo;
    GameObject rongleft;
    GameObject rongright;
    float km;
    int statete;
    int tancong;
    // Use this for initialization
    void Start()
    {

    }
    public void Install(skillClass.objSkillForAttack sobj)
    {
        myObj = sobj;
        StartCoroutine("startme");
    }
    IEnumerator startme()
    {
        mygo = new GameObject();



        mygo.name = "SkillId" + myObj.loaiSkill;
        mygo.transform.SetParent(transform);


        GameObject myItem = new GameObject();
        myItem.name = "skill";

        myItem.transform.SetParent(mygo.transform);
        mygo.transform.localPosition = myObj.posPlayer;

        modelDone = true;

        yield break;
    }
    IEnumerator newupdate()
    {

        km += Time.deltaTime * 1000;
        // Removal is tested first. If a frame pushes km past 1000 before both checks have run, the
        // skill ends and those checks are skipped.
        if (km > 1000)
        {
            Destroy(mygo);
            Destroy(this);
            yield break;


        }
        if (km > 50 && tancong == 0)
        {
            tancong = 1;

            myObj.x = mygo.transform.localPosition.x;
            myObj.z = mygo.transform.localPosition.z;
            Config.velvevelMonsterClass.checkSkillVsAllMonster(myObj, true, false);
        }
        // If one frame carries km from 50 or less to above 300, both checks run in that frame.
        if (km > 300 && tancong == 1)
        {
            tancong = 2;

            myObj.x = mygo.transform.localPosition.x;
            myObj.z = mygo.transform.localPosition.z;
            Config.velvevelMonsterClass.checkSkillVsAllMonster(myObj, true, false);
        }





    }
    void Update()
    {
        if (modelDone)
        {
            if (this != null)
            {
                StartCoroutine("newupdate");
            }
        }
    }
}
