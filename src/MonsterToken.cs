/*
 * Drives one server-controlled monster or NPC in the world scene, from model setup through
 * walking, attacking, health display and removal. install is expected to run before Start's
 * coroutine, which reads idmon, myOp.type and myCord, builds the holder objects and queues
 * CreateMonster onto the main thread. CreateMonster instantiates the model and wires weapon bones,
 * skill data, particle effects and material overrides, then sets myOp.loadDone, which gates
 * movement, attacks and most animation changes. SetPath or gotoWithPath feed CurrentPath to
 * StepByStep, which updates Data through the Coord setter tile by tile. Update handles distance
 * culling, NPC music, visibility toggling and timed skill effects, and removal goes through
 * deleteme/startDie or deleteFocus.
 */
using UnityEngine;
using System.Collections;

public class MonsterToken : WorldScene
{
    /// <summary>
    /// Tiles still to walk; replaced wholesale by SetPath and read by StepByStep each step.
    /// </summary>
    protected MuCoord[] CurrentPath;
    /// <summary>
    /// Index into CurrentPath. SetPath writes -1, which StepByStep needs in order to start; a
    /// running walk that sees -1 after finishing a tile restarts at index 0 of the new path.
    /// </summary>
    private int CurrentStateOfPath;
    /// <summary>
    /// MonsterData component added in StartInstallMonster; Dir and Coord read and write through it,
    /// so it must exist before either is used.
    /// </summary>
    public MonsterData Data;
    /// <summary>
    /// Holder created at 0.01 scale and later reparented onto the model bone named by the first
    /// mesh entry; the left weapon model attaches under it and AttackSkill can use its world
    /// position as a skill origin.
    /// </summary>
    private GameObject vukhitrai;
    /// <summary>
    /// Same as vukhitrai but for the second mesh entry and the right weapon.
    /// </summary>
    private GameObject vukhiphai;
    private Transform bonetrai;
    /// <summary>
    /// Time of the last accepted hit; checkOkeDamage compares against it.
    /// </summary>
    public float lastdamage;
    /// <summary>
    /// Child transform named by meshHead; getPosScreen prefers it over the holder position.
    /// </summary>
    private Transform boneHead;
    private Transform bonephai;
    private string strbonevk1;
    private string strbonevk2;
    private string tenmonster;
    private bool isFixMesh = false;
    public int idmon;
    public GameObject monObj;
    private GameObject BoxBox;
    /// <summary>
    /// Current tile. install sets it, StepByStep advances it, and checkPos measures server drift
    /// against it.
    /// </summary>
    public MuCoord myCord;
    private GameObject modelMonsgo;
    /// <summary>
    /// Time.time at which Update replays the NPC music.
    /// </summary>
    private float nextTimeMusicNPC;
    /// <summary>
    /// Reciprocal of the configured animation speed, turning a clip's length into real seconds. For
    /// example, speed 2 gives 0.5, so a 1.2 s clip lasts 0.6 s.
    /// </summary>
    private float hangso = 1f;

    /// <summary>
    /// Name of the clip last started; sleepSkill disables this clip to freeze the pose.
    /// </summary>
    private string bonewhat = string.Empty;
    /// <summary>
    /// Last seen value of Config.hienmonster, so anhienfun only calls SetActive when the setting
    /// changes.
    /// </summary>
    private bool toidanghien = false;
    /// <summary>
    /// Animation component of the model; clips are named by digits "0" to "9".
    /// </summary>
    private Animation boneMons;
    public GameObject gotken;
    /// <summary>
    /// Particle effects attached from the e4b entries; type 1 emit only while walking (see
    /// checkeffmove).
    /// </summary>
    private effofmon[] duceffmon;
    /// <summary>
    /// Stays 0 unless a weapon from item group 4 is attached: 2 for the left, 3 for the right. It
    /// is passed to playSoundWhenAttack when no attack sound of the monster plays.
    /// </summary>
    private int loaivukhi = 0;
    /// <summary>
    /// EventStartMoveTo fires on every Coord assignment, EventStartMove when a path begins, and
    /// EventEndMove when a path completes.
    /// </summary>
    public delegate void DelegateStartMoveTo(MonsterData Data);
    public event DelegateStartMoveTo EventStartMoveTo;
    public event DelegateStartMoveTo EventStartMove;
    public event DelegateStartMoveTo EventEndMove;
    private GameObject textnameObj;
    private Color tnameColor = Color.white;
    /// <summary>
    /// Skill fired on attack. sudungvukhiformonster may take it from a weapon, but a monster-level
    /// skill entry parsed afterwards replaces it.
    /// </summary>
    private skillofmon monskill = new skillofmon();
    public opMonster myOp = new opMonster();

    /// <summary>
    /// Backing field of isMove. Code that writes it directly skips the walk/idle animation switch,
    /// and StepByStep stops at its next tile when it sees false.
    /// </summary>
    private bool _isMove = false;
    /// <summary>
    /// Once true, bonechange1 does nothing, deleteme returns early and getReady reports false.
    /// </summary>
    private bool isDie = false;
    /// <summary>
    /// Effect objects of skills 136 and 137 and the Time.time at which Update destroys them.
    /// </summary>
    private GameObject effsk136;
    private GameObject effsk137;
    private float tisk136;
    private float tisk137;
    private Vector3 screenPos;
    /// <summary>
    /// Facing angle stored on Data.
    /// </summary>
    private float Dir
    {
        get { return Data.Dir; }
        set { Data.Dir = value; }
    }

    /// <summary>
    /// Setup runs as a coroutine once the component starts; idmon must already be set by install
    /// because the coroutine indexes arMon with it.
    /// </summary>
    void Start()
    {
        StartCoroutine("StartInstallMonster");
    }

