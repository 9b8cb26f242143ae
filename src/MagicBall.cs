/*
 * Launches a projectile skill visual and moves it forward each frame until it hits or expires.
 * Install stores the skill data and runs startme, which builds a holder under this transform at
 * the skill's x, y plus 100, z, turned by its angles. modelDone then lets Update start newupdate
 * every frame. newupdate pushes the holder forward and checks monster hits for the local caster's
 * skill. It destroys the holder and this component on a hit or after 31 frames.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MagicBall : MonoBehaviour
{
    skillClass.objSkillForAttack myObj;
    bool modelDone;
    GameObject mygo;
    int baonhieu;
	/// <summary>
	/// The step grows by 2 each frame, so frame one moves 12 units and frame two 14. The 31 frames
	/// total 1302 units whatever the frame time.
	/// </summary>
	int tinhtien = 5;
	int checklanmay;
	Vector2 lastCheckPost;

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
        mygo.transform.parent = transform;
  
		GameObject myItem;
		if (Config.hienskillme)
		{
			myItem =  GameObject.Instantiate(skillClass.skillArr[myObj.loaiSkill].obj) as GameObject;
		}else
		{
			myItem = new GameObject();
		}
        myItem.name = "skill";
        myItem.transform.parent = mygo.transform;
        
        
        if (myItem == null)
        {
            myItem = new GameObject();
            print("Fuck deck co ah");
        }

		mygo.transform.localPosition = new Vector3(myObj.x, myObj.y + 100, myObj.z);
        myItem.transform.localScale = new Vector3(200, 200, 200);
        mygo.transform.localEulerAngles = new Vector3(myObj.gocX, myObj.gocY, myObj.gocZ);

        modelDone = true;
        yield break;
    }


    IEnumerator newupdate()
    {
        baonhieu++;
		tinhtien +=2;
	
		// Hits are tested only when the grid cell changes, at most six times.
		if (checklanmay < 6 && myObj.isMe==1)
		{
			myObj.x = mygo.transform.localPosition.x;
			myObj.z = mygo.transform.localPosition.z;
			Vector2 toadoskill = lorvotro.getSimpleToaDo(myObj.x,myObj.z);  
			if (toadoskill != lastCheckPost)
			{
				if (Config.velvevelMonsterClass.checkSkillVsAllMonster(myObj)){
					Destroy(mygo);
					Destroy(this);
					yield break;
				}
				checklanmay++;
			}
			lastCheckPost= toadoskill;
		}
		
        mygo.transform.Translate(0, 0, 5+tinhtien);

        if (baonhieu > 30)
        {
            Destroy(mygo);
            Destroy(this);
            yield break;
        }



        yield break;
    }




    // Update is called once per frame
    void Update()
    {
        if (modelDone && this != null)
        {
            StartCoroutine("newupdate");
        }
    }
}
