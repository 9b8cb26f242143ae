/*
 * Fires a projectile forward from the caster, 50 units up, at 2000 units per second, with an
 * optional trail and attached effects. It checks hits as it moves and is removed after frame 30.
 * startme aborts when the caster's vukhitayphai in World.arr has no child named vkphaicon: it
 * destroys its object and this component, so modelDone is never set and Update does nothing.
 * Otherwise each Update runs one full step of newupdate.
 */
using UnityEngine;
using System.Collections;

public class powersplash : MonoBehaviour
{
    private skillClass.objSkillForAttack myObj;
    private bool modelDone;
    GameObject myItem;
    int xoay;
    GameObject mygo;
    int baonhieu;
    int checklanmay;
    Vector2 lastCheckPost;
    int tinhtien = 5;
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
        int ai = myObj.ai;
        if (World.arr[ai].obj.vukhitayphai.transform.Find("vkphaicon") == null)
        {
            Destroy(mygo);
            Destroy(this);
            yield break;
        }
        mygo.name = "SkillId" + myObj.loaiSkill;
        mygo.transform.SetParent(transform);

        myItem = new GameObject();
        myItem.transform.SetParent(mygo.transform);
        if (myItem == null)
        {
            myItem = new GameObject();

        }
        mygo.transform.localPosition = new Vector3(myObj.x, myObj.y + 50, myObj.z);
        myItem.transform.localScale = new Vector3(100, 100, 100);
        mygo.transform.localEulerAngles = new Vector3(myObj.gocX, myObj.gocY, myObj.gocZ);
        if (Config.hienskillme)
        {


            int idtrail = skillClass.skillArr[myObj.loaiSkill].trail;
            // A trail id of -1 means the skill has no trail. Any other id selects a
            // Config.trailMaterial entry, and the widths, time, colors and alpha come from the
            // skill's traildb.
            if (idtrail != -1)
            {
                TrailRenderer dtrai1 = mygo.AddComponent<TrailRenderer>();
                dtrai1.material = Config.trailMaterial[idtrail];
                dtrai1.startWidth = skillClass.skillArr[myObj.loaiSkill].traildb.wstart;
                dtrai1.endWidth = skillClass.skillArr[myObj.loaiSkill].traildb.wend;
                dtrai1.time = skillClass.skillArr[myObj.loaiSkill].traildb.time;
                dtrai1.material.SetColor("_RedColor", skillClass.skillArr[myObj.loaiSkill].traildb.rColor);
                dtrai1.material.SetColor("_GreenColor", skillClass.skillArr[myObj.loaiSkill].traildb.gColor);
                dtrai1.material.SetColor("_BlueColor", skillClass.skillArr[myObj.loaiSkill].traildb.bColor);
                dtrai1.material.SetFloat("_alphabase", skillClass.skillArr[myObj.loaiSkill].traildb.alpha);

            }



            int[] efid = skillClass.skillArr[myObj.loaiSkill].effnew;

            if (skillClass.skillArr[myObj.loaiSkill].effnewenabled)
            {

                // Each non-negative id in effnew spawns one effect at the projectile's center;
                // negative ids are skipped.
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
        modelDone = true;








    }
    IEnumerator newupdate()
    {
        baonhieu++;
        tinhtien += 2;
        // At most six hit checks run, and only for isMe == 1. Each uses the projectile's current x
        // and z and runs only when the Vector2 from getSimpleToaDo differs from the previous
        // frame's, so frames within one cell add no check. lastCheckPost starts at (0, 0), so a
        // first frame that maps to (0, 0) is skipped.
        if (checklanmay < 6)
        {
            if (myObj.isMe == 1)
            {
                myObj.x = mygo.transform.localPosition.x;
                myObj.z = mygo.transform.localPosition.z;
                Vector2 toadoskill = lorvotro.getSimpleToaDo(myObj.x, myObj.z);
                if (toadoskill != lastCheckPost)
                {
                    if (Config.velvevelMonsterClass.checkSkillVsAllMonster(myObj, false, false))
                    {
                    }
                    checklanmay++;
                }
                lastCheckPost = toadoskill;

            }
        }
        if (xoay == 1)
        {
            myItem.transform.Rotate(new Vector3(0, 0, 60));
        }



        // Movement is along the projectile's own z axis and happens before the removal test, so
        // frame 31 still moves. At 30 fps the 31 frames last about 1.03 s and cover about 2070
        // units.
        mygo.transform.Translate(0, 0, 2000 * Time.deltaTime);

        if (baonhieu > 30)
        {
            Destroy(mygo);
            Destroy(this);
            yield break;
        }
    }
    void checkeffecttrung()
    {
        if (skillClass.skillArr[myObj.loaiSkill].efftrung != -1)
        {
            lorvotro.AddEff(mygo.transform.localPosition, skillClass.skillArr[myObj.loaiSkill].efftrung, 1, 100);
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