    IEnumerator StartInstallMonster()
    {
        // Weapon holders exist before the model so CreateMonster can reparent them onto its bones.
        vukhitrai = Util.GO.Create("vktrai", gameObject.transform);
        vukhiphai = Util.GO.Create("vkphai", gameObject.transform);
        vukhitrai.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        vukhiphai.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
        InitGlobal();
        InitWorld();
        Data = gameObject.AddComponent<MonsterData>();
        monObj = Util.GO.Create("OiMons", gameObject.transform);
        // A monster whose idclone is not -1 borrows another entry's prefab. For example, idclone 5
        // loads arMon[5].file, while name, scale, sound and items still come from arMon[idmon] and
        // mesh, skill, meshHead and e4b come from arMon[5].
        string filequai = Config.velvevelMonsterClass.arMon[idmon].file;
        // Records the starting visibility so anhienfun's first comparison is in sync with the
        // SetActive done after loading.
        toidanghien = Config.hienmonster;
        if (Config.velvevelMonsterClass.arMon[idmon].idclone != -1)
        {
            filequai = Config.velvevelMonsterClass.arMon[Config.velvevelMonsterClass.arMon[idmon].idclone].file;
        }

        // Model creation is queued onto the main thread because instantiating and parenting
        // objects must run there. Type 3 (NPC) is allowed to have no model; any other type removes
        // the whole monster, with its label and server id, when the model fails to load.
        Loom.RunAsync(() =>
        {
            Loom.QueueOnMainThread(() =>
            {
                modelMonsgo = CreateMonster(monObj, "model", filequai);
                if (myOp.type != 3)
                {
                    if (modelMonsgo == null)
                    {
                        deleteFocus();
                        return;
                    }
                    modelMonsgo.SetActive(Config.hienmonster);
                }
            });
        });
        // NPC music starts here, possibly before the queued model has been created.
        if (myOp.type == 3)
        {
            playMusicNPC();
        }
        yield break;
    }
    /// <summary>
    /// Sound dispatcher: 1 for appear/move, 2 for attack, 3 for death. Only the attack case reports
    /// a result; any other id returns false.
    /// </summary>
    private bool playSound(int id)
    {
        switch (id)
        {
            case 1:
                playSoundXuatHienAndMove();
                break;
            case 2:
                return playSoundTanCong();
            case 3:
                playSoundDie();
                break;
        }
        return false;
    }
    /// <summary>
    /// Sound slot 1 doubles as NPC music. Its timeOut schedules the replay that Update triggers.
    /// </summary>
    private void playMusicNPC() {
        if (Config.velvevelMonsterClass.arMon[idmon].sound != null && Config.velvevelMonsterClass.arMon[idmon].sound[1].active)
        {
            soundmusic.playSound(Config.velvevelMonsterClass.arMon[idmon].sound[1].id);
            nextTimeMusicNPC = Time.time + Config.velvevelMonsterClass.arMon[idmon].sound[1].timeOut;
        }
    }
    private void playSoundDie()
    {
        if (Config.velvevelMonsterClass.arMon[idmon].sound == null)
        {
            return;
        }
        if (!Config.velvevelMonsterClass.arMon[idmon].sound[3].active)
        {
            return;
        }
        soundmusic.playSound(Config.velvevelMonsterClass.arMon[idmon].sound[3].id);
    }
    /// <summary>
    /// NPC models (type 3) are not toggled, but the recorded value still follows the setting.
    /// </summary>
    private void anhienfun() {
        if (myOp.type != 3 && toidanghien != Config.hienmonster && modelMonsgo != null)
        {
            modelMonsgo.SetActive(Config.hienmonster);
        }
        toidanghien = Config.hienmonster;
    }
    /// <summary>
    /// Chooses move slot 0 or 1 with even odds (Random.Range(0,10) yields 0..9, and 0..4 pick slot
    /// 0). If the choice is inactive or already playing, it tries the other slot and gives up when
    /// that one is inactive or also playing. For example, pick 1 with slot 1 inactive switches to
    /// 0; if slot 0 is playing, nothing new starts.
    /// </summary>
    private void playSoundXuatHienAndMove()
    {
        if (Config.velvevelMonsterClass.arMon[idmon].sound == null)
        {
            return;
        }
        int idchose = 0;
        idchose = 1;
        if (Random.Range(0, 10) < 5)
        {
            idchose = 0;
        }
        if (!Config.velvevelMonsterClass.arMon[idmon].sound[0].active && !Config.velvevelMonsterClass.arMon[idmon].sound[1].active)
        {
            return;
        }
        if (Config.velvevelMonsterClass.arMon[idmon].sound[idchose].active)
        {
            if (soundmusic.checkIsPlay(Config.velvevelMonsterClass.arMon[idmon].sound[idchose].id))
            {
                if (idchose == 0)
                {
                    idchose = 1;
                }
                else if (idchose == 1)
                {
                    idchose = 0;
                }
                if (Config.velvevelMonsterClass.arMon[idmon].sound[idchose].active)
                {
                    if (soundmusic.checkIsPlay(Config.velvevelMonsterClass.arMon[idmon].sound[idchose].id))
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }
            }
        }
        else
        {
            if (idchose == 0)
            {
                idchose = 1;
            }
            else
            {
                idchose = 0;
            }
            if (!Config.velvevelMonsterClass.arMon[idmon].sound[idchose].active)
            {
                return;
            }
            if (soundmusic.checkIsPlay(Config.velvevelMonsterClass.arMon[idmon].sound[idchose].id))
            {
                return;
            }
        }
        if (Config.velvevelMonsterClass.arMon[idmon].sound[idchose].active)
        {
            soundmusic.playSound(Config.velvevelMonsterClass.arMon[idmon].sound[idchose].id);
        }
    }
    /// <summary>
    /// Same choice between attack slots 2 and 4. It returns true when the chosen sound is already
    /// playing or was just started. It returns false when neither slot is active, or when the first
    /// pick is busy and the other slot is inactive, and attack() then plays the weapon sound.
    /// </summary>
    private bool playSoundTanCong()
    {

        if (Config.velvevelMonsterClass.arMon[idmon].sound == null)
        {
            return false;
        }
        int idchose = 2;
        if (Random.Range(0, 10) < 5)
        {
            idchose = 4;
        }
        if (!Config.velvevelMonsterClass.arMon[idmon].sound[2].active && !Config.velvevelMonsterClass.arMon[idmon].sound[4].active)
        {
            return false;
        }
        if (Config.velvevelMonsterClass.arMon[idmon].sound[idchose].active)
        {
            if (soundmusic.checkIsPlay(Config.velvevelMonsterClass.arMon[idmon].sound[idchose].id))
            {
                if (idchose == 2)
                {
                    idchose = 4;
                }
                else if (idchose == 4)
                {
                    idchose = 2;
                }
                if (Config.velvevelMonsterClass.arMon[idmon].sound[idchose].active)
                {
                    if (soundmusic.checkIsPlay(Config.velvevelMonsterClass.arMon[idmon].sound[idchose].id))
                    {
                        return true;
                    }
                }
                else
                {
                    return false;
                }
            }
        }
        else
        {
            if (idchose == 2)
            {
                idchose = 4;
            }
            else
            {
                idchose = 2;
            }
            if (!Config.velvevelMonsterClass.arMon[idmon].sound[idchose].active)
            {
                return false;
            }
            if (soundmusic.checkIsPlay(Config.velvevelMonsterClass.arMon[idmon].sound[idchose].id))
            {
                return true;
            }
        }
        if (Config.velvevelMonsterClass.arMon[idmon].sound[idchose].active)
        {
            soundmusic.playSound(Config.velvevelMonsterClass.arMon[idmon].sound[idchose].id);
        }
        return true;
    }
    /// <summary>
    /// Hits closer than 0.1 s are refused. For example, lastdamage 5.00 and Time.time 5.05 return
    /// false.
    /// </summary>
    public bool checkOkeDamage()
    {
        if (Time.time - lastdamage < 0.1f)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Hard switch: restarts a clip from time 0 with Play, without cross-fading and without
    /// updating myOp.boneWhat. It skips the isDie check, which lets startDie play the death clip
    /// after death is flagged.
    /// </summary>
    private void bonechange(string bon)
    {
        if (!myOp.loadDone)
        {
            return;
        }
        if (boneMons == null)
        {
            return;
        }
        if (boneMons[bon] == null)
        {
            return;
        }
        bonewhat = bon;
        float tf = 0f;
        if (boneMons[bon] != null && !boneMons[bon].enabled)
        {
            boneMons[bon].enabled = true;
        }
        boneMons[bon].time = tf;
        boneMons.Play(bon);
    }
    GameObject CreateMonster(GameObject parent, string path, string file)
    {

        // Models are only created while stageState is 3. Any other state returns null, which makes
        // a non-NPC remove the whole monster.
        if (Config.stageState != 3)
        {
            return null;
        }
        GameObject asset = Util.Storage.LoadPrefab(file);
        if (asset == null)
        {
            print("Khong tim duoc monster :" + file);
            return null;
        }
        // gotken keeps the model instance; the weapon, head, effect and material lookups below
        // search its children.
        gotken = (GameObject)Instantiate(asset);
        Util.GO.SetParent(gotken.transform, parent.transform);
        gotken.name = path + " id:" + idmon;
        // Scale comes from idmon, not from the clone entry, so a clone can be sized differently
        // from its source.
        parent.transform.localScale = Config.velvevelMonsterClass.arMon[idmon].scale;
        boneMons = gotken.animation;
        if (boneMons != null)
        {
            // Every present digit clip loops at the configured speed; clip "6" is switched to Once
            // afterwards so the death animation stops on its last frame.
            for (int zx = 0; zx < 10; zx++)
            {
                if (boneMons[zx + ""])
                {
                    boneMons[zx + ""].time = 0f;
                    boneMons[zx + ""].wrapMode = WrapMode.Loop;
                    boneMons[zx + ""].speed = Config.AnimationSpeedWorldObjectsMonster;
                }
            }
        hangso = 1f / Config.AnimationSpeedWorldObjectsMonster;
        // Idle clip "0" starts as soon as the model exists.
        bonechange("0");
        if (boneMons["6"] != null)
        {
            boneMons["6"].wrapMode = WrapMode.Once;
        }
        }
        // Snaps the holder onto the terrain height of the install tile before the model is shown.
        setCoord(myCord);
        strbonevk1 = string.Empty;
        strbonevk2 = string.Empty;
        int idfix = idmon;
        if (Config.velvevelMonsterClass.arMon[idmon].idclone != -1)
        {
            idfix = Config.velvevelMonsterClass.arMon[idmon].idclone;
        }
        // One mesh entry binds only the left holder and two entries bind both; any other length
        // leaves both names empty. A bone missing from the model is reported to chat.
        if (Config.velvevelMonsterClass.arMon[idfix].mesh != null)
        {
            if (Config.velvevelMonsterClass.arMon[idfix].mesh.Length == 1)
            {
                strbonevk1 = Config.velvevelMonsterClass.arMon[idfix].mesh[0];
            }
            if (Config.velvevelMonsterClass.arMon[idfix].mesh.Length == 2)
            {
                strbonevk1 = Config.velvevelMonsterClass.arMon[idfix].mesh[0];
                strbonevk2 = Config.velvevelMonsterClass.arMon[idfix].mesh[1];
            }
            if (strbonevk1 != string.Empty)
            {
                bonetrai = gotken.transform.Find(strbonevk1);
                if (bonetrai != null)
                {
                    vukhitrai.transform.parent = bonetrai.transform;
                    vukhitrai.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
                    vukhitrai.transform.localPosition = new Vector3(0, 0.1f, 0f);
                    vukhitrai.transform.localRotation = Quaternion.identity;
                    vukhitrai.transform.localRotation = Quaternion.Euler(0f, 0, 0f);
                }
                else
                {
                    chatclass.addTextChat(idfix + "Loi Bone1 :" + strbonevk1, 1, 1);
                }
            }
            if (strbonevk2 != string.Empty)
            {
                bonephai = gotken.transform.Find(strbonevk2);
                if (bonephai != null)
                {
                    vukhiphai.transform.parent = bonephai.transform;
                    vukhiphai.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);
                    vukhiphai.transform.localPosition = new Vector3(0f, 0.1f, 0f);
                    vukhiphai.transform.localRotation = Quaternion.identity;
                    vukhiphai.transform.localRotation = Quaternion.Euler(0f, 0, 0f);
                }
                else
                {
                    chatclass.addTextChat(idfix + "Loi Bone :" + strbonevk2, 1, 1);
                }
            }
            // Weapons are attached only for entries with a mesh list, so without one loaivukhi
            // stays 0 and no weapon skill is set.
            sudungvukhiformonster();
        }
        // Parsed after the weapon setup, so this skill overrides a weapon's skill, and skillofitem
        // false makes AttackSkill launch from the body. int.Parse throws on a non-numeric entry.
        if (Config.velvevelMonsterClass.arMon[idfix].skill != null)
        {
            monskill.skillofitem = false;
            monskill.skillid = int.Parse(Config.velvevelMonsterClass.arMon[idfix].skill[0]);
            monskill.soluong = int.Parse(Config.velvevelMonsterClass.arMon[idfix].skill[1]);
        }
        if (Config.velvevelMonsterClass.arMon[idfix].meshHead != string.Empty)
        {
            boneHead = gotken.transform.Find(Config.velvevelMonsterClass.arMon[idfix].meshHead);
        }

        isFixMesh = false;
        // CreatePrimitive adds a BoxCollider, so this hidden 1×2×1 cube, centred one unit up and
        // named after this object, gives the model a raycast target.
        BoxBox = GameObject.CreatePrimitive(PrimitiveType.Cube);
        BoxBox.transform.parent = gotken.transform;
        BoxBox.name = this.name;
        BoxBox.renderer.enabled = false;
        BoxBox.transform.localPosition = new Vector3(0f, 1f, 0f);
        BoxBox.transform.localScale = new Vector3(1f, 2f, 1f);
        // Quarter turns: dir 2 gives 180°. install keeps a non-zero dir only for ids 132–134 and
        // NPCs.
        gotken.transform.localRotation = Quaternion.Euler(0f, (float)(myOp.dir * 90), 0f);
        // From here on bonechange, StepByStep, attack and gotoWithPath stop returning early.
        myOp.loadDone = true;
        gotken.isStatic = true;
        // Each e4b entry names a child transform and an effnew index. An entry whose transform is
        // missing or whose index is out of range stays default (type 0), so checkeffmove ignores
        // it.
        if (Config.velvevelMonsterClass.arMon[idfix].e4b != null)
        {
            duceffmon = new effofmon[Config.velvevelMonsterClass.arMon[idfix].e4b.Length];
            for (int z = 0; z < Config.velvevelMonsterClass.arMon[idfix].e4b.Length; z++)
            {
                Transform tranx = gotken.transform.Find(Config.velvevelMonsterClass.arMon[idfix].e4b[z].str);
                if (tranx != null)
                {
                    if (Config.velvevelMonsterClass.arMon[idfix].e4b[z].id >= 0 && Config.velvevelMonsterClass.arMon[idfix].e4b[z].id < Config.effnew.Length)
                    {
                        lorvotro.effchecker(Config.velvevelMonsterClass.arMon[idfix].e4b[z].id);
                        GameObject obg = Instantiate(Config.effnew[Config.velvevelMonsterClass.arMon[idfix].e4b[z].id]) as GameObject;
                        obg.transform.SetParent(tranx);
                        obg.transform.localPosition = Vector3.zero;
                        duceffmon[z].go = obg.GetComponent<ParticleSystem>();
                        duceffmon[z].type = Config.velvevelMonsterClass.arMon[idfix].e4b[z].forMove;
                        if (duceffmon[z].type == 1)
                        {
                            // Movement effects start silent; checkeffmove turns emission on while
                            // walking.
                            duceffmon[z].go.enableEmission = false;
                        }
                    }
                }
                else
                {
                    print(gotken.name + "-Khong tim thay bon bon bon[" + Config.velvevelMonsterClass.arMon[idfix].e4b[z].str + "]");
                }
            }
        }
        // The materials on child "SMDImport" get a new shader. Renderer.materials returns
        // per-renderer copies, so only this monster changes. The main texture is read before the
        // swap and written back, and the two blend layers scroll in opposite directions at 0.25.
        if (Config.velvevelMonsterClass.arMon[idmon].goldenMonster == 1)
        {
            Material[] matArray = null;
            matArray = gotken.transform.FindChild("SMDImport").gameObject.renderer.materials;
            if (matArray != null)
            {
                for (int zi = 0; zi < matArray.Length; zi++)
                {
                    Texture oldText = matArray[zi].mainTexture;
                    matArray[zi].shader = Config.glodenMonster;
                    matArray[zi].mainTexture = oldText;

                    matArray[zi].SetTexture("_BlendTex", Config.textBlend[0]);
                    matArray[zi].SetTexture("_BlendTex1", Config.textBlend[0]);
                    matArray[zi].SetColor("_colorBase", Config.velvevelMonsterClass.arMon[idmon].glodenMonsterColor);
                    matArray[zi].SetColor("_colorDecan", Config.velvevelMonsterClass.arMon[idmon].glodenMonsterColor);
                    matArray[zi].SetColor("_colorDecan1", Config.velvevelMonsterClass.arMon[idmon].glodenMonsterColor);
                    matArray[zi].SetFloat("_alphabase", Config.velvevelMonsterClass.arMon[idmon].glodenMonsterColorAlpha);

                    matArray[zi].SetFloat("_BlendAlpha", 1f);
                    matArray[zi].SetFloat("_BlendAlpha1", 1f);
                    matArray[zi].SetFloat("_XScrollSpeed", 0.25f);
                    matArray[zi].SetFloat("_XScrollSpeed1", -0.25f);
                    matArray[zi].SetFloat("_YScrollSpeed", -0.25f);
                    matArray[zi].SetFloat("_YScrollSpeed1", 0.25f);
                }
            }
        }
        else if (Config.velvevelMonsterClass.arMon[idmon].goldenMonster == 2)
        {
            Material[] matArray = null;
            matArray = gotken.transform.FindChild("SMDImport").gameObject.renderer.materials;
            if (matArray != null)
            {
                for (int zi = 0; zi < matArray.Length; zi++)
                {
                    matArray[zi].shader = Config.addShaderMonster;
                    matArray[zi].SetFloat("_alphabase", Config.velvevelMonsterClass.arMon[idmon].glodenMonsterColorAlpha);
                    matArray[zi].SetColor("_colorBase", Config.velvevelMonsterClass.arMon[idmon].glodenMonsterColor);
                }
            }
        }
        return gotken;
    }

