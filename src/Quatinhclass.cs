/*
 * Creates a companion object for one player and moves it with a small state machine run in Update:
 * state 0 pins it to the owner's left-hand bone, state 1 lets it wander or fly back to the owner,
 * and state 2 sends it after a monster. install must run first, and until it finishes with a
 * loaded prefab, quatinhdone stays false and Update does nothing. checkSafe, setStateAttack,
 * startAttack and updateState switch states from outside, while checkVitriPet can ask for a return
 * flight. For the local player, autoFindAndAttackMonster picks targets at most twice a second,
 * fires skill 112 through AttackSkill and reports each attack to the server; activeeff toggles
 * bone particle effects, and die removes the object and the UI it showed.
 */
using UnityEngine;

/// <summary>
/// Spirit companion attached to a player object; only the local player's instance (isMe == 1)
/// drives the HP bar, the UI button, auto-hunting and attack packets.
/// </summary>
public class quatinhclass : MonoBehaviour
{

	/// <summary>
	/// Index of the owning player in World.arr, compared with Config._aIndex to decide isMe.
	/// </summary>
	int aiai;

	GameObject quatinh;
	Animation boneMons;
	Transform chodau;
	/// <summary>
	/// 1 only for the local player's companion; it gates the HP bar, auto-hunting and server
	/// packets, and is copied into each skill object.
	/// </summary>
	int isMe;
	/// <summary>
	/// 0 follows the hand bone, 1 floats near the owner, 2 chases or attacks a monster; any other
	/// value makes Update move nothing.
	/// </summary>
	int state;
	bool quatinhdone;
	bool lastsafe;
	bool needupdatehpbar;
	Vector3 lastpos;
	int chedobay;
	int idquai;
	private Vector3 todis;
	private bool needquayvevoichu;

	/// <summary>
	/// Auto-hunt step: 0 means search on the next check and 2 means a target is held in idquai; 1
	/// is set only while the search call runs.
	/// </summary>
	int dangtimquai;

	float timeLastCheckAuto;

	Quaternion Rotate;
	/// <summary>
	/// Set when the target is more than 600 units from the companion, so Update state 2 flies
	/// toward it; cleared once it is in range.
	/// </summary>
	bool candichuyenvequaivat;

	public void install (int ai)
	{

		// Outside stage state 3 nothing is set up, so quatinhdone stays false.
		if (Config.stageState != 3) {
			return;
		}
		aiai = ai;
		if (aiai == Config._aIndex) {
			isMe = 1;
			needupdatehpbar = true;
			newUIByVelvevel.quatinh.SetActive (true);
			updateBarHp ();
			newUIByVelvevel.showHideQuaTinhButton (true);
		}
		
		// The prefab is cached in Config, so later companions reuse the first load.
		if (Config.quatinhgo == null) {
			Config.quatinhgo = Util.Storage.LoadPrefab ("skill/darkspirit");
		}
		
		// Without the prefab an empty placeholder is parented, but quatinhdone stays false, so the
		// companion never moves.
		if (Config.quatinhgo == null) {
			quatinh = new GameObject ();
			quatinh.name = "Qua tinh :" + aiai;
			quatinh.transform.SetParent (Config.petmcgo.transform);
		} else {
			quatinh = Instantiate (Config.quatinhgo) as GameObject;
			quatinh.transform.localScale = new Vector3 (75f, 75f, 75f);
			quatinh.transform.localPosition = this.transform.localPosition;
			quatinh.name = "Qua tinh :" + aiai;
			quatinh.transform.SetParent (Config.petmcgo.transform);
			boneMons = quatinh.GetComponent<Animation> ();
			// Clips are named "0" to "3"; 0 to 2 loop and 3 plays once, all at quarter speed.
			for (int i = 0; i < 4; i++) {
				if (boneMons [i.ToString ()]) {
					boneMons [i.ToString ()].time = 0f; // voi 'clip' mac dinh, bat dau boi so 0
					if (i < 3) {
						boneMons [i.ToString ()].wrapMode = WrapMode.Loop;
					} else {
						boneMons [i.ToString ()].wrapMode = WrapMode.Once;
					}
					
					boneMons [i.ToString ()].speed = 0.25f; //
				}
			}
			bonechange ("2");
			// Without the owner's object or its masterBone there is no hand bone to attach to, so
			// the companion destroys itself.
			if (World.arr [aiai].obj == null) {
				die ();
				return;
			} else {
				if (World.arr [aiai].obj.masterBone == null) {
					die ();
					return;
				}
				chodau = World.arr [aiai].obj.masterBone.Find ("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 L Clavicle/Bip01 L UpperArm/Bip01 L Forearm/Bip01 L Hand");
				quatinh.transform.localPosition = chodau.position;
			}
			// Effects are built before quatinhdone is set, since the Update paths call activeeff,
			// which walks effquatinh.
			setupEffectQuaTinh();
			quatinhdone = true;
			callFollow ();
		}
		
	}
	
