/*
 * Spins a copy of the caster's right-hand weapon around them for a short time. startme checks the
 * caster index and that the weapon has a "vkphaicon" child, hides the real weapon, and builds a
 * holder at the caster with an offset arm that carries the copy and an effect. Update then runs
 * newupdate every frame: it spins the holder and arm, runs two hit checks for the caster's own
 * copy, and after 0.7 seconds shows the real weapon again and removes everything.
 */
using UnityEngine;
using System.Collections;

public class xoaykiem : MonoBehaviour
{
    private GameObject mygo;
    private GameObject kiem;
    private GameObject mygo1;
    private skillClass.objSkillForAttack myObj;
    private bool alldone;
    private float km;
    private bool isatt;
    private bool istow;
    Vector3 last = Vector3.zero;
    public void Install(skillClass.objSkillForAttack sobj)
    {
        myObj = sobj;
		
        StartCoroutine("startme");
    }
     IEnumerator startme()
    {
        int ai = myObj.ai;
        // An ai outside World.arr, or a weapon without "vkphaicon", ends the skill before anything
        // is hidden or built.
        if (ai < 0 || ai >= World.arr.Length) { Destroy(this); yield break; }
        if (World.arr[ai].obj.vukhitayphai.transform.Find("vkphaicon") == null)
        {
            Destroy(this);
            print("close skill xoay kiem ??");
            yield break;
        }
        World.arr[ai].obj.vukhitayphai.SetActive(false);
        mygo = new GameObject();

        mygo.name = "xoaykiem";
        mygo.transform.parent = transform;
        int id = 0;
        int gr = 0;
        int level = 0;
        mygo1 = new GameObject();
        mygo1.name = "kiemxxx";
        mygo1.transform.parent = mygo.transform;
        // The copy is built only when skill models are shown and the right-hand item is active;
        // otherwise mygo1 stays an empty child at the holder's centre.
        if (Config.hienskillme && World.arr[ai].obj.ivkphai.active == 1)
        {
            id = World.arr[ai].obj.ivkphai.id;
            gr = World.arr[ai].obj.ivkphai.gr;
            level = World.arr[ai].obj.ivkphai.level;
            kiem = Instantiate(World.arr[ai].obj.vukhitayphai.transform.Find("vkphaicon").gameObject) as GameObject;
            kiem.transform.parent = mygo1.transform;
            kiem.name = "Kiem";
            kiem.transform.localScale = new Vector3(100, 100, 100);
            kiem.transform.localEulerAngles = new Vector3(0, 45, 90);
            // The arm sits 90 units out on both x and z, about 127 units from the centre, so
            // spinning mygo swings the copy in a circle around the caster.
            mygo1.transform.localPosition = new Vector3(90, 0, 90);
            kiem.transform.localPosition = Vector3.zero;
            lorvotro.effchecker(15);
            GameObject myeff = Instantiate(Config.effnew[15]) as GameObject;
            myeff.transform.SetParent(kiem.transform);
            myeff.transform.localPosition = Vector3.zero;
        }
        mygo.transform.localPosition = new Vector3(myObj.x, myObj.y + 70, myObj.z);
        mygo.transform.localEulerAngles = new Vector3(myObj.gocX, myObj.gocY, myObj.gocZ);
        World.arr[ai].obj.vukhitayphai.SetActive(false);
        alldone = true;
        yield break;
    }
    
	void Start()
	{
       
	}
    IEnumerator newupdate()
    {
        // km counts seconds: hits come at 0.2 and 0.4, and the end at 0.7.
        km += 1 * Time.deltaTime;
        if (km > 0.7f)
        {
            // The weapon is shown again only if the caster's object still exists.
            if (World.arr[myObj.ai].obj != null)
            {
            World.arr[myObj.ai].obj.vukhitayphai.SetActive(true);
            }	
			Destroy(mygo);
            Destroy(this);
            yield break;
        }
        if (km > 0.2f && !isatt && myObj.isMe == 1)
        {
            isatt = true;
            
            Config.velvevelMonsterClass.checkSkillVsAllMonster(myObj,true, false);
        }
        if (km > 0.4f && !istow && myObj.isMe == 1)
        {
            istow = true;

            Config.velvevelMonsterClass.checkSkillVsAllMonster(myObj, true, false);
        }
        // mygo1 turns 10 degrees per frame, so its speed depends on frame rate, while mygo turns
        // 700 degrees per second regardless of frame rate.
        mygo1.transform.Rotate(0, 10, 0);
        mygo.transform.Rotate(0, 700 * Time.deltaTime, 0);

      

    }
    /// <summary>
    /// alldone is set only at the end of a successful startme, so a skill that destroyed itself
    /// early never steps.
    /// </summary>
    void Update()
    {
        if (alldone && this != null)
        {
            StartCoroutine("newupdate");

        }
    }
  
}