    /// <summary>
    /// Resets the skill to none (-1) and count to 1, then reads items[0] for the left hand and
    /// items[1] for the right. The format is "group;index;level[;rx,ry,rz]", so "4;12;7;0,90,0"
    /// attaches group 4 item 12 at level 7, rotated (0,90,0), and sets loaivukhi 2. When both
    /// weapons carry a skill, the right one wins.
    /// </summary>
    private void sudungvukhiformonster()
    {
        monskill.skillid = -1;
        monskill.soluong = 1;
        monskill.thoigian = 0;
        int skx1;
        int skx2;
        int skx3;
        char[] charsplitx = new char[] { ';' };
        if (Config.velvevelMonsterClass.arMon[idmon].items == null)
        {
            return;
        }
        if (Config.velvevelMonsterClass.arMon[idmon].items.Length > 0)
        {
            if (Config.velvevelMonsterClass.arMon[idmon].items[0] != null)
            {
                string[] dassd = Config.velvevelMonsterClass.arMon[idmon].items[0].Split(charsplitx);
                if (dassd.Length > 2)
                {
                    Vector3 pos = Vector3.zero;
                    skx1 = int.Parse(dassd[0]);
                    skx2 = int.Parse(dassd[1]);
                    skx3 = int.Parse(dassd[2]);
                    if (skx1 == 4)
                    {
                        loaivukhi = 2;
                    }
                    // The optional fourth field is an Euler rotation, used only with exactly three
                    // comma-separated integers; otherwise pos stays zero and AttachVukhi falls
                    // back to (90,0,0).
                    if (dassd.Length == 4 && dassd[3] != string.Empty)
                    {
                        string[] dassw = dassd[3].Split(new char[] { ',' });
                        if (dassw.Length == 3)
                        {
                            pos = new Vector3(int.Parse(dassw[0]), int.Parse(dassw[1]), int.Parse(dassw[2]));
                        }
                    }
                    if (ItemsClass.itemAr[skx1].itGr[skx2].skill != -1)
                    {
                        monskill.skillid = ItemsClass.itemAr[skx1].itGr[skx2].skill;
                        monskill.vukhitrai = true;
                        monskill.skillofitem = true;
                    }
                    AttachVukhi(vukhitrai, "vktraicon", ItemsClass.itemAr[skx1].itGr[skx2].file, skx1, skx2, skx3, pos);
                }
            }
        }
        if (Config.velvevelMonsterClass.arMon[idmon].items.Length > 1)
        {
            if (Config.velvevelMonsterClass.arMon[idmon].items[1] != null)
            {
                Vector3 pos = Vector3.zero;
                string[] dassd = Config.velvevelMonsterClass.arMon[idmon].items[1].Split(charsplitx);
                if (dassd.Length > 2)
                {
                    skx1 = int.Parse(dassd[0]);
                    skx2 = int.Parse(dassd[1]);
                    if (skx1 == 4)
                    {
                        loaivukhi = 3;
                    }
                    skx3 = int.Parse(dassd[2]);
                    if (dassd.Length == 4 && dassd[3] != string.Empty)
                    {
                        string[] dassw = dassd[3].Split(new char[] { ',' });
                        if (dassw.Length == 3)
                        {
                            pos = new Vector3(int.Parse(dassw[0]), int.Parse(dassw[1]), int.Parse(dassw[2]));
                        }
                    }
                    if (ItemsClass.itemAr[skx1].itGr[skx2].skill != -1)
                    {
                        monskill.skillid = ItemsClass.itemAr[skx1].itGr[skx2].skill;
                        monskill.vukhitrai = false;
                        monskill.skillofitem = true;
                    }
                    AttachVukhi(vukhiphai, "vkphaicon", ItemsClass.itemAr[skx1].itGr[skx2].file, skx1, skx2, skx3, pos);
                }
            }
        }
    }