	void bonechange (string bon)
	{
		//Update lai ani
		if (boneMons == null || boneMons [bon] == null) {
			return;
		}
		float time = 0f;

		boneMons [bon].time = time;
		boneMons.Play (bon);
	}

	void callFollow ()
	{
		// Raises the companion 200 units, plays clip "0" and enters floating state 1, which is how
		// install ends.
		quatinh.transform.localPosition = new Vector3 (quatinh.transform.localPosition.x, quatinh.transform.localPosition.y + 200, quatinh.transform.localPosition.z);
		bonechange ("0");
		state = 1;
		lastpos = quatinh.transform.localPosition;
	}
	
	void Start ()
	{
		
	}
	
	private void updatePosIdle ()
	{
		
	
	}
	
	public void updateBarHp ()
	{
		if (isMe != 1) {
			return;
		}
		if (!needupdatehpbar) {
			return;
		}
		// Item slot 1's current and maximum durability drive the bar. Example: 30 of 60 gives 50
		// percent and a mask width of 24.5; full durability gives 49.
		float hptu = ItemsClass.myArrayItem [1].doben;
		float hptong = ItemsClass.myArrayItem [1].tongdoben;
		float hp = (hptu / hptong) * 100;
		if (hp > 100) {
			hp = 100;
		}
		float chieudaimask = 0.49f * hp; //Chieu dai toi da cua mask
		
		RectTransform mask = newUIByVelvevel.quatinh.transform.Find ("mask").GetComponent<RectTransform> ();
		mask.sizeDelta = new Vector2 (chieudaimask, 3);
		
	}
	
	public void checkSafe (bool safe)
	{
		if (Config.stageState != 3) {
			return;
		}
		// Acts only when safe changes; lastsafe starts false, so a first call with false changes
		// nothing. Safe rides the hand bone (state 0), unsafe floats (state 1).
		if (lastsafe != safe) {
			if (safe) {
				state = 0;
				bonechange ("2"); //Di theo thang bokhi
			} else {
				state = 1;
				bonechange ("0");
			}
		}
		lastsafe = safe;
		
	}

	void Update ()
	{ 
		if (!quatinhdone) {
			return;
		}
		if (state == 0) {
			if (chodau == null) {
				// If the bone reference is lost it is looked up again each frame; until it is
				// found the companion stays where it is.
				chodau = World.arr [aiai].obj.masterBone.Find ("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 L Clavicle/Bip01 L UpperArm/Bip01 L Forearm/Bip01 L Hand");
			}
			if (chodau == null) {
				return;
			}
			// The bone's world position is copied every frame, so the companion rides the hand.
			quatinh.transform.localPosition = chodau.position;
			
		} else if (state == 1) { //Truong thai bay lo lung
			
			if (needquayvevoichu) { //Bay quay ve
				
				// The return target is a point above the owner whose height is re-rolled each
				// frame between 250 and 350; speed is 400 units per second, and
				// checkquayvevoichu(true) clears the flag once within 50 units horizontally.
				todis = this.transform.localPosition;
				todis.y += Random.Range (250, 350);
				quatinh.transform.localPosition = Vector3.MoveTowards (quatinh.transform.localPosition, todis, Time.deltaTime * 400);
				checkquayvevoichu (true);
				
			} else { //bay lo
				
				// Wandering turns 100 to 150 degrees per second while moving 150 to 250 units per
				// second forward, which traces a loose circle.
				quatinh.transform.Rotate (new Vector3 (0, Random.Range (100, 150) * Time.deltaTime, 0));
				quatinh.transform.Translate (new Vector3 (0, 0, Random.Range (150, 250) * Time.deltaTime));
			}
			
		} else if (state == 2) { //Truong thai bay toi con quai
			
			if (needquayvevoichu) { //Bay quay ve
				
				todis = this.transform.localPosition;
				todis.y += Random.Range (250, 350);
				quatinh.transform.localPosition = Vector3.MoveTowards (quatinh.transform.localPosition, todis, Time.deltaTime * 400);
				checkquayvevoichu (true);
				
			} else { 
				
				// Chases only after the auto-hunt flagged the target as far; the companion keeps
				// its own height so the move stays horizontal, and the index and null checks skip
				// a monster slot that has emptied.
				if (candichuyenvequaivat &&
					idquai >= 0 && 
					idquai < Config.velvevelMonsterClass.velvevelMonster.Length &&
					Config.velvevelMonsterClass.velvevelMonster [idquai].obj != null) {
					
					todis = Config.velvevelMonsterClass.velvevelMonster [idquai].obj.transform.localPosition;
					todis.y = quatinh.transform.localPosition.y;
					
					quatinh.transform.localPosition = Vector3.MoveTowards (quatinh.transform.localPosition, todis, Time.deltaTime * 400);
					
				}
				
				// Only the local player's companion searches for targets; other instances just
				// move.
				if (isMe == 1) {
					autoFindAndAttackMonster (); //Tu dong tim quai 
				}

			}
		}
	}
	
