/*
 * Draws a short-lived lightning bolt as a two-point line. The line runs from the skill's start
 * point, raised 100 units, to a jittered target marker with a model loaded onto it. Install runs
 * startme to completion at once, because it never yields before its end, so every object exists
 * before Update acts. Update counts frames: frame 6 runs one hit check at the marker, the line
 * fades from frame 4 on, and after frame 20 the line, the marker and this component are destroyed.
 */
using UnityEngine;
using System.Collections;

public class lighting : MonoBehaviour
{
    private skillClass.objSkillForAttack myObj;
    private bool modelDone;
    GameObject mygo;
    LineRenderer linrend;
    public GameObject dich;
    int km;
    /// <summary>
    /// Line end points: index 0 is the start point set once in startme, and index 1 is refreshed
    /// each frame from the marker's world position.
    /// </summary>
    private Vector3[] mypos = new Vector3[2];
    /// <summary>
    /// Alpha fed to the line material. It drops 0.1 per frame from frame 4 on, so on frame 20 it is
    /// 2 - 17 × 0.1 = 0.3.
    /// </summary>
    float al = 2;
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

        myObj.y += 100;
        mypos[0] = new Vector3(myObj.x, myObj.y, myObj.z);
        GameObject xxx = new GameObject();
        xxx.transform.SetParent(transform);
        xxx.transform.localPosition = mypos[0];
        xxx.transform.localEulerAngles = new Vector3(myObj.gocX, myObj.gocY, myObj.gocZ);
        xxx.transform.Translate(0, 0, 50);
        xxx.transform.Translate(0, 0, 40);
        mygo = new GameObject();
        mygo.name = "SkillId" + myObj.loaiSkill;
        mygo.transform.SetParent(transform);

        linrend = mygo.AddComponent<LineRenderer>();
        linrend.SetPosition(0, Vector3.zero);
        linrend.SetVertexCount(mypos.Length);
        linrend.SetWidth(64, 64);
        linrend.material = Config.matelight;
        linrend.material.SetFloat("_XScrollSpeed", -50);
        linrend.material.SetFloat("_alphabase", 5);

        modelDone = true;

        mygo.transform.localEulerAngles = new Vector3(myObj.gocX, myObj.gocY, myObj.gocZ);
        mygo.transform.localPosition = new Vector3(myObj.x, myObj.y, myObj.z);

        myObj.dich.y += 50;

        dich = new GameObject();
        dich.name = "Dich";
        // Integer Random.Range excludes its maximum, so each axis shifts by -15 to 14.
        myObj.dich.x += Random.Range(-15, 15);
        myObj.dich.z += Random.Range(-15, 15);
        myObj.dich.y += Random.Range(-15, 15);
        dich.transform.SetParent(transform);
        dich.transform.localEulerAngles = new Vector3(myObj.gocX, myObj.gocY, myObj.gocZ);
        dich.transform.localPosition = myObj.dich;


        Destroy(xxx);
        GameObject eff = lorvotro.loadModelFile(dich, "eff", "effect/thunderlight", 11);

        yield break;
    }
    void Update()
    {
        if (!modelDone)
            return;


        km++;
        if (km == 6)
        {
            myObj.x = dich.transform.localPosition.x;
            myObj.z = dich.transform.localPosition.z;
            Config.velvevelMonsterClass.checkSkillVsAllMonster(myObj, true, false);
        }
        if (km > 20)
        {
            Destroy(dich);
            Destroy(mygo);
            Destroy(this);


            return;
        }
        mypos[1] = dich.transform.position;



        for (int i = 0; i < mypos.Length; i++)
        {
            linrend.SetPosition(i, mypos[i]);

        }


        if (km > 3)
        {
            al -= 0.1f;
            linrend.material.SetFloat("_alphabase", al);
        }
    }
}
