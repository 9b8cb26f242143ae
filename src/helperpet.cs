/*
 * Spawns and drives a companion model for one item owned by the World.arr entry at index. install
 * stores the item and slot, then caidatnao picks a setup routine by item id within group 13. Each
 * setup instantiates the model into doituong, parents it and sets typepet, and caidatnao then
 * shows the pet HP bar when the owner is the local player in stage 3. Every frame Update runs
 * fixupdate: a typepet 2 model can travel to a point and send an nhatItems request, and other free
 * models are walked or circled back to the owner. typepet 100 models instead play numbered clips
 * through moveandstop, checkWithSkill and bonechange.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using MuPlayer;

public class helperpet : MonoBehaviour {
    /// <summary>
    /// The instantiated model, assigned by every setup routine. OnDestroy removes it separately
    /// because outside stage state 2 it may sit under Config.petmcgo or a bone of the owner rather
    /// than under this object.
    /// </summary>
    GameObject doituong;
    /// <summary>
    /// Slot of the owner in World.arr; comparing it with Config._aIndex tells whether the pet
    /// belongs to the local player.
    /// </summary>
    int index;
    public pObjectItems itemstrxxx;
    bool needupdatehpbar;
    private bool imisme, needbonetieuquy;
    /// <summary>
    /// Set by the setup routines: 100 by setupthucuoi, 1 by setuptieuquy and 2 by setupgaupanda.
    /// setupTienrang does not assign it; at 0, fixupdate lifts the return target by 150.
    /// </summary>
    public int typepet;
    Animation boneMons;
    bool needquayvevoichu;
    Vector3 todis;
    /// <summary>
    /// dangnhatzen stays true while a typepet 2 model heads to Config.poszen. dangsendnhatzen
    /// records that the request for dangnhatitemidnay has gone out, so each id is sent once.
    /// </summary>
    bool dangnhatzen, dangsendnhatzen;
    int dangnhatitemidnay;

    // Use this for initialization
    void Start() {
    }

    void OnDestroy() {
        // imisme is set only by updateBarHp after caidatnao enabled the bar, so only the local
        // player's pet hides the shared bar. The try swallows any failure if that UI object is
        // already gone.
        if (imisme) {
            try {
                newUIByVelvevel.hpbarpet.SetActive(false);
            }catch { }
        }
        Destroy(doituong);
    }

    public void install(pObjectItems itemstr, int aIndex) {
        itemstrxxx = itemstr;
        index = aIndex;
        // caidatnao never yields before its end, so StartCoroutine runs it to completion before
        // install returns.
        StartCoroutine("caidatnao");
    }

    IEnumerator caidatnao() {
        // Only group 13 creates a model; any other group, or an id not listed, leaves doituong
        // null and typepet unchanged.
        if (itemstrxxx.gr == 13) {
            if (itemstrxxx.id == 1 || itemstrxxx.id == 65 || itemstrxxx.id == 66 || itemstrxxx.id == 124) {
                setupTienrang();
            } else if (itemstrxxx.id == 2) {
                setuptieuquy();
            } else if (itemstrxxx.id == 81 || itemstrxxx.id == 68) {
                setupgaupanda();
            } else if (itemstrxxx.id == 5 || itemstrxxx.id == 3 || itemstrxxx.id == 4 || itemstrxxx.id == 150) {
                setupthucuoi();
            }
        }
        // Setting needupdatehpbar here is what lets later updateBarHp calls do anything.
        if (index == Config._aIndex && Config.stageState == 3) {
            needupdatehpbar = true;
            newUIByVelvevel.hpbarpet.transform.Find("Text").GetComponent<UnityEngine.UI.Text>().text = ItemsClass.itemAr[itemstrxxx.gr].itGr[itemstrxxx.id].name;
            newUIByVelvevel.hpbarpet.SetActive(true);
            updateBarHp();
        }
        yield break;
    }

    public void updateBarHp() {
        if (!needupdatehpbar) {
            return;
        }
        imisme = true;
        // Percent of doben over tongdoben of ItemsClass.myArrayItem[8], capped at 100, times 0.49.
        // For example, 30 of 60 gives 50 and a mask 24.5 wide, while full or over gives 49.
        float a = (float)ItemsClass.myArrayItem[8].doben / (float)ItemsClass.myArrayItem[8].tongdoben * 100f;
        if (a > 100) {
            a = 100;
        }
        float b = 0.49f * a;
        RectTransform x = newUIByVelvevel.hpbarpet.transform.Find("mask").GetComponent<RectTransform>();
        x.sizeDelta = new Vector2(b, 3f);
    }

    public void moveandstop(bool move) {
        // boneMons is assigned only by setupthucuoi, so for other pets this prints and returns.
        if (boneMons == null) {
            print("Khong co bbone mons");
            return;
        }
        // On map 22 the id 4 model plays clip 3 when moving and clip 1 when stopped. Elsewhere,
        // moving plays 1 for id 5 and 2 for the rest, and stopping plays 0.
        if (Config.myMapId == 22 && itemstrxxx.id == 4) {
            if (move) {
                bonechange("3");
            } else {
                bonechange("1");
            }
            return;
        }
        if (move) {
            if (itemstrxxx.id == 5) {
                bonechange("1");
            } else {
                bonechange("2");
            }
        } else {
            bonechange("0");
        }
    }
    public string getmovebone(bool dinhanh = false) {
        if (itemstrxxx.id == 3) {
            return "bone36";
        } else if (itemstrxxx.id == 4) {
            // On map 22, id 4 returns bone14, the same bone getstopbone gives it; any unlisted id
            // gets bone1.
            if (Config.myMapId == 22) {
                return "bone14";
            }
            return "bone37";
        } else if (itemstrxxx.id == 5) {
            return "bone79";
        }else if(itemstrxxx.id == 150) {
            if (!dinhanh) {
                return "bone273";
            }
            return "bone273";
        }
        return "bone1";
    }
    public string getstopbone() {
        if (itemstrxxx.id == 3) {
            return "bone13";
        } else if (itemstrxxx.id == 4) {
            return "bone14";
        } else if (itemstrxxx.id == 5) {
            return "bone78";
        }else if(itemstrxxx.id == 150) {
            return "bone123";
        }
        return "bone1";
    }
    void setupthucuoi() {
        print("Du ma setup thu cuoi di nao");
        typepet = 100;
        if (itemstrxxx.id == 3) {
            doituong = Instantiate(Config.ridergo[0]) as GameObject;
        } else if (itemstrxxx.id == 4) {
            doituong = Instantiate(Config.ridergo[1]) as GameObject;
        } else if (itemstrxxx.id == 5) {
            doituong = Instantiate(Config.ridergo[6]) as GameObject;
        } else if (itemstrxxx.id == 150) {
            // Model index is the item level plus 2, clamped to the last entry of Config.ridergo:
            // level 1 picks entry 3, and level 10 with eight entries picks entry 7.
            int xid = itemstrxxx.level + 2;
            if (xid >= Config.ridergo.Length) {
                xid = Config.ridergo.Length - 1;
            }
            doituong = Instantiate(Config.ridergo[xid]) as GameObject;
            // Only index 5 gets effect 114, loaded through lorvotro.effchecker before it is
            // instantiated, then placed one unit up and half a unit forward.
            if (xid == 5) {
                lorvotro.effchecker(114);
                GameObject ob = Instantiate(Config.effnew[114]) as GameObject;
                ob.transform.SetParent(doituong.transform);
                ob.transform.localPosition = new Vector3(0, 1f, 0.5f);
                ob.transform.localScale = new Vector3(1f, 1, 1);
            }
        }
        doituong.transform.SetParent(transform);
        doituong.transform.localScale = new Vector3(100, 100, 100);
        doituong.transform.localPosition= new Vector3(0, -100f, 0);
        doituong.transform.localEulerAngles = new Vector3(0, 0, 0);
        boneMons = doituong.GetComponent<Animation>();
        // Clips named 0 to 9 that exist are rewound and set to quarter speed. Clips 0, 1 and 2
        // repeat, while higher ones, such as those from checkWithSkill, stop after one pass.
        for (int i = 0; i < 10; i++) {
            if (boneMons[i.ToString()]) {
                boneMons[i.ToString()].time = 0;
                if (i < 3) {
                    boneMons[i.ToString()].wrapMode = WrapMode.Loop;
                } else {
                    boneMons[i.ToString()].wrapMode = WrapMode.Once;
                }
                boneMons[i.ToString()].speed = 0.25f;
            }
        }
        bonechange("0");
    }
    public bool isNgua() {
        if (itemstrxxx.gr == 13 && itemstrxxx.id == 5) {
            return true;
        }
        return false;
    }
    public void checkWithSkill(int skill) {
        // Skill 110 plays clip 3 and skill 117 plays clip 4; any other skill changes nothing.
        if (skill == 110) {
            bonechange("3");
        } else if (skill == 117) {
            bonechange("4");
        }
    }
    public bool checkactive() {
        return doituong.activeSelf;
    }
    public void checkSafe(bool safe) {
        // Only typepet 100 models react: true hides the model and false shows it again.
        if (typepet != 100) {
            return;
        }
        if (safe) {
            doituong.SetActive(false);
        } else {
            doituong.SetActive(true);
        }
    }

    public bool getThuCuoi() {
        if (typepet == 100) {
            return true;
        }
        return false;
    }


    void bonechange(string bon) {
        // A missing clip is ignored. Otherwise it is rewound before Play, so calling this with a
        // clip already playing restarts it.
        if (boneMons[bon] == null) {
            return;
        }
        float fixTime = 0;
        boneMons[bon].time = fixTime;
        boneMons.Play(bon);
    }
    void setuptieuquy() {
        ItemsClass.loadFileChecker(itemstrxxx.gr, itemstrxxx.id);
        doituong = Instantiate(ItemsClass.itemAr[itemstrxxx.gr].itGr[itemstrxxx.id].go) as GameObject;
        Transform trans = transform;
        doituong.transform.localScale = new Vector3(75, 75, 75);
        // In stage state 2 the model hangs off this object. Otherwise it is attached to the right
        // clavicle of the owner's masterBone, and needbonetieuquy lets fixupdate rebuild it
        // whenever doituong turns null.
        if (Config.stageState == 2) {
            doituong.transform.parent = trans;
            doituong.transform.localPosition = new Vector3(25f, 100f, 0f);
        } else {
            Transform ob = World.arr[index].obj.masterBone;
            trans = ob.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 R Clavicle");
            doituong.transform.parent = trans;
            needbonetieuquy = true;
            doituong.transform.localPosition = new Vector3(-0.1f, 0.1f, -0.1f);
            doituong.transform.localEulerAngles = new Vector3(75.3552f, 252.577f, 80.3683f);
        }
        typepet = 1;
        setspeed();
    }
    void setupgaupanda() {
        ItemsClass.loadFileChecker(itemstrxxx.gr, itemstrxxx.id);
        doituong = Instantiate(ItemsClass.itemAr[itemstrxxx.gr].itGr[itemstrxxx.id].go) as GameObject;

        // Outside stage state 2 the model goes under Config.petmcgo at the local position of this
        // object's parent. It does not follow the owner by hierarchy; fixupdate walks it back
        // instead.
        if (Config.stageState == 2) {
            doituong.transform.parent = transform;
            doituong.transform.localPosition = new Vector3(0f, 0f, -100f);
        } else {
            doituong.transform.parent = Config.petmcgo.transform;
            doituong.transform.localPosition = new Vector3(transform.parent.localPosition.x, transform.parent.localPosition.y, transform.parent.localPosition.z);
            // An effalone of -1 means no effect is attached.
            if (ItemsClass.itemAr[itemstrxxx.gr].itGr[itemstrxxx.id].effalone != -1) {
                lorvotro.effchecker(ItemsClass.itemAr[itemstrxxx.gr].itGr[itemstrxxx.id].effalone);
                GameObject ef = Instantiate(Config.effnew[ItemsClass.itemAr[itemstrxxx.gr].itGr[itemstrxxx.id].effalone]) as GameObject;
                ef.transform.SetParent(doituong.transform);
                ef.transform.localPosition = new Vector3(0f, 0.5f, 0f);
                ef.transform.localScale = new Vector3(1f, 1f, 1f);
            }
        }
        doituong.transform.localScale = new Vector3(ItemsClass.itemAr[itemstrxxx.gr].itGr[itemstrxxx.id].scale, ItemsClass.itemAr[itemstrxxx.gr].itGr[itemstrxxx.id].scale, ItemsClass.itemAr[itemstrxxx.gr].itGr[itemstrxxx.id].scale);
        typepet = 2;
        setspeed();
    }
    void setupTienrang() {
        ItemsClass.loadFileChecker(itemstrxxx.gr, itemstrxxx.id);
        doituong = Instantiate(ItemsClass.itemAr[itemstrxxx.gr].itGr[itemstrxxx.id].go) as GameObject;
        // Placement matches setupgaupanda but 100 units higher, and id 124 attaches its effect to
        // the neck bone instead of the model root.
        if (Config.stageState == 2) {
            doituong.transform.parent = transform;
            doituong.transform.localPosition = new Vector3(0f, 100f, -100f);
        } else {
            doituong.transform.parent = Config.petmcgo.transform;
            doituong.transform.localPosition = new Vector3(transform.parent.localPosition.x, transform.parent.localPosition.y+100f, transform.parent.localPosition.z);
            if (ItemsClass.itemAr[itemstrxxx.gr].itGr[itemstrxxx.id].effalone != -1) {
                lorvotro.effchecker(ItemsClass.itemAr[itemstrxxx.gr].itGr[itemstrxxx.id].effalone);
                GameObject ef = Instantiate(Config.effnew[ItemsClass.itemAr[itemstrxxx.gr].itGr[itemstrxxx.id].effalone]) as GameObject;
                if (itemstrxxx.id == 124) {
                    ef.transform.SetParent(doituong.transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Spine2/Bip01 Neck"));
                } else {
                    ef.transform.SetParent(doituong.transform);
                }
                ef.transform.localPosition = Vector3.zero;
                ef.transform.localScale = new Vector3(1f, 1f, 1f);
            }
        }
        doituong.transform.localScale = new Vector3(ItemsClass.itemAr[itemstrxxx.gr].itGr[itemstrxxx.id].scale, ItemsClass.itemAr[itemstrxxx.gr].itGr[itemstrxxx.id].scale, ItemsClass.itemAr[itemstrxxx.gr].itGr[itemstrxxx.id].scale);
        setspeed();
    }

    public void checkVitriPet() {
        // Models on a bone or with typepet 100 follow their parent directly, so only free-moving
        // pets get the distance check.
        if(typepet==1 || typepet == 100) {
            return;
        }
        checkquayvevoichu();
    }

    void setspeed() {
        if (doituong.GetComponent<Animation>()["Take 001"]) {
            doituong.GetComponent<Animation>()["Take 001"].wrapMode = WrapMode.Loop;
            doituong.GetComponent<Animation>()["Take 001"].speed = Config.AnimationSpeedWorldObjectsPlayer;
        }
    }

    // Update is called once per frame
    void Update() {
        // fixupdate ends without yielding, so each frame's StartCoroutine runs it at once like a
        // plain method.
        StartCoroutine("fixupdate");
    }

    void updatethucuoi() {
    }

    IEnumerator fixupdate() {
        if (typepet == 100) {
            updatethucuoi();
            yield break;
        }
        if (typepet == 2) {
            // Config.nhatzendi at -1 clears the travel state, which allows the next id to be
            // fetched.
            if (Config.nhatzendi==-1) {
                dangnhatzen = false;
                dangsendnhatzen = false;
                dangnhatitemidnay = -1;
            }
            if (Config.nhatzendi != -1 && !dangnhatzen) {
                dangnhatzen = true;
                // Yaw is 180 plus the atan2 of the offset from target to pet, turned into degrees
                // by dividing by pi over 180. A pet at z 100 with the target at the origin gets
                // atan2(0, 100) of 0 and yaw 180, facing minus z toward it.
                int huongGoc = 180 + (int)(Mathf.Atan2(doituong.transform.localPosition.x - Config.poszen.x, doituong.transform.localPosition.z - Config.poszen.z) / 0.017453292f);
                doituong.transform.localEulerAngles = new Vector3(0, huongGoc, 0);
            }
            // Only the local player's pet travels and sends; other owners' pets fall through to
            // the return logic below.
            if (dangnhatzen && index == Config._aIndex) {
                // After sending, the same id still set makes the block above re-aim the pet each
                // frame and stop here, so it holds until Config.nhatzendi changes.
                if (dangsendnhatzen && Config.nhatzendi== dangnhatitemidnay && dangnhatitemidnay!=-1) {
                    yield break;
                }
                todis = Config.poszen;
                doituong.transform.localPosition = Vector3.MoveTowards(doituong.transform.localPosition, todis, Time.deltaTime * 400);
                // Within 50 units the request goes out once, travel ends and the return to the
                // owner is armed.
                if (gamerClass.getkhoangcach(doituong.transform.localPosition.x, doituong.transform.localPosition.z, Config.poszen.x, Config.poszen.z) < 50f) {
                    Config.dProtocols.nhatItems(Config.nhatzendi, 20);
                    dangsendnhatzen = true;
                    dangnhatzen = false;
                    needquayvevoichu = true;
                    dangnhatitemidnay = Config.nhatzendi;
                }
                yield break;
            }
        }
        if (needbonetieuquy && doituong == null) {
            setuptieuquy();
        }
        if (needquayvevoichu) {
            todis = transform.parent.localPosition;
            // typepet 0 models return to a point 150 above the owner.
            if (typepet == 0) {
                todis.y += 150f;
            }
            doituong.transform.localPosition=Vector3.MoveTowards(doituong.transform.localPosition, todis, Time.deltaTime * 400);         
            // Rechecking each step ends the return once the model is close enough.
            checkquayvevoichu();
        }else if(typepet == 2) {
            // An idle typepet 2 model moves 200 units a second while turning 200 degrees a second,
            // about 3.49 radians, so it circles with a radius near 57 units.
            doituong.transform.Translate(0, 0, Time.deltaTime * 200f);
            doituong.transform.Rotate(0, Time.deltaTime * 200f, 0);
        }
    }

    void checkquayvevoichu() {
        // The flag is cleared first, so the return goes on only while a branch below sets it
        // again.
        needquayvevoichu = false;
        if (typepet == 2) {
            float xkc = gamerClass.getkhoangcach(doituong.transform.localPosition.x, doituong.transform.localPosition.z, transform.parent.localPosition.x, transform.parent.localPosition.z);
            // Beyond 1500 the model jumps to 100 above the owner. From 100 to 1500 it turns toward
            // the owner and walks back. Within 100 it stays put and keeps circling.
            if (xkc > 1500f) {
                doituong.transform.localPosition = new Vector3(transform.parent.localPosition.x, transform.parent.localPosition.y+100f, transform.parent.localPosition.z);
                needquayvevoichu = false;
            } else if (xkc > 100f) {
                needquayvevoichu = true;
                int huongGoc = 180 + (int)(Mathf.Atan2(doituong.transform.localPosition.x - transform.parent.localPosition.x, doituong.transform.localPosition.z - transform.parent.localPosition.z) / 0.017453292f);
                doituong.transform.localEulerAngles = new Vector3(0, huongGoc, 0);
            }
            return;
        }
        // Other models return beyond 160. Closer than that, pitch and roll are zeroed so the model
        // stays upright with its yaw kept.
        if (gamerClass.getkhoangcach(doituong.transform.localPosition.x, doituong.transform.localPosition.z, transform.parent.localPosition.x, transform.parent.localPosition.z) > 160f) {
            needquayvevoichu = true;
            int huongGoc = 180 + (int)(Mathf.Atan2(doituong.transform.localPosition.x - transform.parent.localPosition.x, doituong.transform.localPosition.z - transform.parent.localPosition.z) / 0.017453292f);
            doituong.transform.localEulerAngles = new Vector3(0, huongGoc, 0);
        } else {
            doituong.transform.localEulerAngles = new Vector3(0, doituong.transform.localEulerAngles.y, 0);
        }
    }
}