	public void setStateAttack ()
	{
		state = 2;
	}

	public void attackMonster (int idmon)
	{
		idquai = idmon;
		// Vector3.zero tells AttackSkill to aim at monster idquai. For the local player, the
		// companion's grid position is stored in the player record before the packet goes out.
		AttackSkill (112, 1, Vector3.zero);
		
		if (isMe == 1) {
			myPlayerStruct._pObject.posQuaTinh = lorvotro.getSimpleToaDo (quatinh.transform.localPosition.x, quatinh.transform.localPosition.z);
			callAttackPacket (); //packet tan cong de cap nhat len sever vai attack qua tinh
		}
	}

	private void callAttackPacket ()
	{
		// The packet is sent only while the target slot still holds an object, and it carries both
		// positions.
		if (idquai >= 0 && 
				idquai < Config.velvevelMonsterClass.velvevelMonster.Length &&
				Config.velvevelMonsterClass.velvevelMonster [idquai].obj != null) { //Phai co quai
		
			Config.dProtocols.sendQuatinhAttack (quatinh.transform.localPosition, Config.velvevelMonsterClass.velvevelMonster [idquai].obj.transform.localPosition, 0);
		}
	}

	public void checkVitriPet ()
	{
		checkquayvevoichu (false);
	}

	private void checkquayvevoichu (bool center = false)
	{
		// Distances are horizontal (x and z). Beyond 1500 the companion jumps to 100 units above
		// the owner. With center true a pending return ends only inside 50 units; with center
		// false, more than 200 units starts a return and turns the companion toward the owner.
		activeeff (false);
		float khoangcach = gamerClass.getkhoangcach (quatinh.transform.localPosition.x, quatinh.transform.localPosition.z, this.transform.localPosition.x, this.transform.localPosition.z);
		if (khoangcach > 1500) {

			quatinh.transform.localPosition = new Vector3 (this.transform.localPosition.x, this.transform.localPosition.y + 100, this.transform.localPosition.z);
			needquayvevoichu = false;
		} else {
			if (center) {
				if (khoangcach < 50) {
					needquayvevoichu = false;
				}
			} else {
				if (khoangcach > 200) {
					needquayvevoichu = true;

					// atan2 of the owner-to-companion offset is divided by pi/180 to get degrees,
					// and adding 180 faces the owner. Example: 300 units along +x from the owner
					// gives 90 + 180 = 270 degrees, facing -x.
					int huong = 180 + (int)(Mathf.Atan2 (quatinh.transform.localPosition.x - this.transform.localPosition.x, quatinh.transform.localPosition.z - this.transform.localPosition.z) / 0.017453292f);
					quatinh.transform.localEulerAngles = new Vector3 (0, huong, 0);
					
				} else {
					needquayvevoichu = false;
				}
			}
		}
	}

