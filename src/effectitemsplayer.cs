/*
 * Builds and animates item-level visual effects for one character in World.arr, but only while
 * Config.stageState is 3 and effects are enabled. install calls checkEffect to recompute flags
 * from the character's item slots. It then creates or removes objects on the left and right hand
 * bones, a set of bone-attached objects from Config.duceff15, and a spiral trail under
 * "World/effmc". buildFullThan manages a second trail from effFull or from set completion. Update
 * raises and spins each trail, waits 10 seconds, then restarts it at the character's current
 * position. OnDestroy removes every spawned object.
 */
using UnityEngine;
using UnityEngine.UI;

public class effectitemsplayer : MonoBehaviour {
	/// <summary>
	/// Index into World.arr set by install; pingpong, Update and both rebuild methods reuse it.
	/// </summary>
	private int aiai;
	private Vector3 posgocfull;
	private Transform mytrans;
	private GameObject efffullthan;
	private GameObject effluon2;
	private GameObject efftonggo;
	private GameObject efffulltonggo;
	int iii = 1;
	/// <summary>
	/// One slot per Config.duceff15 entry; slots for inactive entries stay null.
	/// </summary>
	private GameObject[] eff15go;
	private GameObject effvk15phaigo;
	/// <summary>
	/// Set once the right-hand effect exists, so Update can tell that the object was destroyed
	/// elsewhere and call install again.
	/// </summary>
	private bool dangcovk15phai;
	private GameObject effvk15traigo;
	/// <summary>
	/// Set while the duceff15 objects exist, so later install calls with effdo15 still true do not
	/// build a second set.
	/// </summary>
	private bool isdo15;
	private bool effvukhi15phai;
	private bool effvukhi15trai;
	private bool efffullthanvalue;
	private bool effdo15;
	private bool effdo13;
	/// <summary>
	/// True while the trail rises; false during the 10-second wait before rebuildLuon.
	/// </summary>
	private bool dilenxuong;
	/// <summary>
	/// Distance risen in the current cycle, compared against maxpos.
	/// </summary>
	private float duocbnhieu;
	private float timelast;
	private Vector3 posgoc;
	private float maxpos;
	/// <summary>
	/// Rising and waiting flag for the second trail, used in the same way as dilenxuong.
	/// </summary>
	private bool dilenxuongfull;
	private float timelastfull;
	/// <summary>
	/// Per-frame rise step, shared by both trails within one Update.
	/// </summary>
	private float toto;
	private float maxposfull = 100;
	private float duocbnhieufull;
	public void install(int ai) {
        // Stops before touching World.arr when the stage or the effect setting does not allow
        // effects.
        if (Config.stageState!=3 || !Config.effectOn) { return; }
		aiai = ai;
		if (World.arr[ai].obj==null) {
			return;
		}
		if (World.arr[ai].obj.masterBone==null) {
			return;
		}
		// The four flags are recomputed from current item data before any object is built or
		// removed.
		checkEffect();
		if (effvukhi15phai) {
			// The effect is built only when it or the bone reference is missing, so repeated
			// install calls keep a single instance.
			if (mytrans==null || effvk15phaigo==null) {
				mytrans = World.arr[ai].obj.masterBone.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 R Clavicle/Bip01 R UpperArm/Bip01 R Forearm/Bip01 R Hand/knife_gdf");
				lorvotro.effchecker(42);
				effvk15phaigo = Instantiate(Config.effnew[42]) as GameObject;
				// Zero local position and unit scale pin the effect onto the bone found above.
				effvk15phaigo.transform.SetParent(mytrans);
				effvk15phaigo.transform.localPosition = Vector3.zero;
				effvk15phaigo.transform.localScale = new Vector3(1,1,1);
				dangcovk15phai = true;
			}
		}else {
			if (effvk15phaigo!=null) {
				Destroy(effvk15phaigo);
			}
			// Clearing this stops Update from reinstalling the removed right-hand effect.
			dangcovk15phai = false;
		}
		if (effvukhi15trai) {
			if (mytrans==null || effvk15traigo==null) {
				mytrans = World.arr[ai].obj.masterBone.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 L Clavicle/Bip01 L UpperArm/Bip01 L Forearm/Bip01 L Hand/hand_bofdgne01");
				lorvotro.effchecker(42);
				effvk15traigo = Instantiate(Config.effnew[42]) as GameObject;
				effvk15traigo.transform.SetParent(mytrans);
				effvk15traigo.transform.localPosition = Vector3.zero;
				effvk15traigo.transform.localScale = new Vector3(1,1,1);
			}
		}else {
			if (effvk15traigo!=null) {
				Destroy(effvk15traigo);
			}
		}
		if (effdo15) {
			// Builds on the first install after effdo15 turns on, or when no bone reference is
			// held.
			if (!isdo15 || mytrans==null) {
				if (eff15go==null) {
					// Sized once from Config.duceff15; Config.arclass15go is read with the same
					// index, so it must be at least as long.
					eff15go = new GameObject[Config.duceff15.Length];
				}
				Transform username = World.arr[ai].obj.masterBone;
				// Posts a timestamped chat line each time the set is built.
				chatclass.addTextChat(Time.time+" add lan thu :",1,1);
				for (int i = 0; i < Config.duceff15.Length; i++) {
					if (Config.duceff15[i].active) {
						mytrans = username.Find(Config.duceff15[i].bonestr);
						eff15go[i] = Instantiate(Config.arclass15go[i]) as GameObject;
						eff15go[i].transform.SetParent(mytrans);
						eff15go[i].transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
						// Rotation and position are applied after parenting, so they are local to
						// the bone named by the entry.
						eff15go[i].transform.localEulerAngles = Config.duceff15[i].ro;
						eff15go[i].transform.localPosition = Config.duceff15[i].pos;
						lorvotro.effchecker(39);
						// A second effect is nested under each bone object, so destroying
						// eff15go[i] removes both.
						GameObject name = Instantiate(Config.effnew[39]) as GameObject;
						name.transform.SetParent(eff15go[i].transform);
						name.transform.localPosition = Vector3.zero;
						name.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
					}
				}
			}
			isdo15 = true;
		}else {
			if (eff15go!=null) {
				for (int i = 0; i < eff15go.Length; i++) {
					if (eff15go[i]!=null) {
						Destroy(eff15go[i]);
					}
				}
			}
			isdo15 = false;
		}
		if (effdo13) {
			dilenxuong = true;
			// The trail root is created once; later cycles reuse it through rebuildLuon.
			if (efftonggo==null ) {
				efftonggo = new GameObject();
				efftonggo.name = "trail of:"+aiai+"/"+Config.stageState+"";
				// The trail hangs under World/effmc rather than under the character, so it does
				// not follow the character while rising; rebuildLuon moves it back on each cycle.
				efftonggo.transform.SetParent(GameObject.Find("World/effmc").transform);
				efftonggo.transform.localEulerAngles = Vector3.zero;
				efftonggo.transform.localPosition = World.arr[aiai].obj.transform.position;
				posgoc = World.arr[aiai].obj.transform.position;
				if (effluon2==null) {
					lorvotro.effchecker(40);
					effluon2 = Instantiate(Config.effnew[40]) as GameObject;
				}
				effluon2.transform.SetParent(efftonggo.transform);
				effluon2.transform.localEulerAngles = Vector3.zero;
				effluon2.transform.localPosition = Vector3.zero;
				// Pushes the effect 50 units along the root's local Z, so spinning the root about
				// Y swings it in a circle.
				effluon2.transform.Translate(0, 0, -50);
				// The first cycle rises 150 to 199 units, because the integer Random.Range
				// excludes its maximum.
				maxpos = UnityEngine.Random.Range(150,200);
			}
		}else {
			Destroy(efftonggo);
		}
	}
	void addEffectForItems(int pos) {
		
	}
	/// <summary>
	/// The local player's slots come from ItemsClass.myArrayItem, and other characters' slots from
	/// velvevelItemOther. Only the second branch also refreshes the second trail from myOp.effFull.
	/// </summary>
	void checkEffect() {
		int deovk15 = 0;
		int deo3danh = 0;
		effdo15 = false;
		effdo13 = false;
		effvukhi15phai = false;
		effvukhi15trai = false;
		if (Config._aIndex == aiai && Config.stageState==3) {
			// Slots 2 to 6 are five slots; each one above level 10 counts toward the trail.
			for (int i = 2; i < 7; i++) {
				ItemsClass.arrayMyItems go = ItemsClass.myArrayItem[i];
                if (go.active && go.level>10) {
					deo3danh++;
				}
			}
			// Slots 0 and 1 drive the right-hand and left-hand effects at level 15 or higher.
			if (ItemsClass.myArrayItem[0].active && ItemsClass.myArrayItem[0].level>=15) {
				effvukhi15phai = true;
			}
			if (ItemsClass.myArrayItem[1].active && ItemsClass.myArrayItem[1].level>=15) {
				effvukhi15trai = true;
			}
		}else {

			for (int i = 2; i < 7; i++) {
				ItemsClass.arrayMyItems go = World.arr[aiai].obj.velvevelItemOther[i];
				if (go.active && go.level>10) {
					deo3danh++;
				}
			}
			if (World.arr[aiai].obj.velvevelItemOther[0].active && World.arr[aiai].obj.velvevelItemOther[0].level>=15) {
				effvukhi15phai = true;
			}
			if (World.arr[aiai].obj.velvevelItemOther[1].active && World.arr[aiai].obj.velvevelItemOther[1].level>=15) {
				effvukhi15trai = true;
			}
            efffullthanvalue = false;
            if (World.arr[aiai].obj.myOp.effFull==1) {
				efffullthanvalue = true;
			}
			buildFullThan();
		}
        // Characters with cClass from 41 to 51 or from 91 to 99 need four qualifying slots, and
        // the rest need exactly five. Example: at cClass 45 with slots 2, 3, 4 and 6 above level
        // 10, deo3danh is 4, so effdo13 is set.
        if ((World.arr[aiai].obj.myOp.cClass > 40 && World.arr[aiai].obj.myOp.cClass < 52) || (World.arr[aiai].obj.myOp.cClass > 90 && World.arr[aiai].obj.myOp.cClass < 100))
        {
            if (deovk15 == 4)
            {
                effdo15 = true;
            }
            if (deo3danh == 4)
            {
                effdo13 = true;
            }
        }
        else
        {
            if (deovk15 == 5)
            {
                effdo15 = true;
            }
            if (deo3danh == 5)
            {
                effdo13 = true;
            }
        }
	}
	/// <summary>
	/// Refreshes only the second trail from the character's effFull value, leaving the other
	/// effects untouched.
	/// </summary>
	public void setEffCall() {
		efffullthanvalue = false;
        if (World.arr[aiai].obj.myOp.effFull == 1)
        {
			efffullthanvalue = true;
		}
		buildFullThan();
	}
	/// <summary>
	/// Uses the local player's set data. The flag is set when a set id is positive and its worn
	/// count equals the length of that set's mytextOp. Example: seti1 is 3, set 3 has 5 entries and
	/// slseti1 is 5, so the trail turns on.
	/// </summary>
	public void checkfullthanfunction() {
		efffullthanvalue = false;
        if (myPlayerStruct._pObject.seti1 > 0 && myPlayerStruct._pObject.slseti1 == ItemsClass._setitems[myPlayerStruct._pObject.seti1].mytextOp.Length)
        {
			efffullthanvalue = true;
		}
        if (myPlayerStruct._pObject.seti2 > 0 && myPlayerStruct._pObject.slseti2 == ItemsClass._setitems[myPlayerStruct._pObject.seti2].mytextOp.Length)
        {
			efffullthanvalue = true;
		}
		buildFullThan();
	}
	void buildFullThan() {
		if (efffullthanvalue) {
			// Creates the trail only once; when the flag is off, destroying the root also removes
			// its child effect.
			if (efffulltonggo==null) {
				dilenxuongfull = true;
				if (efffulltonggo==null) {
					efffulltonggo = new GameObject();
				}
				efffulltonggo.name = "Full than trail of:"+aiai+"/"+Config.stageState+"";
				efffulltonggo.transform.SetParent(GameObject.Find("World/effmc").transform);
				efffulltonggo.transform.localEulerAngles = Vector3.zero;
				efffulltonggo.transform.localPosition = World.arr[aiai].obj.transform.position;
				posgocfull = World.arr[aiai].obj.transform.position;
				if (efffullthan==null) {
					lorvotro.effchecker(43);
					efffullthan = Instantiate(Config.effnew[43]) as GameObject;
				}
				efffullthan.transform.SetParent(efffulltonggo.transform);
				efffullthan.transform.localEulerAngles = Vector3.zero;
				efffullthan.transform.localPosition = Vector3.zero;
				efffullthan.transform.Translate(0, 0, -50);
				// The first cycle rises 50 to 99 units; later cycles use 30 to 69 in
				// rebuildLuonfullthan.
				maxposfull = UnityEngine.Random.Range(50,100);
			}
		}else if (efffulltonggo!=null) {
			Destroy(efffulltonggo);
		}
	}
	/// <summary>
	/// Re-runs install with the stored index, so every effect is rebuilt from current item data.
	/// </summary>
	public void pingpong() {
		install(aiai);
	}
	void Start () {
	}
	/// <summary>
	/// Called from OnDestroy; it removes the per-bone objects and both trail roots and their
	/// children.
	/// </summary>
	void dieme() {
		if (eff15go!=null) {
			for (int i = 0; i < eff15go.Length; i++) {
				if (eff15go[i]!=null) {
					Destroy(eff15go[i]);
				}
			}
		}
		Destroy(efffullthan);
		Destroy(efffulltonggo);
		Destroy(effluon2);
		Destroy(efftonggo);
		Destroy(this);
	}