    /// <summary>
    /// Sets maximum and current HP in one call and redraws the bar.
    /// </summary>
    public void updateMyHPFIRST(int lm, int lmhc)
    {
        myOp.luongmau = lm;
        myOp.luongmau_hienco = lmhc;
        updateBarHp();
    }
    /// <summary>
    /// Stores the server-supplied identity and starts HP at 100/100, so the bar is full until the
    /// first server update. Direction is kept only for ids 132–134 and NPCs; others face 0.
    /// </summary>
    public void install(MuCoord dcoord, int idmonx, int dir, int type = 0, int ispet = 0, int timeMove = 500, int lv = 1, int sid = -1)
    {
        idmon = idmonx;
        myOp.idMon = idmonx;
        myOp.type = type;
        myOp.sidMon = sid;
        myOp.isPet = ispet;
        myOp.level = lv;
        myOp.timeMove = timeMove;
        myOp.dir = 0;
        myOp.luongmau_hienco = 100;
        myOp.luongmau = 100;
        updateBarHp();
        string mymausaczz = "FFFFFF";

        if (idmon == 132 || idmon == 133 || idmon == 134)
        {
            myOp.dir = dir;
        }
        if (type == 3)
        {
            myOp.dir = dir;
            tnameColor = Monster.colorNPC;
            mymausaczz = "00CC99";
        }
        if (myCord == null)
            myCord = new MuCoord();
        tenmonster = Config.velvevelMonsterClass.arMon[idmon].name;
        myCord = dcoord;
        // The name label lives under the shared MonsterUI canvas. Clicking it passes the server id
        // to gamerClass.xulyPlayer.
        textnameObj = lorvotro.createImage(Config.myNewUI.transform.Find("MonsterUI"), 0, -20, 100, 20, myOp.sidMon, "000000", 0.5f, tenmonster, mymausaczz, 12);
        textnameObj.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(() => gamerClass.xulyPlayer(myOp.sidMon));
        // NPCs get a name label but no HP bar; updateBarHp also skips them.
        if (myOp.type != 3)
        {
            lorvotro.createHpBarMonster(textnameObj.transform, 100, Config.HpBarMonster.x, Config.HpBarMonster.y);
        }
    }