	void AttackSkill (int skillId, int slskill, Vector3 posdich)
	{
		// A zero target position means aim at monster idquai, which must be a valid, loaded slot,
		// or no skill fires; a real target at the origin would take this path too.
		if (posdich == Vector3.zero) {
			if (idquai < 0 || idquai > Config.velvevelMonsterClass.velvevelMonster.Length - 1) {
				return;
			}
			if (Config.velvevelMonsterClass.velvevelMonster [idquai].obj == null) {
				return;
			}
		}
		activeeff (false);
		int id;
		int posgoc;
		int nskill;

		int overrideNSkill = -1;
		id = skillId;
		if (overrideNSkill != -1) {
			nskill = overrideNSkill;
		} else {
			// skillArr must contain id; the count read here is replaced by slskill before
			// mutiSkill is called.
			nskill = skillClass.skillArr [id].nskill; //So luong skill noi vao
		}
		posgoc = skillClass.skillArr [id].posgoc; // Pos xuat phat cua skill noi vao

		int pposv = 1;
		skillClass.objSkillForAttack obj = new skillClass.objSkillForAttack ();

		// The skill starts from the companion's position and orientation, not the player's.
		obj.posPlayer = quatinh.transform.localPosition;
		
		obj.y = quatinh.transform.localPosition.y;
		obj.x = quatinh.transform.localPosition.x;
		obj.z = quatinh.transform.localPosition.z;
		if (posdich == Vector3.zero) {
			obj.dich = Config.velvevelMonsterClass.velvevelMonster [idquai].obj.transform.localPosition;
		} else {
			obj.dich = posdich;
		}
		obj.tocdo = 50;
		obj.loaiSkill = id;
		obj.isMe = isMe;
		obj.soluong = slskill;
		obj.gocX = quatinh.transform.localEulerAngles.x;
		obj.gocY = quatinh.transform.localEulerAngles.y;
		obj.gocZ = quatinh.transform.localEulerAngles.z;

		nskill = slskill;
		obj.khoangcach = 15;
		obj.ai = -1; //Truyen ai de phan biet khac thang nao trong dich
		Config.velvevelSkillClass.mutiSkill (obj, nskill, -1);

	}

	private void autoFindAndAttackMonster ()
	{
		// Runs every frame in state 2 for the local player and turns effects on, but acts at most
		// once per 0.5 seconds. Early returns skip updating timeLastCheckAuto, so the next frame
		// checks again.
		activeeff (true);
		if (Time.time - timeLastCheckAuto > 0.5f) {
			if (dangtimquai == 0) {
				dangtimquai = 1;


				// -1 means no free monster was found, and the companion heads back to the owner.
				idquai = Config.velvevelMonsterClass.findMonsterFreeForAttack (8);
				if (idquai != -1) {
					dangtimquai = 2;
				} else {
					dangtimquai = 0;
					activeeff (false);
					checkquayvevoichu (true); //Bat chuong trinh quay lai lang, hoac neu dang quay ve khi het quai buoc phai quay chu
				}
			} else if (dangtimquai == 2) {

				// A held target is dropped if its object is gone or no longer ready.
				if (Config.velvevelMonsterClass.velvevelMonster [idquai].obj == null) {
					dangtimquai = 0;
					idquai = -1;
				} else {
					if (!Config.velvevelMonsterClass.velvevelMonster [idquai].obj.getReady ()) {
						dangtimquai = 0;
						idquai = -1;
						activeeff (false);
						return;	
					}
					// When the local player has died, auto mode is switched off and the UI
					// refreshed.
					if (World.arr [Config._aIndex].obj.isDie	) {
						dangtimquai = 0;
						idquai = -1;
						activeeff (false);
						Config.isAuto = false;
						
						newUIByVelvevel.autoenanddis ();
						return;	
					}
					
					float khoangcach = lorvotro.getKhoangCachVoiMonster (Config.velvevelMonsterClass.velvevelMonster [idquai].obj.myCord.x, Config.velvevelMonsterClass.velvevelMonster [idquai].obj.myCord.y);
					
					// If the player is farther than Config.MaxDistQuaTinh from the monster, the
					// hunt is dropped; idquai is kept, but the next check searches again.
					if (khoangcach > Config.MaxDistQuaTinh) {
						dangtimquai = 0;
						checkquayvevoichu (true);
						activeeff (false);
					} else {
						Vector3 posquai = Config.velvevelMonsterClass.velvevelMonster [idquai].obj.transform.localPosition;
						float khoangcachquai = gamerClass.getkhoangcach (quatinh.transform.localPosition.x, quatinh.transform.localPosition.z, posquai.x, posquai.z);
						// Within 600 units of the companion it stops, faces and attacks, so a
						// target in range is hit once per check, about twice a second; farther
						// away it faces the target and Update flies toward it.
						if (khoangcachquai <= 600) {
							candichuyenvequaivat = false;
							sethuong (posquai);
							attackMonster (idquai);
						} else {
							print ("Can di chuyen den toa do monster:");
							sethuong (posquai);
							candichuyenvequaivat = true;
						}
					}
				}
			}
			timeLastCheckAuto = Time.time;
		}
	}

