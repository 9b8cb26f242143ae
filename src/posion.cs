/*
 * Places an animated skill model at the attack target, runs one hit check on frame 10 and removes
 * the model after frame 40. Install runs startme to completion at once, and each Update then runs
 * one full step of newupdate.
 */
using UnityEngine;
using System.Collections;

public class posion : MonoBehaviour
{
    private skillClass.objSkillForAttack myObj;
    private bool modelDone;
    GameObject mygo;
    int km;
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

        GameObject myItem;
        if (Config.hienskillme)
            myItem = (GameObject)Instantiate(skillClass.skillArr[myObj.loaiSkill].obj);
        else
            myItem = new GameObject();
        // The name lets the Find call below locate this child.
        myItem.name = "skill";



        myItem.transform.SetParent(mygo.transform);
        if (myItem == null)
        {
            myItem = new GameObject();
            print("Fuck deck co ah");

        }
        myItem.transform.localScale = new Vector3(100, 100, 100);
        mygo.transform.localPosition = myObj.dich;
        mygo.transform.localEulerAngles = new Vector3(myObj.gocX, myObj.gocY, myObj.gocZ);


        GameObject xgo = mygo.transform.Find("skill").gameObject;

        // An empty placeholder, used when Config.hienskillme is off, has no animation and takes
        // the else branch.
        if (xgo.animation != null && xgo.animation["Take 001"])
        {
            xgo.animation["Take 001"].wrapMode = WrapMode.Loop;

            // The clip loops at 0.4 speed for the whole lifetime.
            xgo.animation["Take 001"].speed = 0.4f;
        }
        else
        {
            print("Wing loi animation");
        }
        modelDone = true;

        yield break;
    }
    IEnumerator newupdate()
    {

        km++;
        if (km > 40)
        {
            Destroy(mygo);
            Destroy(this);


        }
        else
        {
            // The frame test sits in the else branch, so frame 41 only removes objects. mygo sits
            // at myObj.dich, so the hit check uses the target's x and z, and it runs only for isMe
            // == 1.
            if (km == 10)
            {
                if (myObj.isMe == 1)
                {
                    myObj.x = mygo.transform.localPosition.x;
                    myObj.z = mygo.transform.localPosition.z;
                    Config.velvevelMonsterClass.checkSkillVsAllMonster(myObj, true, false);
                }
            }
        }
        yield break;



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
