/*
 * Launches six skill pieces with matching trails from 150 units above the caster. The pieces chase
 * a marker that starts 100 units ahead and, after a delay, moves to the attack target, where a hit
 * check runs. demdi grows at tangtoc units per second and drives every phase: 500 per second until
 * 200, then 1300 per second with the marker moving, hit checks allowed below 700, and removal past
 * 1500. Each Update runs one full step of newupdate.
 */
using UnityEngine;
using System.Collections;

public class skillquatinh : MonoBehaviour
{
    private skillClass.objSkillForAttack myObj;
    private bool modelDone;
    GameObject myItem;
    int xoay;
    GameObject mygo;

    GameObject[] trail = new GameObject[6];
    GameObject[] myobj = new GameObject[6];
    Vector3 pointdich;
    GameObject dichla;

    Vector3 dich;
    int baonhieu;
    bool isdown;
    int checklanmay;
    float dachayduoc;
    float cangtien;
    int trungmaylan;
    bool cothecheckattack;
    Vector2 lastCheckPost;
    int tinhtien = 5;
    int tangtoc = 500;

    bool chono;
    float demdi;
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

        xoay = skillClass.skillArr[myObj.loaiSkill].xoay;

        {
            myItem = new GameObject();
            myItem.transform.SetParent(mygo.transform);
            myItem.transform.localPosition = Vector3.zero;
            if (myItem == null)
            {
                myItem = new GameObject();
                print("Fuck deck co ah");
            }
            mygo.transform.localPosition = new Vector3(myObj.x, myObj.y + 150, myObj.z);
            myItem.transform.localScale = new Vector3(100, 100, 100);
            mygo.transform.localEulerAngles = new Vector3(myObj.gocX, myObj.gocY, myObj.gocZ);
            lorvotro.effchecker(33);
            GameObject eff = Instantiate(Config.effnew[33]) as GameObject;
            eff.transform.SetParent(myItem.transform);
            eff.transform.localPosition = Vector3.zero;
            eff.transform.localScale = new Vector3(100, 100, 100);
            myobj[0] = myItem;

        }

        for (int i = 0; i < myobj.Length; i++)
        {
            if (i > 0)
            {
                myobj[i] = Instantiate(myItem) as GameObject;
                myobj[i].transform.SetParent(mygo.transform);

            }
            // Integer Random.Range excludes 60, so each piece gets a uniform scale from 30 to 59
            // and a spot within 300 units of the cluster center.
            int randomscale = Random.Range(30, 60);
            myobj[i].transform.localScale = new Vector3(randomscale, randomscale, randomscale);
            myobj[i].transform.localPosition = Vector3.zero;
            myobj[i].transform.localEulerAngles = Vector3.zero;
            myobj[i].transform.localPosition = Random.insideUnitSphere * 300;

            trail[i] = new GameObject();
            trail[i].transform.SetParent(mygo.transform);
            trail[i].transform.localPosition = Random.insideUnitSphere * 400;
            trail[i].transform.localEulerAngles = Vector3.zero;
            // Trails start at separate random spots within 400 units and are steered toward their
            // pieces each frame.
            TrailRenderer myt = trail[i].AddComponent<TrailRenderer>();
            myt.startWidth = 32;
            myt.endWidth = 32;
            myt.material = Config.trailMaterial[1];
            myt.time = 0.25f;
        }

        dichla = new GameObject();
        dichla.transform.SetParent(transform);

        dichla.transform.localPosition = new Vector3(myObj.x, myObj.y, myObj.z);
        dichla.transform.localEulerAngles = new Vector3(myObj.gocX, myObj.gocY, myObj.gocZ);
        dichla.name = "Dich dich" + myObj.dich;

        // The marker starts at the caster's unraised position, pushed 100 units along its own
        // forward axis. pointdich keeps the target the marker later moves to.
        dichla.transform.Translate(0, 0, 100);
        pointdich = myObj.dich;
        modelDone = true;

        yield break;
    }

    IEnumerator newupdate()
    {




        // trungmaylan counts hits and stops checks after the first one. Checks use the target's x
        // and z and run only when the cell from getSimpleToaDo differs from the last frame's, so
        // an unchanged target cell gives at most one check.
        if (demdi < 700 && cothecheckattack && myObj.isMe == 1 && trungmaylan == 0)
        {

            myObj.x = myObj.dich.x;
            myObj.z = myObj.dich.z;
            Vector2 toadoskill = lorvotro.getSimpleToaDo(myObj.x, myObj.z);
            if (toadoskill != lastCheckPost)
            {
                if (Config.velvevelMonsterClass.checkSkillVsAllMonster(myObj, true, true))
                {
                    checkeffecttrung();
                    trungmaylan++;
                }
                checklanmay++;
            }
            lastCheckPost = toadoskill;

        }


        // At 500 per second demdi reaches 200 after 0.4 s. The rest up to 1500, at 1300 per
        // second, takes 1 s more, and checks stop at 700, about 0.78 s in.
        demdi += Time.deltaTime * tangtoc;


        for (int i = 0; i < myobj.Length; i++)
        {
            myobj[i].transform.LookAt(dichla.transform.position);
            trail[i].transform.LookAt(myobj[i].transform.position);

            trail[i].transform.Translate(Vector3.forward * Time.deltaTime * tangtoc);
            myobj[i].transform.Translate(Vector3.forward * Time.deltaTime * tangtoc);


            // Jitter scales with the index: piece 0 never jitters, while piece 5 moves 5 × (-10 to
            // 9) per frame.
            myobj[i].transform.Translate(0, i * Random.Range(-10, 10), 0);

            if (!cothecheckattack)
            {
                // InverseTransformPoint puts the piece in this object's local space, the same
                // space as pointdich. The first piece to pass below the target height therefore
                // enables hit checks.
                if (transform.InverseTransformPoint(myobj[i].transform.position).y < pointdich.y)
                {
                    cothecheckattack = true;
                }
            }
        }

        if (demdi > 200)
        {
            // The speed switch comes after the loop, so the frame that crosses 200 still moves at
            // 500.
            tangtoc = 1300;
            dichla.transform.localPosition = Vector3.MoveTowards(dichla.transform.localPosition, pointdich, tangtoc * Time.deltaTime);
        }

        if (demdi > 1500)
        {
            Destroy(mygo);
            Destroy(dichla);
            Destroy(this);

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
    void checkeffecttrung()
    {
        // An efftrung of -1 means no hit effect; otherwise one effect is added at the marker.
        if (skillClass.skillArr[myObj.loaiSkill].efftrung != -1)
        {
            lorvotro.AddEff(dichla.transform.localPosition, skillClass.skillArr[myObj.loaiSkill].efftrung, 1, 100);
        }
    }
    void finshEffect()
    {
        int[] efid;
        efid = skillClass.skillArr[myObj.loaiSkill].effnewEnd;
        if (skillClass.skillArr[myObj.loaiSkill].endeffectnewenabled)
        {
            for (int i = 0; i < efid.Length; i++)
            {
                if (efid[i] >= 0)
                {
                    lorvotro.effchecker(efid[i]);
                    GameObject eff = Instantiate(Config.effnew[efid[i]]) as GameObject;
                    eff.transform.SetParent(mygo.transform);
                    eff.transform.localPosition = Vector3.zero;
                    eff.transform.localScale = new Vector3(100, 100, 100);

                }
            }
        }
    }
}
