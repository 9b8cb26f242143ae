/*
 * Holds the game's skill table and the local player's skill UI state. Start fills a static per-id
 * skill table from an XML text asset, and loadMySkill later overwrites parts of it with per-player
 * values while building the owned-skill list and its panel icons. Owned skills can be bound to
 * shortcut slots, which clickFireSlot reads on a press: it checks player state, mana and cooldown,
 * starts the attack on the player object and registers cooldowns that checkPhucHoiSkill counts
 * down on the shortcut overlays. Effects are spawned by createSkillObj, which maps a skill id to a
 * component added on a shared skills GameObject. setupTitleIconSkill rebuilds a row of title icons
 * from a token array.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using Util;
using UnityEngine.UI;

public class skillClass : WorldScene
{
    /// <summary>
    /// Trail settings for a skill. Start fills them from the comma-separated dbtrail attribute in
    /// field order (two ints, a float, three hex colours, a float), or from fixed defaults when
    /// trail is given without dbtrail.
    /// </summary>
    public struct dbtrail
    {
        public int wstart;
        public int wend;
        public float time;
        public Color rColor;
        public Color gColor;
        public Color bColor;
        public float alpha;
    }

    /// <summary>
    /// One entry per skill id in skillArr. Start fills it from XML attributes with per-field
    /// defaults. loadMySkill later overwrites xuyentuong, nskill, range, dist and mananeed for the
    /// player's own skills, so for owned skills those fields hold the last loaded values rather
    /// than the XML ones.
    /// </summary>
    public struct skillStr
    {
        public int trailForVukhi;
        /// <summary>
        /// e4b and e4bid are parallel arrays built by giaimae4bone from e4bstr, with one position
        /// per ';'-separated token.
        /// </summary>
        public string[] e4b;
        public int[] e4bid;
        public string e4bstr;
        public GameObject obj;
        public string name;
        public int nskill;
        public int posgoc;
        public int range;
        public int num;
        public int mananeed;
        public int dist;
        public int nospeed;
        public int frameGet;
        public string[] action;
        public string file;
        public int sbuff;
        public int delay;
        public int xoay;
        public bool endeffectnewenabled;
        /// <summary>
        /// When enabled, effnew and effnewEnd hold exactly five ints each, and slots with no
        /// matching token are -1.
        /// </summary>
        public int[] effnewEnd;
        public bool effnewenabled;
        public int efftrung;
        public int[] effnew;
        public int useItemSkill;
        public int xuyentuong;
        public int target;
        public float maxSpeed;
        public int cache;
        public int trail;
        public dbtrail traildb;
        public int buzzz;
        public int oneffect;
        public string[] endeffect;
        public int dieEffect;
        public int oneffect1;
        public int sound;
        public int clonemax;
        public bool active;
    }

    /// <summary>
    /// One owned skill parsed from a record of loadMySkill's input. key is the requested shortcut
    /// slot, and only values 0 to 5 bind one.
    /// </summary>
    public struct myListSkill
    {
        public string sName;
        public bool active;
        public GameObject icon;
        public int sLevel;
        public int xuyentuong;
        public int sID;
        public int mana;
        public int soluong;
        public int damagemin;
        public int damagemax;
        public int key;
    }

    /// <summary>
    /// Indexed directly by skill id, so every id in the XML and in the owned-skill string must lie
    /// in 0..999 or the access throws. The array is static, so its values persist and a repeated
    /// Start only overwrites attributes that are present or have defaults.
    /// </summary>
    public static skillStr[] skillArr = new skillStr[1000];
    /// <summary>
    /// Owned skills are packed from index 0 by loadMySkill, so more than 50 accepted records would
    /// overflow it.
    /// </summary>
    public myListSkill[] dListSkill = new myListSkill[50];
    /// <summary>
    /// Launch description handed to the effect components. Because it is a struct, mutiSkill's
    /// changes affect only its own copy and each createSkillObj call receives a separate copy,
    /// though the int arrays inside are still shared references.
    /// </summary>
    public struct objSkillForAttack
    {
        public int[] toadotarget;
        public int[] arTrung;
        public Vector3 dich;
        public int lockai;
        public float x;
        public float y;
        public float z;
        public float tocdo;
        public int skillgocthat;
        public int loaiSkill;
        public int isMe;
        public int soluong;
        public float gocX;
        public Vector3 gocgoc;
        public float gocY;
        public int ai;
        public float gocZ;
        public int somay;
        public int khoangcach;
        public int ngutien;
        public Vector3 posPlayer;
    }

    /// <summary>
    /// State of one shortcut button. go shows the skill icon, gophuchoi is the cooldown overlay
    /// whose child named Text shows the remaining count, and sID is -1 when no skill is bound.
    /// </summary>
    public struct scutSkill
    {
        public GameObject go;
        public GameObject gophuchoi;
        public int thoigianphuchoi;
        public bool phuchoi;
        public bool active;
        public int sID;
    }

    /// <summary>
    /// Ten slots exist. clickFireSlot accepts 1-based slots 1..10, while loadTestSkill binds only
    /// within the first six.
    /// </summary>
    public scutSkill[] dShotCutSkill = new scutSkill[10];


    //******************************** Skill Phuc hoi
    public struct strphuchoi
    {
        public bool active;
        public int sid;
        public int thoigianconlai;
    }

    /// <summary>
    /// Room for 20 simultaneous cooldowns. addToListPhucHoiSkill stores nothing when all of them
    /// are active.
    /// </summary>
    public strphuchoi[] listphuchoiskill = new strphuchoi[20];
    /// <summary>
    /// Sets the Take 001 clip on both skillngua prefabs to play once at 0.1 speed. The static flag
    /// is set after the loop even when a clip is missing, so the body runs at most once. Start must
    /// have filled skillngua first, otherwise the array is null.
    /// </summary>
    public static void fixAnimationSkill()
    {
        if (FixSkillOk)
            return;

        print("Check giam ngua skill");
        for (int i = 0; i < 2; i++)
        {
            // The indexer yields null for a missing clip, which tests false here, so a prefab
            // without the clip is only logged.
            if (skillngua[i].animation["Take 001"])
            {

                skillngua[i].animation["Take 001"].wrapMode = WrapMode.Once;
                skillngua[i].animation["Take 001"].speed = 0.1f;
            }
            else
            {
                print("Wing loi animation");
            }

        }
        FixSkillOk = true;
    }

    private GameObject go;
    /// <summary>
    /// Static, so the once-only animation setup is shared by every instance.
    /// </summary>
    public static bool FixSkillOk = false;

    /// <summary>
    /// Set whenever a cooldown is added, and by checkPhucHoiSkill while anything is still counting.
    /// While it is false, checkPhucHoiSkill does nothing.
    /// </summary>
    private bool needupdatephuchoiskill = false;

    /// <summary>
    /// Advances every cooldown by one step per call. Two counters run side by side: the list entry
    /// in listphuchoiskill and the shortcut's own thoigianphuchoi, which is the number the overlay
    /// shows. Example: a delay of 3 shows a blank overlay when added, then 2, then 1, and the third
    /// pass hides it.
    /// </summary>
    public void checkPhucHoiSkill()
    {
        // When the stage is not 3 the flag stays set, so counting resumes once the stage matches.
        if (Config.stageState != 3 || !needupdatephuchoiskill)
            return;

        // The flag is cleared first and set again below whenever any counter is still above zero,
        // so passes stop by themselves after the last cooldown ends.
        needupdatephuchoiskill = false;

        for (int i = 0; i < listphuchoiskill.Length; i++)
        {
            if (listphuchoiskill[i].active)
            {

                listphuchoiskill[i].thoigianconlai -= 1;
                if (listphuchoiskill[i].thoigianconlai <= 0)
                {

                    // An expired list entry also hides every active shortcut bound to the same
                    // skill, even if that shortcut's own counter is still running.
                    listphuchoiskill[i].active = false;

                    for (int k = 0; k < dShotCutSkill.Length; k++)
                    {
                        if (dShotCutSkill[k].active && dShotCutSkill[k].sID == listphuchoiskill[i].sid)
                        {
                            dShotCutSkill[k].gophuchoi.SetActive(false);
                            dShotCutSkill[k].phuchoi = false;
                        }
                    }
                }
                else
                    needupdatephuchoiskill = true;
            }
        }

        for (int i = 0; i < dShotCutSkill.Length; i++)
        {
            if (dShotCutSkill[i].active && dShotCutSkill[i].phuchoi)
            {

                // The counter is decremented before it is drawn, so the overlay never shows the
                // starting value; it starts blank from addToListPhucHoiSkill.
                dShotCutSkill[i].thoigianphuchoi -= 1;
                dShotCutSkill[i].gophuchoi.transform.Find("Text").GetComponent<Text>().text = dShotCutSkill[i].thoigianphuchoi + "";
                if (dShotCutSkill[i].thoigianphuchoi <= 0)
                {

                    dShotCutSkill[i].gophuchoi.SetActive(false);
                    dShotCutSkill[i].phuchoi = false;
                }
                else
                    needupdatephuchoiskill = true;
            }
        }
    }

    //******************************** Skill Phuc hoi

    public IEnumerator Init()
    {

        // Calls InitGlobal and then InitWorld, and ends at once through yield break, so the
        // coroutine completes within the first step it runs.
        print("skill install");
        InitGlobal();
        InitWorld();
        yield break;
    }

    /// <summary>
    /// Two prefabs loaded in Start and used by the once-only animation setup above.
    /// </summary>
    public static GameObject[] skillngua;
    /// <summary>
    /// Loads the skill table from the XML text in Config.ductextasset[13]. Each child with a skill
    /// attribute fills skillArr at that id. Numeric attributes go through Parse, so a malformed
    /// value throws, which stops the rest of the loading including giaimae4bone.
    /// </summary>
    void Start()
    {
        // Publishes this instance through a static Config field.
        Config.velvevelSkillClass = this;

        // Doc File Skill

        skillngua = new GameObject[2];
        // Resources.Load gives null when no asset exists at the path.
        skillngua[0] = (GameObject)Resources.Load("skill/GroundStone", typeof(GameObject));
        skillngua[1] = (GameObject)Resources.Load("skill/GroundStone2", typeof(GameObject));

        XmlDocument doc = new XmlDocument();
        doc.LoadXml(Config.ductextasset[13]);
        // ';' splits list attributes such as endeffect, and ' ' splits action.
        char[] sepFileSkill = { ';' };
        char[] sepAction = { ' ' };
        int i;
        for (int ab = 0; ab < doc.DocumentElement.ChildNodes.Count; ab++)
        {

            if (doc.DocumentElement.ChildNodes[ab].Attributes["skill"] == null)
                continue;

            i = System.Int32.Parse(doc.DocumentElement.ChildNodes[ab].Attributes["skill"].Value);
            // Marks the id as defined. Ids never present in the XML keep active false and default
            // field values.
            skillArr[i].active = true;
            if (doc.DocumentElement.ChildNodes[ab].Attributes["name"] != null)
                skillArr[i].name = doc.DocumentElement.ChildNodes[ab].Attributes["name"].Value;
            else skillArr[i].name = "Skill:" + i;

            if (doc.DocumentElement.ChildNodes[ab].Attributes["action"] != null)
                skillArr[i].action = doc.DocumentElement.ChildNodes[ab].Attributes["action"].Value.Split(sepAction);
            if (doc.DocumentElement.ChildNodes[ab].Attributes["frameGet"] != null)
                skillArr[i].frameGet = System.Int32.Parse(doc.DocumentElement.ChildNodes[ab].Attributes["frameGet"].Value);
            else
                skillArr[i].frameGet = 4;
            if (doc.DocumentElement.ChildNodes[ab].Attributes["endeffect"] != null)
                skillArr[i].endeffect = doc.DocumentElement.ChildNodes[ab].Attributes["endeffect"].Value.Split(sepFileSkill);
            if (doc.DocumentElement.ChildNodes[ab].Attributes["range"] != null)
                skillArr[i].range = System.Int32.Parse(doc.DocumentElement.ChildNodes[ab].Attributes["range"].Value);
            if (doc.DocumentElement.ChildNodes[ab].Attributes["num"] != null)
                skillArr[i].num = System.Int32.Parse(doc.DocumentElement.ChildNodes[ab].Attributes["num"].Value);

            if (doc.DocumentElement.ChildNodes[ab].Attributes["dist"] != null)
                skillArr[i].dist = System.Int32.Parse(doc.DocumentElement.ChildNodes[ab].Attributes["dist"].Value);

            if (doc.DocumentElement.ChildNodes[ab].Attributes["file"] != null)
            {
                // The prefab is loaded from Resources under skill/ plus the file value, and a
                // missing asset leaves obj null.
                skillArr[i].file = doc.DocumentElement.ChildNodes[ab].Attributes["file"].Value;

                if (doc.DocumentElement.ChildNodes[ab].Attributes["file"].Value != null)
                {
                    skillArr[i].obj = (GameObject)Resources.Load("skill/" + doc.DocumentElement.ChildNodes[ab].Attributes["file"].Value, typeof(GameObject));
                }

            }

            if (doc.DocumentElement.ChildNodes[ab].Attributes["sbuff"] != null)
                skillArr[i].sbuff = System.Int32.Parse(doc.DocumentElement.ChildNodes[ab].Attributes["sbuff"].Value);

            if (doc.DocumentElement.ChildNodes[ab].Attributes["useItemSkill"] != null)
                skillArr[i].useItemSkill = System.Int32.Parse(doc.DocumentElement.ChildNodes[ab].Attributes["useItemSkill"].Value);


            if (doc.DocumentElement.ChildNodes[ab].Attributes["effnew"] != null)
            {
                // Example: effnew="3;7" gives {3, 7, -1, -1, -1}. Tokens beyond the fifth are
                // ignored, and an empty or non-numeric token throws in Parse.
                skillArr[i].effnew = new int[5];
                string[] tkenef = doc.DocumentElement.ChildNodes[ab].Attributes["effnew"].Value.Split(new char[] { ';' });
                skillArr[i].effnewenabled = true;
                for (int fk = 0; fk < 5; fk++)
                {
                    skillArr[i].effnew[fk] = -1;
                    if (fk < tkenef.Length)
                    {
                        skillArr[i].effnew[fk] = System.Int32.Parse(tkenef[fk]);
                    }
                }
            }
            else
                skillArr[i].effnewenabled = false;


            // endeffnew follows the same five-slot rule, filling effnewEnd.
            if (doc.DocumentElement.ChildNodes[ab].Attributes["endeffnew"] != null)
            {
                skillArr[i].effnewEnd = new int[5];
                string[] tkenef = doc.DocumentElement.ChildNodes[ab].Attributes["endeffnew"].Value.Split(new char[] { ';' });
                skillArr[i].endeffectnewenabled = true;
                for (int fk = 0; fk < 5; fk++)
                {
                    skillArr[i].effnewEnd[fk] = -1;
                    if (fk < tkenef.Length)
                    {
                        skillArr[i].effnewEnd[fk] = System.Int32.Parse(tkenef[fk]);
                    }
                }
            }
            else
                skillArr[i].endeffectnewenabled = false;



            if (doc.DocumentElement.ChildNodes[ab].Attributes["xuyentuong"] != null)
                skillArr[i].xuyentuong = System.Int32.Parse(doc.DocumentElement.ChildNodes[ab].Attributes["xuyentuong"].Value);
            if (doc.DocumentElement.ChildNodes[ab].Attributes["target"] != null)
                skillArr[i].target = System.Int32.Parse(doc.DocumentElement.ChildNodes[ab].Attributes["target"].Value);

            if (doc.DocumentElement.ChildNodes[ab].Attributes["maxSpeed"] != null)
                skillArr[i].maxSpeed = float.Parse(doc.DocumentElement.ChildNodes[ab].Attributes["maxSpeed"].Value);

            if (doc.DocumentElement.ChildNodes[ab].Attributes["cache"] != null)
                skillArr[i].cache = int.Parse(doc.DocumentElement.ChildNodes[ab].Attributes["cache"].Value);

            // When trail is present, traildb is built from dbtrail or from defaults. When trail is
            // absent, trail becomes -1 and traildb is left as it was.
            if (doc.DocumentElement.ChildNodes[ab].Attributes["trail"] != null)
            {
                skillArr[i].trail = int.Parse(doc.DocumentElement.ChildNodes[ab].Attributes["trail"].Value);

                skillArr[i].traildb = new dbtrail();
                if (doc.DocumentElement.ChildNodes[ab].Attributes["dbtrail"] != null)
                {
                    // dbtrail needs at least seven comma-separated tokens, or the indexing throws.
                    // The three colours go through lorvotro.HexToRGB.
                    string[] tkendb = doc.DocumentElement.ChildNodes[ab].Attributes["dbtrail"].Value.Split(new char[] { ',' });
                    skillArr[i].traildb.wstart = int.Parse(tkendb[0]);
                    skillArr[i].traildb.wend = int.Parse(tkendb[1]);
                    skillArr[i].traildb.time = float.Parse(tkendb[2]);
                    skillArr[i].traildb.rColor = lorvotro.HexToRGB(tkendb[3]);
                    skillArr[i].traildb.gColor = lorvotro.HexToRGB(tkendb[4]);
                    skillArr[i].traildb.bColor = lorvotro.HexToRGB(tkendb[5]);
                    skillArr[i].traildb.alpha = float.Parse(tkendb[6]);
                }
                else
                {
                    // Defaults are widths 64 and 64, time 0.5, all three colours white and alpha
                    // 1.
                    skillArr[i].traildb.wstart = 64;
                    skillArr[i].traildb.wend = 64;
                    skillArr[i].traildb.time = 0.5f;
                    skillArr[i].traildb.rColor = Color.white;
                    skillArr[i].traildb.gColor = Color.white;
                    skillArr[i].traildb.bColor = Color.white;
                    skillArr[i].traildb.alpha = 1;

                }
            }
            else
                skillArr[i].trail = -1;

            // buzzz, oneffect, dieEffect, oneffect1 and clonemax have no default branch. When
            // absent they keep the value already in the static array, which is zero on the first
            // load.
            if (doc.DocumentElement.ChildNodes[ab].Attributes["buzzz"] != null)
                skillArr[i].buzzz = int.Parse(doc.DocumentElement.ChildNodes[ab].Attributes["buzzz"].Value);

            if (doc.DocumentElement.ChildNodes[ab].Attributes["oneffect"] != null)
                skillArr[i].oneffect = int.Parse(doc.DocumentElement.ChildNodes[ab].Attributes["oneffect"].Value);

            if (doc.DocumentElement.ChildNodes[ab].Attributes["dieEffect"] != null)
                skillArr[i].dieEffect = int.Parse(doc.DocumentElement.ChildNodes[ab].Attributes["dieEffect"].Value);


            if (doc.DocumentElement.ChildNodes[ab].Attributes["oneffect1"] != null)
                skillArr[i].oneffect1 = int.Parse(doc.DocumentElement.ChildNodes[ab].Attributes["oneffect1"].Value);


            // Absent sound becomes -1, and mutiSkill tests sound against -1 to skip playback.
            if (doc.DocumentElement.ChildNodes[ab].Attributes["sound"] != null)
                skillArr[i].sound = int.Parse(doc.DocumentElement.ChildNodes[ab].Attributes["sound"].Value);
            else
                skillArr[i].sound = -1;

            if (doc.DocumentElement.ChildNodes[ab].Attributes["nskill"] != null)
                skillArr[i].nskill = int.Parse(doc.DocumentElement.ChildNodes[ab].Attributes["nskill"].Value);
            else
                skillArr[i].nskill = 1;

            // delay feeds the cooldown in clickFireSlot, where 0 means no cooldown is registered.
            if (doc.DocumentElement.ChildNodes[ab].Attributes["delay"] != null)
                skillArr[i].delay = int.Parse(doc.DocumentElement.ChildNodes[ab].Attributes["delay"].Value);
            else
                skillArr[i].delay = 0;


            if (doc.DocumentElement.ChildNodes[ab].Attributes["clonemax"] != null)
                skillArr[i].clonemax = int.Parse(doc.DocumentElement.ChildNodes[ab].Attributes["clonemax"].Value);



            if (doc.DocumentElement.ChildNodes[ab].Attributes["posgoc"] != null)
                skillArr[i].posgoc = int.Parse(doc.DocumentElement.ChildNodes[ab].Attributes["posgoc"].Value);
            else
                skillArr[i].posgoc = 0;

            if (doc.DocumentElement.ChildNodes[ab].Attributes["xoay"] != null)
                skillArr[i].xoay = int.Parse(doc.DocumentElement.ChildNodes[ab].Attributes["xoay"].Value);
            else
                skillArr[i].xoay = 0;


            if (doc.DocumentElement.ChildNodes[ab].Attributes["efftrung"] != null)
                skillArr[i].efftrung = int.Parse(doc.DocumentElement.ChildNodes[ab].Attributes["efftrung"].Value);
            else
                skillArr[i].efftrung = -1;

            if (doc.DocumentElement.ChildNodes[ab].Attributes["nospeed"] != null)
                skillArr[i].nospeed = int.Parse(doc.DocumentElement.ChildNodes[ab].Attributes["nospeed"].Value);
            else
                skillArr[i].nospeed = 0;


            if (doc.DocumentElement.ChildNodes[ab].Attributes["trailvukhi"] != null)
                skillArr[i].trailForVukhi = int.Parse(doc.DocumentElement.ChildNodes[ab].Attributes["trailvukhi"].Value);
            else
                skillArr[i].trailForVukhi = -1;




            // Every parsed skill gets a non-null e4bstr (empty when absent), so giaimae4bone can
            // tell undefined ids (null) from defined skills without this data (empty).
            if (doc.DocumentElement.ChildNodes[ab].Attributes["E4B"] != null)
                skillArr[i].e4bstr = doc.DocumentElement.ChildNodes[ab].Attributes["E4B"].Value;
            else
                skillArr[i].e4bstr = string.Empty;
        }
        //************ Doc S target and time effect **********/
        giaimae4bone();

    }

    /// <summary>
    /// Three-step combo tracker driven by dangchonskill, the zero-based slot index clickFireSlot
    /// stores after a cast. Pressing indexes 0, 1 and 2 in order, each within 0.8 seconds of the
    /// previous step, starts skill 40; any other order resets. Example: 0 at t=10.0, 1 at t=10.5
    /// and 2 at t=11.0 fires the combo, but 1 arriving at t=10.9 only resets.
    /// </summary>
    public void checkCombo()
    {
        int comboSkill = 40;
        // A stale sequence is reset, and the current press is consumed without counting, even if
        // it was index 0.
        if (Time.time - lasttimecheckcombo > 0.8f && stepCombo > 0)
        {
            stepCombo = 0;
            return;
        }
        // Index 0 always restarts at step 1, whatever step had been reached.
        if (dangchonskill == 0)
        {
            lasttimecheckcombo = Time.time;
            stepCombo = 1;
            return;
        }
        if (dangchonskill == 1 && stepCombo == 1)
        {
            lasttimecheckcombo = Time.time;
            stepCombo = 2;
            return;
        }
        if (dangchonskill == 2 && stepCombo == 2)
        {
            lasttimecheckcombo = Time.time;
            stepCombo = 0;
            // The combo goes through the same StartAttackWithSkill call as a slot cast, but
            // without clickFireSlot's mana and cooldown checks.
            World.arr[Config._aIndex].obj.StartAttackWithSkill(comboSkill);
            return;
        }
        stepCombo = 0;
    }
    /// <summary>
    /// Time.time of the last accepted combo step.
    /// </summary>
    private float lasttimecheckcombo = 0;
    private int stepCombo = 0;
    /// <summary>
    /// Zero-based slot index of the last skill cast through clickFireSlot.
    /// </summary>
    private int dangchonskill;

    /// <summary>
    /// Turns each defined skill's e4bstr into e4bid and e4b. The string holds ';'-separated tokens
    /// of the form id,shortName. The id is parsed into e4bid, and the name is resolved through
    /// lorvotro.findBoneByShortBone into e4b. Example: "2,A;4,B" gives e4bid {2, 4}, and e4b holds
    /// the two lookup results.
    /// </summary>
    public void giaimae4bone()
    {
        int n = 0;
        for (int ak = 0; ak < skillArr.Length; ak++)
        {
            n = 0;
            // null marks an id the XML never defined. An empty string passes this check but skips
            // the parse, leaving the arrays unset.
            if (skillArr[ak].e4bstr == null)
            {
                continue;
            }
            if (skillArr[ak].e4bstr != string.Empty)
            {
                string[] sp1 = skillArr[ak].e4bstr.Split(';');
                skillArr[ak].e4bid = new int[sp1.Length];
                skillArr[ak].e4b = new string[sp1.Length];
                for (int k = 0; k < sp1.Length; k++)
                {
                    if (sp1[k] != string.Empty)
                    {
                        // Each non-empty token needs a comma, or sp2[1] throws.
                        string[] sp2 = sp1[k].Split(',');
                        skillArr[ak].e4b[n] = lorvotro.findBoneByShortBone(sp2[1]);
                        skillArr[ak].e4bid[n] = int.Parse(sp2[0]);
                    }
                    // n also advances for empty tokens, so positions track tokens and an empty
                    // token leaves 0 and null in its slot. A trailing ';' therefore adds one such
                    // slot.
                    n += 1;
                }
            }
        }
    }
    /// <summary>
    /// Skill id picked in the panel by clickItemsSkill and bound later by changeSlotSkillFire. It
    /// stays 0 until a pick happens.
    /// </summary>
    private int skillChangeSlot = 0;

    /// <summary>
    /// Clears the active flags of owned skills and shortcut bindings, hides the shortcut icons and
    /// calls phahuySkillPanelItem. sID values are left as they were.
    /// </summary>
    public void emptySkill()
    {
        for (int i = 0; i < dListSkill.Length; i++)
        {
            dListSkill[i].active = false;
        }
        for (int j = 0; j < dShotCutSkill.Length; j++)
        {
            if (dShotCutSkill[j].go != null)
            {
                dShotCutSkill[j].go.SetActive(false);
            }
            dShotCutSkill[j].active = false;
        }
        newUIByVelvevel.phahuySkillPanelItem();
    }

    /// <summary>
    /// Rebuilds the owned-skill list from comma-separated records. Each record is a space-separated
    /// field list: 0 id, 1 level, 2 key, 3 damage min, 4 damage max, 5 mana, 6 soluong, 7
    /// xuyentuong, 8 range, 9 dist. A record with more than one field must have all ten or indexing
    /// throws. Empty and single-field records are skipped.
    /// </summary>
    public void loadMySkill(string mstr = "")
    {
        for (int i2 = 0; i2 < dListSkill.Length; i2++)
        {
            dListSkill[i2].active = false;
        }
        // phahuySkillPanelItem runs before any icon is added here, as it does in emptySkill.
        newUIByVelvevel.phahuySkillPanelItem();
        int n = 0;
        // The default empty string splits into one empty record, so no skills are added and the
        // pass below unbinds every active shortcut.
        string[] sp1 = mstr.Split(',');
        Color tmcolor;
        tmcolor = new Color();
        tmcolor = Color.white;
        // Translucent white (alpha 0.3) is used as the background of even rows, giving alternating
        // row shading.
        tmcolor.a = 0.3f;
        for (int i = 0; i < sp1.Length; i++)
        {
            if (sp1[i] != string.Empty)
            {
                string[] sp2 = sp1[i].Split(' ');

                if (sp2.Length > 1)
                {
                    dListSkill[n].active = true;
                    dListSkill[n].xuyentuong = int.Parse(sp2[7]);
                    dListSkill[n].mana = int.Parse(sp2[5]);
                    dListSkill[n].sLevel = int.Parse(sp2[1]);
                    dListSkill[n].soluong = int.Parse(sp2[6]);
                    dListSkill[n].damagemax = int.Parse(sp2[4]);
                    dListSkill[n].damagemin = int.Parse(sp2[3]);
                    dListSkill[n].sID = int.Parse(sp2[0]);
                    dListSkill[n].key = int.Parse(sp2[2]);
                    // Server values override the XML for this skill id. mananeed is what
                    // clickFireSlot's mana check reads.
                    skillArr[dListSkill[n].sID].xuyentuong = dListSkill[n].xuyentuong;
                    skillArr[dListSkill[n].sID].nskill = dListSkill[n].soluong;
                    skillArr[dListSkill[n].sID].range = int.Parse(sp2[8]);
                    skillArr[dListSkill[n].sID].dist = int.Parse(sp2[9]);
                    skillArr[dListSkill[n].sID].mananeed = dListSkill[n].mana;
                    int tpq = n;
                    // Keys 0..5 bind the skill to that shortcut slot, and other keys leave it
                    // unbound.
                    if (dListSkill[n].key >= 0 && dListSkill[n].key < 6)
                    {
                        loadTestSkill(tpq, dListSkill[n].key);
                    }
                    dListSkill[n].icon = newUIByVelvevel.addIconSkill(tpq);
                    // Rows stack downward 50 units apart: row 0 sits at y 0 and row 3 at y -150.
                    dListSkill[n].icon.transform.localPosition = new Vector3(0f, (float)(tpq * -50), 0f);
                    dListSkill[n].icon.transform.Find("icon").GetComponent<RawImage>().texture = (Texture)Storage.LoadTextureFromResources(File.LocalizationResourceIconItems("skills/skill" + dListSkill[tpq].sID));
                    dListSkill[n].icon.transform.Find("sName").GetComponent<Text>().text = skillArr[dListSkill[tpq].sID].name + " Lv." + sp2[1].ToString();
                    dListSkill[n].icon.transform.Find("info").GetComponent<Text>().text = "Damage:" + sp2[3] + "~" + sp2[4] + " - Mana:" + sp2[5] + " - Range:" + sp2[8] + " dist:" + sp2[9];
                    // myin is a fresh local on each iteration, so each button's lambda keeps its
                    // own row index. Capturing n instead would give every button n's later value.
                    int myin = n;

                    dListSkill[n].icon.GetComponent<Button>().onClick.AddListener(() => { this.clickItemsSkill(myin); });
                    if (n % 2 == 0)
                    {
                        dListSkill[n].icon.transform.Find("bg").GetComponent<Image>().color = tmcolor;

                    }
                    n += 1;
                }
            }

        }

        // Check Skills and remove
        bool velvevel = false;
        // Unbinds any active shortcut whose skill is no longer owned, resetting its sID to -1 and
        // showing the add-skill icon.
        for (int i = 0; i < dShotCutSkill.Length; i++)
        {
            velvevel = false;
            if (dShotCutSkill[i].active && dShotCutSkill[i].sID != -1)
            {
                for (int j = 0; j < dListSkill.Length; j++)
                {
                    if (dListSkill[j].active && dListSkill[j].sID == dShotCutSkill[i].sID)
                    {
                        velvevel = true;
                        break;
                    }
                }

                if (!velvevel)
                {
                    dShotCutSkill[i].active = false;
                    dShotCutSkill[i].sID = -1;
                    dShotCutSkill[i].go.GetComponent<RawImage>().texture = (Texture)Storage.LoadTextureFromResources(File.LocalizationResourceIconItems("skills/addskill"));
                }
            }
        }
    }

    /// <summary>
    /// Stores the row's skill id for a later changeSlotSkillFire and opens the slot chooser with
    /// the skill's name.
    /// </summary>
    void clickItemsSkill(int index)
    {
        this.skillChangeSlot = this.dListSkill[index].sID;
        newUIByVelvevel.showSlotChangeSkill(index, skillArr[dListSkill[index].sID].name);
    }

    /// <summary>
    /// Binds row id's skill to shortcut slotnao and shows its icon. A slotnao of 6 or more binds to
    /// the first of slots 0..5 whose sID is -1 instead, and does nothing if all six are taken. The
    /// slot's active flag is not changed here.
    /// </summary>
    void loadTestSkill(int id, int slotnao)
    {
        if (slotnao < 6)
        {
            dShotCutSkill[slotnao].sID = dListSkill[id].sID;
            dShotCutSkill[slotnao].go.GetComponent<RawImage>().texture = (Texture)Storage.LoadTextureFromResources(File.LocalizationResourceIconItems("skills/skill" + dShotCutSkill[slotnao].sID));
            return;
        }
        for (int i = 0; i < 6; i++)
        {
            if (dShotCutSkill[i].sID == -1)
            {
                dShotCutSkill[i].sID = dListSkill[id].sID;
                dShotCutSkill[i].go.GetComponent<RawImage>().texture = (Texture)Storage.LoadTextureFromResources(File.LocalizationResourceIconItems("skills/skill" + dShotCutSkill[i].sID));
                return;
            }
        }
    }


    /// <summary>
    /// Parent for spawned effect and sound components, found by the path World/skills on first use
    /// in mutiSkill and createSkillObj.
    /// </summary>
    public GameObject skillCon;

    /// <summary>
    /// Spawns soluong copies of one effect, fanned around the base gocY, then plays the skill's
    /// sound once. Other players' skills are skipped when Config.hienskill is false, but the
    /// player's own (isMe 1) always spawn.
    /// </summary>
    public void mutiSkill(objSkillForAttack objSkill, int soluong = 1, int lockai = -1)
    {
        if (!Config.hienskill && objSkill.isMe != 1)
            return;


        if (skillCon == null)
        {
            skillCon = GameObject.Find("World/skills");
        }
        float gocY = objSkill.gocY;

        // Each copy is a single effect, because the count is expressed by the loop instead.
        objSkill.soluong = 1;
        // More than four copies set ngutien to 105 on every copy.
        if (soluong > 4)
        {
            objSkill.ngutien = 105;
        }
        // gocgoc keeps the unshifted origin for every copy, since gocY is overwritten per copy
        // below.
        objSkill.gocgoc = new Vector3(objSkill.gocX, objSkill.gocY, objSkill.gocZ);

        for (int i = 0; i < soluong; i++)
        {
            // Copies are spaced khoangcach apart and centred on gocY, with the half-span computed
            // by integer division. With gocY 0, khoangcach 10 and soluong 3 the copies sit at -10,
            // 0 and 10. With khoangcach 5 and soluong 2 the offset is 5/2 = 2, giving -2 and 3.
            objSkill.gocY = gocY + i * objSkill.khoangcach - (soluong - 1) * objSkill.khoangcach / 2;
            // somay carries the 0-based copy index.
            objSkill.somay = i;
            createSkillObj(objSkill, lockai);
        }

        if (skillArr[objSkill.loaiSkill].sound != -1)
        {
            // The sound table is allocated on first use, with one slot per skill id.
            if (ducsoundskill == null)
            {
                ducsoundskill = new soundofskill[skillArr.Length];
            } // tao mang den so skill lun
            if (objSkill.loaiSkill < 0 || objSkill.loaiSkill >= ducsoundskill.Length)
                return;

            // One soundofskill component per skill id is added to skillCon on first use and reused
            // afterwards.
            if (ducsoundskill[objSkill.loaiSkill] == null)
            {
                ducsoundskill[objSkill.loaiSkill] = skillCon.AddComponent<soundofskill>();
                ducsoundskill[objSkill.loaiSkill].install(objSkill.loaiSkill);
            }



            ducsoundskill[objSkill.loaiSkill].playSound();
        }
    }

    /// <summary>
    /// Returns false while skillnao has an active cooldown entry with time left, and true
    /// otherwise. clickFireSlot refuses the cast on false.
    /// </summary>
    public bool checkPhucHoi(int skillnao)
    {
        for (int i = 0; i < listphuchoiskill.Length; i++)
        {
            if (listphuchoiskill[i].active && listphuchoiskill[i].sid == skillnao && listphuchoiskill[i].thoigianconlai > 0)
                return false;
        }
        return true;
    }

    /// <summary>
    /// Stores a cooldown of sogiay steps in the first free entry and starts the overlay on the
    /// first active shortcut bound to that skill, with blank text until the first countdown pass.
    /// If all 20 entries are active, nothing is stored and no overlay is shown.
    /// </summary>
    public void addToListPhucHoiSkill(int skill, int sogiay)
    {
        for (int i = 0; i < listphuchoiskill.Length; i++)
        {
            if (!listphuchoiskill[i].active)
            {
                listphuchoiskill[i].sid = skill;
                listphuchoiskill[i].thoigianconlai = sogiay;
                listphuchoiskill[i].active = true;
                needupdatephuchoiskill = true;

                for (int j = 0; j < dShotCutSkill.Length; j++)
                {
                    if (dShotCutSkill[j].active && dShotCutSkill[j].sID == skill)
                    {
                        dShotCutSkill[j].phuchoi = true;
                        dShotCutSkill[j].thoigianphuchoi = sogiay;
                        dShotCutSkill[j].gophuchoi.SetActive(true);
                        dShotCutSkill[j].gophuchoi.transform.Find("Text").GetComponent<Text>().text = string.Empty;

                        needupdatephuchoiskill = true;
                        break;
                    }
                }
                break;
            }
        }
    }

    /// <summary>
    /// Ends a cooldown early. It drops every list entry for the skill, which may be several, but
    /// hides the overlay of only the first matching active shortcut.
    /// </summary>
    public void removeToListPhucHoiSkill(int skill)
    {
        for (int i = 0; i < listphuchoiskill.Length; i++)
        {
            if (listphuchoiskill[i].active && listphuchoiskill[i].sid == skill)
                listphuchoiskill[i].active = false;
        }

        for (int i = 0; i < dShotCutSkill.Length; i++)
        {
            if (dShotCutSkill[i].active && dShotCutSkill[i].sID == skill)
            {
                dShotCutSkill[i].phuchoi = false;
                dShotCutSkill[i].gophuchoi.SetActive(false);
                break;
            }
        }
    }

    /// <summary>
    /// Binds the skill chosen by clickItemsSkill to the 1-based slot, marks it active and reports
    /// the change through Config.dProtocols with the 1-based number. Slot 1 maps to index 0, and
    /// slot 0 or a slot above 10 throws.
    /// </summary>
    public void changeSlotSkillFire(int slot)
    {
        print("Changte slot la :" + (slot - 1) + " Skill slect:" + skillChangeSlot + " ten:" + skillArr[skillChangeSlot].name);
        dShotCutSkill[slot - 1].active = true;
        dShotCutSkill[slot - 1].sID = skillChangeSlot;
        dShotCutSkill[slot - 1].go.GetComponent<RawImage>().texture = (Texture)Storage.LoadTextureFromResources(File.LocalizationResourceIconItems("skills/skill" + skillChangeSlot));
        Config.dProtocols.sendChangeSkillNutBam(skillChangeSlot, slot);
    }

    /// <summary>
    /// Handles a shortcut press. Slot 999 is the normal attack, and other values are 1-based skill
    /// slots. A cast needs a bound slot, a player free to act, enough mana and no pending cooldown.
    /// Only then does it start the attack and record the slot for checkCombo.
    /// </summary>
    public void clickFireSlot(int slot)
    {
        // A sleeping player ignores every press, including the normal attack.
        if (World.arr[Config._aIndex].obj.checkSleep())
        {
            return;
        }

        // nut R danh thuong..
        if (slot == 999)
        {
            if (Config._aIndex != -1 && World.arr[Config._aIndex].obj != null)
            {
                if (Config.dangcanmove || World.arr[Config._aIndex].obj.isDie || World.arr[Config._aIndex].obj.State.isMove || World.arr[Config._aIndex].obj.State.dangtancong || World.arr[Config._aIndex].obj.State.isSafe)
                {
                    if (Config.dangcanmove || World.arr[Config._aIndex].obj.State.isMove)
                    {
                        // Move flags older than 5 seconds since Config.lastmovetime are cleared,
                        // but this press is still dropped; the next press can go through.
                        if (Time.time - Config.lastmovetime > 5.0f)
                        {
                            Config.dangcanmove = false;
                            World.arr[Config._aIndex].obj.State.isMove = false;
                        }
                    }
                    return;
                }
            }
            World.arr[Config._aIndex].obj.attackNormal(0);
            return;
        }
        // danh skill
        slot -= 1;

        if (slot < 0 || slot > dShotCutSkill.Length - 1)
            return;

        // An unbound slot turns auto mode off and opens the skill panel instead of casting.
        if (dShotCutSkill[slot].sID == -1)
        {
            Config.isAuto = false;
            newUIByVelvevel.openSKillPanel();
            return;
        }

        if (Config._aIndex != -1 && World.arr[Config._aIndex].obj != null)
        {
            if (Config.dangcanmove || World.arr[Config._aIndex].obj.isDie || World.arr[Config._aIndex].obj.State.isMove || World.arr[Config._aIndex].obj.State.dangtancong || World.arr[Config._aIndex].obj.State.isSafe)
                return;
        }
        // check xem ma du de dung skill khong
        int mananeed = skillArr[dShotCutSkill[slot].sID].mananeed;

        // Mana must be at least the cost plus 49. With 100 mana a cost of 51 passes (100 - 49 = 51
        // is not below 51), while a cost of 52 is refused.
        if (Config.luongmanaaaa - 49 < mananeed)
            return;

        // A skill with a delay is checked and then registered for cooldown before the cast, so a
        // second press during the delay fails checkPhucHoi.
        if (skillArr[dShotCutSkill[slot].sID].delay > 0)
        {
            if (!checkPhucHoi(dShotCutSkill[slot].sID))
                return;

            addToListPhucHoiSkill(dShotCutSkill[slot].sID, skillArr[dShotCutSkill[slot].sID].delay);
        }


        World.arr[Config._aIndex].obj.StartAttackWithSkill(dShotCutSkill[slot].sID);
        // Stores the zero-based slot index that checkCombo compares against 0, 1 and 2.
        dangchonskill = (int)slot;
    }

    /// <summary>
    /// Maps a skill id to an effect component added to skillCon and hands it the launch data
    /// through Install. Every call adds a new component to the same GameObject, and several ids
    /// share one component type. Ids with no case spawn nothing.
    /// </summary>
    public void createSkillObj(objSkillForAttack sobj, int lockai = -1)
    {

        if (!Config.hienskill && sobj.isMe != 1)
            return;

        int id = sobj.loaiSkill;
        if (skillCon == null)
        {
            skillCon = GameObject.Find("World/skills");
        }
        // Reset on every call, so the flag raised by id 89 lasts only until the next skill object
        // is created.
        Config.isteleport = 0;



        switch (id)
        {
            case 2:
                {
                    skillCon.AddComponent<luadianguc>().Install(sobj);
                }
                break;
            case 3:
                {
                    skillCon.AddComponent<MagicBall>().Install(sobj);
                }
                break;
            case 6:
                {
                    skillCon.AddComponent<Inferno>().Install(sobj);
                }
                break;
            case 7:
                {
                    skillCon.AddComponent<Storm01>().Install(sobj);
                }
                break;
            case 8:
                {
                    skillCon.AddComponent<EvilSprits>().Install(sobj);
                }
                break;
            case 10:
                {
                    skillCon.AddComponent<Arrow01>().Install(sobj);
                }
                break;
            case 11:
                {
                    skillCon.AddComponent<Arrow01>().Install(sobj);
                }
                break;
            case 12:
                {
                    skillCon.AddComponent<Arrow01>().Install(sobj);
                }
                break;
            case 13:
                {
                    skillCon.AddComponent<Arrow01>().Install(sobj);
                }
                break;
            case 14:
                {
                    skillCon.AddComponent<Arrow01>().Install(sobj);
                }
                break;
            case 15:
                {
                    skillCon.AddComponent<Arrow01>().Install(sobj);
                }
                break;
            case 16:
                {
                    skillCon.AddComponent<Arrow01>().Install(sobj);
                }
                break;
            case 17:
                {
                    skillCon.AddComponent<ArrowBomb>().Install(sobj);
                }
                break;
            case 18:
                {
                    skillCon.AddComponent<Arrow01>().Install(sobj);
                }
                break;
            case 19:
                {
                    skillCon.AddComponent<Arrow01>().Install(sobj);
                }
                break;
            case 20:
                {
                    skillCon.AddComponent<Arrow01>().Install(sobj);
                }
                break;
            case 21:
                {
                    skillCon.AddComponent<Arrow01>().Install(sobj);
                }
                break;
            case 1:
                {
                    skillCon.AddComponent<Arrow01>().Install(sobj);
                }
                break;
            case 9:
                {
                    skillCon.AddComponent<Arrow01>().Install(sobj);
                }
                break;
            case 22:
                {

                    skillCon.AddComponent<blastmuasaobang>().Install(sobj);
                }
                break;
            case 23:
                {
                    skillCon.AddComponent<Magic02>().Install(sobj);
                }
                break;
            case 24:
                {
                    skillCon.AddComponent<decay>().Install(sobj);
                }
                break;
            case 25:
                {
                    skillCon.AddComponent<muasaobang>().Install(sobj);
                }
                break;
            case 40:
                {
                    skillCon.AddComponent<combo>().Install(sobj);
                }
                break;
            case 50:
                {
                    skillCon.AddComponent<powersplash>().Install(sobj);
                }
                break;
            case 54:
                {
                    skillCon.AddComponent<SkillCungCuoi>().Install(sobj);
                }
                break;
            case 55:
                {
                    skillCon.AddComponent<xoaykiem>().Install(sobj);
                }
                break;
            case 56:
                {
                    skillCon.AddComponent<Fire01>().Install(sobj);
                }
                break;
            case 57:
                {
                    skillCon.AddComponent<gongmau>().Install(sobj);
                }
                break;
            case 58:
                {
                    skillCon.AddComponent<cotlua>().Install(sobj);
                }
                break;
            case 59:
                {
                    skillCon.AddComponent<ice>().Install(sobj);
                }
                break;
            case 60:
                {
                    skillCon.AddComponent<posion>().Install(sobj);
                }
                break;
            case 61:
                {
                    skillCon.AddComponent<lighting>().Install(sobj);
                }
                break;
            case 62:
                {
                    skillCon.AddComponent<kamezoko>().Install(sobj);
                }
                break;
            case 63:
                {
                    skillCon.AddComponent<diachan>().Install(sobj);
                }
                break;
            case 64:
                {
                    skillCon.AddComponent<damgio>().Install(sobj);
                }
                break;
            case 65:
                {
                    skillCon.AddComponent<chembang>().Install(sobj);
                }
                break;
            case 80:
                {
                    skillCon.AddComponent<chemdkdkmgmg>().Install(sobj);
                }
                break;
            case 81:
                {
                    skillCon.AddComponent<chemdkdkmgmg>().Install(sobj);
                }
                break;
            case 82:
                {
                    skillCon.AddComponent<chemdkdkmgmg>().Install(sobj);
                }
                break;
            case 83:
                {
                    skillCon.AddComponent<chemdkdkmgmg>().Install(sobj);
                }
                break;
            case 84:
                {
                    skillCon.AddComponent<chemdkdkmgmg>().Install(sobj);
                }
                break;
            case 85:
                {
                    skillCon.AddComponent<chemlua>().Install(sobj);
                }
                break;
            case 86:
                {
                    skillCon.AddComponent<hoadiem>().Install(sobj);
                }
                break;
            case 87:
                {
                    skillCon.AddComponent<baodien>().Install(sobj);
                }
                break;
            case 120:
                {
                    skillCon.AddComponent<PhoenixShot>().Install(sobj);
                }
                break;
            // Id 89 creates no component. For the player's own cast it raises Config.isteleport
            // and records Config.timeteleport.
            case 89:
                {
                    if (sobj.isMe == 1)
                    {
                        Config.isteleport = 1;
                        Config.timeteleport = Time.time;
                    }
                }
                break;

            case 102:
                {
                    skillCon.AddComponent<tangphongthutancong>().Install(sobj);
                }
                break;
            case 103:
                {
                    skillCon.AddComponent<tangphongthutancong>().Install(sobj);
                }
                break;
            case 104:
                {
                    skillCon.AddComponent<hoalongxich>().Install(sobj);
                }
                break;
            case 108:
                {
                    skillCon.AddComponent<songam>().Install(sobj);
                }
                break;
            case 109:
                {
                    skillCon.AddComponent<darkfirescrem>().Install(sobj);
                }
                break;
            case 110:
                {
                    skillCon.AddComponent<giamngua>().Install(sobj);
                }
                break;
            case 112:
                {
                    skillCon.AddComponent<skillquatinh>().Install(sobj);
                }
                break;
            case 113:
                {
                    skillCon.AddComponent<trieutapqua>().Install(sobj);
                }
                break;
            case 114:
                {
                    skillCon.AddComponent<taphopnangluong>().Install(sobj);
                }
                break;
            case 115:
                {
                    skillCon.AddComponent<tangsatthuongdl>().Install(sobj);
                }
                break;
            case 116:
                {
                    skillCon.AddComponent<trieuhoiparty>().Install(sobj);
                }
                break;
            case 117:
                {
                    skillCon.AddComponent<soitinh>().Install(sobj);
                }
                break;
			case 122:
				{
					skillCon.AddComponent<ignoreDefenserf> ().Install (sobj);
				}
				break;
			case 123:
				{
					skillCon.AddComponent<ignoreDefenserf> ().Install (sobj);
				}
				break;
			case 124:
				{
					skillCon.AddComponent<ignoreDefenserf> ().Install (sobj);
				}
				break;
			case 125:
				{
					skillCon.AddComponent<DragonSlasher> ().Install (sobj);
				}
				break;
			case 126:
				{
					skillCon.AddComponent<DragonRoar> ().Install (sobj);
				}
				break;
			case 127:
				{
					skillCon.AddComponent<darkside> ().Install (sobj);
				}
				break;
			case 128:
				{
					skillCon.AddComponent<quatnga> ().Install (sobj);
				}
				break;
			case 129:
				{
					skillCon.AddComponent<upperbeat> ().Install (sobj);
				}
				break;
			case 130:
				{
					skillCon.AddComponent<supperpower> ().Install (sobj);
				}
				break;
			case 131:
				{
					skillCon.AddComponent<DrainLife> ().Install (sobj);
				}
				break;
			case 132:
				{
					skillCon.AddComponent<ChainLightning> ().Install (sobj);
				}
				break;
			case 133:
				{
					skillCon.AddComponent<LightningShock> ().Install (sobj);
				}
				break;
			case 134:
				{
					skillCon.AddComponent<Sleep> ().Install (sobj);
				}
				break;
			case 135:
				{
					skillCon.AddComponent<Reflex> ().Install (sobj);
				}
				break;
			case 136:
				{
					skillCon.AddComponent<MagicDefenseUp> ().Install (sobj);
				}
				break;
			case 137:
				{
					skillCon.AddComponent<MagicDefenseUp> ().Install (sobj);
				}
				break;
			case 138:
				{
					skillCon.AddComponent<Reflex> ().Install (sobj);
				}
				break;
			case 139:
				{
					skillCon.AddComponent<Sahamutt> ().Install (sobj);
				}
				break;
			case 140:
				{
					skillCon.AddComponent<Neil> ().Install (sobj);
				}
				break;
			case 141:
				{
					skillCon.AddComponent<GhostPhantom> ().Install (sobj);
				}
				break;
        }
    }

    /// <summary>
    /// Reads attribute d as a space-separated id and skill id. When the id matches Config._aIndex,
    /// a chat line names the added skill from skillArr; other ids are ignored. A missing d or a
    /// non-numeric field throws.
    /// </summary>
    public void showResultHocSkill(XmlAttributeCollection _pObj)
    {
        string[] ss = _pObj["d"].Value.Split(' ');

        int id = System.Int32.Parse(ss[0]);
        if (id == Config._aIndex)
        {
            int slots = System.Int32.Parse(ss[1]);
            chatclass.addTextChat("Add Skill [" + skillArr[slots].name + "]", 1, 5);
        }
    }

    /// <summary>
    /// Shows one title icon for a token of the form skillId,number at position stt. timee is gtx
    /// plus the number and is only logged. A skill id of 999 shows nothing, but the caller still
    /// advances its slot, leaving that position empty.
    /// </summary>
    private void taodoituongskill(string xxx, int stt, float gtx)
    {

        string[] skii = xxx.Split(',');
        float timee = gtx + System.Int32.Parse(skii[1]);
        print(gtx + "Show la :" + skii[0] + "??" + timee);
        if (skii[0] == "999")
            return;

        // The icon object is created once per position under titleskillicon and reused on later
        // calls.
        if (titleIconSkill[stt] == null)
        {
            titleIconSkill[stt] = new GameObject();
            titleIconSkill[stt].transform.SetParent(titleskillicon.transform);
            titleIconSkill[stt].transform.localScale = new Vector3(1f, 1f, 1f);
            titleIconSkill[stt].transform.localPosition = Vector3.zero;
        }
        // Adding RawImage also gives the object the RectTransform used below to set its size.
        if (titleIconSkill[stt].GetComponent<RawImage>() == null)
        {
            titleIconSkill[stt].AddComponent<RawImage>();
        }
        titleIconSkill[stt].GetComponent<RawImage>().texture = (Texture)Storage.LoadTextureFromResources(File.LocalizationResourceIconItems("skills/skill" + skii[0]));
        titleIconSkill[stt].GetComponent<RectTransform>().sizeDelta = new Vector2(32, 32);
        // Icons are 32x32 and sit in a row 48 units apart, starting at x 250 and y -32, so
        // position 2 lands at x 346.
        titleIconSkill[stt].transform.localPosition = new Vector3(250 + stt * 48, -32f, 0);
        titleIconSkill[stt].GetComponent<RawImage>().enabled = true;
    }

    private GameObject titleskillicon;
    /// <summary>
    /// Ten positions, so stt must stay below 10.
    /// </summary>
    private GameObject[] titleIconSkill = new GameObject[10];

    /// <summary>
    /// Rebuilds the title icon row. It hides every existing icon, shows tokens 1 onward of tken in
    /// order while skipping empty ones, and then appends fixed tokens when the local player's
    /// trungbang or trungdoc flag is set. The array is saved to Config.lastTitle first, even when
    /// it is null.
    /// </summary>
    public void setupTitleIconSkill(string[] tken)
    {
        Config.lastTitle = tken;
        if (titleskillicon == null)
        {
            titleskillicon = GameObject.Find("newUIByVelvevel/otherUI/skilltitle");
        }


        for (int i = 0; i < titleIconSkill.Length; i++)
        {
            if (titleIconSkill[i] != null && titleIconSkill[i].GetComponent<RawImage>())
            {
                titleIconSkill[i].GetComponent<RawImage>().enabled = false;
            }
        }
        float timestart = Time.time;
        int slot = 0;
        if (tken != null)
        {
            // Index 0 is never shown as an icon.
            for (int i = 1; i < tken.Length; i++)
            {
                if (tken[i] != string.Empty)
                {
                    taodoituongskill(tken[i], slot, timestart);
                    slot++;
                }
            }
        }

        // Status icons follow the title tokens, so with two title tokens the first status icon
        // lands at position 2.
        if (World.arr[Config._aIndex].obj.State.trungbang)
        {
            taodoituongskill("106,0", slot, timestart);
            slot++;
        }
        if (World.arr[Config._aIndex].obj.State.trungdoc)
        {
            taodoituongskill("24,0", slot, timestart);
            slot++;
        }
    }

    /// <summary>
    /// Per-skill-id sound components, created on first use by mutiSkill.
    /// </summary>
    public soundofskill[] ducsoundskill;
}
