/*
 * Five MonoBehaviour skill effects, each driven the same way: Install stores the attack data and
 * runs startme, which loads prefabs from Config.effnew, places them from myObj, and then sets
 * modelDone. After that, Update advances the effect once per frame using an elapsed counter (ti,
 * km, titi or demdi). When the counter reaches a set moment and myObj.isMe is 1, the code writes a
 * position into myObj.x/z and calls checkSkillVsAllMonster. Past a final threshold, each effect
 * destroys the objects it created and then destroys itself as a component. Start is empty, so
 * nothing happens until Install is called.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Spawns a looping model at the player and a hidden projectile holder. From 500 ms the holder is
/// shown and flies forward, sending up to four hit checks from its position before everything is
/// removed at 1500 ms.
/// </summary>
public class PhoenixShot : MonoBehaviour {
	skillClass.objSkillForAttack myObj;
	bool modelDone;
    GameObject bonebone,mygo,tong, wind1,wind2, dichla;
	/// <summary>
	/// Milliseconds elapsed since the models were ready, accumulated in Update.
	/// </summary>
	float ti;
	/// <summary>
	/// Number of hit checks already sent, from 0 to 4.
	/// </summary>
	int state=0;
	void Start() {
	}
	/// <summary>
	/// Every other method reads myObj, so this must run before anything else; startme finishes at
	/// once because it never yields a value.
	/// </summary>
	public void Install(skillClass.objSkillForAttack sobj) {
        
		myObj = sobj;
		StartCoroutine("startme");
	}


	IEnumerator startme() {
        lorvotro.effchecker(142);
        bonebone = Instantiate<GameObject>(Config.effnew[142]);
        bonebone.transform.SetParent(transform);
		bonebone.transform.localPosition=myObj.posPlayer;
        // The model is yawed 90 degrees more than the projectile holder.
        bonebone.transform.localEulerAngles = new Vector3(myObj.gocX, myObj.gocY+90, myObj.gocZ);
        bonebone.transform.localScale = new Vector3(100f, 100f, 100f);
        // The clip lookup guards against prefabs that have no "Take 001" clip; a speed of .45
        // slows the loop.
        if (bonebone.animation["Take 001"])
        {
            bonebone.animation["Take 001"].wrapMode = WrapMode.Loop;
            bonebone.animation["Take 001"].speed = .45f;
        }

        // tong is an empty pivot 100 units above the player that faces the cast angles. Because of
        // this, Translate along its local z moves the projectile in the cast direction while mygo
        // spins inside it.
        tong = new GameObject();
        tong.transform.SetParent(transform);
        tong.transform.localPosition = new Vector3(myObj.posPlayer.x, myObj.posPlayer.y + 100, myObj.posPlayer.z);
        tong.transform.localEulerAngles = new Vector3(myObj.gocX, myObj.gocY, myObj.gocZ);

        lorvotro.effchecker(141);
        mygo = Instantiate<GameObject>(Config.effnew[141]);
        mygo.transform.SetParent(tong.transform);
        mygo.transform.localPosition = Vector3.zero;
        mygo.transform.localEulerAngles = Vector3.zero;
        mygo.transform.localScale = new Vector3(100f, 100f, 100f);

		modelDone = true;

        // Hidden until ti passes 500.
        tong.SetActive(false);
		yield break;
	}
    /// <summary>
    /// tong is a child of this transform, so its local x/z are in the same space as posPlayer. The
    /// hit test receives the projectile's current point through myObj.
    /// </summary>
    void attackde()
    {
            myObj.x = tong.transform.localPosition.x;
            myObj.z = tong.transform.localPosition.z;
            Config.velvevelMonsterClass.checkSkillVsAllMonster(myObj, true,false);
    }
	void Update() {
		if (!modelDone) {
			return;
		}

		

        // Converts to milliseconds: at 60 fps each frame adds about 16.7.
        ti += Time.deltaTime * 1000;

		if(ti > 1500){
            // mygo is parented under tong, so destroying tong removes it as well. Destroy(this)
            // removes only this component, not its GameObject.
            Destroy(tong);
            Destroy(bonebone);
            Destroy(this);
            return;
		}
        // From 500 to 1500 ms the holder moves 1000 units per second and the model spins 1500
        // degrees per second, so the flight covers about 1000 units.
        if (ti > 500f)
        {
            if (!tong.activeSelf)
            {
                tong.SetActive(true);
            }

            mygo.transform.Rotate(new Vector3(0, Time.deltaTime * 1500, 0));
            tong.transform.Translate(new Vector3(0f, 0, Time.deltaTime * 1000f));
            if (myObj.isMe == 1)
            {
                // The else-if chain sends at most one hit per frame. If ti jumps from 505 to 720
                // in one slow frame, state 0 fires then, and state 1 fires on the next frame
                // because ti > 600 still holds.
                if (ti > 510 && state == 0)
                {
                    attackde();
                    state = 1;
                }
                else if (ti > 600 && state == 1)
                {
                    attackde();
                    state = 2;
                }
                else if (ti > 700 && state == 2)
                {
                    attackde();
                    state = 3;
                }
                else if (ti > 800 && state == 3)
                {
                    attackde();
                    state = 4;
                }
                
            }

        }
    
	}
}



/// <summary>
/// Two tinted rings at the player grow, spin and fade. Effects from the skill table are also
/// attached to the caster's bones, and all of it is cleared after 5000 ms; no hit check is made.
/// </summary>
public class Reflex : MonoBehaviour
{
    skillClass.objSkillForAttack myObj;
    bool modelDone;
    GameObject go1; GameObject[] listgo;
    GameObject tongvong;
    GameObject myItem,vong1,vong2;
    /// <summary>
    /// km is elapsed milliseconds; myScale is the shared ring scale, which starts at 50.
    /// </summary>
    float km,myScale=50;
    /// <summary>
    /// Ring alpha, lowered only after the rings pass scale 80.
    /// </summary>
    float al1=1f;
    void Start() {
	}
	public void Install(skillClass.objSkillForAttack sobj) {
		myObj = sobj;
        StartCoroutine("startme");
	}

	IEnumerator startme() {
        Color xcolor;
        // Skill 135 gets one colour and every other skill id gets the second.
        if (myObj.loaiSkill == 135)
        {
            xcolor = (Color)lorvotro.ParseColor("FFCC00");
        }
        else
        {
            xcolor = (Color)lorvotro.ParseColor("FF66FF");
        }

        lorvotro.effchecker(91);
        vong1 = Instantiate<GameObject>(Config.effnew[91]);
        vong1.transform.SetParent(transform);
        vong1.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
        vong1.transform.localScale = new Vector3(myScale, myScale, myScale);
        vong1.transform.localPosition= new Vector3(myObj.posPlayer.x, myObj.posPlayer.y+100, myObj.posPlayer.z);


        lorvotro.effchecker(92);
        vong2 = Instantiate<GameObject>(Config.effnew[92]);
        vong2.transform.SetParent(transform);
        vong2.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
        vong2.transform.localScale = new Vector3(myScale, myScale, myScale);
        vong2.transform.localPosition = new Vector3(myObj.posPlayer.x, myObj.posPlayer.y + 100, myObj.posPlayer.z);

        // The caster's skeleton root; bone effects are parented by looking up bone names under it.
        Transform ptrans = World.arr[myObj.ai].obj.masterBone;

        // Skill 135 reads table row 135 and all other skills read row 134. e4b holds bone names
        // and e4bid holds the matching prefab indices, read with the same index.
        int iddd = 135;
        if (myObj.loaiSkill != 135)
        {
            iddd = 134;
        }
            listgo = new GameObject[skillClass.skillArr[iddd].e4b.Length];
            for (int i = 0; i < skillClass.skillArr[iddd].e4b.Length; i++)
            {
                lorvotro.effchecker(skillClass.skillArr[iddd].e4bid[i]);
                listgo[i] = Instantiate<GameObject>(Config.effnew[skillClass.skillArr[iddd].e4bid[i]]);
                listgo[i].name = "Eff 134, id:" + i;
                listgo[i].transform.SetParent(ptrans.Find(skillClass.skillArr[iddd].e4b[i]));
                listgo[i].transform.localPosition = Vector3.zero;
            }

            // Both rings are assumed to have an "SMDImport" child with a renderer. The renderer's
            // materials property returns per-instance materials, so the tint affects only these
            // rings.
            Material[] aoMaterialx = vong1.transform.Find("SMDImport").gameObject.renderer.materials;
            if (aoMaterialx != null)
            {
                for (int j2 = 0; j2 < aoMaterialx.Length; j2++)
                {
                    aoMaterialx[j2].SetColor("_colorBase", xcolor);
                }
            }

            aoMaterialx = vong2.transform.Find("SMDImport").gameObject.renderer.materials;
            if (aoMaterialx != null)
            {
                for (int j2 = 0; j2 < aoMaterialx.Length; j2++)
                {
                    aoMaterialx[j2].SetColor("_colorBase", xcolor);
                }
            }



		modelDone = true;
		yield break;
	}


	/// <summary>
	/// One animation step. It runs to completion inside StartCoroutine because it only uses yield
	/// break.
	/// </summary>
	IEnumerator newupdate() {
		km += Time.deltaTime * 1000;
        if (km > 5000)
        {
            Destroy(vong1);
            Destroy(vong2);
            for (int i = 0; i < listgo.Length; i++)
            {
                if (listgo[i] != null)
                {
                    Destroy(listgo[i]);
                }
            }
			Destroy(this);
			yield break;
		}

        // Scale grows 100 per second from 50 and passes 80 after about 0.3 s. Alpha then drops .05
        // per frame, so it reaches zero after about 20 frames, and growth and spin stop.
        if (al1 > 0)
        {
            myScale += Time.deltaTime * 100;
            vong1.transform.localScale = new Vector3(myScale, myScale, myScale);
            vong1.transform.Rotate(new Vector3(0, 300f * Time.deltaTime, 0f));

            vong2.transform.localScale = new Vector3(myScale, myScale, myScale);
            vong2.transform.Rotate(new Vector3(0, 300f * Time.deltaTime, 0f));
            
            if(myScale>80){
            al1 -= .05f;
                Material[] aoMaterial=null;
                aoMaterial = vong1.transform.Find("SMDImport").gameObject.renderer.materials;
                if (aoMaterial != null)
                {
                    for (int j = 0; j < aoMaterial.Length; j++)
                    {
                        aoMaterial[j].SetFloat("_alphabase", al1);
                    }
                }

                aoMaterial = vong2.transform.Find("SMDImport").gameObject.renderer.materials;
                if (aoMaterial != null)
                {
                    for (int j = 0; j < aoMaterial.Length; j++)
                    {
                        aoMaterial[j].SetFloat("_alphabase", al1);
                    }
                }

            }

        }

        


        yield break;
	}
	void checkeffecttrung(){
		if (skillClass.skillArr [myObj.loaiSkill].efftrung != -1) {
		}
	}
	/// <summary>
	/// Restarts the one-step newupdate every frame once startme has finished.
	/// </summary>
	void Update() {
        if (modelDone && this!=null)
		{

            StartCoroutine("newupdate");

		}
	}


 }



/// <summary>
/// A spinning stack of tinted rings appears at the player, and a model starts a random distance
/// behind the target and slides onto it. On arrival the model is hidden and a burst appears; one
/// hit is sent at 200 ms, the rings fade after 1500 ms, and everything is removed at 4000 ms.
/// </summary>
public class Sahamutt : MonoBehaviour{
	bool modelDone;
    skillClass.objSkillForAttack myObj;
    GameObject vong1, vong2, vong3, vong4, vong5,vong6;
    GameObject ditvong, tongvong;
    GameObject concho;
    /// <summary>
    /// titi is elapsed milliseconds.
    /// </summary>
    float titi,trudi;
    /// <summary>
    /// Remaining distance the model must travel; startme replaces the initial value with a random
    /// one.
    /// </summary>
    float maycm=400f;
    float okekm;
    float al1=1f;
    bool fixcho;
    GameObject effectbum;
    bool isattack;
    public void Install(skillClass.objSkillForAttack sobj) {
        myObj = sobj;
        StartCoroutine("startme");
    }
    IEnumerator startme(){
        tongvong = new GameObject();
        tongvong.transform.SetParent(transform);
        tongvong.transform.localPosition = new Vector3(myObj.posPlayer.x,myObj.posPlayer.y+20 , myObj.posPlayer.z);

        lorvotro.effchecker(86);
        ditvong = Instantiate<GameObject>(Config.effnew[86]);
        ditvong.transform.SetParent(tongvong.transform);
        ditvong.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
        ditvong.transform.localScale = new Vector3(30f, 30f, 30f);
        ditvong.transform.localPosition = Vector3.zero;


        // The integer Random.Range excludes its upper bound, giving 200 to 699.
        maycm = Random.Range(200, 700);

        lorvotro.effchecker(127);
        concho = Instantiate<GameObject>(Config.effnew[127]);
        concho.transform.SetParent(transform);
         concho.transform.localEulerAngles = new Vector3(myObj.gocX, myObj.gocY, myObj.gocZ);
        concho.transform.localScale = new Vector3(80f, 80f, 80f);

        // The model is placed 20 units above the target, facing the cast angles. It is then pushed
        // back maycm along its local z, so moving forward by maycm lands it on the target.
        concho.transform.localPosition = new Vector3(myObj.dich.x, myObj.dich.y + 20, myObj.dich.z);

        concho.transform.Translate(new Vector3(0, 0, -maycm));



        

        //vong1
        lorvotro.effchecker(118);
        vong1 = Instantiate<GameObject>(Config.effnew[118]);
        vong1.transform.SetParent(tongvong.transform);
        vong1.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
        vong1.transform.localScale = new Vector3(100f, 100f, 100f);
        vong1.transform.localPosition = Vector3.zero;

        //buum
        lorvotro.effchecker(130);
        effectbum = Instantiate<GameObject>(Config.effnew[130]);
        effectbum.transform.SetParent(transform);
        effectbum.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
        // The burst waits 100 units above the target, inactive until the model arrives.
        effectbum.transform.localPosition = new Vector3(myObj.dich.x, myObj.dich.y + 100, myObj.dich.z);
        effectbum.SetActive(false);

        //vong2
        lorvotro.effchecker(119);
        vong2 = Instantiate<GameObject>(Config.effnew[119]);
        vong2.transform.SetParent(tongvong.transform);
        vong2.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
        vong2.transform.localScale = new Vector3(100f, 100f, 100f);
        vong2.transform.localPosition = Vector3.zero;

        //vong3
        lorvotro.effchecker(121);
        vong3 = Instantiate<GameObject>(Config.effnew[121]);
        vong3.transform.SetParent(tongvong.transform);
        vong3.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
        vong3.transform.localScale = new Vector3(100f, 100f, 100f);
        vong3.transform.localPosition = Vector3.zero;


        

        //vong4
        lorvotro.effchecker(122);
        vong4 = Instantiate<GameObject>(Config.effnew[122]);
        vong4.transform.SetParent(tongvong.transform);
        vong4.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
        vong4.transform.localScale = new Vector3(100f, 100f, 100f);
        vong4.transform.localPosition = Vector3.zero;

        //vong5
        lorvotro.effchecker(123);
        vong5 = Instantiate<GameObject>(Config.effnew[123]);
        vong5.transform.SetParent(tongvong.transform);
        vong5.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
        vong5.transform.localScale = new Vector3(100f, 100f, 100f);
        vong5.transform.localPosition = Vector3.zero;

        //vong6
        lorvotro.effchecker(124);
        vong6 = Instantiate<GameObject>(Config.effnew[124]);
        vong6.transform.SetParent(tongvong.transform);
        vong6.transform.localEulerAngles = new Vector3(0f, 0f, 0f);
        vong6.transform.localScale = new Vector3(100f, 100f, 100f);
        vong6.transform.localPosition = Vector3.zero;


        // Skills 140 and 141 get their own colours; any other id keeps the default.
        string skillll = "FF9C38";
        if (myObj.loaiSkill == 140)
        {
            skillll = "389CFF";
        }
        else if (myObj.loaiSkill == 141)
        {
            skillll = "FF99FF";
        }

        Color xcolor = (Color)lorvotro.ParseColor(skillll);

        Material[] aoMaterial = null;
        // Tints every child of tongvong: ditvong and vong1 to vong6. A child with an "SMDImport"
        // sub-object uses that renderer; otherwise the child's own renderer is used.
        foreach (Transform t in tongvong.transform)
        {
            if (t.FindChild("SMDImport") == null)
            {
                aoMaterial = t.gameObject.renderer.materials;
            }
            else
            {
                aoMaterial = t.FindChild("SMDImport").gameObject.renderer.materials;
            }
            if (aoMaterial != null)
            {
                for (int i = 0; i < aoMaterial.Length; i++)
                {
                    aoMaterial[i].SetColor("_colorBase", xcolor);
                }
            }
        }

        modelDone = true;
        yield break;
    }
	void Start() {
	}

    IEnumerator newupdate()
    {
        if (titi > 4000)
        {
            Destroy(concho);
            Destroy(tongvong);
            Destroy(ditvong);
            Destroy(effectbum);
            Destroy(this);
            yield break;
        }

        Material[] aoMaterial = null;

        // The model moves 1300 units per second, so a distance of 650 takes about 0.5 s.
        if (maycm > 0)
        {
            okekm = Time.deltaTime * 1300;
            maycm -= okekm;
            concho.transform.Translate(new Vector3(0f, 0f, okekm));
        }else if(!fixcho){
            aoMaterial = concho.transform.Find("SMDImport").gameObject.renderer.materials;
            if (aoMaterial != null)
            {
                for (int i = 0; i < aoMaterial.Length; i++)
                {
                    aoMaterial[i].SetFloat("_alphabase", 0f);
                }
            }
            fixcho = true;
            effectbum.SetActive(true);
        }

        tongvong.transform.Rotate(new Vector3(0f, Time.deltaTime * 100, 0f));
        // The inner "Plane" spins the opposite way at twice the speed of the stack.
        ditvong.transform.Find("Plane").Rotate(new Vector3(0f, -Time.deltaTime * 200, 0f));
        titi += Time.deltaTime * 1000;

        // Alpha falls 1.5 per second from 1500 ms, reaching zero near 2167 ms. The same alpha is
        // applied to the Plane and to every ring child.
        if (titi > 1500)
        {
            al1 -= Time.deltaTime * 1.5f;
            aoMaterial = ditvong.transform.Find("Plane").gameObject.renderer.materials;
            if (aoMaterial != null)
            {
                for (int i = 0; i < aoMaterial.Length; i++)
                {
                    aoMaterial[i].SetFloat("_alphabase", al1);
                }
            }

            foreach (Transform t in tongvong.transform)
            {
                 if (t.FindChild("SMDImport") == null)
                {
                    aoMaterial = t.gameObject.renderer.materials;
                }
                else
                {
                    aoMaterial = t.FindChild("SMDImport").gameObject.renderer.materials;
                }
                if (aoMaterial != null)
                {
                    for (int i = 0; i < aoMaterial.Length; i++)
                    {
                        aoMaterial[i].SetFloat("_alphabase", al1);
                    }
                }
            }
        }

        // A single hit at the target's x/z for the local player, sent 200 ms in. This can happen
        // before the model arrives; isattack keeps it to one hit.
        if (titi > 200 && !isattack && myObj.isMe == 1)
        {
            myObj.x = myObj.dich.x;
            myObj.z = myObj.dich.z;
            Config.velvevelMonsterClass.checkSkillVsAllMonster(myObj, true);

            isattack = true;

    }

        yield break;
    }

	void Update() {
        if (modelDone && this!=null)
		{
            StartCoroutine("newupdate");
		}
	}


 }

 /// <summary>
 /// A volley of up to four models, each with a trail, chases a moving aim point. Each time the aim
 /// point reaches a new grid value a hit check runs, for at most six checks. The skill ends on the
 /// first hit or once demdi exceeds 1500.
 /// </summary>
 public class SkillCungCuoi : MonoBehaviour {
	skillClass.objSkillForAttack myObj;
	bool modelDone;
	/// <summary>
	/// myobj holds the four visible copies and trail holds four empties that carry TrailRenderers.
	/// </summary>
	GameObject myItem; int xoay; GameObject mygo, dichla; Vector3 dich;GameObject[] trail = new GameObject[4]; GameObject[] myobj = new GameObject[4];
	/// <summary>
	/// checklanmay counts checks that missed; demdi is the distance travelled so far.
	/// </summary>
	int baonhieu; bool isdown; int checklanmay; float dachayduoc; float cangtien;
    /// <summary>
    /// Last value from getSimpleToaDo that was checked, so the same value is never checked twice in
    /// a row.
    /// </summary>
    Vector2 lastCheckPost;
	/// <summary>
	/// tangtoc is the speed: 500 at first, then 1300 once demdi passes 200.
	/// </summary>
	int tinhtien = 5; int tangtoc = 500; bool chono; float demdi;
	void Start () {
	
	}

	public void Install(skillClass.objSkillForAttack sobj){
		myObj = sobj;
		StartCoroutine("startme");
	}

	IEnumerator startme(){
		mygo = new GameObject ();
		mygo.name = "SkillId" + myObj.loaiSkill;
		mygo.transform.SetParent (transform);
		xoay = skillClass.skillArr [myObj.loaiSkill].xoay;

		//set duong bay
        myItem = new GameObject();
        myItem.transform.SetParent(mygo.transform);
        myItem.transform.localPosition = Vector3.zero;

		// The volley pivot sits 150 units above myObj's point, facing the cast angles.
		mygo.transform.localPosition = new Vector3(myObj.x,myObj.y+150,myObj.z);
		myItem.transform.localScale = new Vector3(100,100,100);
		mygo.transform.localEulerAngles = new Vector3(myObj.gocX, myObj.gocY, myObj.gocZ);

        // The visuals are built only when Config.hienskillme is set. Otherwise myobj stays all
        // null, so the movement loop skips every entry but the hit checks still run.
        if (Config.hienskillme)
        {
            lorvotro.effchecker(7);
            GameObject eff = Instantiate<GameObject>(Config.effnew[7]);
            eff.transform.SetParent(myItem.transform);
            eff.transform.localPosition = Vector3.zero;
            eff.transform.localScale = new Vector3(100, 100, 100);

            myobj[0] = myItem;
            for (int i = 0; i < 4; i++)
            {
                if (i > 0)
                {
                    // Copy 0 is myItem itself. The others are clones, and Instantiate copies the
                    // hierarchy, so each clone carries the eff child.
                    myobj[i] = Instantiate<GameObject>(myItem);
                    myobj[i].transform.SetParent(mygo.transform);
                }

                // Integer range gives a scale from 30 to 59, with a random start inside a 200-unit
                // sphere.
                int randomscale = Random.Range(30, 60);
                myobj[i].transform.localScale = new Vector3(randomscale, randomscale, randomscale);
                myobj[i].transform.localPosition = Vector3.zero;
                myobj[i].transform.localEulerAngles = Vector3.zero;
                myobj[i].transform.localPosition = Random.insideUnitSphere * 200f;

                trail[i] = new GameObject();
                trail[i].transform.SetParent(mygo.transform);
                // Trails start up to 300 units out. Each frame they turn toward their model and
                // move at the same speed, so they chase it.
                trail[i].transform.localPosition = Random.insideUnitSphere * 300f;
                trail[i].transform.localEulerAngles = Vector3.zero;

                TrailRenderer myt = trail[i].AddComponent<TrailRenderer>();
                myt.startWidth = 32f;
                myt.endWidth = 32f;
                myt.material = Config.trailMaterial[1];
                myt.time = .25f;
            }
        }

		//set dich
		dichla = new GameObject();
        dichla.transform.SetParent(transform);
		dichla.transform.localPosition = new Vector3(myObj.x,myObj.y,myObj.z);
		dichla.transform.localEulerAngles = new Vector3 (myObj.gocX, myObj.gocY, myObj.gocZ);
		dichla.name = "Dich dich" + myObj.dich;
		dichla.transform.Translate (0, 0, 100);
		modelDone = true;
		yield break;
	}
	
	IEnumerator newupdate () {

        // Checks run only while demdi < 700, fewer than six misses have occurred, and the caster
        // is the local player.
        if (demdi < 700 && checklanmay < 6 && myObj.isMe == 1) {
			myObj.x = dichla.transform.localPosition.x;
			myObj.z = dichla.transform.localPosition.z;
            Vector2 toadoskill = lorvotro.getSimpleToaDo(myObj.x, myObj.z);
            if (toadoskill != lastCheckPost)
            {

                // On the first hit, the skill's impact effect is spawned at the aim point and the
                // whole volley is removed.
                if (Config.velvevelMonsterClass.checkSkillVsAllMonster(myObj, false))
                {
                    checkeffecttrung();
                    Destroy(mygo);
                    Destroy(dichla);
                    Destroy(this);
                    yield break;
                }
                checklanmay++;
            }
            lastCheckPost = toadoskill;
		}

		// demdi grows by speed times time, so it tracks distance: 200 is reached after 0.4 s at
		// 500 per second. Then at 1300 per second, 700 comes about 0.38 s later and 1500 about 1 s
		// later.
		demdi += Time.deltaTime * tangtoc;
		for (int i = 0; i < 4; i++) {
			if (myobj [i] != null) {
				myobj [i].transform.LookAt (dichla.transform.position);
				trail [i].transform.LookAt (myobj [i].transform.position);

				trail [i].transform.Translate (Vector3.forward * Time.deltaTime * tangtoc);
				myobj [i].transform.Translate (Vector3.forward * Time.deltaTime * tangtoc);

				// Vertical jitter scales with the index, so copy 0 gets none and copy 3 moves up
				// to ±30 units per frame.
				myobj [i].transform.Translate (0, i*Random.Range(-10,10), 0);
			}
		}
        // The aim point only starts moving ahead after demdi passes 200, at the faster speed.
        if (demdi > 200)
        {
            tangtoc = 1300;
            dichla.transform.Translate(0f,0f,tangtoc * Time.deltaTime);
        }

		if (demdi > 1500) {
			Destroy(mygo);
			Destroy(dichla);
            Destroy(this);
        }
		yield break;
	}


	void Update () {
        if (modelDone && this!=null)
		{
		
            StartCoroutine("newupdate");

		}
	}

	/// <summary>
	/// Spawns the skill's hit effect at the aim point unless the table entry is -1.
	/// </summary>
	void checkeffecttrung(){
		if (skillClass.skillArr [myObj.loaiSkill].efftrung != -1) {
			lorvotro.AddEff(dichla.transform.localPosition,skillClass.skillArr[myObj.loaiSkill].efftrung,1,100f);
		}

	}

	/// <summary>
	/// When the skill row enables end effects, spawns each non-negative index of effnewEnd under
	/// the volley pivot at scale 100.
	/// </summary>
	void finshEffect(){
		int [] eftem = skillClass.skillArr[myObj.loaiSkill].effnewEnd;
		if (skillClass.skillArr [myObj.loaiSkill].endeffectnewenabled) {
			for (int i = 0; i < eftem.Length; i++) {
				if(eftem[i]>=0){
					lorvotro.effchecker(eftem[i]);
                    GameObject goinst = Instantiate<GameObject>(Config.effnew[eftem[i]]);
					goinst.transform.SetParent(mygo.transform);
					goinst.transform.localPosition = Vector3.zero;
					goinst.transform.localScale = new Vector3(100f,100f,100f);
				}
			}
		}
	}

}





/// <summary>
/// Effects from skill row 134 are put on the caster's bones, and a tinted disc at the player grows
/// and fades. One hit is sent on frame 20, and all of it is removed after 80 frames.
/// </summary>
public class Sleep : MonoBehaviour {
    skillClass.objSkillForAttack myObj;
    bool modelDone;
    GameObject go1; GameObject[] listgo;
    GameObject tongvong;
    GameObject myItem;
    /// <summary>
    /// km counts frames, not time, so the lifetime depends on frame rate: 80 frames is about 1.33 s
    /// at 60 fps.
    /// </summary>
    int km;
    float slkm,okekm;
    float newscale = 10f;
    float al1=1f;
    void Start() {
	}
	public void Install(skillClass.objSkillForAttack sobj) {
		myObj = sobj;
        StartCoroutine("startme");
	}

	IEnumerator startme() {
        Transform ptrans = World.arr[myObj.ai].obj.masterBone;
        // Always reads skill row 134, whatever loaiSkill is.
        listgo = new GameObject[skillClass.skillArr[134].e4b.Length];
        for (int i = 0; i < skillClass.skillArr[134].e4b.Length; i++)
        {
            lorvotro.effchecker(skillClass.skillArr[134].e4bid[i]);
            listgo[i] = Instantiate<GameObject>(Config.effnew[skillClass.skillArr[134].e4bid[i]]);
            listgo[i].name = "Eff 134, id:" + i;
            listgo[i].transform.SetParent(ptrans.Find(skillClass.skillArr[134].e4b[i]));
            listgo[i].transform.localPosition = Vector3.zero;
        }

        Color xcolor = (Color)lorvotro.ParseColor("FF33CC");
        lorvotro.effchecker(13);
        myItem = Instantiate<GameObject>(Config.effnew[13]);
        myItem.transform.SetParent(transform);
        myItem.transform.localScale = new Vector3(newscale,newscale,newscale);
        myItem.transform.localPosition = new Vector3(myObj.posPlayer.x, myObj.posPlayer.y + 20, myObj.posPlayer.z);

        // Uses the disc's own renderer rather than an "SMDImport" child.
        Material[] aoMaterialx = myItem.gameObject.renderer.materials;
        if (aoMaterialx != null)
        {
            for (int j2 = 0; j2 < aoMaterialx.Length; j2++)
            {
                aoMaterialx[j2].SetColor("_colorBase", xcolor);
            }
        }

		modelDone = true;
		yield break;
	}


	IEnumerator newupdate() {
		km += 1;
        if (km > 80)
        {
            Destroy(myItem);
            Destroy(go1);
            
            for (int i = 0; i < listgo.Length; i++)
            {
                if (listgo[i] != null)
                {
                    Destroy(listgo[i]);
                }
            }

			Destroy(this);
			yield break;
		}

        // Scale grows 100 per second from 10 and stops once it reaches 40, after about 0.3 s.
        if (newscale < 40f)
        {
            newscale += Time.deltaTime * 100f;
            myItem.transform.localScale = new Vector3(newscale,newscale,newscale);
        }

        // Once the scale passes 20 (after about 0.1 s), alpha drops .1 per frame, reaching zero
        // after about ten frames.
        if (newscale > 20f && al1>0)
        {
            al1 -= .1f;
            Material[] aoMaterial = null;
            aoMaterial = myItem.gameObject.renderer.materials;
            if (aoMaterial != null)
            {
                for (int i = 0; i < aoMaterial.Length; i++)
                {
                    aoMaterial[i].SetFloat("_alphabase", al1);
                }
            }
          }

        // The hit is sent exactly on frame 20 at the target's x/z, for the local player only.
        if (km == 20 && myObj.isMe == 1)
        {
            myObj.x = myObj.dich.x;
            myObj.z = myObj.dich.z;
            Config.velvevelMonsterClass.checkSkillVsAllMonster(myObj,false);
        }

        yield break;
    }

	void checkeffecttrung(){
		if (skillClass.skillArr [myObj.loaiSkill].efftrung != -1) {
		}
		}
		


	/// <summary>
	/// Runs one newupdate step per frame after startme, and so advances km once per frame.
	/// </summary>
	void Update() {
        if (modelDone && this!=null)
		{
            StartCoroutine("newupdate");
		}
	}


 }
