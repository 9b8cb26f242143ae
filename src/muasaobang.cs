/*
 * Drops a cluster of six skill pieces from 300 units above the caster until they pass below a
 * target marker. It then runs one hit check there and removes everything 30 frames later. startme
 * builds the cluster under mygo and the marker as a sibling at myObj.dich. Both therefore have
 * local positions in this object's space, and their heights compare directly. Each Update runs one
 * step of newupdate, which speeds up the fall.
 */
using UnityEngine;
using System.Collections;

public class muasaobang : MonoBehaviour
{
    private skillClass.objSkillForAttack myObj;
    private bool modelDone;
    GameObject mygo;
    GameObject dichla;


    int baonhieu;
    int checklanmay;
    Vector2 lastCheckPost;
    int thoi;
    float tinhtien = 10;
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

        dichla = new GameObject();
        dichla.transform.SetParent(transform);
        dichla.transform.localPosition = myObj.dich;
        dichla.name = "Dich dich" + myObj.dich;
        GameObject myItem;
        if (Config.hienskillme)
            myItem = (GameObject)Instantiate(skillClass.skillArr[myObj.loaiSkill].obj);
        else
            myItem = new GameObject();
        myItem.name = "skill";

        myItem.transform.SetParent(mygo.transform);
        if (myItem == null)
        {
            myItem = new GameObject();
            print("Fuck deck co ah");
        }
        myItem.transform.localScale = new Vector3(100, 100, 100);
        mygo.transform.localPosition = new Vector3(myObj.x, myObj.y + 300, myObj.z);

        Vector3 randomPos;
        // y is replaced by an integer from 0 to 99, so pieces spread up to 200 units sideways but
        // only upward from the cluster origin.
        randomPos = Random.insideUnitSphere * 200;
        randomPos.y = Random.Range(0, 100);
        myItem.transform.localPosition = randomPos;
        if (Config.hienskillme)
        {
            lorvotro.effchecker(27);
            GameObject eff = Instantiate(Config.effnew[27]) as GameObject;
            eff.transform.SetParent(myItem.transform);
            eff.transform.localEulerAngles = new Vector3(270, 0, 0);
            eff.transform.localPosition = Vector3.zero;
        }
        // Five clones of the first piece, each copying its attached children, give six pieces in
        // all.
        for (int i = 0; i < 5; i++)
        {
            randomPos = Random.insideUnitSphere * 200;
            randomPos.y = Random.Range(0, 100);

            GameObject cloneto = Instantiate(myItem) as GameObject;
            cloneto.transform.parent = mygo.transform;
            cloneto.transform.localPosition = randomPos;
            cloneto.transform.localScale = new Vector3(100, 100, 100);




        }

        modelDone = true;

        yield break;
    }
    IEnumerator newupdate()
    {
        baonhieu++;
        // ps is the frame rate, so 5 × (30 / ps) equals 150 × deltaTime and tinhtien grows 150 per
        // second at any frame rate. At 30 fps it grows 5 per frame, and the first step falls 15 ×
        // 30 / 30 = 15 units.
        float ps = 1f / Time.deltaTime;
        tinhtien += 5 * (30 / ps);
        mygo.transform.Translate(0, -tinhtien * 30 * Time.deltaTime, 0);
        // Once the hit frame has set thoi, later frames keep falling but only count toward removal
        // at thoi 31.
        if (thoi > 0)
        {
            thoi++;
            if (thoi > 30)
            {
                Destroy(dichla);
                Destroy(mygo);
                Destroy(this);
            }
            yield break;

        }
        // The first frame below the target sets thoi to 1 and checks hits. Later frames only
        // count, so one check runs.
        if (mygo.transform.localPosition.y < dichla.transform.localPosition.y)
        {
            thoi++;
            myObj.x = mygo.transform.localPosition.x;
            myObj.z = mygo.transform.localPosition.z;
            Config.velvevelMonsterClass.checkSkillVsAllMonster(myObj, true, false);
            yield break;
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
