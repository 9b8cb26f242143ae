/*
 * Flies a skill projectile along a curved path. startme builds a waypoint, a far target and a
 * visual holder under this object, then Update runs newupdate every frame, which moves the
 * waypoint toward the target and the holder toward the waypoint. Because the holder chases a point
 * that is itself moving, it bends from the randomly skewed first heading back onto the line to the
 * target. During flight it runs up to six monster hit checks, and it destroys its objects once
 * holder, waypoint and target meet.
 */
using UnityEngine;
using System.Collections;

public class trieutapqua : MonoBehaviour
{
    private skillClass.objSkillForAttack myObj;
    private bool modelDone;
    private GameObject myItem;
    private int tinhtien = 5;
    private int xoay;
    private GameObject dich;
    private GameObject target;
    private int trula;
    private GameObject mygo;
    /// <summary>
    /// Number of effect objects spawned under mygo.
    /// </summary>
    private int soluongeff;
    /// <summary>
    /// Counts newupdate calls; on the tenth the model is turned toward myObj.dich.
    /// </summary>
    private int baonhieu;
    /// <summary>
    /// Hit checks done so far, capped at six.
    /// </summary>
    private int checklanmay;
    private bool endskill;
    /// <summary>
    /// Map cell seen on the previous frame; it starts at (0,0), so the first check waits until the
    /// cell differs from that.
    /// </summary>
    private Vector2 lastCheckPost;
    private bool dendich;
   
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


        // dich is the moving waypoint and target the fixed end point; both are children of this
        // object, so their local positions share a space with mygo.
        dich = new GameObject();
        target = new GameObject();
        dich.transform.SetParent(transform);
        dich.transform.localPosition = new Vector3(myObj.x, myObj.y, myObj.z);
        Vector3 gocdich = new Vector3(myObj.gocX, myObj.gocY, myObj.gocZ);

        if (Random.Range(0, 100) < 50)
        {
            trula = -1;
        }
        // somay sets the sideways spread of the waypoint: 0 turns the heading by -15 to -44
        // degrees in y, 1 by -10 to 9, 2 by +15 to +44, and any other value keeps gocY; the int
        // Random.Range excludes its upper bound.
        if (myObj.somay == 0)
        {
            gocdich.y = gocdich.y - Random.Range(15, 45);
        }
        else
            if (myObj.somay  == 1)
            {
                gocdich.y = gocdich.y + Random.Range(-10, 10);
            }
            else
                if (myObj.somay == 2)
                {
                    gocdich.y = gocdich.y + Random.Range(15, 45);
                }
        gocdich.z = gocdich.z + Random.Range(-15, 15);
        dich.transform.localEulerAngles = gocdich;
        // The waypoint starts 300 units out along the skewed heading; with gocY 90, somay 2 and a
        // roll of 30, that heading is 120 degrees.
        dich.transform.Translate(0, 0, 300);
        dich.name = "DichXich";
        target.name = "Target";
        target.transform.SetParent(transform);
        myObj.dich.y = myObj.dich.y+= Random.Range(50,100);
        target.transform.localPosition = new Vector3(myObj.x, myObj.y + 50, myObj.z);
        target.transform.localEulerAngles = myObj.gocgoc;
        // The target sits 1200 units along gocgoc from a point 50 above the caster, the same
        // height at which mygo starts.
        target.transform.Translate(0, 0, 1200);

        mygo.name = "SkillId" + myObj.loaiSkill;
        mygo.transform.SetParent(transform);