    /// <summary>
    /// Teleports: assigning Coord fires EventStartMoveTo and sets Data.Position, and the holder is
    /// placed at terrain height immediately with no walking or animation.
    /// </summary>
    public void setCoord(MuCoord dcoord)
    {
        Coord = dcoord;
        monObj.transform.parent.localPosition = world.map.terrain.GetHeight(dcoord);
    }

    /// <summary>
    /// Runs the path finder from the current tile around world.players.zones; an empty result is
    /// ignored by SetPath.
    /// </summary>
    public void gotoPos(MuCoord cordx)
    {
        if (myCord == null)
        {
            return;
        }
        MuCoord[] path = PathFinder.Get(myCord, cordx, world.players.zones);
        SetPath(path);
    }

    /// <summary>
    /// An empty path changes nothing, and a null path throws on Length. A new coroutine starts only
    /// when idle; a walk in progress picks up the new path through the -1 marker after its current
    /// tile.
    /// </summary>
    public void SetPath(MuCoord[] path)
    {
        if (path.Length > 0)
        {
            CurrentPath = path;
            CurrentStateOfPath = -1;
            if (!isMove)
                StartCoroutine("StepByStep");
        }
    }

    /// <summary>
    /// Snaps the rotation or starts a smooth turn, depending on Config.SmoothPlayerRotation.
    /// </summary>
    public void SetDir(float angle)
    {
        Dir = angle;
        if (!Config.SmoothPlayerRotation)
            monObj.transform.localRotation = Data.Rotate;
        else
            StartCoroutine(Data.SmoothRotation(monObj.transform));
    }
    /// <summary>
    /// Turns emission of the type 1 effects on or off and calls Play on each of them.
    /// </summary>
    private void checkeffmove(bool ac)
    {
        if (duceffmon == null)
        {
            return;
        }
        for (int z = 0; z < duceffmon.Length; z++)
        {
            if (duceffmon[z].type == 1)
            {
                duceffmon[z].go.enableEmission = ac;
                duceffmon[z].go.Play();
            }
        }
    }
    /// <summary>
    /// Walks CurrentPath one tile at a time. For each tile it faces the tile, sets Coord (and so
    /// Data.Position), and moves the holder with MoveTowards at timeMove units per second until it
    /// arrives exactly. With the default timeMove 500, a 500-unit step takes about one second.
    /// </summary>
    protected IEnumerator StepByStep()
    {
        if (!myOp.loadDone)
        {
            yield break;
        }
        checkeffmove(true);
        // Returns here when a walk is already running, because SetPath left -1 only for a fresh
        // start.
        if (CurrentStateOfPath != -1 || CurrentPath == null || CurrentPath.Length == 0)
            yield break;
        CurrentStateOfPath = 0;
        int LengthPath = CurrentPath.Length;

        playSound(1);
        // The isMove setter switches to the walk clip and records boneWhat 2; the check below
        // restores walking if an attack or stun dropped it to idle.
        isMove = true;
        if (EventStartMove != null)
            EventStartMove.Invoke(Data);
        while (CurrentStateOfPath < LengthPath)
        {
            MuCoord newcoord = CurrentPath[CurrentStateOfPath];
            SetDir(Util.Map.GetDirectionFloat(Coord, newcoord));
            Coord = newcoord;
            myCord = newcoord;
            if (myOp.boneWhat < 2)
            {
                bonechange("2");
            }
            // Code outside the walk can clear _isMove directly, for example an attack, sleepSkill
            // or death. The walk then ends without the final SetDir or EventEndMove.
            if (_isMove == false)
            {
                checkeffmove(false);
                yield return null;
                yield break;
            }
            while (Data.Position != transform.localPosition)
            {
                if (transform == null)
                {
                    checkeffmove(false);
                    yield break;
                }
                transform.localPosition = Vector3.MoveTowards(transform.localPosition, Data.Position, Time.deltaTime*myOp.timeMove);
                yield return null;
            }
            if (CurrentStateOfPath == -1)
                CurrentStateOfPath = 0;
            else
                CurrentStateOfPath++;
            // Re-read because SetPath may have swapped in a longer or shorter path during the
            // step.
            LengthPath = CurrentPath.Length;
        }
        // Clearing isMove through the setter cross-fades back to idle clip "1".
        isMove = false;
        SetDir(Data.Dir);
        if (EventEndMove != null)
            EventEndMove.Invoke(Data);
        checkeffmove(false);
        yield break;
    }

