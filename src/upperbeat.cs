/*
 * Plays a short two-stage strike at the caster's position. startme puts a holder at posPlayer with
 * two effect models, the second hidden, and from then on Update runs newupdate once per frame.
 * newupdate advances a millisecond timer through a fixed timeline: a hit check at 100, the model
 * swap at 150, a second hit check with the model hidden at 300, and removal at 1000.
 */
using UnityEngine;
using System.Collections;

public class upperbeat : MonoBehaviour
{
    private skillClass.objSkillForAttack myObj;
    private bool modelDone;
    private GameObject mygo;
    private GameObject rongleft;
    private GameObject rongright;
    private float km;
    /// <summary>
    /// 0 until the model swap, then 1.
    /// </summary>
    private int statete;
    /// <summary>
    /// Hit stage: 0 before the first check, 1 after it, 2 after the second.
    /// </summary>
    private int tancong;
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
        new GameObject() {name = "skill" }.transform.SetParent(mygo.transform);

        mygo.transform.localPosition = myObj.posPlayer;
		
        lorvotro.AddEff(new Vector3(myObj.posPlayer.x, myObj.posPlayer.y + 100, myObj.posPlayer.z), 58, 1, 100f);

        lorvotro.effchecker(65);
        rongleft = Instantiate(Config.effnew[65]) as GameObject;

        lorvotro.effchecker(64);
        rongright = Instantiate(Config.effnew[64]) as GameObject;

        rongleft.transform.SetParent(mygo.transform);
        rongright.transform.SetParent(mygo.transform);

        rongleft.transform.localScale = new Vector3(100, 100, 100);
        rongright.transform.localScale = new Vector3(100, 100, 100);

        TrailRenderer tr1 = rongleft.AddComponent<TrailRenderer>();
        tr1.startWidth = 120;
        tr1.endWidth = 50;
        tr1.time = 1f;
        tr1.material = Config.matengayrong;

        TrailRenderer tr2 = rongright.AddComponent<TrailRenderer>();
        tr2.startWidth = 120;
        tr2.endWidth = 50;
        tr2.time = 1f;
        tr2.material = Config.matengayrong;


        rongleft.transform.localPosition = Vector3.zero;
        rongright.transform.localPosition = Vector3.zero;
        // The "Take 001" clip, if present, runs at half speed on both models; the second model's
        // clip is stopped so that Play() starts it at the swap.
        if (rongleft.animation["Take 001"])
        {
            rongleft.animation["Take 001"].speed = 0.5f;
        }
        if (rongright.animation["Take 001"])
        {
            rongright.animation["Take 001"].speed = 0.5f;
            rongright.animation.Stop();
        }
        rongright.SetActive(false);
        modelDone = true;
        yield break;
    }
    
    IEnumerator newupdate()
    {
		// km grows by 1000 per second, so it reads as elapsed milliseconds.
		km += Time.deltaTime *1000; 
		
        if (km > 1000)
        {

			Destroy(mygo);
			Destroy(this);
            yield break;
        }
        if (km > 150 && statete == 0)
		{
			
			rongleft.SetActive(false);
			rongright.SetActive(true);
			rongright.animation.Play();
			statete = 1;
		} 
		 // The stages are tested in order within one call, so a long frame that takes km from 90
		 // to 350 swaps the models, runs both hit checks and hides the second model in that single
		 // frame.
		 if (km > 100 && tancong == 0)
        {
          tancong = 1;
			// The hit uses mygo's current x and z; this skill has no isMe test around its checks.
			myObj.x = mygo.transform.localPosition.x;
			myObj.z = mygo.transform.localPosition.z;
			Config.velvevelMonsterClass.checkSkillVsAllMonster(myObj,true, false);
            
        }
		 if (km > 300 && tancong == 1)
        {
				tancong = 2;
				myObj.x = mygo.transform.localPosition.x;
				myObj.z = mygo.transform.localPosition.z;
				rongright.SetActive(false);
				Config.velvevelMonsterClass.checkSkillVsAllMonster(myObj,true, false);
            
        }

    }
    void Update()
    {
        if (modelDone && this != null)
        {
            StartCoroutine("newupdate");

        }
    }
}