	void OnDestroy () {
		dieme ();
	}
	/// <summary>
	/// Moves the trail root back to the character and sets a new random vertical offset of -50 to
	/// 49. It re-applies the 50-unit radius, resets the risen distance and picks a new height of
	/// 100 to 199.
	/// </summary>
	void rebuildLuon() {
		Vector3 po = Vector3.zero;
		po = World.arr[aiai].obj.transform.position;
		efftonggo.transform.localPosition = po;
		
		
		po = Vector3.zero;
		
		effluon2.transform.localEulerAngles = Vector3.zero;
		po.y+=UnityEngine.Random.Range(-50, 50);
		effluon2.transform.localPosition = po;
		effluon2.SetActive(true);
		effluon2.transform.Translate(0, 0, -50);
		duocbnhieu = 0;
		dilenxuong = true;
		posgoc = World.arr[aiai].obj.transform.position;
		maxpos = UnityEngine.Random.Range(100,200);
		
	}
	/// <summary>
	/// Same restart for the second trail, with a lower height range.
	/// </summary>
	void rebuildLuonfullthan() {
		Vector3 po = Vector3.zero;
		po = World.arr[aiai].obj.transform.position;
		efffulltonggo.transform.localPosition = po;
		
		
		po = Vector3.zero;
		
		efffullthan.transform.localEulerAngles = Vector3.zero;
		po.y+=UnityEngine.Random.Range(-50, 50);
		efffullthan.transform.localPosition = po;
		efffullthan.SetActive(true);
		efffullthan.transform.Translate(0, 0, -50);
		duocbnhieufull = 0;
		dilenxuongfull = true;
		posgocfull = World.arr[aiai].obj.transform.position;
		maxposfull = UnityEngine.Random.Range(30,70);
		
	}
	void Update () {
		// Reinstalls when the right-hand effect was destroyed while still expected to exist.
		if (dangcovk15phai &&  effvk15phaigo==null) {
			install(aiai);return;
		}
		// The bool cast uses Unity's object test, which is false for destroyed objects, so a
		// removed trail is never moved.
		if ((bool)effluon2 && effdo13) {
			if (dilenxuong) {
				// Rises 60 units per second while the root spins 400 degrees per second. Example:
				// with maxpos 150 it rises for about 2.5 seconds, then waits 10 seconds.
				toto = 60 * Time.deltaTime;
				duocbnhieu+=toto;
				if (duocbnhieu>maxpos) {
					dilenxuong = false;
					timelast = Time.time;
				}
				iii = 1;
				efftonggo.transform.Rotate(new Vector3(0, 400 * Time.deltaTime, 0));
				efftonggo.transform.Translate(new Vector3(0, iii * toto, 0));
			}else {
				if (Time.time-timelast>10) {
					rebuildLuon();
				}
			}
		}
		if ((bool)efffullthan) {
			if (dilenxuongfull) {
				// The second trail rises at 20 units per second; with maxposfull 50, rising lasts
				// about 2.5 seconds.
				toto = 20 * Time.deltaTime;
				duocbnhieufull+=toto;
				if (duocbnhieufull>maxposfull) {
					dilenxuongfull = false;
					timelastfull = Time.time;
				}
				iii = 1;
				efffulltonggo.transform.Rotate(new Vector3(0, 400 * Time.deltaTime, 0));
				efffulltonggo.transform.Translate(new Vector3(0, iii * toto, 0));
			}else {
				if (Time.time-timelastfull>10) {
					rebuildLuonfullthan();
				}
			}
		}
	}
}