        if (Config.hienskillme)
        { 
        myItem = Instantiate(skillClass.skillArr[myObj.loaiSkill].obj) as GameObject;


       // A failed instantiate falls back to an empty object, so the transform calls below still
       // have a target.
       if (myItem == null)myItem = new GameObject();
		
        myItem.transform.SetParent(mygo.transform);
        mygo.transform.localPosition = new Vector3(myObj.x, myObj.y + 50, myObj.z);
        myItem.transform.localScale = new Vector3(100, 100, 100);
			
		
        mygo.transform.localEulerAngles = new Vector3(myObj.gocX, myObj.gocY, myObj.gocZ);
        int idtrail = skillClass.skillArr[myObj.loaiSkill].trail;

        // A trail id of -1 means the skill has no configured trail; otherwise the material,
        // widths, time and shader colours come from the skill's traildb.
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

        TrailRenderer tr1 = mygo.AddComponent<TrailRenderer>();
        tr1.startWidth = 120;
        tr1.endWidth = 1;
        tr1.time = 0.4f;
        tr1.material = Config.matengayrong;
			
        int[] efid = skillClass.skillArr[myObj.loaiSkill].effnew;
        if (skillClass.skillArr[myObj.loaiSkill].effnewenabled)
        {
        for (int i = 0; i < efid.Length; i++)
        {
         // Negative ids are skipped; each spawned effect sits at mygo's origin with the model's
         // scale.
         if (efid[i] >= 0)
         {
        	
        		
         lorvotro.effchecker(efid[i]);
         GameObject eff = Instantiate(Config.effnew[efid[i]]) as GameObject;
			
         eff.name = "eff"+i;
         eff.transform.SetParent(mygo.transform);
         eff.transform.localPosition = Vector3.zero;
         eff.transform.localScale = new Vector3(100, 100, 100);
         soluongeff++;
         }	
        }
        }
        }
        else
        {
        // Without visible models only an empty placeholder is made, but mygo is still placed and
        // turned, so flight and hit checks work the same way.
        myItem = new GameObject();
        mygo.transform.localPosition = new Vector3(myObj.x, myObj.y + 50, myObj.z);
        myItem.transform.localScale = new Vector3(100, 100, 100);


        mygo.transform.localEulerAngles = new Vector3(myObj.gocX, myObj.gocY, myObj.gocZ);
      
        }

		
        modelDone = true;
        yield break;
    }
    
    IEnumerator newupdate()
    {

        baonhieu++;
        tinhtien += 2;
      
       // Only the caster's own copy (isMe 1) tests hits, and only when getSimpleToaDo gives a
       // different cell from the previous frame; after the sixth such change, testing stops.
       if (checklanmay < 6 && myObj.isMe == 1)
        {
            
            // The current projectile x and z are copied into myObj so that the check uses them.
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
        if (xoay == 1)
        {
            myItem.transform.Rotate(new Vector3(0, 0, 60));
        }
        if (baonhieu == 10)
        {
            myItem.transform.LookAt(myObj.dich);
        }
        
       
        // dendich is set during the previous frame's pass, so cleanup runs one frame after
        // arrival.
        if (dendich)
        {
            endskill = true;
            
            Destroy(target);
            Destroy(dich);
            Destroy(mygo);
            Destroy(this);
            yield break;
        }


        if (!endskill)
        {
            dich.transform.LookAt(target.transform.position);
            // The waypoint moves at 1000 units per second and mygo at 2000; arrival needs exact
            // equality, which MoveTowards gives by landing on its goal, and mygo is compared at
            // its position from before this frame's move.
            dich.transform.localPosition = Vector3.MoveTowards(dich.transform.localPosition, target.transform.localPosition, Time.deltaTime * 1000);
            if (dich.transform.localPosition == target.transform.localPosition && dich.transform.localPosition == mygo.transform.localPosition) { dendich = true; yield break;}
            mygo.transform.LookAt(dich.transform.position);
            mygo.transform.localPosition = Vector3.MoveTowards(mygo.transform.localPosition, dich.transform.localPosition, Time.deltaTime * 2000);
        }


        

    }
    /// <summary>
    /// Spawns the skill's impact effect at mygo's position when efftrung is not -1.
    /// </summary>
    void checkeffecttrung()
    {
        if (skillClass.skillArr[myObj.loaiSkill].efftrung != -1)
        {
            lorvotro.AddEff(mygo.transform.localPosition, skillClass.skillArr[myObj.loaiSkill].efftrung, 1,100f);

        }
    }
    /// <summary>
    /// newupdate has no yield other than yield break, so each StartCoroutine call runs it to the
    /// end within this frame; it serves as the per-frame step once startme has set modelDone.
    /// </summary>
    void Update()
    {
        if (modelDone && this != null)
        {
            StartCoroutine("newupdate");

        }
    }
}