    /// <summary>
    /// Every assignment recomputes the terrain-height position and notifies EventStartMoveTo
    /// listeners.
    /// </summary>
    MuCoord Coord
    {
        get { return Data.Coord; }
        set
        {
            Data.Coord = value;
            Data.Position = world.map.terrain.GetHeight(value);
            if (EventStartMoveTo != null)
                EventStartMoveTo.Invoke(Data);
        }
    }

    /// <summary>
    /// Acts only on an actual change, cross-fading to walk "2" or idle "1" over 0.2 s.
    /// </summary>
    public bool isMove
    {
        get { return _isMove; }
        set
        {
            if (value != _isMove)
            {
                _isMove = value;
                capnhattrangthaimonster();
            }
        }
    }
    private void capnhattrangthaimonster()
    {
        if (_isMove)
        {
            bonechange1("2", 0.2f);
        }
        else
        {
            bonechange1("1", 0.2f);
        }
    }
    /// <summary>
    /// Cross-fades to a clip and records its number in myOp.boneWhat, which StepByStep checks.
    /// Ignored before load and after death; a missing clip raises an exception that the empty catch
    /// swallows.
    /// </summary>
    private void bonechange1(string bon, float xspe)
    {
        if (!myOp.loadDone || isDie)
        {
            return;
        }
        if (boneMons == null)
        {
            return;
        }
        bonewhat = bon;
        myOp.boneWhat = int.Parse(bon);
        float tf = 0f;
        try
        {
            if (!boneMons[bon].enabled)
            {
                boneMons[bon].enabled = true;
            }
            boneMons[bon].time = tf;
            boneMons.CrossFade(bon, xspe);
        }
        catch
        {

        }
    }
    /// <summary>
    /// Chooses clip "3" for ran 0..5 (60%) and "4" for 6..9. It waits the clip's real length minus
    /// one 30 fps frame, then returns to idle and clears myOp.attack. For example, a 1.2 s clip at
    /// speed 2 waits 0.6 − 0.6/36 ≈ 0.583 s.
    /// </summary>
    private IEnumerator attackcout()
    {
        if (boneMons == null)
        {
            yield break;
        }
        // Writing the field directly halts a running walk at its next tile without the idle
        // switch; the idle cross-fade comes when the attack finishes.
        _isMove = false;
        int ran = Random.Range(0, 10);
        if (ran < 6)
        {
            bonechange("3");
            float daynay = (hangso * boneMons.animation["3"].length);
            float sofra = boneMons.animation["3"].length * 30;
            float motf = daynay / sofra;
            daynay = daynay - motf;
            yield return new WaitForSeconds(daynay);
        }
        else
        {
            float daynay = (hangso * boneMons.animation["4"].length);
            float sofra = boneMons.animation["4"].length * 30;
            float motf = daynay / sofra;
            daynay = daynay - motf;
            bonechange("4");
            yield return new WaitForSeconds(daynay);
        }
        bonechange1("1", 0.2f);
        myOp.attack = false;
        yield break;
    }