	private void sethuong (Vector3 huong)
	{
		// Uses the same formula as checkquayvevoichu, with the target in place of the owner.
		// Example: companion at z 0 and target at z 100 give atan2(0, -100) = 180 degrees, and 180
		// + 180 = 360 faces +z toward the target.
		int goc = 180 + (int)(Mathf.Atan2 (quatinh.transform.localPosition.x - huong.x, quatinh.transform.localPosition.z - huong.z) / 0.017453292f);
		Rotate = Quaternion.Euler (0, goc, 0);
		quatinh.transform.localRotation = Rotate;
	}

	public void startAttack (Vector3 quapos, Vector3 dichpos, int loaiskill = 0)
	{
		// Places the companion at quapos in state 2 and fires skill 112 at dichpos; a zero dichpos
		// falls back to monster idquai.
		state = 2;
		quatinh.transform.localPosition = quapos;
		AttackSkill (112, 1, dichpos);
	}

	public void updateState (int status)
	{
		state = status;
	}

	GameObject[] effquatinh;
	void setupEffectQuaTinh ()
	{
		// Semicolon-separated bone paths inside the prefab; each one gets its own copy of effect
		// 36.
		string suongkietsu = "Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 R Clavicle/Bip01 R UpperArm/Bip01 R Forearm/Bip01 R Hand/Bip01 R Finger2;Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 L Clavicle/Bip01 L UpperArm/Bip01 L Forearm/Bip01 L Hand/Bip01 L Finger2;Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 L Clavicle/Bip01 L UpperArm/Bip01 L Forearm/Bip01 L Hand/Bip01 L Finger0/Bip01 L Finger01/Bip01 L Finger02/Bip01 L Finger0Nub;Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 R Clavicle/Bip01 R UpperArm/Bip01 R Forearm/Bip01 R Hand/Bip01 R Finger0/Bip01 R Finger01/Bip01 R Finger02/Bip01 R Finger0Nub;Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 L Clavicle/Bip01 L UpperArm/Bip01 L Forearm/Bip01 L Hand/Bip01 L Finger1/Bip01 L Finger11/Bip01 L Finger12;Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 R Clavicle/Bip01 R UpperArm/Bip01 R Forearm/Bip01 R Hand/Bip01 R Finger1/Bip01 R Finger11/Bip01 R Finger12;Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck";
		string[] nameeff = suongkietsu.Split (';');
		effquatinh = new GameObject[nameeff.Length];
		for (int i=0; i<nameeff.Length; i++) {
			if (nameeff [i] != string.Empty) {
				Transform all = quatinh.transform.Find (nameeff [i]) as Transform;
				lorvotro.effchecker (36);
				
				effquatinh [i] = Instantiate (Config.effnew [36]) as GameObject;
				
				effquatinh [i].transform.SetParent (all);
				effquatinh [i].transform.localPosition = Vector3.zero;
				effquatinh [i].transform.localScale = new Vector3 (1, 1, 1);
				
				// Emission starts off, matching keyeff's default false, so the first
				// activeeff(true) turns it on.
				effquatinh [i].GetComponent<ParticleSystem> ().enableEmission = false;
			}
		}
	}

	bool keyeff;

	void activeeff (bool gi)
	{
		// keyeff holds the last state, so repeated per-frame calls leave the particle systems
		// alone.
		if (keyeff == gi) {
			return;
		}
		keyeff = gi;
		for (int i=0; i<effquatinh.Length; i++) {
			effquatinh [i].GetComponent<ParticleSystem> ().enableEmission = gi;
		}

	}
	
	public void die ()
	{	
		// UI cleanup runs only for the local player in stage 3; the object and this component are
		// destroyed in every case.
		if (Config.stageState == 3 && isMe == 1) {
			if (newUIByVelvevel.quatinh != null) {
				newUIByVelvevel.quatinh.SetActive (false);
			}
			newUIByVelvevel.showHideQuaTinhButton (false);
		}
		
		Destroy (quatinh);
		Destroy (this);
	}
	
	void OnDestroy ()
	{
		die ();
	}
	
}
