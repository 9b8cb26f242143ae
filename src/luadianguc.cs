/*
 * Shows a skill as two loaded models, the skill's file and the same name with 1 appended, placed
 * at the skill's position, then calls Config.myWorld.RungManHinh. Afterwards it fades the models
 * and removes them. Install runs startme to completion at once. modelDone is set even when
 * Config.hienskillme is off, and in that case mygo stays empty. Each Update then runs one step of
 * newupdate, which finishes inside StartCoroutine because it never waits.
 */
using UnityEngine;
using System.Collections;

public class luadianguc : MonoBehaviour
{
    private skillClass.objSkillForAttack myObj;
    private bool modelDone;
    GameObject mygo;
    int km;
    float al = 1;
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

        if (Config.hienskillme)
        {
            GameObject myItem = lorvotro.loadModelFile(mygo, "skill", "skill/" + skillClass.skillArr[myObj.loaiSkill].file, 11);
            // A failed load is replaced by an empty object, so the scaling below still has a
            // target.
            if (myItem == null)
            {
                myItem = new GameObject();
                print("Fuck deck co ah");
            }
            myItem.transform.localScale = new Vector3(100, 100, 100);

            GameObject myItem1 = lorvotro.loadModelFile(mygo, "skill", "skill/" + skillClass.skillArr[myObj.loaiSkill].file + "1", 11);
            if (myItem1 == null)
            {
                myItem1 = new GameObject();
                print("Fuck deck co ah");
            }
            myItem1.transform.localScale = new Vector3(100, 100, 100);



            mygo.transform.localPosition = new Vector3(myObj.x, myObj.y, myObj.z);

            mygo.transform.localEulerAngles = new Vector3(myObj.gocX, myObj.gocY, myObj.gocZ);

            Config.myWorld.RungManHinh();
        }
        modelDone = true;

        yield break;
    }
    IEnumerator newupdate()
    {

        km++;
        if (km > 32)
        {
            Destroy(mygo);
            Destroy(this);

            yield break;



        }
        // Frame 5 runs the single hit check, and only when isMe == 1.
        if (km == 5)
        {
            if (myObj.isMe == 1)
            {
                Config.velvevelMonsterClass.checkSkillVsAllMonster(myObj, true, false);
            }
        }

        Material[] aoMaterial = null;
        // After this line al is 1 - 0.05 × km. It reaches 0 on frame 20 and goes negative until
        // removal after frame 32.
        al -= 0.05f;
        foreach (Transform tk in mygo.transform)
        {
            aoMaterial = tk.FindChild("SMDImport").gameObject.renderer.materials;
            for (int i = 0; i < aoMaterial.Length; i++)
            {
                aoMaterial[i].SetFloat("_alphabase", al);

            }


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