    /// <summary>
    /// Skill 136 shows effnew[139] and skill 137 shows effnew[140], one unit above the holder and
    /// tilted 270° on x. A repeat replaces the old effect and restarts its timer of ti seconds;
    /// Update destroys it when the time passes.
    /// </summary>
    public void addEffect(int sk, int ti)
    {
        if (sk == 136)
        {
            if (effsk136 != null)
            {
                UnityEngine.Object.Destroy(effsk136);
            }
            lorvotro.effchecker(139);
            effsk136 = Instantiate(Config.effnew[139]) as GameObject;
            effsk136.transform.SetParent(monObj.transform);
            effsk136.transform.localPosition = new Vector3(0, 1f, 0f);
            effsk136.transform.localEulerAngles = new Vector3(270f, 0f, 0f);
            tisk136 = Time.time + ti;
        }
        else if (sk == 137)
        {
            if (effsk137 != null)
            {
                UnityEngine.Object.Destroy(effsk137);
            }
            lorvotro.effchecker(140);
            effsk137 = Instantiate(Config.effnew[140]) as GameObject;
            effsk137.transform.SetParent(monObj.transform);
            effsk137.transform.localPosition = new Vector3(0, 1f, 0f);
            effsk137.transform.localEulerAngles = new Vector3(270f, 0f, 0f);
            tisk137 = Time.time + ti;
        }

    }
    /// <summary>
    /// Freezes the current clip by disabling it and stops walking; it stays frozen until another
    /// clip change re-enables a clip.
    /// </summary>
    public void sleepSkill(int thoigian)
    {
        if (boneMons[bonewhat] != null)
        {
            boneMons[bonewhat].enabled = false;
        }
        _isMove = false;
    }
    /// <summary>
    /// Runs once; a second call returns because isDie is set. It releases the player's target lock
    /// if it pointed at this monster, then plays the death sound and lets startDie remove the
    /// objects.
    /// </summary>
    public void deleteme(int aikill = -1)
    {
        if (isDie)
        {
            return;
        }
        this.isDie = true;
        _isMove = false;
        if (myOp.sidMon == Config.lockMonster)
        {
            Config.lockMonster = -1;
        }

        playSound(3);
        StartCoroutine("startDie");
        Dispose();
    }
    /// <summary>
    /// Integer percentage, truncated. For example, 37 of 150 HP gives 24, and the bar width is 24 ×
    /// (HpBarMonster.x / 100).
    /// </summary>
    private void updateBarHp()
    {
        myOp.phantramconlaimau = (int)(((float)myOp.luongmau_hienco / (float)myOp.luongmau) * 100f);
        if (textnameObj != null && myOp.type != 3)
        {
            lorvotro.setSizeHPBarMonster(textnameObj.transform, (myOp.phantramconlaimau * (Config.HpBarMonster.x / 100)), 4f, "Process", -20f);
        }
    }
    /// <summary>
    /// Returns the head position, or the holder position when there is no head bone, as percentages
    /// from the top-left corner scaled by macdinhpmtdai/macdinhpmtcao. For example, x 960 on a
    /// 1920-wide screen gives 50 × macdinhpmtdai. It returns zero when neither transform exists.
    /// </summary>
    public Vector3 getPosScreen()
    {

        Vector3 pos = Vector3.zero;
        if (boneHead != null)
        {
            pos = Camera.main.WorldToScreenPoint(boneHead.position);
            pos.y = Screen.height - pos.y;

            float wi = pos.x / Screen.width * 100f;
            float he = pos.y / Screen.height * 100f;
            pos.x = (wi) * Config.macdinhpmtdai;
            pos.y = (he) * Config.macdinhpmtcao;
        }
        else if (monObj != null && monObj.transform != null)
        {
            pos = Camera.main.WorldToScreenPoint(monObj.transform.position);
            pos.y = Screen.height - pos.y;

            float wi = pos.x / Screen.width * 100f;
            float he = pos.y / Screen.height * 100f;
            pos.x = (wi) * Config.macdinhpmtdai;
            pos.y = (he) * Config.macdinhpmtcao;

        }
        return pos;
    }
    /// <summary>
    /// Server HP update; diekhong "1" starts the death sequence after the bar is redrawn.
    /// </summary>
    public void updateHP(int luongmau, int luongmau_hienco, int luongmaumat, string diekhong, gamerClass.hpobj objmau)
    {
        myOp.luongmau = luongmau;
        myOp.luongmau_hienco = luongmau_hienco;

        updateBarHp();
        if (diekhong == "1")
        {
            deleteme();
        }
    }
    /// <summary>
    /// Plays clip "5" once for its real length minus one frame, as in attackcout, then returns to
    /// idle.
    /// </summary>
    public void dinhChuong()
    {
        StartCoroutine("dinhchuongAction");
    }
    IEnumerator dinhchuongAction()
    {
        bonechange("5");
        float daynay = (hangso * boneMons.animation["5"].length);
        float sofra = boneMons.animation["5"].length * 30;
        float motf = daynay / sofra;
        daynay = daynay - motf;
        yield return new WaitForSeconds(daynay);
        bonechange1("1", 0.2f);
    }
    public void isMiss()
    {
    }
    public bool getReady()
    {
        if (isDie)
        {
            return false;
        }
        return true;
    }
    /// <summary>
    /// Immediate removal: frees the server id, destroys the label and the holder's parent, or this
    /// object itself when monObj is gone (the case Update reaches), and marks the monster dead.
    /// </summary>
    public void deleteFocus()
    {
        Config.velvevelMonsterClass.removeToFreeLive(myOp.sidMon);
        UnityEngine.Object.Destroy(textnameObj);
        UnityEngine.Object.Destroy(monObj != null ? monObj.transform.parent.gameObject : gameObject);
        isDie = true;
        _isMove = false;
        Dispose();
        lorvotro.checkFreeMemory();
    }
    /// <summary>
    /// Like deleteFocus, but without removeToFreeLive or checkFreeMemory, and it needs monObj to
    /// exist.
    /// </summary>
    public void deleteFaster()
    {
        UnityEngine.Object.Destroy(textnameObj);
        UnityEngine.Object.Destroy(monObj.transform.parent.gameObject);
        isDie = true;
        _isMove = false;
        Dispose();
    }
    public void Dispose()
    {
        Dispose(true);
        System.GC.SuppressFinalize(this);
    }
    protected void Dispose(bool disposing)
    {
        
    }
    /// <summary>
    /// Lets death clip "6" (set to Once) play for 2 s before the same cleanup as deleteFocus.
    /// </summary>
    IEnumerator startDie()
    {
        bonechange("6");
        yield return new WaitForSeconds(2f);
        Config.velvevelMonsterClass.removeToFreeLive(myOp.sidMon);
        UnityEngine.Object.Destroy(textnameObj);
        UnityEngine.Object.Destroy(monObj.transform.parent.gameObject);
        lorvotro.checkFreeMemory();
    }
    /// <summary>
    /// Only NPCs react, by sending an NPC request with their server id.
    /// </summary>
    public void clickThisMonster()
    {
        if (myOp.type == 3)
        {
            Config.dProtocols.sendRequestNPC(myOp.sidMon);
        }
    }
    public void updateXYOK(int tdx, int tdy)
    {
    }
    public void moveToPos(int tdx, int tdy)
    {
        MuCoord cordx = new MuCoord();
        cordx.x = tdx;
        cordx.y = tdy;
        gotoPos(cordx);
    }
    /// <summary>
    /// Parses "x,y;x,y;...", dropping the element after the last ';'. For example, "10,12;11,12;"
    /// yields two tiles, and a string without a trailing ';' loses its last tile. An empty string
    /// gives an empty path, which SetPath ignores.
    /// </summary>
    public void gotoWithPath(int fx, int fy, int tX, int tY, int xx, int zz, string path)
    {
        if (!myOp.loadDone)
        {
            return;
        }
        string[] ar = path.Split(new string[] { ";" }, System.StringSplitOptions.None);
        if (ar.Length > 0)
        {
            int length = ar.Length - 1;
            MuCoord[] dpath = new MuCoord[length];
            for (int i = 0; i < ar.Length - 1; i++)
            {
                string[] news = ar[i].Split(new string[] { "," }, System.StringSplitOptions.None);
                MuCoord newMuCoord = new MuCoord();
                newMuCoord.x = int.Parse(news[0]);
                newMuCoord.y = int.Parse(news[1]);
                dpath[i] = newMuCoord;
            }
            SetPath(dpath);
        }
    }
    /// <summary>
    /// Snaps to the server tile when it is more than one tile away on either axis, and returns
    /// true. For example, local (10,10) and server (12,10) differ by 2 and snap.
    /// </summary>
    public bool checkPos(int td1, int td2)
    {
        float mathcanum = Mathf.Abs(myCord.x - td1);
        float mathcanum1 = Mathf.Abs(myCord.y - td2);
        if (mathcanum > 1 || mathcanum1 > 1)
        {
            MuCoord cordx1 = new MuCoord();
            cordx1.x = td1;
            cordx1.y = td2;
            setCoord(cordx1);
            return true;
        }
        return false;
    }
    public void attack(int pIndex = -1, int isPet = -1)
    {
        if (!myOp.loadDone)
        {
            return;
        }
        if (pIndex == -1)
        {
            return;
        }
        if (World.arr[pIndex].obj == null)
        {
            return;
        }
        myOp.attack = true;
            // 0.0174532924 is π/180, so this is the degree bearing from the target to this
            // monster; adding 180 turns it toward the target. A target straight ahead on +z gives
            // atan2(0, negative) = 180°, plus 180 is 360°, facing +z.
            int aza = 180 + (int)(Mathf.Atan2(transform.localPosition.x - World.arr[pIndex].obj.transform.localPosition.x, transform.localPosition.z - World.arr[pIndex].obj.transform.localPosition.z) / 0.0174532924f);
            SetDir(aza);
        if (monskill.skillid > 0)
        {

            AttackSkill(monskill.skillid, monskill.soluong);
        }
            // A false result means no attack sound of the monster was active, so the weapon-class
            // sound from loaivukhi plays instead.
            bool tuannhay = playSound(2);

            StartCoroutine("attackcout");
            if (!tuannhay)
            {
                soundmusic.playSoundWhenAttack(loaivukhi);
            }
    }
    /// <summary>
    /// Builds the launch data for skillId and hands it to mutiSkill with the count slskill. Weapon
    /// skills start at the chosen holder's world position, and others start 90 units above the
    /// holder. A skill whose posgoc is 1 always starts from the body. The target and launch point
    /// both use this monster's own position.
    /// </summary>
    private void AttackSkill(int skillId, int slskill = -1)
    {
        int cdskill = -1;
        int somu = 1;
        if (cdskill != -1)
        {
            somu = cdskill;
        }
        else
        {
            somu = skillClass.skillArr[skillId].nskill;
        }
        int posgoc = skillClass.skillArr[skillId].posgoc;
        skillClass.objSkillForAttack atxx;
        atxx = new skillClass.objSkillForAttack();
        atxx.posPlayer = monObj.transform.parent.localPosition;
        if (monskill.skillofitem)
        {
            if (monskill.vukhitrai)
            {
                Vector3 nhinve = vukhitrai.transform.position;
                atxx.y = nhinve.y;
                atxx.x = nhinve.x;
                atxx.z = nhinve.z;
            }
            else
            {
                Vector3 nhinve = vukhiphai.transform.position;
                atxx.y = nhinve.y;
                atxx.x = nhinve.x;
                atxx.z = nhinve.z;
            }
        }
        else
        {
            atxx.y = (monObj.transform.parent.localPosition.y + 90);
            atxx.x = monObj.transform.parent.localPosition.x;
            atxx.z = monObj.transform.parent.localPosition.z;
        }
        if (posgoc == 1)
        {
            atxx.y = (monObj.transform.parent.localPosition.y + 90);
            atxx.x = monObj.transform.parent.localPosition.x;
            atxx.z = monObj.transform.parent.localPosition.z;
            atxx.gocX = monObj.transform.localEulerAngles.x;
            atxx.gocY = monObj.transform.localEulerAngles.y;
            atxx.gocZ = monObj.transform.localEulerAngles.z;
        }
        atxx.dich = monObj.transform.parent.localPosition;
        atxx.tocdo = 50f;
        atxx.loaiSkill = skillId;
        atxx.isMe = 1;
        atxx.soluong = slskill;
        atxx.gocX = monObj.transform.localEulerAngles.x;
        atxx.gocY = monObj.transform.localEulerAngles.y;
        atxx.gocZ = monObj.transform.localEulerAngles.z;
        atxx.isMe = 0;
        somu = slskill;
        atxx.khoangcach = 15;
        atxx.ai = -1;
        Config.velvevelSkillClass.mutiSkill(atxx, somu);
    }
    void OnGUIx()
    {
        
        if (!myOp.loadDone)
        {
            return;
        }
        Vector3 screenPos;
        if (boneHead != null)
        {
            screenPos = Camera.main.WorldToScreenPoint(boneHead.position);
        }
        else
        {
            screenPos = Camera.main.WorldToScreenPoint(transform.position);
        }
        lorvotro.changePos(textnameObj, 800 - Screen.width + screenPos.x, Screen.height - screenPos.y - 30, 0, false);
    }
    /// <summary>
    /// A missing holder means the monster was torn down elsewhere, so the remains are removed
    /// before any other per-frame work.
    /// </summary>
    void Update()
    {
        if (monObj == null)
        {
            deleteFocus();
            return;
        }
        checkMeWithPlayer();
        if (myOp.type == 3 && Time.time >= nextTimeMusicNPC ) {
            playMusicNPC();
        }
        anhienfun();
        if (effsk136 != null && Time.time > tisk136)
        {
            UnityEngine.Object.Destroy(effsk136);
        }

        if (effsk137 != null && Time.time > tisk137)
        {
            UnityEngine.Object.Destroy(effsk137);
        }
    }
    /// <summary>
    /// Every 2000 ms it removes the monster when it is 11 or more tiles from the local player
    /// (World.arr[Config._aIndex]), or when that lookup throws. Masking TickCount keeps it
    /// non-negative after wrap-around. The first call only arms the timer; for example, tick 5000
    /// schedules the check after 7000.
    /// </summary>
    private void checkMeWithPlayer()
    {
        if (Config.stageState != 3)
        {
            return;
        }
        int xxcx = System.Environment.TickCount & int.MaxValue;
        if (lastTiCheck != 0)
        {
            if (xxcx > lastTiCheck)
            {
                lastTiCheck = xxcx + 2000;
                try
                {
                    float xx1 = gamerClass.getkhoangcach(this.Coord.x, this.Coord.y, World.arr[Config._aIndex].obj.Coord.x, World.arr[Config._aIndex].obj.Coord.y);
                    if (xx1 >= 11)
                    {
                        deleteFocus();
                        return;
                    }
                }
                catch
                {
                    print("Loi roi");
                    this.deleteFocus();
                }
            }
        }
        else
        {
            lastTiCheck = xxcx + 2000;
        }
    }
    /// <summary>
    /// 0 means the distance timer has not been armed yet.
    /// </summary>
    private int lastTiCheck = 0;
    /// <summary>
    /// Loads a weapon prefab under a holder on layer 9 with zero local position. pos is used as an
    /// Euler rotation, and (90,0,0) applies when pos is zero. A "Take 001" clip loops at 0.125
    /// speed. Returns null when the prefab is missing.
    /// </summary>
    GameObject AttachVukhi(GameObject parent, string path, string file, int gr, int id, int level, Vector3 pos)
    {
        GameObject asset = Util.Storage.LoadPrefab(file);
        if (asset == null)
        {
            return null;
        }
        GameObject gameObject = (GameObject)Instantiate(asset);
        Util.GO.SetParent(gameObject.transform, parent.transform);
        gameObject.name = path;
        gameObject.layer = 9;
        gameObject.transform.localPosition = Config.PlayerCenter;
        gameObject.transform.localRotation = Quaternion.identity;
        gameObject.transform.localScale = Config.ScaleObject;
        Vector3 v = new Vector3(0f, 0f, 0f);
        Vector3 dd = new Vector3(90f, 0f, 0f);
        gameObject.transform.localPosition = v;
        if (pos == Vector3.zero)
            gameObject.transform.localEulerAngles = dd;
        else
            gameObject.transform.localEulerAngles = pos;
        if (gameObject.animation != null && gameObject.animation["Take 001"])
        {
            gameObject.animation["Take 001"].wrapMode = WrapMode.Loop;
            gameObject.animation["Take 001"].speed = 0.125f;
        }
        lorvotro.setShaderItems(gameObject, gr, id, level, 0);
        return gameObject;
    }


    /// <summary>
    /// One attached particle system and its mode; type 1 follows movement.
    /// </summary>
    private struct effofmon
    {
        public ParticleSystem go;
        public int type;
    }
    /// <summary>
    /// Per-monster state shared across the class: identity from install, load and attack flags, the
    /// last cross-faded clip number, and HP values with their derived percentage.
    /// </summary>
    public struct opMonster
    {
        public int dir;
        public MuCoord myCord;
        public int type;
        public int idMon;
        public int sidMon;
        public bool attack;
        public int boneWhat;
        public int isPet;
        public int level;
        public int timeMove;
        public int tocdobuoc;
        public bool loadDone;
        public int luongmau;
        public int luongmau_hienco;
        public int phantramconlaimau;
    }
    /// <summary>
    /// The skill fired by attack; skillofitem and vukhitrai choose which holder AttackSkill
    /// launches from.
    /// </summary>
    private struct skillofmon
    {
        public bool skillofitem;
        public int skillid;
        public int soluong;
        public int thoigian;
        public bool vukhitrai;
    }

}
