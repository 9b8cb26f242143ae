/*
 * Drives one character, the local one (isMe) or another player, on top of PlayerBody. Init
 * attaches PlayerData, PlayerState and PlayerSound, and slot records then pass through
 * sudungitemSlot into model pieces. updateSome picks up those pieces' materials, tints them and
 * animates them. gotoPos and SetPath hand tile paths to the StepByStep or StepByStepOther
 * coroutine, which moves the transform one tile at a time through the Coord setter. Attacks
 * measure range to the global Config.lockMonster or Config.lockPlayer and walk closer when needed.
 * They then play timed bone animations that call AttackSkill and send attack packets.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using Util;
using System.Collections;
using System.Collections.Generic;

namespace MuPlayer
{
    public class Player : PlayerBody
    {
        #region __Privates
        /// <summary>
        /// Only its level field is read in this class, when the stage-2 label and the stage-2 name
        /// box show class name and level.
        /// </summary>
        public Player.miniInfo myInfo = default(Player.miniInfo);

        /// <summary>
        /// Per-character record that most decisions read: class code, PK level, guild fields, store
        /// text, model scale and the sleep timer all come from here rather than from myInfo.
        /// </summary>
        public myPlayerStruct.pObj myOp;
        public PlayerSound Sound;

        /// <summary>
        /// True for the locally controlled character. It decides whether packets are sent, whether
        /// the UI follows the position, and which walker coroutine SetPath starts.
        /// </summary>
        public bool isMe;

        private lorvotro.effstr myEff = default(lorvotro.effstr);


        /// <summary>
        /// Hidden cube attached to the body and named after this game object; Init creates it for
        /// every character except the local one in stage 3.
        /// </summary>
        public GameObject BoxBox;


        /// <summary>
        /// Tile path being walked. The walkers reread its length after each tile, so SetPath can
        /// swap in a new path mid-walk; setting it to null makes StepByStep stop at its next check.
        /// </summary>
        private MuCoord[] CurrentPath;


        /// <summary>
        /// Visibility last applied by anhiennguoichoi; starting at true means the first call acts
        /// only if Config.hiennguoichoi is false.
        /// </summary>
        private bool toidanghien = true;


        /// <summary>
        /// Animation name, "bone" followed by the animation index, last handed to
        /// State.PlayWithString.
        /// </summary>
        private string lastBoneSkill = string.Empty;


        /// <summary>
        /// Skill queued while walking into range, paired with needattackSkill; -1 when nothing is
        /// queued. StepByStep checks it after each tile and checkattacknormal fires it when the
        /// walk ends.
        /// </summary>
        private int idskillforneed = -1;


        /// <summary>
        /// Weapon skill that replaces the requested one. playSkillToken sets it when the skill has
        /// useItemSkill 1 and a right weapon of type 11 or a left weapon of type 10 is worn, the
        /// left one winning when both are; AttackSkill swaps it in for the local player except for
        /// skill 40.
        /// </summary>
        private int skilltemp = -1;

        /// <summary>
        /// Passed as the speed argument of both attack packets, in callMyAttack and callAttack.
        /// </summary>
        private float tocdoattack = 1f;


        private struct MapObject
        {
            public uint num;


            public int id;


            public Vector3 position;


            public Vector3 rotate;


            public float scale;


            public bool isSpecial;


            public int boneforPlayer;
        }

        public struct miniInfo
        {
            public string it;


            public int level;


            public int reset;


            public int relife;


            public string name;


            public int pk;


            public int aIndex;


            public int cid;


            public int guildlevel;


            public int cClass;


            public string guild;


            public bool active;
        }

        /// <summary>
        /// One slot of EffectAr: the attached effmanager component and whether the slot is in use.
        /// </summary>
        public struct myEffPlay
        {
            public effmanager eff;


            public bool active;
        }

        /// <summary>
        /// Effect slots indexed directly by effect id; xulyEffect allocates 200 of them on first
        /// use.
        /// </summary>
        private Player.myEffPlay[] EffectAr;
        #endregion

        /// <summary>
        /// Speed stat behind State.speedla. Example: _td 50 with Config.tysotocdo 100 gives speedla
        /// 1 + 0.5 = 1.5, which then divides every animation wait.
        /// </summary>
        public int _td;
        /// <summary>
        /// Class label filled by setMyClassName and shown with the level on stage-2 labels.
        /// </summary>
        public string myClassName = string.Empty;

        /// <summary>
        /// Display name used in the head label, the store header and PK chat notices.
        /// </summary>
        public string tennv = string.Empty;


        /// <summary>
        /// Five chat bubble slots. Each entry expires 5000 ms after addChat stores it, measured
        /// with the masked Environment.TickCount.
        /// </summary>
        public mychat[] dChat = new mychat[5];


        /// <summary>
        /// Active chat lines joined with newlines in slot order; rebuilt by addChat and
        /// checkChatText and appended under the name label.
        /// </summary>
        private string mychatstring = string.Empty;


        private string textchatchat = "Chào các bạn Chao cac ban hahahah ehehe";


        /// <summary>
        /// Layout type passed to lorvotro.resizeByText; buildUIThisPlayer sets 3 for a store label
        /// and 1 for the normal one.
        /// </summary>
        private int typeForText = 1;

        /// <summary>
        /// Set by addChat; checkChatText clears it once every slot has expired and switches the
        /// label back to plain text.
        /// </summary>
        private bool bipChat;

        /// <summary>
        /// Becomes true once createUIForme has built the head label, turning later calls into
        /// position and visibility updates.
        /// </summary>
        private bool createTextUI;

        private UnityEngine.UI.Text myTextChat;

        /// <summary>
        /// Set by checkparty when this character is found in the party; it makes the head label
        /// visible.
        /// </summary>
        public bool needshowparty;

        /// <summary>
        /// Party health bar that checkparty attaches to the head label and removes on the next
        /// check.
        /// </summary>
        public hpClass ptClas;

        /// <summary>
        /// Guild logo image under the head label; it stays hidden until LoadGuildImageNow gets a
        /// texture.
        /// </summary>
        private GameObject xlogo;

        public struct mychat
        {
            /// <summary>
            /// Expiry in masked Environment.TickCount milliseconds, compared against the same
            /// masked clock.
            /// </summary>
            public int timeend;


            public string str;


            public bool active;
        }


        /// <summary>
        /// Label size returned by lorvotro.resizeByText when the stage-3 label is built;
        /// showTextNormal raises it to at least 100 while a store is open.
        /// </summary>
        private float fixsize = 100f;


        private string colorDD = "#FF0000";


        private string colorGuild = "#99ff00";



        /// <summary>
        /// Destination queued by addPosCoord while a walk is running; both walkers call gotoPos
        /// with it when they finish with isWaiteMove set.
        /// </summary>
        private MuCoord waitCoord = new MuCoord();

        private MuCoord currentPos = new MuCoord();

        public delegate void DelegateStartMoveTo(PlayerData Data);

        /// <summary>
        /// Raised by the Coord setter on every tile change, with this character's PlayerData.
        /// </summary>
        public event Player.DelegateStartMoveTo EventStartMoveTo;

        /// <summary>
        /// Raised when a walker starts moving a character that was standing still.
        /// </summary>
        public event Player.DelegateStartMoveTo EventStartMove;
        /// <summary>
        /// Raised at the end of a local walk and by checkObjectMapNow.
        /// </summary>
        public event Player.DelegateStartMoveTo EventEndMove;

        /// <summary>
        /// Builds the character in a fixed order. InitWorld and InitBody come first, because the
        /// cube, label and effects below all attach to base.body. myOp must already be filled,
        /// since updatetraigai, updateQuy, setupNonPK and the class check read it. updateQuy also
        /// reads all nine item holders, which are created just above it. The 20-entry slot arrays
        /// match the 20-slot loops in buildItemsForMe, buildItemsForother and praseMyItems.
        /// </summary>
        public virtual void Init()
        {
            InitWorld();
            InitBody();
            taoCSDLItemsDefault();
            iArmor = new pObjectItems();
            iPant = new pObjectItems();
            iHelm = new pObjectItems();
            iBoot = new pObjectItems();
            iGlove = new pObjectItems();
            iwing = new pObjectItems();
            ihelpher = new pObjectItems();
            ivkphai = new pObjectItems();
            ivktrai = new pObjectItems();
            // Every holder starts inactive, so updateSome and updategi skip it until a slot is
            // equipped.
            iArmor.active = 0;
            iPant.active = 0;
            iHelm.active = 0;
            iBoot.active = 0;
            iGlove.active = 0;
            iwing.active = 0;
            ihelpher.active = 0;
            ivkphai.active = 0;
            ivktrai.active = 0;
            dStructItems = new PlayerBody.structOfItem[20];
            velvevelItemOther = new ItemsClass.arrayMyItems[20];
            Data = base.gameObject.AddComponent<PlayerData>();
            State = base.gameObject.AddComponent<PlayerState>();
            Sound = base.gameObject.AddComponent<PlayerSound>();
            // Only the local player in stage 3 goes without the cube; every other character gets
            // it.
            if (isMe && Config.stageState == 3)
            {
            }
            else
            {

                // A Unity primitive cube comes with its own collider, so with the renderer turned
                // off only that collider remains; the 50 by 200 by 50 scale makes it tall and
                // narrow.
                BoxBox = GameObject.CreatePrimitive(PrimitiveType.Cube);
                BoxBox.transform.parent = base.body.transform;
                BoxBox.name = base.name;
                BoxBox.renderer.enabled = false;
                BoxBox.transform.localPosition = new Vector3(0f, 1f, 0f);
                BoxBox.transform.localScale = new Vector3(50f, 200f, 50f);
            }
            createUIForme();
            State.aasit = default(Config.sitdownstr);
            State.duceffectitem = base.body.AddComponent<effectitemsplayer>();
            State.duceffectitem.install(aIndex);
            updatetraigai();
            updateQuy();
            setupNonPK(myOp.buahomenh);
            // Class codes 62 to 69 get the extra tocdlclass component, since both bounds of the
            // test are exclusive.
            if (myOp.cClass > 60 && myOp.cClass < 70)
            {
                State.tocdl = base.body.AddComponent<tocdlclass>();
                State.tocdl.install(aIndex);
            }
        }

        /// <summary>
        /// Waits two seconds, then re-applies the left-hand weapon with no slot position (-1).
        /// </summary>
        IEnumerator startTimeout()
        {
            yield return new WaitForSeconds(2f);
            print("OK event time out");
            sudungvukhi("trai", -1);
        }

        /// <summary>
        /// Class codes 31 to 35 and 81 to 85 set State.traigai to 1, and all other codes set it to
        /// 0. dieByMonster picks its death sound from this value, and checksitdown passes it to the
        /// seat bone lookup. Example: cClass 33 gives 1, cClass 32 gives 0.
        /// </summary>
        private void updatetraigai()
        {
            if (myOp.cClass > 30 && myOp.cClass < 36 || myOp.cClass > 80 && myOp.cClass < 86)
            {
                State.traigai = 1;
            }
            else
            {
                State.traigai = 0;
            }
        }

        /// <summary>
        /// Only the local character's pet health bar is refreshed.
        /// </summary>
        public void updatePetHpBar()
        {
            if (isMe && State.helpercl != null)
            {
                State.helpercl.updateBarHp();
            }
        }

        /// <summary>
        /// Destroys the head label and the body's parent, which removes the whole character object,
        /// then asks lorvotro to check memory.
        /// </summary>
        public void dieMe()
        {
            Destroy(this.textnameGO);
            Destroy(body.transform.parent.gameObject);
            lorvotro.checkFreeMemory();
        }

        /// <summary>
        /// Only the y angle is used; x and z are ignored. The turn may be smoothed when
        /// Config.SmoothPlayerRotation is on.
        /// </summary>
        public void changeRotate(int x, int y, int z)
        {
            this.SetDir(1f * (float)y, true);
        }

        public void StartAttackWithSkill(int idSkill)
        {
            this.playActionOfSkill(idSkill);
        }

        /// <summary>
        /// True while Time.time is before the stored end time; once that time has passed, the sleep
        /// flag is cleared as a side effect.
        /// </summary>
        public bool checkSleep()
        {
            if (Time.time < myOp.timeEndSleep)
            {
                return true;
            }
            myOp.isSleep = false;
            return false;
        }

        /// <summary>
        /// Puts the character to sleep for five seconds, both in myOp and in State. It also spawns
        /// the sleep effect 200 units below the body's local position.
        /// </summary>
        public void sleepMe()
        {
            myOp.isSleep = true;
            myOp.timeEndSleep = Time.time + 5f;
            this.State.SleepNow(5);
            body.AddComponent<effecttrungskill134>().install(new Vector3(body.transform.localPosition.x, body.transform.localPosition.y - 200f, body.transform.localPosition.z), aIndex);
        }

        /// <summary>
        /// Turns to face a monster. Atan2 of the x and z differences (self minus target), divided
        /// by 0.017453292 (pi/180), gives degrees; adding 180 points the result toward the target.
        /// Example: a target straight ahead on +z gives dx 0 and dz -1, so atan2 is 180, plus 180
        /// makes 360, which faces +z. The nested checks skip the turn when any link of the object
        /// chain is missing.
        /// </summary>
        public void updatePlayTheoGocMonster(int idmon)
        {
            if (idmon >= 0 && idmon < Config.velvevelMonsterClass.velvevelMonster.Length)
            {
                if (Config.velvevelMonsterClass.velvevelMonster[idmon].obj != null)
                {
                    if (Config.velvevelMonsterClass.velvevelMonster[idmon].obj.monObj != null)
                    {
                        if (Config.velvevelMonsterClass.velvevelMonster[idmon].obj.monObj.transform != null)
                        {
                            if (Config.velvevelMonsterClass.velvevelMonster[idmon].obj.monObj.transform.parent != null)
                            {
                                float num = Mathf.Atan2(base.body.transform.parent.localPosition.x - Config.velvevelMonsterClass.velvevelMonster[idmon].obj.monObj.transform.parent.localPosition.x, base.body.transform.parent.localPosition.z - Config.velvevelMonsterClass.velvevelMonster[idmon].obj.monObj.transform.parent.localPosition.z) / 0.017453292f;
                                this.SetDir(180f + num, false);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same facing calculation as updatePlayTheoGocMonster, using another player's root
        /// position from World.arr; an out-of-range id or a missing object leaves the direction
        /// unchanged.
        /// </summary>
        public void updatePlayTheoGocPlayer(int idPlayer)
        {
            if (idPlayer >= 0 && idPlayer < World.arr.Length)
            {
                if (World.arr[idPlayer].obj != null)
                {
                    if (World.arr[idPlayer].obj.body != null)
                    {
                        if (World.arr[idPlayer].obj.body.transform != null)
                        {
                            if (World.arr[idPlayer].obj.body.transform.parent != null)
                            {
                                float num = Mathf.Atan2(base.body.transform.parent.localPosition.x - World.arr[idPlayer].obj.body.transform.parent.localPosition.x, base.body.transform.parent.localPosition.z - World.arr[idPlayer].obj.body.transform.parent.localPosition.z) / 0.017453292f;
                                this.SetDir(180f + num, false);
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Monster id sent as the target in attack packets; -1 means none.
        /// </summary>
        private int clickMonster;

        private int tempSttSkill;

        /// <summary>
        /// Auto-attack step. While moving, dead or while Config.dangcanmove is set, it only clears
        /// clickMonster. Otherwise it attacks a locked monster that reports ready, and it releases
        /// a lock whose monster object is gone.
        /// </summary>
        private void checkAttackNormalAuto()
        {

            if (State.isMove || isDie || Config.dangcanmove)
            {
                this.clickMonster = -1;
                return;
            }
            if (Config.lockMonster != -1)
            {
                if (Config.velvevelMonsterClass.velvevelMonster[Config.lockMonster].obj != null)
                {
                    if (Config.velvevelMonsterClass.velvevelMonster[Config.lockMonster].obj.getReady())
                    {
                        this.attackNormal(Config.lockMonster);
                    }
                }
                else
                {
                    Config.lockMonster = -1;
                }
            }
        }

        public bool getTanCong()
        {
            return State.dangtancong;
        }

        /// <summary>
        /// attackNormal overwrites clickMonster from Config.lockMonster at its start, so the
        /// monster actually attacked is the global lock.
        /// </summary>
        public void attackMonsterThis(int idMon)
        {
            print(Time.time + " ?a attack monster nay :" + idMon);
            this.clickMonster = idMon;
            this.attackNormal(this.clickMonster);
        }

        /// <summary>
        /// Set when a normal attack had to walk toward its target; checkattacknormal retries the
        /// attack when StepByStep finishes.
        /// </summary>
        private bool needattackNormal;


        /// <summary>
        /// Re-entry guard for attackNormal; every exit path of that method resets it.
        /// </summary>
        private bool dangthuchiennormal;

        /// <summary>
        /// Material instances of each worn piece. setShaderItems fills them from updateSome,
        /// updategi pulses them and updateQuydo recolors them; each stays null until its piece has
        /// loaded.
        /// </summary>
        private UnityEngine.Material[] forAo;

        private UnityEngine.Material[] forQuan;

        private UnityEngine.Material[] forTay;

        private UnityEngine.Material[] forChan;

        private UnityEngine.Material[] forMu;
        private UnityEngine.Material[] forVkTrai;
        private UnityEngine.Material[] forVkPhai;
        private bool isquy;
        /// <summary>
        /// Advances the glow pulse of the five armor pieces and both weapons; wing and helper
        /// materials are not included.
        /// </summary>
        private void updatematerial()
        {
            updategi(this.forAo, this.iArmor);
            updategi(this.forMu, this.iHelm);
            updategi(this.forTay, this.iGlove);
            updategi(this.forChan, this.iBoot);
            updategi(this.forQuan, this.iPant);
            updategi(this.forVkPhai, ivkphai);
            updategi(this.forVkTrai, ivktrai);
        }


        /// <summary>
        /// Next masked tick count at which checkMeWithPlayer measures distance; 0 means the timer
        /// has not been armed.
        /// </summary>
        private int lastTiCheck;

        /// <summary>
        /// Set when a skill had to walk into range; paired with idskillforneed.
        /// </summary>
        private bool needattackSkill;


        /// <summary>
        /// Instance of effect 100 under the body, shown while pkstatus is 1.
        /// </summary>
        private GameObject pkeff;

        public int pkstatus;

        public int nonpkStatus;

        /// <summary>
        /// Instance of effect 55 under the body, created only once setupNonPK first receives status
        /// 1.
        /// </summary>
        private GameObject nonpkeff;

        /// <summary>
        /// Weapon trail object under the right weapon model. playSkillToken creates it for the
        /// first skill that names a trail, then reuses it with each new skill's material.
        /// </summary>
        private GameObject objtrailvukhi;
        /// <summary>
        /// Plain attack by another character, from a server message. Speed and facing are always
        /// applied, but a new animation starts only if none is running.
        /// </summary>
        public void attackNormalOther(int goc, int tocdo)
        {
            this._td = tocdo;
            this.State.speedla = 1f + addTocDo();
            this.changeRotate(0, goc, 0);
            if (this.State.dangtancong)
            {
                return;
            }
            this.State.dangtancong = true;
            base.StartCoroutine(this.playAndStopAnimation(this.State.AttackNo, -1));
        }

        /// <summary>
        /// The local player's PK status also goes to the UI before the shared effect and flag
        /// update.
        /// </summary>
        public void updatePKStatus(int pkStatus)
        {
            if (this.isMe)
            {
                newUIByVelvevel.updateMyStatusPK(pkStatus);
            }
            this.setupPKStatus(pkStatus);
        }

        /// <summary>
        /// Rebuilds the active effect set from a server list. data[0] is skipped, each later entry
        /// reads "id,seconds", entries with id 999 are ignored, and at most ten are kept. Each
        /// running effect whose id matches no entry of the ten-slot list is killed; unused slots
        /// hold id 0. Listed ids whose slot is free are then added. Example: ["x", "5,30", "999,0",
        /// "7,10"] keeps ids 5 and 7 with timeOut now+30 and now+10.
        /// </summary>
        public void xulyEffect(string[] data)
        {
            if (this.EffectAr == null)
            {
                this.EffectAr = new Player.myEffPlay[200];
            }
            lorvotro.effstr[] array = new lorvotro.effstr[10];
            int num = 0;
            bool flag = false;
            int num2 = -1;
            for (int i = 1; i < data.Length; i++)
            {
                if (num >= 10)
                {
                    break;
                }
                string[] array2 = data[i].Split(new char[]
                {
                    ','
                });
                float num3 = Time.time;
                float num4 = num3 + (float)int.Parse(array2[1]);
                num2 = int.Parse(array2[0]);
                if (num2 != 999)
                {
                    array[num].active = true;
                    array[num].ideff = num2;
                    array[num].iconEff = -1;
                    array[num].timeOut = num4;
                    num++;
                }
            }
            for (int j = 0; j < this.EffectAr.Length; j++)
            {
                flag = true;
                if (this.EffectAr[j].active && this.EffectAr[j].eff != null)
                {
                    for (int k = 0; k < array.Length; k++)
                    {
                        if (this.EffectAr[j].eff.id == array[k].ideff)
                        {
                            flag = false;
                        }
                    }
                    if (flag)
                    {
                        this.EffectAr[j].eff.die();
                        this.EffectAr[j].active = false;
                    }
                }
            }
            for (int l = 0; l < array.Length; l++)
            {
                if (array[l].active && !this.EffectAr[array[l].ideff].active)
                {
                    this.AddEffect(array[l].ideff, array[l].iconEff, array[l].iconEff);
                }
            }
        }

        /// <summary>
        /// Marks the slot for id as in use and attaches a fresh effmanager, installed with the id
        /// and this character's aIndex.
        /// </summary>
        private void AddEffect(int id, int icon, int timeout)
        {
            this.EffectAr[id].active = true;
            this.EffectAr[id].eff = base.gameObject.AddComponent<effmanager>();
            this.EffectAr[id].eff.installll(id, aIndex);
        }

        /// <summary>
        /// Kills every running effect and frees its slot; nothing happens before xulyEffect has
        /// allocated the array.
        /// </summary>
        public void removeEffect()
        {
            if (this.EffectAr == null)
            {
                return;
            }
            for (int i = 0; i < this.EffectAr.Length; i++)
            {
                if (this.EffectAr[i].active && this.EffectAr[i].eff != null)
                {
                    this.EffectAr[i].eff.die();
                    this.EffectAr[i].active = false;
                }
            }
        }

        /// <summary>
        /// Replays another character's attack from a server message. Speed, target monster and
        /// facing are set first, so that playActionOfSkill uses them.
        /// </summary>
        public void setupPlayAttackNormal(int tocdo, int clickMonsterxxx, int gocquay, int numskill, int skillid)
        {
            this._td = tocdo;
            this.State.speedla = 1f + addTocDo();
            this.clickMonster = clickMonsterxxx;
            this.changeRotate(0, gocquay, 0);
            this.playActionOfSkill(skillid);
        }

        /// <summary>
        /// Recomputes State.speedla from _td. The local player copies _td from
        /// myPlayerStruct._pObject. When Config.fixagicheck is 1, any value other than
        /// Config.chisospeedgoc - 76 is replaced by 10. Example: with chisospeedgoc 100, only 24 is
        /// kept.
        /// </summary>
        public void updatetocdo()
        {
            if (isMe)
            {
                this._td = myPlayerStruct._pObject._td;
                if (Config.fixagicheck == 1 && _td != Config.chisospeedgoc - 76)
                {
                    _td = 10;
                }
            }
            this.State.speedla = 1f + addTocDo();
        }

        /// <summary>
        /// Fraction added to the base speed of 1; the integer _td is cast before dividing, so
        /// fractions survive.
        /// </summary>
        private float addTocDo()
        {
            return (float)_td / Config.tysotocdo;
        }

        /// <summary>
        /// Starts a plain attack on the globally locked monster. It returns false when another call
        /// is running, an attack is playing or no monster can be locked. It returns true when it
        /// either started walking toward the target or began the attack. With no lock,
        /// getMonster(10) picks one. The reach is 1, unless a weapon of type 11 (right) or 10
        /// (left) is in use. Then that weapon's skill and its dist apply, and the attack becomes
        /// that skill.
        /// </summary>
        public bool attackNormal(int needMon = -1)
        {
            if (dangthuchiennormal)
            {
                return false;
            }
            if (!State.isupdatetrangthai)
            {
                this.updateTrangThaiSome();
            }
            this.dangthuchiennormal = true;
            this.needattackNormal = false;
            this.clickMonster = Config.lockMonster;
            if (this.State.dangtancong)
            {
                this.dangthuchiennormal = false;
                return false;
            }
            if (Config.lockMonster == -1)
            {
                Config.lockMonster = Config.velvevelMonsterClass.getMonster(10);
                if (Config.lockMonster == -1)
                {
                    Config.camchuotskill = -1;
                }
            }
            if (this.clickMonster == -1 && Config.lockMonster != -1)
            {
                this.clickMonster = Config.lockMonster;
            }
            if (Config.lockMonster == -1)
            {
                this.dangthuchiennormal = false;
                return false;
            }
            // Distance from this character to the locked monster's tile, compared below with the
            // reach.
            float num = lorvotro.getKhoangCachVoiMonster(
                Config.velvevelMonsterClass.velvevelMonster[Config.lockMonster].obj.myCord.x,
                Config.velvevelMonsterClass.velvevelMonster[Config.lockMonster].obj.myCord.y);
            int num2 = -1;
            int num3 = 1;
            if (this.State.isSudungVukhi == 11)
            {
                num2 = ItemsClass.itemAr[this.ivkphai.gr].itGr[this.ivkphai.id].skill;
                num3 = skillClass.skillArr[num2].dist;
            }
            else
          if (this.State.isSudungVukhi == 10)
          {
              num2 = ItemsClass.itemAr[this.ivktrai.gr].itGr[this.ivktrai.id].skill;
              num3 = skillClass.skillArr[num2].dist;
          }
            // Out of reach: the attack is flagged as pending and the character walks to the
            // monster's tile, unless it is already moving. The end of StepByStep calls
            // attackNormal again through checkattacknormal.
            if (num > (float)num3)
            {
                this.needattackNormal = true;
                if (!this.State.isMove)
                {
                    this.gotoPos(Config.velvevelMonsterClass.velvevelMonster[Config.lockMonster].obj.myCord);
                }
                this.dangthuchiennormal = false;
                return true;
            }
            else
            {
                // In reach: the character faces the monster before any animation starts.
                this.updatePlayTheoGocMonster(Config.lockMonster);
                if (this.State.dangtancong)
                {
                    this.dangthuchiennormal = false;
                    return false;
                }
                this.State.dangtancong = true;
                // A weapon skill goes through the skill path instead of the plain animation.
                if (num2 != -1)
                {
                    this.dangthuchiennormal = false;
                    this.needattackNormal = false;
                    this.StartAttackWithSkill(num2);
                    return true;
                }
                base.StartCoroutine(this.playAndStopAnimation(this.State.AttackNo, num2));
            }
            this.dangthuchiennormal = false;
            return true;
        }

        /// <summary>
        /// Forwards to AttackSkill with the given count and locked player index.
        /// </summary>
        public void AttackSkillTDXY(int _skillID, int tdx, int tdy, int slskill = -1, int lockai = -1)
        {
            this.AttackSkill(_skillID, slskill, lockai);
        }




        /// <summary>
        /// Drops expired chat slots and rebuilds mychatstring from the rest. When none are left,
        /// bipChat is cleared and the plain label is restored. The chat label is redrawn only when
        /// at least one line expired.
        /// </summary>
        private void checkChatText()
        {
            if (this.bipChat)
            {
                this.mychatstring = string.Empty;
                // Masking with int.MaxValue keeps the tick count non-negative after
                // Environment.TickCount wraps, matching the masked expiry times.
                int tickCount = Environment.TickCount & int.MaxValue;
                int sort = 0;
                bool needupdate = false;
                for (int i = 0; i < this.dChat.Length; i++)
                {
                    if (this.dChat[i].active)
                    {
                        if (this.dChat[i].timeend <= tickCount)
                        {
                            this.dChat[i].active = false;
                            needupdate = true;
                        }
                        else
                        {
                            if (sort > 0)
                            {
                                this.mychatstring = this.mychatstring + "\n" + this.dChat[i].str;
                            }
                            else
                            {
                                this.mychatstring = this.dChat[i].str;
                            }
                            sort++;
                        }
                    }
                }
                if (sort == 0)
                {
                    this.bipChat = false;
                    this.showTextNormal();
                }
                else
                {
                    if (needupdate)
                    {
                        this.showTextWithChatText();
                    }
                }
            }
        }

        /// <summary>
        /// A closed store (mocuahang 0) clears the store text before the label is redrawn.
        /// </summary>
        public void updateCuaHang()
        {
            if (myOp.mocuahang == 0)
            {
                this.myOp.cuahang = string.Empty;
            }
            this.showTextNormal();
        }

        /// <summary>
        /// Applies the global show-other-players option, and the local character is never hidden.
        /// When Config.hiennguoichoi differs from the last applied value, every direct child of the
        /// body whose name does not start with "game_" is set to match. The new value is then
        /// recorded.
        /// </summary>
        public void anhiennguoichoi()
        {
            if (aIndex == Config._aIndex)
            {
                return;
            }
            if (this.toidanghien != Config.hiennguoichoi)
            {
                foreach (Transform transform in base.body.transform)
                {
                    if (transform.gameObject.activeSelf != Config.hiennguoichoi && !transform.name.StartsWith("game_"))
                    {
                        transform.gameObject.SetActive(Config.hiennguoichoi);
                    }
                }
                if (this.toidanghien)
                {
                    if (this.vukhitraigogogo != null)
                    {
                        this.vukhitraigogogo.SetActive(true);
                    }
                    if (this.vukhiphaigogogo != null)
                    {
                        this.vukhiphaigogogo.SetActive(true);
                    }
                }
            }
            this.toidanghien = Config.hiennguoichoi;
        }

        /// <summary>
        /// Recurring update covering the movement timeout, chat expiry, head label and the agent
        /// object in maps 30 to 39. It also handles material pickup for each worn piece, the
        /// distance check, the glow pulse and visibility. updategi steps the glow by
        /// Time.deltaTime, so the pulse speed assumes one call per frame.
        /// </summary>
        public void updateSome()
        {
            checkMoveStop();
            this.checkChatText();
            this.createUIForme();
            // In stage 3, maps 30 to 39 need an agent object named "ducagent", so makeAngel is
            // called when it is missing or named otherwise. Elsewhere, the local player drops any
            // agent and re-enables every armor and weapon object that exists.
            if (Config.stageState == 3)
            {
                if (Config.myMapId >= 30 && Config.myMapId < 40)
                {
                    if (this.agentagent != null && this.agentagent.name != "ducagent")
                    {
                        this.makeAngel();
                    }
                    if (this.agentagent == null)
                    {
                        this.makeAngel();
                    }
                }
                else
                {
                    if (isMe)
                    {
                        if (this.agentagent != null)
                        {
                            Destroy(this.agentagent);
                            if (this._boot != null)
                            {
                                this._boot.SetActive(true);
                            }
                            if (this._glove != null)
                            {
                                this._glove.SetActive(true);
                            }
                            if (this._armor != null)
                            {
                                this._armor.SetActive(true);
                            }
                            if (this._helm != null)
                            {
                                this._helm.SetActive(true);
                            }
                            if (this._pant != null)
                            {
                                this._pant.SetActive(true);
                            }
                            if (this._boot_item != null)
                            {
                                this._boot_item.SetActive(true);
                            }
                            if (this._glove_item != null)
                            {
                                this._glove_item.SetActive(true);
                            }
                            if (this._armor_item != null)
                            {
                                this._armor_item.SetActive(true);
                            }
                            if (this._helm_item != null)
                            {
                                this._helm_item.SetActive(true);
                            }
                            if (this._pant_item != null)
                            {
                                this._pant_item.SetActive(true);
                            }
                            if (this.Vukhitrai_rf != null)
                            {
                                this.Vukhitrai_rf.SetActive(true);
                            }
                            if (this.Vukhiphai_rf != null)
                            {
                                this.Vukhiphai_rf.SetActive(true);
                            }
                        }
                    }
                }
            }
            // Each piece is picked up once. setShaderItems runs only while statusLoad is 1 and
            // sets it to 2 once it finds the model, so a model not built yet is retried on the
            // next call.
            if (this.iArmor != null)
            {
                if (this.iArmor.active == 1)
                {
                    if (this.iArmor.statusLoad == 1)
                    {
                        this.forAo = this.setShaderItems("Armor_item", this.iArmor, 0);
                    }
                }
            }
            if (this.iPant != null)
            {
                if (this.iPant.active == 1)
                {
                    if (this.iPant.statusLoad == 1)
                    {
                        this.forQuan = this.setShaderItems("Pant_item", this.iPant, 0);
                    }
                }
            }
            if (this.iBoot != null)
            {
                if (this.iBoot.active == 1)
                {
                    if (this.iBoot.statusLoad == 1)
                    {
                        this.forChan = this.setShaderItems("Boot_item", this.iBoot, 0);
                    }
                }
            }
            if (this.iHelm != null)
            {
                if (this.iHelm.active == 1)
                {
                    if (this.iHelm.statusLoad == 1)
                    {
                        this.forMu = this.setShaderItems("Helm_item", this.iHelm, 0);
                    }
                }
            }
            if (this.iGlove != null)
            {
                if (this.iGlove.active == 1)
                {
                    if (this.iGlove.statusLoad == 1)
                    {
                        this.forTay = this.setShaderItems("Glove_item", this.iGlove, 0);
                    }
                }
            }
            if (this.ivkphai != null)
            {
                if (this.ivkphai.active == 1)
                {
                    if (this.ivkphai.statusLoad == 1)
                    {
                        // When Vukhiphai_rf exists, the weapon mesh is looked up under the body
                        // (mode 0); otherwise it is looked up under the right hand object (mode
                        // 1). The left weapon uses mode 2 in the same way.
                        if (this.Vukhiphai_rf != null)
                        {
                            this.forVkPhai = this.setShaderItems("vkphaicon", this.ivkphai, 0);
                        }
                        else
                        {
                            this.forVkPhai = this.setShaderItems("vkphaicon", this.ivkphai, 1);
                        }
                    }
                }
            }
            if (this.ivktrai != null)
            {
                if (this.ivktrai.active == 1)
                {
                    if (this.ivktrai.statusLoad == 1)
                    {
                        if (this.Vukhitrai_rf != null)
                        {
                            this.forVkTrai = this.setShaderItems("vktraicon", this.ivktrai, 0);
                        }
                        else
                        {
                            this.forVkTrai = this.setShaderItems("vktraicon", this.ivktrai, 2);
                        }
                    }
                }
            }
            checkMeWithPlayer();
            this.updatematerial();
            this.anhiennguoichoi();
        }

        /// <summary>
        /// PK level 3 paints the base color and both decal colors red; any other level restores the
        /// item's own three colors. _colorBase is set without a property check, while the decal
        /// colors are set only where the shader has them.
        /// </summary>
        private void setQuyDoOk(Material xyz, int gr, int id)
        {
            print("Quy do la :" + myOp.pk);
            if (myOp.pk == 3)
            {
                xyz.SetColor("_colorBase", Color.red);
                if (xyz.HasProperty("_colorDecan"))
                {
                    xyz.SetColor("_colorDecan", Color.red);
                }
                if (xyz.HasProperty("_colorDecan1"))
                {
                    xyz.SetColor("_colorDecan1", Color.red);
                }
            }
            else
            {
                xyz.SetColor("_colorBase", ItemsClass.itemAr[gr].itGr[id].newcolor);
                if (xyz.HasProperty("_colorDecan"))
                {
                    xyz.SetColor("_colorDecan", ItemsClass.itemAr[gr].itGr[id].newcolor1);
                }
                if (xyz.HasProperty("_colorDecan1"))
                {
                    xyz.SetColor("_colorDecan1", ItemsClass.itemAr[gr].itGr[id].newcolor2);
                }
            }
        }

        /// <summary>
        /// Sets the global PK flag for this character and recolors all seven worn pieces. Level 3
        /// always sets the flag. Otherwise the flag is cleared unless doidich is set, and in stage
        /// 3 the duel opponent (Config.velvevelQuyetdau.quyetdauvoiai) is flagged again.
        /// </summary>
        public void updateQuy()
        {
            if (myOp.pk == 3)
            {
                gamerClass.installPK(aIndex, true);
            }
            else
            {
                if (!myOp.doidich)
                {
                    gamerClass.installPK(aIndex, false);
                }
                if (Config.stageState == 3)
                {
                    if (aIndex == Config.velvevelQuyetdau.quyetdauvoiai)
                    {
                        gamerClass.installPK(aIndex, true);
                    }
                }
            }
            updateQuydo(this.forAo, this.iArmor.gr, this.iArmor.id);
            this.updateQuydo(this.forMu, this.iHelm.gr, this.iHelm.id);
            this.updateQuydo(this.forTay, this.iGlove.gr, this.iGlove.id);
            this.updateQuydo(this.forChan, this.iBoot.gr, this.iBoot.id);
            this.updateQuydo(this.forQuan, this.iPant.gr, this.iPant.id);
            this.updateQuydo(this.forVkPhai, this.ivkphai.gr, this.ivkphai.id);
            this.updateQuydo(this.forVkTrai, this.ivktrai.gr, this.ivktrai.id);
        }

        /// <summary>
        /// Recolors each material of a piece, skipping those whose main texture name starts with
        /// "hide"; a piece without materials yet is skipped entirely.
        /// </summary>
        private void updateQuydo(Material[] gi, int gr, int id)
        {
            if (gi == null)
            {
                return;
            }
            for (int i = 0; i < gi.Length; i++)
            {
                if (!gi[i].mainTexture.name.StartsWith("hide"))
                {
                    this.setQuyDoOk(gi[i], gr, id);
                }
            }
        }

        /// <summary>
        /// Pulses the glow of items whose exl is exactly 1. _BlendExl moves by 0.6 per second, and
        /// _updown holds the direction. Rising from 0, it passes 1.2 after two seconds and flips,
        /// then falls back below 0 and flips again, so one cycle lasts about four seconds.
        /// Materials without _updown, and hidden ones, are left alone.
        /// </summary>
        private void updategi(Material[] forAo, pObjectItems itemmop)
        {
            if (forAo == null)
            {
                return;
            }
            if (itemmop == null)
            {
                return;
            }
            if (itemmop.active == 0)
            {
                return;
            }
            if (itemmop.exl != 1)
            {
                return;
            }
            float num = 0f;
            float num2 = 0f;
            for (int i = 0; i < forAo.Length; i++)
            {
                if (!forAo[i].mainTexture.name.StartsWith("hide"))
                {
                    if (forAo[i].HasProperty("_updown"))
                    {
                        num = forAo[i].GetFloat("_BlendExl");
                        num2 = forAo[i].GetFloat("_updown");
                        if (num2 == 0f)
                        {
                            num += 0.6f * Time.deltaTime;
                            if (num > 1.2f)
                            {
                                forAo[i].SetFloat("_updown", 1f);
                            }
                        }
                        else
                        {
                            num -= 0.6f * Time.deltaTime;
                            if (num < 0f)
                            {
                                forAo[i].SetFloat("_updown", 0f);
                            }
                        }
                        forAo[i].SetFloat("_BlendExl", num);
                    }
                }
            }
        }


        /// <summary>
        /// Check with player now, if too far away then delete me
        /// </summary>
        private void checkMeWithPlayer()
        {
            if (isMe || Config.stageState != 3)
            {
                return;
            }
            // The first call only arms the timer. After that, every 2000 ms the tile distance to
            // the local player (World.arr[Config._aIndex]) is measured, and a distance of 15 or
            // more removes this character through deleteMeMe. Only other characters in stage 3 are
            // checked.
            int tickCount = Environment.TickCount & int.MaxValue;
            if (this.lastTiCheck != 0)
            {
                if (tickCount > this.lastTiCheck)
                {
                    this.lastTiCheck = tickCount + 2000;
                    float num = gamerClass.getkhoangcach(this.Coord.x, this.Coord.y, World.arr[Config._aIndex].obj.Coord.x, World.arr[Config._aIndex].obj.Coord.y);
                    if (num >= 15f)
                    {
                        deleteMeMe();
                    }
                }
            }
            else
            {
                this.lastTiCheck = tickCount + 2000;
            }
        }

        /// <summary>
        /// Fetches and configures the material instances of one worn piece; vukhi selects the root:
        /// 0 the body, 1 the right hand, 2 the left hand. It returns null, leaving statusLoad at 1,
        /// until a child named whatmodel exists. On success it sets statusLoad to 2 and returns the
        /// materials of whatmodel/SMDImport. Every one of them, except "hide" textures, gets a
        /// shader, blend textures, alphas, scroll speeds and colors.
        /// </summary>
        private Material[] setShaderItems(string whatmodel, pObjectItems doituong, int vukhi = 0)
        {
            if (doituong != null)
            {
                if (doituong.statusLoad == 1)
                {
                    GameObject gameObject = base.body;
                    if (vukhi == 1)
                    {
                        gameObject = this.vukhitayphai;
                    }
                    else
                    {
                        if (vukhi == 2)
                        {
                            gameObject = this.vukhitaytrai;
                        }
                    }
                    if (gameObject == null)
                    {
                        return null;
                    }
                    if (gameObject.transform.FindChild(whatmodel))
                    {
                        doituong.statusLoad = 2;
                        Material[] array = null;
                        if (vukhi == 0)
                        {
                            array = gameObject.transform.FindChild(whatmodel + "/SMDImport").gameObject.renderer.materials;
                        }
                        else
                        {
                            if (vukhi == 1)
                            {
                                array = gameObject.transform.FindChild(whatmodel + "/SMDImport").gameObject.renderer.materials;
                            }
                            else
                            {
                                if (vukhi == 2)
                                {
                                    array = gameObject.transform.FindChild(whatmodel + "/SMDImport").gameObject.renderer.materials;
                                }
                            }
                        }
                        for (int i = 0; i < array.Length; i++)
                        {
                            if (!array[i].mainTexture.name.StartsWith("hide"))
                            {
                                Texture mainTexture = array[i].mainTexture;
                                Texture texture = Config.textBlend[0];
                                Texture texture2 = Config.textBlend[1];
                                Texture texture3 = Config.textBlend[2];
                                array[i].mainTexture = mainTexture;
                                bool flag = false;
                                // Four named base materials always get the diffuse color shader.
                                // The rest look up the item's cshader table by material name:
                                // loaishader 1 to 4 chooses a shader, 999 skips that entry and
                                // keeps searching, and any other value matches without changing
                                // the shader. No match, or no table, gives Config.shaderItems.
                                if (array[i].name == "level_man01 (Instance)" || array[i].name == "level_man02 (Instance)" || array[i].name == "level_man022 (Instance)" || array[i].name == "level_man033 (Instance)")
                                {
                                    array[i].shader = Config.shaderDisffuColor;
                                }
                                else
                                {
                                    if (ItemsClass.itemAr[doituong.gr].itGr[doituong.id].cshader != null)
                                    {
                                        for (int j = 0; j < ItemsClass.itemAr[doituong.gr].itGr[doituong.id].cshader.Length; j++)
                                        {
                                            if (ItemsClass.itemAr[doituong.gr].itGr[doituong.id].cshader[j].tenmaterial == array[i].name)
                                            {
                                                if (ItemsClass.itemAr[doituong.gr].itGr[doituong.id].cshader[j].loaishader == 1)
                                                {
                                                    array[i].shader = Config.shaderItemsWithAdd;
                                                }
                                                else if (ItemsClass.itemAr[doituong.gr].itGr[doituong.id].cshader[j].loaishader == 2)
                                                {
                                                    array[i].shader = Config.velvevelShaderScroll;
                                                }
                                                else if (ItemsClass.itemAr[doituong.gr].itGr[doituong.id].cshader[j].loaishader == 3)
                                                {
                                                    array[i].shader = Config.shaderItemsWithAddZWrite;
                                                }
                                                else if (ItemsClass.itemAr[doituong.gr].itGr[doituong.id].cshader[j].loaishader == 4)
                                                {
                                                    array[i].shader = Config.shaderDisffuColor;
                                                }
                                                else if (ItemsClass.itemAr[doituong.gr].itGr[doituong.id].cshader[j].loaishader == 999)
                                                {
                                                    continue;
                                                }
                                                flag = true;
                                                break;
                                            }
                                        }
                                        if (!flag)
                                        {
                                            array[i].shader = Config.shaderItems;
                                        }
                                    }
                                    else
                                    {
                                        array[i].shader = Config.shaderItems;
                                    }
                                }
                                array[i].SetTexture("_BlendTex", texture);
                                array[i].SetTexture("_BlendTex1", texture3);
                                // Blend strength grows with item level. Example: level 9 gives
                                // _BlendAlpha 0.6 and _alphabase 9/20 + 0.8 = 1.25, while level 15
                                // gives 1 and 1.55.
                                float num = (float)doituong.level / 15f;
                                float num2 = (float)doituong.level / 20f;
                                array[i].SetFloat("_alphabase", num2 + 0.8f);
                                array[i].SetFloat("_BlendAlpha", num);
                                array[i].SetFloat("_BlendAlpha1", num);
                                flag = false;
                                // Scroll speeds come from the item's scrollShader entry for this
                                // material name, otherwise from the defaults 5, -0.25, 10 and
                                // 0.25.
                                if (ItemsClass.itemAr[doituong.gr].itGr[doituong.id].scrollShader != null)
                                {
                                    for (int k = 0; k < ItemsClass.itemAr[doituong.gr].itGr[doituong.id].scrollShader.Length; k++)
                                    {
                                        if (ItemsClass.itemAr[doituong.gr].itGr[doituong.id].scrollShader[k].tenmaterial == array[i].name)
                                        {
                                            array[i].SetFloat("_XScrollSpeed", ItemsClass.itemAr[doituong.gr].itGr[doituong.id].scrollShader[k].xx);
                                            array[i].SetFloat("_YScrollSpeed", ItemsClass.itemAr[doituong.gr].itGr[doituong.id].scrollShader[k].yy);
                                            array[i].SetFloat("_XScrollSpeed1", ItemsClass.itemAr[doituong.gr].itGr[doituong.id].scrollShader[k].xx1);
                                            array[i].SetFloat("_YScrollSpeed1", ItemsClass.itemAr[doituong.gr].itGr[doituong.id].scrollShader[k].yy1);
                                            flag = true;
                                            break;
                                        }
                                    }
                                }
                                if (!flag)
                                {
                                    array[i].SetFloat("_XScrollSpeed", 5f);
                                    array[i].SetFloat("_YScrollSpeed", -0.25f);
                                    array[i].SetFloat("_XScrollSpeed1", 10f);
                                    array[i].SetFloat("_YScrollSpeed1", 0.25f);
                                }
                                array[i].SetColor("_colorBase", ItemsClass.itemAr[doituong.gr].itGr[doituong.id].newcolor);
                                // PK level 3 overrides the colors with red. Otherwise, a custom
                                // color index from 1 to Config.myColorItem.Length - 1 replaces
                                // both decal colors, while index 0 or an out-of-range index keeps
                                // the item's colors. An exl above 1 adds the full-item overlay
                                // from Config.textBlend[1] in cyan.
                                if (myOp.pk == 3)
                                {
                                    setQuyDoOk(array[i], doituong.gr, doituong.id);
                                }
                                else
                                {
                                    if (doituong.myColor > 0 && doituong.myColor < Config.myColorItem.Length)
                                    {
                                        array[i].SetColor("_colorDecan", Config.myColorItem[doituong.myColor]);
                                        array[i].SetColor("_colorDecan1", Config.myColorItem[doituong.myColor]);
                                    }
                                    else
                                    {
                                        array[i].SetColor("_colorDecan", ItemsClass.itemAr[doituong.gr].itGr[doituong.id].newcolor1);
                                        array[i].SetColor("_colorDecan1", ItemsClass.itemAr[doituong.gr].itGr[doituong.id].newcolor2);
                                    }
                                    if (doituong.exl > 1)
                                    {
                                        array[i].SetTexture("_BlendTexFull", texture2);
                                        array[i].SetFloat("_BlendAlphaFull", 1f);
                                        array[i].SetFloat("_XScrollSpeedFull", 10f);
                                        array[i].SetFloat("_YScrollSpeedFull", 0f);
                                        array[i].SetColor("_colorDecanFullItem", Color.cyan);
                                    }
                                }
                            }
                        }
                        return array;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Whether this character counts as a PK target. It is false while dead. It is true at PK
        /// level 3, with pkstatus 1, with doidich and a positive guildId, or as the current duel
        /// opponent.
        /// </summary>
        public bool checkPK()
        {
            if (isDie)
            {
                return false;
            }
            if (this.myOp.pk == 3 || this.pkstatus == 1)
            {
                return true;
            }
            if (this.myOp.pk == 3 || this.pkstatus == 1 || (this.myOp.doidich && this.myOp.guildId > 0 || aIndex == Config.velvevelQuyetdau.quyetdauvoiai))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Stores the new PK level and posts a chat notice. Materials are recolored only when the
        /// level crosses into or out of 3, the only level that changes the tint. Message index:
        /// level 3 uses 222, 2 uses 221, 6 uses 223, 0 uses 226, and 1 or any other level uses 220.
        /// </summary>
        public void updatePkLevel(int pklv)
        {
            if (this.myOp.pk != 3 && pklv == 3)
            {
                this.myOp.pk = pklv;
                this.updateQuy();
            }
            else if (this.myOp.pk == 3 && pklv != 3)
            {
                this.myOp.pk = pklv;
                this.updateQuy();
            }
            this.myOp.pk = pklv;
            int num = 220;
            if (pklv == 3)
            {
                num = 222;
            }
            else
            {
                if (pklv == 2)
                {
                    num = 221;
                }
                else
                {
                    if (pklv == 1)
                    {
                        num = 220;
                    }
                    else
                    {
                        if (pklv == 6)
                        {
                            num = 223;
                        }
                        else
                        {
                            if (pklv == 0)
                            {
                                num = 226;
                            }
                        }
                    }
                }
            }
            chatclass.addTextChat(this.tennv + " " + textGame.arrThongBao[num].msg, 1, 5);
        }

        /// <summary>
        /// Records pkstatus and toggles effect 100, creating it under the body on the first call.
        /// Status 1 shows the effect and sets the PK flag. Any other status hides it; unless PK
        /// level is 3, the flag is then cleared, or set when doidich is true. The duel opponent's
        /// flag is left as it is.
        /// </summary>
        public void setupPKStatus(int stt)
        {
            pkstatus = stt;
            if (pkeff == null)
            {
                lorvotro.effchecker(100);
                pkeff = Instantiate(Config.effnew[100]) as GameObject;
                pkeff.transform.SetParent(base.body.transform);
                pkeff.transform.localPosition = Vector3.zero;
                pkeff.SetActive(false);
            }
            if (pkeff == null)
            {
                return;
            }
            if (stt == 1)
            {
                pkeff.SetActive(true);
                gamerClass.installPK(aIndex, true);
            }
            else
            {
                pkeff.SetActive(false);
                if (this.myOp.pk != 3)
                {
                    if (!myOp.doidich && myOp.aIndex != Config.velvevelQuyetdau.quyetdauvoiai)
                    {
                        gamerClass.installPK(aIndex, false);
                    }
                    else if (myOp.aIndex != Config.velvevelQuyetdau.quyetdauvoiai)
                    {
                        gamerClass.installPK(aIndex, true);
                    }
                }
            }
        }

        /// <summary>
        /// Records nonpkStatus and toggles effect 55. The effect is never created just to be
        /// hidden: a status other than 1 with no effect yet returns at once.
        /// </summary>
        public void setupNonPK(int stt)
        {
            nonpkStatus = stt;
            if (stt != 1 && nonpkeff == null)
            {
                return;
            }
            if (nonpkeff == null)
            {
                lorvotro.effchecker(55);
                nonpkeff = Instantiate(Config.effnew[55]) as GameObject;
                nonpkeff.transform.SetParent(base.body.transform);
                nonpkeff.transform.localPosition = Vector3.zero;
                nonpkeff.SetActive(false);
            }
            if (nonpkeff == null)
            {
                return;
            }
            if (stt == 1)
            {
                nonpkeff.SetActive(true);
            }
            else
            {
                nonpkeff.SetActive(false);
            }
        }


        /// <summary>
        /// Entry point for using a skill, and skill 110 also adds effDamngua under World/effmc.
        /// Negative ids are ignored, as is any skill except 40 while State._isAttack is set. For
        /// the local player, pending attacks are cleared and the character faces its locked target.
        /// A skill with target 1 then checks range to the locked player, or else to a locked or
        /// auto-picked monster. Out of range, it queues the skill and walks there, returning before
        /// any animation.
        /// </summary>
        public void playActionOfSkill(int skillId)
        {
            if (skillId == 110)
            {
                GameObject.Find("World/effmc").AddComponent<effDamngua>().install(aIndex, 4);
            }
            if (skillId < 0 || (this.State._isAttack && skillId != 40))
            {
                return;
            }
            if (this.isMe)
            {
                this.needattackNormal = false;
                this.needattackSkill = false;
                this.idskillforneed = -1;
                if (Config.lockMonster != -1)
                {
                    this.updatePlayTheoGocMonster(Config.lockMonster);
                }
                if (Config.lockPlayer != -1)
                {
                    this.updatePlayTheoGocPlayer(Config.lockPlayer);
                }
                if (skillClass.skillArr[skillId].target == 1)
                {
                    if (Config.lockPlayer != -1)
                    {
                        float num = gamerClass.getkhoangcach(World.arr[Config.lockPlayer].obj.Coord.x, World.arr[Config.lockPlayer].obj.Coord.y, this.Coord.x, this.Coord.y);
                        int dist = skillClass.skillArr[skillId].dist;
                        if (num > (float)dist)
                        {
                            // When the character is already walking, the skill is not queued and
                            // the call simply returns.
                            if (!State.isMove)
                            {
                                this.idskillforneed = skillId;
                                this.needattackSkill = true;
                                this.gotoPos(World.arr[Config.lockPlayer].obj.Coord);
                            }
                            return;
                        }
                    }
                    else
                    {
                        if (Config.lockMonster == -1)
                        {
                            Config.lockMonster = Config.velvevelMonsterClass.getMonster(10);
                        }
                        if (Config.lockMonster == -1)
                        {
                            Config.camchuotskill = -1;
                            return;
                        }
                        float num2 = gamerClass.getkhoangcach(Config.velvevelMonsterClass.velvevelMonster[Config.lockMonster].obj.myCord.x, Config.velvevelMonsterClass.velvevelMonster[Config.lockMonster].obj.myCord.y, this.Coord.x, this.Coord.y);
                        int dist2 = skillClass.skillArr[skillId].dist;
                        if (num2 > (float)dist2)
                        {
                            if (!State.isMove)
                            {
                                this.idskillforneed = skillId;
                                this.needattackSkill = true;
                                this.gotoPos(Config.velvevelMonsterClass.velvevelMonster[Config.lockMonster].obj.myCord);
                            }
                            return;
                        }
                    }
                }
            }
            // Skill 40 is applied at once, without an animation; every other skill runs through
            // playSkillToken and informs the helper pet.
            if (skillId == 40)
            {
                this.AttackSkill(skillId, -1, -1);
                return;
            }
            base.StartCoroutine(this.playSkillToken(skillId));
            if (this.State.helpercl != null)
            {
                this.State.helpercl.checkWithSkill(skillId);
            }
        }

        /// <summary>
        /// Plays a skill animation and applies the hit partway through. It refreshes speedla first,
        /// then picks the animation index from the skill's action strings, later rules winning.
        /// Entry 0 is the default, entry 1 applies with a type-11 weapon in use and entry 3 with
        /// that weapon plus wings. Entry 2 applies with a type-10 weapon plus wings, or while
        /// riding. An inactive skill or animation ends the coroutine before any state changes.
        /// </summary>
        private IEnumerator playSkillToken(int skillId)
        {
            this.updatetocdo();
            if (!skillClass.skillArr[skillId].active)
            {
                yield break;
            }
            // For skills with useItemSkill 1, the worn weapon's own skill supplies the action
            // strings; skilltemp is also read later by AttackSkill.
            this.skilltemp = -1;
            if (skillClass.skillArr[skillId].useItemSkill == 1)
            {
                if (this.ivkphai.active == 1 && this.ivkphai.type == 11)
                {
                    this.skilltemp = ItemsClass.itemAr[this.ivkphai.gr].itGr[this.ivkphai.id].skill;
                }
                if (this.ivktrai.active == 1 && this.ivktrai.type == 10)
                {
                    this.skilltemp = ItemsClass.itemAr[this.ivktrai.gr].itGr[this.ivktrai.id].skill;
                }
            }
            string[] array;
            if (this.skilltemp != -1)
            {
                array = skillClass.skillArr[this.skilltemp].action;
            }
            else
            {
                array = skillClass.skillArr[skillId].action;
            }
            int num = int.Parse(array[0]);
            if (this.State.isSudungVukhi == 11)
            {
                num = int.Parse(array[1]);
            }
            if (this.State.isSudungVukhi == 11 && this.State._sudungwing)
            {
                num = int.Parse(array[3]);
            }
            if (this.State.isSudungVukhi == 10 && this.State._sudungwing)
            {
                num = int.Parse(array[2]);
            }
            if (this.State.helpercl != null && this.State.helpercl.isNgua())
            {
                num = int.Parse(array[2]);
            }
            if (!playBoneInfo.dBoneAnimation[num].active)
            {
                print("Fucckkckkckcc :" + num);
                yield break;
            }
            // dangtancong and isAttack stay set for the whole animation, which keeps attackNormal
            // and attackNormalOther from starting another one.
            State.isAttack = true;
            State.dangtancong = true;
            this.lastBoneSkill = "bone" + num;
            if (this.isMe)
            {
                this.callMyAttack(skillId);
            }
            // Skills with nospeed 1 set speedla to 0.75 on State, and it stays there until the
            // next updatetocdo.
            if (skillClass.skillArr[skillId].nospeed == 1)
            {
                State.speedla = 0.75f;
            }
            // Total time is timeStop / speedla, and the hit lands frameGet frames in. Example:
            // timeStop 1.2 at speedla 1.5 lasts 0.8 s, and with 20 frames each frame takes 0.04 s.
            // So frameGet 10 hits at 0.4 s, and the remaining wait is 0.4 s.
            float thoigiancho = playBoneInfo.dBoneAnimation[num].timeStop;
            thoigiancho /= State.speedla;
            float motlan = thoigiancho / playBoneInfo.dBoneAnimation[num].frame;
            float dautien = motlan * skillClass.skillArr[skillId].frameGet;
            State.PlayWithString(lastBoneSkill, State.speedla, false);
            if (objtrailvukhi)
            {
                objtrailvukhi.SetActive(false);
            }
            // A skill that names a trail shows a TrailRenderer 1.5 units along the right weapon
            // model, lasting 0.2 s and narrowing from 96 to 64. The object is built once, and
            // later skills only swap its material.
            if (skillClass.skillArr[skillId].trailForVukhi != -1)
            {
                if (objtrailvukhi == null)
                {
                    objtrailvukhi = new GameObject();
                    objtrailvukhi.transform.SetParent(vukhitayphai.transform.Find("vkphaicon"));
                    objtrailvukhi.transform.localEulerAngles = Vector3.zero;
                    objtrailvukhi.transform.localPosition = new Vector3(0f, 0f, 1.5f);
                    var xtrail = objtrailvukhi.AddComponent<TrailRenderer>();
                    xtrail.time = 0.2f;
                    xtrail.startWidth = 96;
                    xtrail.endWidth = 64;
                    xtrail.material = Config.trailMaterial[skillClass.skillArr[skillId].trailForVukhi];
                }
                else
                {
                    var xtrail = objtrailvukhi.GetComponent<TrailRenderer>();
                    if (xtrail)
                    {
                        xtrail.material = Config.trailMaterial[skillClass.skillArr[skillId].trailForVukhi];
                    }
                }
                objtrailvukhi.SetActive(true);
            }
            if (dautien > 0)
            {
                yield return new WaitForSeconds(dautien);
            }
            AttackSkill(skillId);
            // Skill 116 holds the attack state for five seconds after the hit, instead of the
            // remaining animation time.
            if (skillId == 116)
            {
                yield return new WaitForSeconds(5f);
            }
            else
            {
                yield return new WaitForSeconds(thoigiancho - dautien);
            }
            State.dangtancong = false;
            State.isAttack = false;
            if (objtrailvukhi)
            {
                objtrailvukhi.SetActive(false);
            }
            // The local player's Config.isteleport is reset once the animation ends.
            if (isMe && Config.isteleport == 1)
            {
                Config.isteleport = 0;
            }
        }

        /// <summary>
        /// Plays a bare animation by index, as addChat does for dance phrases.
        /// </summary>
        public void playAmi(int caigiday)
        {
            base.StartCoroutine(this.playSimpleAnimation(caigiday));
        }

        /// <summary>
        /// Holds the attack flags for the full animation length (timeStop / speedla) but applies no
        /// hit and sends nothing.
        /// </summary>
        private IEnumerator playSimpleAnimation(int animass)
        {
            if (!playBoneInfo.dBoneAnimation[animass].active)
            {
                yield break;
            }
            if (!this.State.isupdatetrangthai)
            {
                this.updateTrangThaiSome();
            }
            this.State.dangtancong = true;
            this.State.isAttack = true;
            this.lastBoneSkill = "bone" + animass;
            float thoigiancho = playBoneInfo.dBoneAnimation[animass].timeStop;
            thoigiancho /= this.State.speedla;
            this.State.PlayWithString(this.lastBoneSkill, this.State.speedla, false);
            float buoc1 = thoigiancho;
            yield return new WaitForSeconds(buoc1);
            this.State.isAttack = false;
            this.State.dangtancong = false;
            yield break;
        }

        /// <summary>
        /// Attack sound group passed to soundmusic. It is 999 with no right weapon and 5 with a
        /// group-5 weapon, then 2 when a type-11 weapon is in use and 3 for type 10; the later
        /// checks in sudungvukhi win.
        /// </summary>
        private int loaivukhi;

        /// <summary>
        /// Plain attack animation. The sound plays at the start unless skillgi names a skill with
        /// its own sound. The local player sends the start packet, waits half the animation, sends
        /// the hit through callAttack(0, 0), then waits the other half. Example: timeStop 1.0 at
        /// speedla 2 lasts 0.5 s, with the hit at 0.25 s. Skill 116 waits five seconds after the
        /// hit instead.
        /// </summary>
        private IEnumerator playAndStopAnimation(int animass, int skillgi = -1)
        {
            if (!playBoneInfo.dBoneAnimation[animass].active)
            {
                yield break;
            }
            if (!this.State.isupdatetrangthai)
            {
                this.updateTrangThaiSome();
            }
            this.State.dangtancong = true;
            this.State.isAttack = true;
            this.lastBoneSkill = "bone" + animass;
            float thoigiancho = playBoneInfo.dBoneAnimation[animass].timeStop;
            thoigiancho /= this.State.speedla;
            this.State.PlayWithString(this.lastBoneSkill, this.State.speedla, false);
            float buoc1 = thoigiancho / 2f;
            int skilltoAttack = 0;
            print("Skill la :" + skillgi);
            if (skillgi != -1)
            {
                if (skillClass.skillArr[skillgi].sound == -1)
                {
                    soundmusic.playSoundWhenAttack(this.loaivukhi);
                }
            }
            else
            {
                soundmusic.playSoundWhenAttack(this.loaivukhi);
            }
            if (this.isMe)
            {
                this.callMyAttack(skilltoAttack);
            }
            yield return new WaitForSeconds(buoc1);
            if (this.isMe)
            {
                this.callAttack(0, 0);
            }
            if (skillgi == 116)
            {
                yield return new WaitForSeconds(5f);
            }
            else
            {
                yield return new WaitForSeconds(buoc1);
            }
            this.State.isAttack = false;
            this.State.dangtancong = false;
            yield break;
        }


        /// <summary>
        /// Sends the attack-start packet for the local player, with facing, click target and skill
        /// target tile; nothing is sent while Config.dangcanmove is set.
        /// </summary>
        private void callMyAttack(int skill)
        {
            if (!isMe || Config.dangcanmove)
            {
                return;
            }
            Config.dProtocols.sendMeStartAttack(skill, this.tocdoattack, (int)this.Dir, this.tempSttSkill,
                this.clickMonster, this.SkillToX, this.SkillToZ, 0);
        }
        /// <summary>
        /// Skill target tile coordinates included in both attack packets.
        /// </summary>
        private int SkillToX;

        private int SkillToZ;



        /// <summary>
        /// Launches the skill effect and sends the hit. The count is slskill when given, else the
        /// skill's nskill; another character uses slskill as received, and skill 40 always uses 1.
        /// skillgocthat keeps the requested id, while the local player may launch the weapon skill
        /// in skilltemp instead. The filled objSkillForAttack goes to mutiSkill, and then
        /// callAttack reports it.
        /// </summary>
        private void AttackSkill(int skillId, int slskill = -1, int lockai = -1)
        {
            if (Config.dangcanmove && isMe)
            {
                return;
            }
            int skillgocthat = skillId;
            Config.skillthatsu = skillId;
            this.needattackNormal = false;
            int num = slskill;
            int value = 1;
            if (num != -1)
            {
                value = num;
            }
            else
            {
                value = skillClass.skillArr[skillId].nskill;
            }
            if (isMe)
            {
                if (this.skilltemp != -1 && skillId != 40)
                {
                    skillId = this.skilltemp;
                }
            }
            int posgoc = skillClass.skillArr[skillId].posgoc;
            skillClass.objSkillForAttack xxx;
            xxx = new skillClass.objSkillForAttack();
            // The default origin is the character root. The target starts at the same spot and is
            // replaced by the locked player's position, or failing that the locked monster's.
            xxx.posPlayer = base.body.transform.parent.localPosition;
            xxx.y = base.body.transform.parent.localPosition.y;
            xxx.x = base.body.transform.parent.localPosition.x;
            xxx.z = base.body.transform.parent.localPosition.z;
            xxx.dich = base.body.transform.parent.localPosition;
            if (Config.lockPlayer != -1)
            {
                if (World.arr[Config.lockPlayer].obj != null)
                {
                    xxx.dich = World.arr[Config.lockPlayer].obj.transform.localPosition;
                }
            }
            else
            {
                if (Config.lockMonster != -1)
                {
                    if (Config.velvevelMonsterClass.velvevelMonster[Config.lockMonster].obj != null)
                    {
                        xxx.dich = Config.velvevelMonsterClass.velvevelMonster[Config.lockMonster].obj.transform.localPosition;
                    }
                }
            }
            xxx.tocdo = 50f;
            xxx.loaiSkill = skillId;
            xxx.isMe = 1;
            xxx.soluong = 1;
            xxx.gocX = base.body.transform.localEulerAngles.x;
            xxx.gocY = base.body.transform.localEulerAngles.y;
            xxx.gocZ = base.body.transform.localEulerAngles.z;
            // A worn weapon not of type 12 moves the origin to that hand's world position, with
            // soluong 5 for the right hand and 3 for the left; the left wins when both apply.
            // posgoc 1 puts the origin back on the root.
            if (ivkphai.active == 1)
            {
                if (ivkphai.type != 12)
                {
                    Vector3 pos = vukhitayphai.transform.TransformPoint(Vector3.zero);
                    xxx.x = pos.x;
                    xxx.y = pos.y;
                    xxx.z = pos.z;
                    xxx.tocdo = 50f;
                    xxx.loaiSkill = skillId;
                    xxx.isMe = 1;
                    xxx.soluong = 5;
                    xxx.gocX = base.body.transform.localEulerAngles.x;
                    xxx.gocY = base.body.transform.localEulerAngles.y;
                    xxx.gocZ = base.body.transform.localEulerAngles.z;
                }
            }
            if (ivktrai.active == 1)
            {
                if (ivktrai.type != 12)
                {
                    Vector3 pos = vukhitaytrai.transform.TransformPoint(Vector3.zero);
                    xxx.x = pos.x;
                    xxx.y = pos.y;
                    xxx.z = pos.z;
                    xxx.tocdo = 50f;
                    xxx.loaiSkill = skillId;
                    xxx.isMe = 1;
                    xxx.soluong = 3;
                    xxx.gocX = base.body.transform.localEulerAngles.x;
                    xxx.gocY = base.body.transform.localEulerAngles.y;
                    xxx.gocZ = base.body.transform.localEulerAngles.z;
                }
            }
            if (posgoc == 1)
            {
                xxx.y = base.body.transform.parent.localPosition.y;
                xxx.x = base.body.transform.parent.localPosition.x;
                xxx.z = base.body.transform.parent.localPosition.z;
                xxx.gocX = base.body.transform.localEulerAngles.x;
                xxx.gocY = base.body.transform.localEulerAngles.y;
                xxx.gocZ = base.body.transform.localEulerAngles.z;
            }
            if (!this.isMe)
            {
                xxx.isMe = 0;
                value = slskill;
            }
            if (skillId == 40)
            {
                value = 1;
            }
            xxx.skillgocthat = skillgocthat;
            xxx.khoangcach = 15;
            xxx.ai = aIndex;
            xxx.lockai = lockai;

            // For another character, an explicit lockai target player replaces the destination.
            if (lockai != -1)
            {
                if (!this.isMe)
                {
                    if (World.arr[lockai].obj != null)
                    {
                        xxx.dich = World.arr[lockai].obj.transform.localPosition;
                    }
                }
            }
            Config.velvevelSkillClass.mutiSkill(xxx, value, lockai);
            this.callAttack(skillId, value);
        }

        /// <summary>
        /// Sends the hit packet and plays the hit sound, for the local player only. flasttime is 1
        /// when numskill is below 200. Skill ids from 0 to 999 play the weapon sound only if the
        /// skill has no sound of its own; other ids always play it. Classes 17 and 18 check for a
        /// combo after any skill except 40.
        /// </summary>
        private void callAttack(int num = 0, int numskill = 0)
        {
            if (!this.isMe)
            {
                return;
            }
            int flasttime = 0;
            if (numskill < 200)
            {
                flasttime = 1;
            }
            Config.dProtocols.sendAttackMonster(num, this.tocdoattack, (int)this.Dir, numskill, this.tempSttSkill,
                this.clickMonster, -1, this.SkillToX, this.SkillToZ, flasttime);
            if (num >= 0 && num < 1000)
            {
                if (skillClass.skillArr[num].sound == -1)
                {
                    soundmusic.playSoundWhenAttack(this.loaivukhi);
                }
            }
            else
            {
                soundmusic.playSoundWhenAttack(this.loaivukhi);
            }
            if (num != 40)
            {
                if (myOp.cClass == 17 || myOp.cClass == 18)
                {
                    Config.velvevelSkillClass.checkCombo();
                }
            }
        }

        /// <summary>
        /// Applies another character's equipment change. Type 1 replaces the slot with the new
        /// record and equips it, but is ignored for the local player; any other type just removes
        /// the slot.
        /// </summary>
        public void addorremoveItems(ItemsClass.arrayMyItems itObj, int type)
        {
            if (type == 1)
            {
                if (Config._aIndex == this.aIndex)
                {
                    print("Return;");
                    return;
                }
                this.removeitemSlot(itObj.slot);
                this.velvevelItemOther[itObj.slot] = itObj;
                this.velvevelItemOther[itObj.slot].active = true;
                this.sudungitemSlot(itObj.slot);
            }
            else
            {
                this.removeitemSlot(itObj.slot);
            }
        }

        /// <summary>
        /// Forwards a status code to the quatinh pet when one exists.
        /// </summary>
        public void updateStatusQuaTinh(int status)
        {
            if (State.quatinh != null)
            {
                State.quatinh.updateState(status);
            }
        }

        /// <summary>
        /// Starts the quatinh pet's attack from posqua toward posdich when the pet exists.
        /// </summary>
        public void checkQuaAttack(Vector3 posqua, Vector3 posdich, int loaiskill = 0)
        {
            print("Qua other attack:" + posdich + "/" + posqua);
            if (State.quatinh != null)
            {
                State.quatinh.startAttack(posqua, posdich, loaiskill);
            }
        }

        /// <summary>
        /// Removes the piece in a slot: 0 right weapon, 1 left weapon, 2 helm, 3 armor, 4 pant, 5
        /// glove, 6 boot, 7 wing, 8 helper. For slot 1, an existing quatinh pet is removed instead
        /// and the method returns at once, skipping the bookkeeping below. Otherwise the slot is
        /// marked empty in the local inventory or in velvevelItemOther. The state is then refreshed
        /// in stage 3 and item effects are updated.
        /// </summary>
        public void removeitemSlot(int pos)
        {
            if (pos == 0)
            {
                this.removeVukhi("phai");
            }
            else
            {
                if (pos == 1)
                {
                    if (this.State.quatinh != null)
                    {
                        this.State.quatinh.die();
                        this.State.quatinh = null;
                        this.State.capnhattrangthainhanvat();
                        return;
                    }
                    this.removeVukhi("trai");
                }
                else
                {
                    if (pos == 2)
                    {
                        this.removeItem("Helm");
                    }
                    else
                    {
                        if (pos == 3)
                        {
                            this.removeItem("Armor");
                        }
                        else
                        {
                            if (pos == 4)
                            {
                                this.removeItem("Pant");
                            }
                            else
                            {
                                if (pos == 5)
                                {
                                    this.removeItem("Glove");
                                }
                                else
                                {
                                    if (pos == 6)
                                    {
                                        this.removeItem("Boot");
                                    }
                                    else
                                    {
                                        if (pos == 7)
                                        {
                                            this.removeWing();
                                        }
                                        else
                                        {
                                            if (pos == 8)
                                            {
                                                this.removeHelper();
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            if (Config._aIndex == this.aIndex)
            {
                ItemsClass.myArrayItem[pos].active = false;
            }
            else
            {
                this.velvevelItemOther[pos].active = false;
            }
            if (Config.stageState == 3)
            {
                State.capnhattrangthainhanvat();
            }
            dohong.thaoItem(pos);
            this.State.duceffectitem.pingpong();
        }

        /// <summary>
        /// Clears the helper slot flags, including riding, and destroys the pet component.
        /// </summary>
        public void removeHelper()
        {
            this.State.sudungpos8 = false;
            this.State.sudungthucuoi = false;
            Destroy(this.State.helpercl);
        }

        /// <summary>
        /// Equips one slot, read from the local inventory (local player in stage 3) or from
        /// velvevelItemOther. Item group 13, id 6 adds the quatinh pet instead, even for an
        /// inactive slot. Slots 0 to 8 fill the matching holder and build the model, while higher
        /// slots only refresh state. The method returns true on every path; buildItemsFor* yield
        /// that value, so Unity waits a frame between slots.
        /// </summary>
        public bool sudungitemSlot(int pos)
        {
            ItemsClass.arrayMyItems arrayMyItems;
            if (Config._aIndex == this.aIndex && Config.stageState == 3)
            {
                arrayMyItems = ItemsClass.myArrayItem[pos];
            }
            else
            {
                arrayMyItems = this.velvevelItemOther[pos];
            }
            if (arrayMyItems.gr == 13 && arrayMyItems.id == 6)
            {
                this.State.quatinh = base.transform.gameObject.AddComponent<quatinhclass>();
                this.State.quatinh.install(this.aIndex);
                this.State.capnhattrangthainhanvat();
                return true;
            }
            if (!arrayMyItems.active)
            {
                return true;
            }
            if (pos == 0)
            {
                this.ivkphai.setup(arrayMyItems.id, arrayMyItems.gr, arrayMyItems.level, 1);
                this.ivkphai.active = 1;
                // Both weapon holders are marked active here, before sudungvukhi reads their type
                // and group.
                this.ivkphai.exl = arrayMyItems.exl;
                this.ivkphai.myColor = arrayMyItems.mycolor;
                this.sudungvukhi("phai", pos);
            }
            else
            {
                if (pos == 1)
                {
                    this.ivktrai.setup(arrayMyItems.id, arrayMyItems.gr, arrayMyItems.level, 1);
                    this.ivktrai.active = 1;
                    this.ivktrai.exl = arrayMyItems.exl;
                    this.ivktrai.myColor = arrayMyItems.mycolor;
                    this.sudungvukhi("trai", pos);
                }
                else
                {
                    if (pos == 2)
                    {
                        this.iHelm.setup(arrayMyItems.id, arrayMyItems.gr, arrayMyItems.level, 1);
                        this.iHelm.exl = arrayMyItems.exl;
                        this.iHelm.myColor = arrayMyItems.mycolor;
                        this.sudungitems("Helm");
                    }
                    else
                    {
                        if (pos == 3)
                        {
                            this.iArmor.setup(arrayMyItems.id, arrayMyItems.gr, arrayMyItems.level, 1);
                            this.iArmor.exl = arrayMyItems.exl;
                            this.iArmor.myColor = arrayMyItems.mycolor;
                            this.sudungitems("Armor");
                        }
                        else
                        {
                            if (pos == 4)
                            {
                                this.iPant.setup(arrayMyItems.id, arrayMyItems.gr, arrayMyItems.level, 1);
                                this.iPant.exl = arrayMyItems.exl;
                                this.iPant.myColor = arrayMyItems.mycolor;
                                this.sudungitems("Pant");
                            }
                            else
                            {
                                if (pos == 5)
                                {
                                    this.iGlove.setup(arrayMyItems.id, arrayMyItems.gr, arrayMyItems.level, 1);
                                    this.iGlove.exl = arrayMyItems.exl;
                                    this.iGlove.myColor = arrayMyItems.mycolor;
                                    this.sudungitems("Glove");
                                }
                                else
                                {
                                    if (pos == 6)
                                    {
                                        this.iBoot.setup(arrayMyItems.id, arrayMyItems.gr, arrayMyItems.level, 1);
                                        this.iBoot.exl = arrayMyItems.exl;
                                        this.iBoot.myColor = arrayMyItems.mycolor;
                                        this.sudungitems("Boot");
                                    }
                                    else
                                    {
                                        if (pos == 7)
                                        {
                                            this.iwing.setup(arrayMyItems.id, arrayMyItems.gr, arrayMyItems.level, 1);
                                            this.sudungWing();
                                        }
                                        else
                                        {
                                            if (pos == 8)
                                            {
                                                this.ihelpher.setup(arrayMyItems.id, arrayMyItems.gr, arrayMyItems.level, 1);
                                                this.sudunghelper();
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            if (Config.stageState == 3)
            {
                State.capnhattrangthainhanvat();
            }
            dohong.checkDobenItems(pos);
            this.State.duceffectitem.pingpong();
            return true;
        }

        /// <summary>
        /// Set by the first buildItemsFor* run; nothing in this class clears it, so later build
        /// calls on the same character return at once.
        /// </summary>
        private bool disme;

        private Vector3 screenPos;

        public void buildItems()
        {
            base.StartCoroutine("buildItemsForMe");
        }

        public void buildItemsother()
        {
            base.StartCoroutine("buildItemsForother");
        }

        /// <summary>
        /// Sets the safe-zone flag directly and refreshes the character state.
        /// </summary>
        public void updateSafe(bool isss)
        {
            State.isSafe = isss;
            State.capnhattrangthainhanvat();
        }

        /// <summary>
        /// Equips every active slot of velvevelItemOther, one per frame, then refreshes state and
        /// visibility.
        /// </summary>
        public IEnumerator buildItemsForother()
        {
            if (this.disme)
            {
                yield break;
            }
            this.disme = true;
            int i = 0;
            while (i < 20)
            {
                if (this.velvevelItemOther[i].active)
                {
                    yield return this.sudungitemSlot(i);
                }
                i++;
            }

            this.State.capnhattrangthainhanvat();
            this.anhiennguoichoi();
            yield break;
        }

        /// <summary>
        /// Local counterpart that reads ItemsClass.myArrayItem; its state refresh runs only in
        /// stage 3.
        /// </summary>
        public IEnumerator buildItemsForMe()
        {
            if (this.disme)
            {
                yield break;
            }
            this.disme = true;
            int i = 0;
            while (i < 20)
            {
                if (ItemsClass.myArrayItem[i].active)
                {
                    yield return this.sudungitemSlot(i);
                }
                i++;
            }
            if (Config.stageState == 3)
            {
                this.State.capnhattrangthainhanvat();
            }
            yield break;
        }

        /// <summary>
        /// Reads another character's visible items. Entries are split by ";", each written as
        /// "slot-id,gr,level,..." with an optional seventh field for exl. Example:
        /// "0-5,3,9;2-1,7,11,0,0,0,1" sets slot 0 to id 5, group 3, level 9, and slot 2 to id 1,
        /// group 7, level 11, exl 1. Slots not listed keep their earlier contents, and an empty
        /// string does nothing.
        /// </summary>
        public void parseItemView(string mystr)
        {
            if (mystr == string.Empty)
            {
                return;
            }
            string[] array = mystr.Split(new string[]
            {
                ";"
            }, 0);
            for (int i = 0; i < array.Length; i++)
            {
                if (!(array[i] == string.Empty))
                {
                    string[] array2 = array[i].Split(new string[]
                    {
                        "-"
                    }, 0);
                    int num = int.Parse(array2[0]);
                    string[] array3 = array2[1].Split(new string[]
                    {
                        ","
                    }, 0);
                    this.velvevelItemOther[num].id = int.Parse(array3[0]);
                    this.velvevelItemOther[num].active = true;
                    this.velvevelItemOther[num].gr = int.Parse(array3[1]);
                    this.velvevelItemOther[num].level = int.Parse(array3[2]);
                    if (array3.Length > 6)
                    {
                        this.velvevelItemOther[num].exl = int.Parse(array3[6]);
                    }
                }
            }
            this.buildItemsother();
        }

        /// <summary>
        /// Replaces all 20 slots of velvevelItemOther from a "|"-separated list. Each entry is a
        /// slot number, a space, then comma fields: id, group, level, exl at index 6 and mycolor at
        /// index 36. Example: "3 10,8,13,0,0,0,1" puts id 10, group 8, level 13, exl 1 into slot 3,
        /// the armor slot. A malformed entry is logged and skipped.
        /// </summary>
        public void praseMyItems(string itemstest)
        {
            if (itemstest == string.Empty)
            {
                return;
            }
            for (int i = 0; i < this.dStructItems.Length; i++)
            {
                this.velvevelItemOther[i] = default(ItemsClass.arrayMyItems);
            }
            string[] array = itemstest.Split(new string[]
            {
                "|"
            }, 0);
            string[] array2 = array;
            for (int j = 0; j < array2.Length; j++)
            {
                string text = array2[j];
                if (text != string.Empty)
                {
                    try
                    {
                        string[] array3 = text.Split(new string[]
                        {
                            " "
                        }, 0);
                        int num = int.Parse(array3[0]);
                        if (!(array3[1] == string.Empty))
                        {
                            string[] array4 = array3[1].Split(new string[]
                            {
                                ","
                            }, 0);
                            this.velvevelItemOther[num].id = int.Parse(array4[0]);
                            this.velvevelItemOther[num].active = true;
                            this.velvevelItemOther[num].gr = int.Parse(array4[1]);
                            this.velvevelItemOther[num].level = int.Parse(array4[2]);
                            if (array4.Length > 6)
                            {
                                this.velvevelItemOther[num].exl = int.Parse(array4[6]);
                            }
                            if (array4.Length > 36)
                            {
                                this.velvevelItemOther[num].mycolor = int.Parse(array4[36]);
                            }
                        }
                    }
                    catch
                    {
                        print("Loi tach items");
                    }
                }
            }
            this.buildItemsother();
        }

        public void macdotest1()
        {
            base.StartCoroutine("macdotest");
        }

        /// <summary>
        /// Equips a fixed set of five armor pieces at level 13, waits one second, then adds two
        /// weapons and wings.
        /// </summary>
        public IEnumerator macdotest()
        {
            this.iHelm.setup(4, 7, 13, 1);
            this.sudungitems("Helm");
            this.iArmor.setup(4, 8, 13, 1);
            this.sudungitems("Armor");
            this.iPant.setup(4, 9, 13, 1);
            this.sudungitems("Pant");
            this.iGlove.setup(4, 10, 13, 1);
            this.sudungitems("Glove");
            this.iBoot.setup(4, 11, 13, 1);
            this.sudungitems("Boot");
            yield return new WaitForSeconds(1f);
            this.ivkphai.setup(6, 5, 9, 1);
            this.ivktrai.setup(14, 6, 9, 1);
            this.sudungvukhi("trai", -1);
            this.sudungvukhi("phai", -1);
            this.ivkphai.active = 1;
            this.ivktrai.active = 1;
            this.sudungWing();
        }

        public void updateSpeed(float speed = 0.25f)
        {
            print("Speed :" + base.transform.name);
            this.State.updateSpeed(speed);
        }

        /// <summary>
        /// Recomputes weapon state before building the weapon model, and _rekiem marks a right
        /// weapon of group 0, id 32. isSudungVukhi is 10 for a type-10 left weapon, else 11 for a
        /// type-11 right weapon, else 1. attackNormal and playSkillToken branch on that value.
        /// loaivukhi is then derived for attack sounds.
        /// </summary>
        public void sudungvukhi(string str, int pos = -1)
        {
            this.State._rekiem = false;
            if (this.ivkphai.active == 1 && this.ivkphai.gr == 0 && this.ivkphai.id == 32)
            {
                this.State._rekiem = true;
            }
            if (this.ivktrai.type == 10)
            {
                this.State.isSudungVukhi = 10;
            }
            else if (this.ivkphai.type == 11)
            {
                this.State.isSudungVukhi = 11;
            }
            else
            {
                this.State.isSudungVukhi = 1;
            }
            this.sudungvukhiBody(str, pos);
            if (this.ivkphai.active != 1)
            {
                this.loaivukhi = 999;
            }
            if (this.ivkphai.gr == 5 && this.ivkphai.active == 1)
            {
                this.loaivukhi = 5;
            }
            if (this.ivktrai.gr == 5 && this.ivktrai.active == 1)
            {
                this.loaivukhi = 5;
            }
            if (this.State.isSudungVukhi == 11)
            {
                this.loaivukhi = 2;
            }
            else if (this.State.isSudungVukhi == 10)
            {
                this.loaivukhi = 3;
            }
        }

        /// <summary>
        /// Attaches the helper pet component for the worn helper item; sudungthucuoi comes from the
        /// pet and switches the walkers to riding speed.
        /// </summary>
        public void sudunghelper()
        {
            this.State.sudungpos8 = true;
            this.State.helpercl = base.body.AddComponent<helperpet>();
            this.State.helpercl.install(this.ihelpher, aIndex);
            this.State.sudungthucuoi = this.State.helpercl.getThuCuoi();
        }

        public void sudungWing()
        {
            this.createWing();
        }

        public void removeItem(string str)
        {
            this.removeItemsGi(str);
        }

        public void taoCSDLItemsDefault()
        {
        }

        /// <summary>
        /// Maps a numeric class code to a model class. Config.kieuclasscu 1 selects the coarse
        /// table; any other value selects a finer one with third-tier classes. Codes in neither
        /// table, 0 included, give DW. Example: code 18 gives BK in the coarse table and BK3 in the
        /// fine one.
        /// </summary>
        public virtual Util.Player.Class returnCl(int dCl)
        {
            Util.Player.Class result = Util.Player.Class.DW;
            if (Config.kieuclasscu == 1)
            {
                switch (dCl)
                {
                    case 1:
                    case 2:
                        result = Util.Player.Class.SM;
                        break;
                    case 16:
                        result = Util.Player.Class.DK;
                        break;
                    case 17:
                    case 18:
                        result = Util.Player.Class.BK;
                        break;
                    case 32:
                        result = Util.Player.Class.ELF;
                        break;
                    case 33:
                    case 34:
                        result = Util.Player.Class.MELF;
                        break;
                    case 48:
                    case 49:
                    case 50:
                        result = Util.Player.Class.MG;
                        break;
                    case 64:
                    case 65:
                    case 66:
                        result = Util.Player.Class.DL;
                        break;
                    case 80:
                        result = Util.Player.Class.SUM;
                        break;
                    case 81:
                    case 82:
                        result = Util.Player.Class.SUM2;
                        break;
                    case 96:
                    case 97:
                        result = Util.Player.Class.RF;
                        break;
                }
            }
            else
            {
                switch (dCl)
                {
                    case 1:
                        result = Util.Player.Class.SM;
                        break;
                    case 2:
                        result = Util.Player.Class.SM3;
                        break;
                    case 16:
                        result = Util.Player.Class.DK;
                        break;
                    case 17:
                        result = Util.Player.Class.BK;
                        break;
                    case 18:
                        result = Util.Player.Class.BK3;
                        break;
                    case 32:
                        result = Util.Player.Class.ELF;
                        break;
                    case 33:
                        result = Util.Player.Class.MELF;
                        break;
                    case 34:
                        result = Util.Player.Class.MELF3;
                        break;
                    case 48:
                        result = Util.Player.Class.MG;
                        break;
                    case 49:
                    case 50:
                        result = Util.Player.Class.MG2;
                        break;
                    case 64:
                        result = Util.Player.Class.DL;
                        break;
                    case 65:
                    case 66:
                        result = Util.Player.Class.DL2;
                        break;
                    case 80:
                        result = Util.Player.Class.SUM;
                        break;
                    case 81:
                        result = Util.Player.Class.SUM2;
                        break;
                    case 82:
                        result = Util.Player.Class.SUM3;
                        break;
                    case 96:
                        result = Util.Player.Class.RF;
                        break;
                    case 97:
                        result = Util.Player.Class.RF2;
                        break;
                }
            }
            return result;
        }

        /// <summary>
        /// Looks up the class label in textGame.arrThongBao. An unlisted code yields "Unknow"
        /// followed by the code, so the default -1 gives "Unknow-1".
        /// </summary>
        public void setMyClassName(int dcl = -1)
        {
            int textId;
            switch (dcl)
            {
                case 0: textId = 1; break;
                case 1: textId = 160; break;
                case 2: textId = 164; break;
                case 16: textId = 2; break;
                case 17: textId = 161; break;
                case 18: textId = 165; break;
                case 32: textId = 3; break;
                case 33: textId = 162; break;
                case 34: textId = 166; break;
                case 48: textId = 4; break;
                case 49:
                case 50: textId = 169; break;
                case 64: textId = 5; break;
                case 65:
                case 66: textId = 168; break;
                case 80: textId = 6; break;
                case 81: textId = 163; break;
                case 82: textId = 167; break;
                case 96: textId = 7; break;
                case 97: textId = 170; break;
                default:
                    this.myClassName = "Unknow" + dcl;
                    return;
            }
            this.myClassName = textGame.arrThongBao[textId].msg;
        }

        public virtual void SetClassNew(int dCl)
        {
            print("Set class la :" + dCl);
            Util.Player.Class playerClass = this.returnCl(dCl);
            this.SetClass(playerClass);
        }

        /// <summary>
        /// Rebuilds the body for a class. Old Helm, Armor, Pant, Glove and Boot children are
        /// destroyed before CreateBody builds the new body. A scale of 0 or less becomes 1, and the
        /// body sits scale times 100 above the root, so scale 1.2 gives y 120.
        /// </summary>
        public virtual void SetClass(Util.Player.Class Class)
        {
            string[] partNames = new string[] { "Helm", "Armor", "Pant", "Glove", "Boot" };
            for (int i = 0; i < partNames.Length; i++)
            {
                Transform part = base.body.transform.FindChild(partNames[i]);
                if (part)
                {
                    Destroy(part.gameObject);
                }
            }
            this.Data.Class = Class;
            this.CreateBody(this.Data.Class);
            if (this.myOp.myScale <= 0f)
            {
                this.myOp.myScale = 1f;
            }
            base.body.transform.localScale = new Vector3(this.myOp.myScale, this.myOp.myScale, this.myOp.myScale);
            base.body.transform.localPosition = new Vector3(0f, this.myOp.myScale * 100f, 0f);
        }

        /// <summary>
        /// Stores the trungbang flag, which makes the walkers and checkIces use the Config
        /// trungbang speeds; the local player's skill title icons are refreshed.
        /// </summary>
        public void playerTrungBang(bool tb)
        {
            print("Player trung bang la :" + tb);
            this.State.trungbang = tb;
            if (aIndex == Config._aIndex)
            {
                Config.velvevelSkillClass.setupTitleIconSkill(Config.lastTitle);
            }
        }

        /// <summary>
        /// Stores the facing angle on Data, and in Config.myDir for the local player. It then
        /// applies Data.Rotate at once, or through Data.SmoothRotation when smoothing is both
        /// enabled and requested.
        /// </summary>
        public void SetDir(float angle, bool smon = true)
        {
            this.Dir = angle;
            if (this.isMe)
            {
                Config.myDir = angle;
            }
            if (!Config.SmoothPlayerRotation || !smon)
            {
                base.body.transform.localRotation = this.Data.Rotate;
            }
            else
            {
                base.StartCoroutine(this.Data.SmoothRotation(base.body.transform));
            }
        }

        /// <summary>
        /// Turns an eight-way index into degrees, 45 per step. Values above 4 fold to negatives: 5
        /// becomes -1 (-45 degrees) and 7 becomes -3 (-135 degrees).
        /// </summary>
        public void updatePlayerTheoGoc(int goc)
        {
            if (goc > 4)
            {
                goc = 4 - goc;
            }
            this.SetDir((float)(goc * 45), false);
        }

        /// <summary>
        /// Facing angle kept on PlayerData; the setter copies the swim flag along with it.
        /// </summary>
        private float Dir
        {
            get
            {
                return Data.Dir;
            }
            set
            {
                Data.isSwim = State.isSwim;
                Data.Dir = value;
            }
        }

        /// <summary>
        /// Moves straight to a tile: the Coord setter computes Data.Position, the transform snaps
        /// there, and a seat tile makes the character sit.
        /// </summary>
        public virtual void SetCoord(MuCoord coord)
        {
            this.Coord = coord;
            base.gameObject.transform.localPosition = this.Data.Position;
            this.checksitdown();
            this.State.capnhattrangthainhanvat();
        }

        /// <summary>
        /// Shows a chat line above the head, in stage 3 only. Text equal to an active
        /// textGame.ducdance entry plays that animation instead. Otherwise the line goes into the
        /// first free slot for five seconds and the label is rebuilt. When all five slots are busy,
        /// slot 0 is overwritten after the label text has been built.
        /// </summary>
        public void addChat(string str)
        {
            if (Config.stageState != 3)
            {
                return;
            }
            for (int i = 0; i < textGame.ducdance.Length; i++)
            {
                if (textGame.ducdance[i].active && str == textGame.ducdance[i].str)
                {
                    this.playAmi(textGame.ducdance[i].bone);
                    return;
                }
            }
            this.bipChat = true;
            bool placed = false;
            this.mychatstring = string.Empty;
            int tickCount = Environment.TickCount & int.MaxValue;
            int sort = 0;
            for (int j = 0; j < this.dChat.Length; j++)
            {
                if (!placed && !this.dChat[j].active)
                {
                    this.dChat[j].active = true;
                    this.dChat[j].str = str;
                    this.dChat[j].timeend = tickCount + 5000;
                    placed = true;
                }
                if (this.dChat[j].active)
                {
                    if (sort > 0)
                    {
                        this.mychatstring = this.mychatstring + "\n" + this.dChat[j].str;
                    }
                    else
                    {
                        this.mychatstring = this.dChat[j].str;
                    }
                    sort++;
                }
            }
            this.showTextWithChatText();
            if (!placed)
            {
                this.dChat[0].active = true;
                this.dChat[0].str = str;
                this.dChat[0].timeend = tickCount + 5000;
            }
        }

        /// <summary>
        /// Draws the label text plus the chat lines; it does nothing before the label exists or
        /// while no chat text is held.
        /// </summary>
        private void showTextWithChatText()
        {
            if (this.mychatstring == string.Empty || !this.createTextUI)
            {
                return;
            }
            string text = this.buildUIThisPlayer() + "\n" + this.mychatstring;
            lorvotro.chatSetTextPlayer(this.textnameGO, this.fixsize, text, true);
        }

        /// <summary>
        /// Draws the label without chat; an open store keeps the size at 100 or more.
        /// </summary>
        public void showTextNormal()
        {
            float size = this.fixsize;
            if (this.myOp.mocuahang == 1 && size < 100f)
            {
                size = 100f;
            }
            lorvotro.chatSetTextPlayer(this.textnameGO, size, this.buildUIThisPlayer(), false);
        }

        /// <summary>
        /// Head position as screen percentages, measured with y from the top and scaled by
        /// Config.macdinhpmtdai and macdinhpmtcao. Example: on a 1920 by 1080 screen with the head
        /// at (960, 270) from the bottom, y flips to 810. The percentages are then 50 and 75 before
        /// scaling. Without headPos the result is zero.
        /// </summary>
        public Vector3 getPosScreen()
        {
            Vector3 screenPoint = Vector3.zero;
            if (this.headPos != null)
            {
                screenPoint = Camera.main.WorldToScreenPoint(this.headPos.position);
                screenPoint.y = Screen.height - screenPoint.y;
                float percentX = screenPoint.x / Screen.width * 100f;
                float percentY = screenPoint.y / Screen.height * 100f;
                screenPoint.x = percentX * Config.macdinhpmtdai;
                screenPoint.y = percentY * Config.macdinhpmtcao;
            }
            return screenPoint;
        }

        /// <summary>
        /// Clicking a label switches the lock from any monster to this player and informs the
        /// server.
        /// </summary>
        private void clickvaoPlayer()
        {
            Config.lockMonster = -1;
            Config.lockPlayer = aIndex;
            print("xxxxClick Player:" + aIndex);
            Config.dProtocols.sendClickPlayer(aIndex);
        }

        /// <summary>
        /// Creates the head label once, then places and shows it on later calls. It is visible for
        /// party members, while chatting, with a store open, for members of the local player's
        /// guild, or while locked by the local player. The local character shows it only in the
        /// chat and store cases. Its position is the head's screen percentage scaled by the Config
        /// factors, with y taken from Config.defaultResY minus 50.
        /// </summary>
        private void createUIForme()
        {
            if (this.createTextUI && this.textnameGO != null && this.headPos != null)
            {
                bool showName = (!this.isMe && this.needshowparty)
                    || this.bipChat
                    || this.myOp.cuahang != string.Empty
                    || (this.myOp.guild != string.Empty && this.myOp.guild == myPlayerStruct._pObject.guild && aIndex != Config._aIndex)
                    || (aIndex == Config.lockPlayer && aIndex != Config._aIndex);
                if (!showName)
                {
                    this.textnameGO.SetActive(false);
                    return;
                }
                this.textnameGO.SetActive(true);
                Vector3 screenPoint = Camera.main.WorldToScreenPoint(this.headPos.position);
                float percentX = screenPoint.x / Screen.width * 100f;
                float percentY = screenPoint.y / Screen.height * 100f;
                screenPoint.x = percentX * Config.macdinhpmtdai;
                screenPoint.y = percentY * Config.macdinhpmtcao;
                lorvotro.changePos(this.textnameGO, screenPoint.x, Config.defaultResY - screenPoint.y - 50f, 0f, false);
                return;
            }
            if (this.headPos == null)
            {
                return;
            }
            // Stage 3 builds a 30-high label under Config.PlayerUI with a click handler; stage 2
            // builds a 48-high one under PlayerUIStage2 without a handler. Both start hidden.
            // Other stages build nothing, so creation is tried again on each call.
            if (Config.stageState == 3)
            {
                Vector3 screenPoint = Camera.main.WorldToScreenPoint(this.headPos.position);
                this.textnameGO = lorvotro.cImageByVelvevel(Config.PlayerUI.transform, 0f, 0f, 100f, 30f, this.tennv, Color.black, 0.7f);
                lorvotro.CreateText(this.textnameGO.transform, 50f, 200f, 100f, 30f, this.buildUIThisPlayer(), 12, Color.white, true, false);
                this.createGuildLogo();
                lorvotro.changePos(this.textnameGO, screenPoint.x, Screen.height - screenPoint.y, 0f, false);
                this.fixsize = lorvotro.resizeByText(this.textnameGO, this.typeForText, 0f);
                this.createTextUI = true;
                this.textnameGO.AddComponent<Button>().onClick.AddListener(() =>
                {
                    this.clickvaoPlayer();
                });
                this.showTextWithChatText();
                this.textnameGO.SetActive(false);
            }
            else if (Config.stageState == 2)
            {
                this.textnameGO = lorvotro.cImageByVelvevel(Config.PlayerUIStage2.transform, 0f, 0f, 100f, 48f, this.tennv, Color.black, 0.7f);
                lorvotro.CreateText(this.textnameGO.transform, 50f, 200f, 100f, 48f, this.buildUIThisPlayer(), 12, Color.white, true, true);
                this.createGuildLogo();
                this.createTextUI = true;
                this.showTextWithChatText();
                this.textnameGO.SetActive(false);
            }
        }

        /// <summary>
        /// Rebuilds the party bar. Any old hpClass is removed, and a new one is added when
        /// partyClass.getIsParty finds this character; the local character never gets one.
        /// </summary>
        public void checkparty()
        {
            this.needshowparty = false;
            if (this.isMe)
            {
                return;
            }
            if (this.ptClas != null)
            {
                this.ptClas.die();
                this.ptClas = null;
            }
            print("aaaa fuckkkk" + aIndex);
            if (partyClass.getIsParty(aIndex) != -1)
            {
                this.needshowparty = true;
                this.ptClas = this.textnameGO.AddComponent<hpClass>();
                print("Tao tanh cong :" + this.ptClas);
            }
        }

        /// <summary>
        /// Builds the rich-text label. In stage 2 it shows the colored name, then the guild
        /// position or "(Normal)" for guildlevel -1, then class name and level; position names are
        /// filled on first use. Otherwise, an open store shows a red [Store] header with the store
        /// text and sets typeForText to 3. A normal label stacks love, alliance and guild lines
        /// above the name, red when doidich is set and green otherwise. Names are colored by PK
        /// level.
        /// </summary>
        public string buildUIThisPlayer()
        {
            if (Config.stageState == 2)
            {
                if (guild.arpostion == null)
                {
                    guild.arpostion = new string[10];
                    guild.arpostion[0] = textGame.arrThongBao[211].msg;
                    guild.arpostion[1] = textGame.arrThongBao[209].msg;
                    guild.arpostion[2] = textGame.arrThongBao[210].msg;
                    guild.arpostion[3] = textGame.arrThongBao[213].msg;
                }
                string positionText;
                if (this.myOp.guildlevel == -1)
                {
                    positionText = "(Normal)";
                }
                else
                {
                    positionText = guild.arpostion[this.myOp.guildlevel];
                }
                string nameText = "<color=#" + lorvotro.getTextColorPlayer(this.myOp.pk) + ">" + this.tennv + "</color>";
                return nameText + "\n" + positionText + "\n" + this.myClassName + " " + this.myInfo.level;
            }
            if (this.myOp.cuahang != string.Empty)
            {
                this.typeForText = 3;
                return "<b><color=red>[Store]</color> <color=yellow>" + this.tennv + "</color></b>\n" + this.myOp.cuahang;
            }
            this.typeForText = 1;
            string guildText = string.Empty;
            string loveText = string.Empty;
            string allianceText = string.Empty;
            print("Lien minh la :" + this.myOp.lienminhguild);
            if (this.myOp.lienminhguild != string.Empty && this.myOp.guildlevel >= 0 && this.myOp.guildlevel <= guild.arpostion.Length)
            {
                if (this.myOp.doidich)
                {
                    allianceText = "<color=#FF0000>" + this.myOp.lienminhguild + "</color>";
                }
                else
                {
                    allianceText = "<color=#99ff00>" + this.myOp.lienminhguild + "</color>";
                }
            }
            if (this.myOp.guild != string.Empty)
            {
                if (this.myOp.guildlevel >= 0 && this.myOp.guildlevel <= guild.arpostion.Length)
                {
                    if (this.myOp.doidich)
                    {
                        guildText = "<color=#FF0000>[" + this.myOp.guild + "] " + guild.arpostion[this.myOp.guildlevel] + "</color>\n";
                    }
                    else
                    {
                        guildText = "<color=#99ff00>[" + this.myOp.guild + "] " + guild.arpostion[this.myOp.guildlevel] + "</color>\n";
                    }
                }
            }
            // Love text of two characters or fewer is not shown.
            if (this.myOp.myLove != string.Empty && this.myOp.myLove.Length > 2)
            {
                loveText = "<color=#FF33CC>[" + this.myOp.myLove + "]</color>\n";
            }
            return loveText + allianceText + guildText + "<color=#" + lorvotro.getTextColorPlayer(this.myOp.pk) + ">" + this.tennv + "</color>";
        }

        /// <summary>
        /// Adds the looping guild flag model under cobanghoi, with animation speed 0.22 and layer
        /// 9, placed 15 units up and tilted 85 degrees.
        /// </summary>
        private void taocobanghoi()
        {
            GameObject flag = Instantiate(Config.cobanghoi) as GameObject;
            flag.transform.localScale = Config.ScaleObject;
            if (flag.animation["Take 001"])
            {
                flag.animation["Take 001"].wrapMode = WrapMode.Loop;
                flag.animation["Take 001"].speed = 0.22f;
            }
            else
            {
                print("Wing loi animation");
            }
            flag.transform.SetParent(this.cobanghoi.transform);
            flag.layer = 9;
            flag.transform.localPosition = Config.PlayerCenter;
            flag.transform.localRotation = Quaternion.identity;
            flag.transform.localScale = Config.ScaleObject;
            flag.transform.localPosition = new Vector3(0f, 15f, 0f);
            flag.transform.localEulerAngles = new Vector3(85f, 0f, 0f);
        }

        /// <summary>
        /// Guild level 1 adds the flag model. In stage 3, a guild member also gets a hidden 16 by
        /// 16 logo image beside the label, which a download fills.
        /// </summary>
        private void createGuildLogo()
        {
            if (this.myOp.guildlevel == 1)
            {
                this.taocobanghoi();
            }
            if (Config.stageState != 3)
            {
                return;
            }
            if (this.myOp.guild != string.Empty)
            {
                this.xlogo = new GameObject();
                this.xlogo.transform.SetParent(this.textnameGO.transform);
                this.xlogo.name = "LogoGuild";
                RawImage logoImage = this.xlogo.AddComponent<RawImage>();
                RectTransform rect = this.xlogo.GetComponent<RectTransform>();
                rect.localScale = new Vector3(1f, 1f, 1f);
                rect.sizeDelta = new Vector2(16f, 16f);
                rect.anchoredPosition = new Vector2(-16f, 0f);
                rect.anchoredPosition3D = new Vector3(-60f, 4f, 0f);
                this.xlogo.SetActive(false);
                this.loadMyGuild(logoImage);
            }
        }

        private void loadMyGuild(RawImage mylogopa)
        {
            base.StartCoroutine(this.LoadGuildImageNow(mylogopa));
        }

        /// <summary>
        /// Downloads the logo from a path built on Config.linkprocessurl with this character's
        /// guild name, but only when the local player belongs to a guild. On error the logo stays
        /// hidden; otherwise the texture is applied and the logo shown.
        /// </summary>
        private IEnumerator LoadGuildImageNow(RawImage xxx)
        {
            if (myPlayerStruct._pObject.guild != string.Empty)
            {
                Texture2D logoTexture = new Texture2D(24, 24);
                string url = Config.linkprocessurl + "/img/guild/glogo_" + this.myOp.guild + ".png";
                WWW www = new WWW(url);
                yield return www;
                if (www.error != null)
                {
                    yield break;
                }
                www.LoadImageIntoTexture(logoTexture);
                www.Dispose();
                xxx.texture = logoTexture;
                this.xlogo.SetActive(true);
            }
        }

        /// <summary>
        /// Immediate-mode name box for stage 2: a background, the name, "(Normal)", and class with
        /// level in yellow. It is placed from the head's screen point, with y flipped to GUI
        /// coordinates.
        /// </summary>
        private void OnGUIx()
        {
            if (Config.stageState != 2)
            {
                return;
            }
            int tickCount = Environment.TickCount & int.MaxValue;
            GUIStyle gUIStyle = GUI.skin.GetStyle("Label");
            gUIStyle.alignment = TextAnchor.UpperCenter;
            gUIStyle.fontSize = 10;
            gUIStyle.fontStyle = FontStyle.Normal;
            gUIStyle.normal.textColor = Color.white;
            GUI.depth = 1;
            Vector3 v = Camera.main.WorldToScreenPoint(headPos.position);
            if (Config.stageState == 2)
            {
                GUI.DrawTexture(new Rect(v.x - 50f, Screen.height - v.y - 68f, 100f, 46f), Config.bgTextName);
                GUI.Label(new Rect(v.x - 60f, Screen.height - v.y - 70f, 120f, 20f), this.tennv, gUIStyle);
                GUI.Label(new Rect(v.x - 60f, Screen.height - v.y - 55f, 120f, 18f), "(Normal)", gUIStyle);
                gUIStyle.normal.textColor = Color.yellow;
                GUI.Label(new Rect(v.x - 60f, Screen.height - v.y - 40f, 120f, 20f), this.myClassName + " " + this.myInfo.level, gUIStyle);
            }
            else if (this.bipChat || this.myOp.cuahang != string.Empty)
            {
                float num = (float)Screen.height - v.y - 40f;
                int num2 = 12;
                gUIStyle.alignment = TextAnchor.UpperLeft;
                gUIStyle.fontSize = num2;

                Vector2 vector2 = gUIStyle.CalcSize(new GUIContent(this.tennv));
                int num3 = 1;
                float num4 = vector2.x;
                num2 = 14;
                string text = string.Empty;
                int num5 = 1;
                int num6 = 0;
                if (this.bipChat)
                {
                    for (int i = 0; i < this.dChat.Length; i++)
                    {
                        if (this.dChat[i].active)
                        {
                            if (this.dChat[i].timeend <= tickCount)
                            {
                                this.dChat[i].active = false;
                            }
                            else
                            {
                                num6++;
                                vector2 = gUIStyle.CalcSize(new GUIContent(this.dChat[i].str));
                                if (vector2.x > num4)
                                {
                                    num4 = vector2.x;
                                }
                                if (num4 > 100f)
                                {
                                    num4 = 100f;
                                }
                                text = this.dChat[i].str + "\n" + text;
                            }
                        }
                    }
                    if (num6 == 0)
                    {
                        this.bipChat = false;
                    }
                }
                num3 = num6 + 1;
                if (num6 > 0)
                {
                    num6++;
                }
                if (this.myOp.cuahang != string.Empty)
                {
                    string text2 = "[Store] " + this.tennv;
                    gUIStyle.fontStyle = FontStyle.Bold;
                    vector2 = gUIStyle.CalcSize(new GUIContent(text2));
                    if (vector2.x > num4)
                    {
                        num4 = vector2.x;
                    }
                    gUIStyle.fontStyle = FontStyle.Normal;
                    vector2 = gUIStyle.CalcSize(new GUIContent("Ban it hang gia re!"));
                    int num7 = (int)(vector2.x / num4) + 1;
                    gUIStyle.fontStyle = FontStyle.Bold;
                    vector2 = gUIStyle.CalcSize(new GUIContent("[Store] "));
                    gUIStyle.fontStyle = FontStyle.Normal;
                    num5 += num7 - 1;
                    if (Config.bgTextNameStore == null)
                    {
                        Config.bgTextNameStore = lorvotro.MakeTex(1, 1, Color.yellow, 0.2f);
                    }
                    if (Config.bgTextTitleStore == null)
                    {
                        Config.bgTextTitleStore = lorvotro.MakeTex(1, 1, Color.red, 0.2f, "FF6600");
                    }
                    GUI.DrawTexture(new Rect(v.x - num4 / 2f, num - (float)(num7 * num2 + (num3 - 1) * num2 + num2) + 3f, num4, (float)num2), Config.bgTextNameStore);
                    GUI.DrawTexture(new Rect(v.x - num4 / 2f, num - (float)(num7 * num2 + (num3 - 1) * num2 + num2) + 3f + (float)num2, num4, (float)((num7 + num6) * num2 - 3)), Config.bgTextTitleStore);
                    GUI.Label(new Rect(v.x - num4 / 2f, num - (float)((num3 - 1) * num2) - 3f, 100f, (float)num3 * vector2.y), text, gUIStyle);
                    GUI.Label(new Rect(v.x - num4 / 2f, num - (float)(num7 * num2 + (num3 - 1) * num2), num4, (float)num7 * vector2.y), "Ban it hang gia re!", gUIStyle);
                    gUIStyle.fontStyle = FontStyle.Bold;
                    gUIStyle.normal.textColor = Color.red;
                    GUI.Label(new Rect(v.x - num4 / 2f, num - (float)(num7 * num2 + (num3 - 1) * num2 + num2), num4, vector2.y), "[Store] ", gUIStyle);
                    gUIStyle.normal.textColor = Color.yellow;
                    GUI.Label(new Rect(v.x - num4 / 2f + vector2.x, num - (float)(num7 * num2 + (num3 - 1) * num2 + num2), num4, vector2.y), this.tennv, gUIStyle);
                    gUIStyle.fontStyle = FontStyle.Normal;
                }
                else
                {
                    if (this.myOp.guild != string.Empty)
                    {
                        num3++;
                        num5++;
                        vector2 = gUIStyle.CalcSize(new GUIContent(this.myOp.guild));
                        if (vector2.x > num4)
                        {
                            num4 = vector2.x;
                        }
                    }
                    GUI.DrawTexture(new Rect(v.x - num4 / 2f, num - (float)((num3 + num5) * num2) + 3f, num4, (float)(num3 * num2)), Config.bgTextName);
                    GUI.Label(new Rect(v.x - num4 / 2f, num - (float)(num3 * num2), 100f, (float)num3 * vector2.y), text, gUIStyle);
                    gUIStyle.normal.textColor = lorvotro.getTextByPK(this.myOp.pk);
                    GUI.Label(new Rect(v.x - num4 / 2f, num - (float)((num3 + 1) * num2), num4, vector2.y), this.tennv, gUIStyle);
                    if (this.myOp.guild != string.Empty)
                    {
                        GUI.Label(new Rect(v.x - num4 / 2f, num - (float)((num3 + 2) * num2), num4, vector2.y), this.myOp.guild, gUIStyle);
                    }
                }
            }
            gUIStyle.normal.textColor = Color.white;
        }




        /// <summary>
        /// Current tile, kept on PlayerData. The setter also computes Data.Position from terrain
        /// height and re-reads the safe-zone flag, which is never set in stage 2. It calls
        /// trangthaiitemSafe when that flag changes and raises EventStartMoveTo. Before world
        /// exists, only the tile is stored.
        /// </summary>
        public MuCoord Coord
        {
            get
            {
                return Data.Coord;
            }
            set
            {
                Data.Coord = value;
                if (this.world == null)
                {
                    return;
                }
                Data.Position = this.world.map.terrain.GetHeight(value);
                bool flag = Util.Map.isSafeZone(this.world.players.zones[value.x, value.y]);
                if (Config.stageState == 2)
                {
                    flag = false;
                    this.State.isSafe = false;
                }
                if (State.isSafe != flag)
                {
                    if (flag)
                    {
                        this.trangthaiitemSafe(flag);
                    }
                    else
                    {
                        this.trangthaiitemSafe(flag);
                    }
                }
                State.isSafe = flag;
                if (this.EventStartMoveTo != null)
                {
                    this.EventStartMoveTo(this.Data);
                }
            }
        }


        public void setPosition(Vector3 newPos)
        {
            base.transform.localPosition = newPos;
        }

        /// <summary>
        /// The vector holds Euler angles in degrees.
        /// </summary>
        public void setRotation(Vector3 newPos)
        {
            base.transform.localRotation = Quaternion.identity;
            base.transform.localRotation = Quaternion.Euler(newPos);
        }

        /// <summary>
        /// Snaps to tile (tdx, tdy) through SetCoord.
        /// </summary>
        public void updatepositionByTD(int tdx, int tdy)
        {
            MuCoord dd = new MuCoord();
            dd.x = tdx;
            dd.y = tdy;
            this.SetCoord(dd);
        }



        /// <summary>
        /// Accepts a new walking path. A path is refused when the current one is longer than 2
        /// tiles and fewer than 2 of its tiles have been walked. In that case CurrentPath is
        /// cleared, which stops StepByStep. Paths of 1 to 19 tiles are accepted; an empty or longer
        /// one stops movement and checks for a seat.
        /// </summary>
        public void SetPath(MuCoord[] path)
        {
            State.aasit.boneid = 0;
            if (this.CurrentPath != null)
            {
                if (this.CurrentPath.Length > 2)
                {
                    if (this.State.CurrentStateOfPath < 2)
                    {
                        this.CurrentPath = null;
                        return;
                    }
                }
            }
            if (path.Length > 0 && path.Length < 20)
            {
                // The local player reports the path: each tile as two bytes, x and y, plus text
                // "y,x,angle;" per tile, where angle is atan2 of dx and dy in degrees minus 180.
                // Example: (10,10) then (11,10) gives dx 1, dy 0, so 90 - 180 = -90, and the text
                // is "10,10,-90;10,11,-90;". A single tile takes its angle from the current tile.
                if (isMe)
                {
                    string str = string.Empty;
                    byte[] binaryData = new byte[path.Length * 2];
                    for (int i = 0; i < path.Length; i++)
                    {
                        binaryData[i * 2] = (byte)path[i].x;
                        binaryData[i * 2 + 1] = (byte)path[i].y;
                        if (i > 0)
                        {
                            float num = 180f * Mathf.Atan2((float)(path[i].x - path[i - 1].x), (float)(path[i].y - path[i - 1].y)) / 3.14159274f - 180f;
                            str = string.Concat(new object[]
                        {
                            str,
                            path[i].y,
                            ",",
                            path[i].x,
                            ",",
                            num,
                            ";"
                        });
                        }
                    }
                    if (path.Length > 1)
                    {
                        float num2 = 180f * Mathf.Atan2((float)(path[1].x - path[0].x), (float)(path[1].y - path[0].y)) / 3.14159274f - 180f;
                        str = string.Concat(new object[]
                    {
                        path[0].y,
                        ",",
                        path[0].x,
                        ",",
                        num2,
                        ";",
                        str
                    });
                    }
                    else
                    {
                        if (path.Length == 1)
                        {
                            float num3 = 180f * Mathf.Atan2((float)(path[0].x - this.Coord.x), (float)(path[0].y - this.Coord.y)) / 3.14159274f - 180f;
                            str = string.Concat(new object[]
                        {
                            path[0].y,
                            ",",
                            path[0].x,
                            ",",
                            num3,
                            ";"
                        });
                        }
                    }
                    Config.dProtocols.sendToaDoDiDen((int)path[path.Length - 1].x, (int)path[path.Length - 1].y, str, binaryData);
                }
                // Index -1 tells a walker to start this path. A running walker that finishes its
                // tile sees -1, resets to 0 and continues along the new path.
                this.CurrentPath = path;
                this.State.CurrentStateOfPath = -1;
                // A standing character starts a new walker with sound. A queued move (isWaiteMove)
                // restarts one without sound. Otherwise the walker already running picks the path
                // up.
                if (!this.State.isMove)
                {
                    this.isSound = true;
                    if (isMe)
                    {
                        base.StartCoroutine("StepByStep");
                    }
                    else
                    {
                        base.StartCoroutine("StepByStepOther");
                    }
                    return;
                }
                if (this.isWaiteMove)
                {
                    this.isSound = false;
                    this.isWaiteMove = false;
                    if (isMe)
                    {
                        base.StartCoroutine("StepByStep");
                    }
                    else
                    {
                        base.StartCoroutine("StepByStepOther");
                    }
                    return;
                }
            }
            else
            {
                State.isMove = false;
                this.isWaiteMove = false;
                this.chayduocmaybuoc = 0;
                this.checksitdown();
            }
        }

        /// <summary>
        /// Remote characters only: stores needStop and resets the step count when standing. It
        /// forces a stop once 0.1 s has passed since the last walk ended.
        /// </summary>
        public void CheckNeedStop(bool isbt)
        {
            this.needStop = isbt;
            if (!isMe)
            {
                if (!State.isMove)
                {
                    if (!this.isWaiteMove)
                    {
                        State.isMove = false;
                        this.chayduocmaybuoc = 0;
                    }
                }
                if (Time.time - this.lastTimeMove > 0.1f)
                {
                    State.isMove = false;
                    this.isWaiteMove = false;
                    this.chayduocmaybuoc = 0;
                }
            }
        }

        /// <summary>
        /// Revives the character: clears death and movement, and asks State for a reborn update.
        /// </summary>
        public void rebornxxx()
        {
            this.isDie = false;
            State.isDie = this.isDie;
            State.isMove = false;
            State.needReborn = true;
            State.capnhattrangthainhanvat();
        }

        public void teleport(int xx, int yy)
        {
        }

        /// <summary>
        /// Finds a path with PathFinder over the world zone grid and hands it to SetPath. A
        /// component whose body is gone destroys itself, and an empty path clears the moving flag.
        /// </summary>
        public void gotoPos(MuCoord cordx)
        {
            if (this == null || base.body == null)
            {
                UnityEngine.Object.Destroy(this);
                return;
            }
            MuCoord[] array = PathFinder.Get(this.Coord, cordx, this.world.players.zones);
            if (array.Length < 1)
            {
                if (State.isMove)
                {
                    State.isMove = false;
                }
                return;
            }
            this.SetPath(array);
        }

        /// <summary>
        /// Queues gotoPos through Loom: RunAsync schedules a task that posts it back with
        /// QueueOnMainThread. So the walk starts later on the main thread, not during this call.
        /// </summary>
        public void gotoPosWithXY(int xx, int yy, int frx = -1, int fry = -1)
        {
            MuCoord dcod = new MuCoord();
            dcod.x = xx;
            dcod.y = yy;
            Action xxx = delegate ()
            {
                Action ddd = delegate ()
                {
                    this.gotoPos(dcod);
                };
                Loom.QueueOnMainThread(ddd);
            };
            Loom.RunAsync(xxx);
        }

        /// <summary>
        /// Marks the character dead, plays death sound 187 when traigai is 1 or 33 otherwise, and
        /// clears its PK flag. It drops the lock and the info panel if this player was locked, then
        /// plays the death animation. In maps 30 to 37, another character is removed three seconds
        /// later.
        /// </summary>
        public void dieByMonster()
        {
            this.isDie = true;
            State.isDie = this.isDie;
            if (State.traigai == 1)
            {
                soundmusic.playSound(187);
            }
            else
            {
                soundmusic.playSound(33);
            }
            gamerClass.installPK(aIndex, false);
            if (Config.lockPlayer == aIndex)
            {
                Config.lockPlayer = -1;
                Config.velvevelMonsterClass.showthongtinPlayer(false);
            }
            State.PlayDie();
            if (Config.myMapId >= 30 && Config.myMapId < 38)
            {
                StartCoroutine("removememe");
            }
        }

        /// <summary>
        /// The local character is never removed; others are removed after three seconds.
        /// </summary>
        private IEnumerator removememe()
        {
            if (isMe)
            {
                yield break;
            }
            yield return new WaitForSeconds(3f);
            dieMe();
        }

        public void moveToPos(Vector2 whatpos)
        {
            this.gotoPosWithXY((int)whatpos.x, (int)whatpos.y, -1, -1);
        }


        /// <summary>
        /// Moves relative to the current tile, and is ignored while dead or attacking. Queued
        /// attacks are cancelled. While walking, the target is only stored in waitCoord for the
        /// walker to take at its end. Example: Coord (100, 50) with (1, -1) targets (101, 49).
        /// </summary>
        public void addPosCoord(Vector2 xpos)
        {
            if (isDie || State.dangtancong == true)
            {
                return;
            }
            this.needattackNormal = false;
            this.needattackSkill = false;
            this.waitCoord.x = (int)(this.Coord.x + xpos.x);
            this.waitCoord.y = (int)(this.Coord.y + xpos.y);
            if (State.isMove == true)
            {
                isWaiteMove = true;
            }
            else
            {
                this.isWaiteMove = false;
                this.gotoPos(this.waitCoord);
            }
        }

        /// <summary>
        /// Raises EventEndMove on demand, as a finished walk does.
        /// </summary>
        public void checkObjectMapNow()
        {
            if (this.EventEndMove != null)
            {
                this.EventEndMove(this.Data);
            }
        }

        public void SetPathWait()
        {
        }

        /// <summary>
        /// Outside safe zones with trungbang set, moves speedla to Config.SpeedTrungBang and pushes
        /// it to State once; a matching speed is left alone.
        /// </summary>
        private void checkIces()
        {
            if (!State.isSafe)
            {
                if (State.trungbang)
                {
                    if (State.speedla != Config.SpeedTrungBang)
                    {
                        State.speedla = Config.SpeedTrungBang;
                        print("Update trung bang");
                        updateSpeed(State.speedla);
                    }
                }
            }
        }

        /// <summary>
        /// Set by SetPath: true for a walk started from standing, false when resuming a queued
        /// move.
        /// </summary>
        public bool isSound;

        public bool isDie;

        /// <summary>
        /// Set by CheckNeedStop, and by StepByStepOther for paths longer than one tile; the end of
        /// a remote walk clears movement only when it is set.
        /// </summary>
        public bool needStop;

        public Vector3 lastPos;

        /// <summary>
        /// For the local player, it means another destination waits in waitCoord. For others,
        /// StepByStepOther sets it at every walk end, so the next SetPath starts a walker at once.
        /// </summary>
        private bool isWaiteMove;

        /// <summary>
        /// False before the first tile and after the walk ends; true from the second tile on and
        /// after each finished tile.
        /// </summary>
        public bool canmove;

        /// <summary>
        /// Start time of a remote walk; checkMoveStop clears isMove two seconds after it.
        /// </summary>
        private float lastStartMove;

        /// <summary>
        /// Local walker, which runs only when SetPath has left index -1. For each tile it faces the
        /// tile, sets Coord, picks a speed and glides there with MoveTowards, then advances. It
        /// reports the tile to the UI and server, and stops early if a queued skill is now in
        /// range. At the end it either walks to a queued destination, or stops and fires
        /// EventEndMove. It then sits if on a seat and resumes any pending attack.
        /// </summary>
        protected IEnumerator StepByStep()
        {
            State.aasit.boneid = 0;
            bool needexit = false;
            Config.lastmovetime = Time.time;
            if (this.State.CurrentStateOfPath == -1)
            {
                if (this.CurrentPath != null)
                {
                    if (this.CurrentPath.Length != 0)
                    {
                        this.State.CurrentStateOfPath = 0;
                        if (isMe)
                        {
                            newUIByVelvevel.checkCloseUIWhenMove();
                        }
                        int LengthPath = this.CurrentPath.Length;
                        if (!this.State.isMove)
                        {
                            this.State.isMove = true;
                            checkBoneMeshWhenMoveSwim(true);
                            if (this.EventStartMove != null)
                            {
                                this.EventStartMove(this.Data);
                            }
                        }
                        this.checkEffectDiChuyen(true);
                        this.canmove = false;
                        while (this.State.CurrentStateOfPath < LengthPath && !needexit && this.CurrentPath != null)
                        {
                            if (this.CurrentPath[this.State.CurrentStateOfPath] == null)
                            {
                                yield return null;
                            }
                            if (this.CurrentPath == null)
                            {
                                break;
                            }
                            if (this.State.CurrentStateOfPath > 0)
                            {
                                this.canmove = true;
                            }
                            this.checkIces();
                            if (this.State.CurrentStateOfPath >= this.CurrentPath.Length || this.State.CurrentStateOfPath == -1)
                            {
                                break;
                            }
                            MuCoord newcoord = this.CurrentPath[this.State.CurrentStateOfPath];
                            this.SetDir(Util.Map.GetDirectionFloat(this.Coord, newcoord), true);
                            this.Coord = newcoord;
                            // Speed in units per second. It is 400 in safe zones. Outside them it
                            // is 600 when riding, 550 with wings outside maps 30 to 39, else 500
                            // from the third tile on or once running. Reaching index 2 turns
                            // running on once, and trungbang replaces all of these. Example: a
                            // 100-unit step at 500 takes 0.2 s.
                            float Speed = 400f;
                            if (!this.State.isSafe)
                            {
                                if (this.State.sudungthucuoi)
                                {
                                    Speed = 600f;
                                }
                                else
                                {
                                    if (this.State._sudungwing && (Config.myMapId < 30 || Config.myMapId >= 40))
                                    {
                                        Speed = 550f;
                                    }
                                    else
                                    {
                                        if (this.State.CurrentStateOfPath >= 2 || this.State._chaynhanh == 1 || this.chayduocmaybuoc >= 2)
                                        {
                                            Speed = 500f;
                                        }
                                        if (this.State.CurrentStateOfPath == 2 || this.chayduocmaybuoc == 2)
                                        {
                                            if (this.State._chaynhanh == 0)
                                            {
                                                this.State._chaynhanh = 1;
                                                this.State.capnhattrangthainhanvat();
                                            }
                                        }
                                    }
                                }
                                if (this.State.trungbang)
                                {
                                    Speed = Config.tocdodichuyentrungbang;
                                }
                            }
                            if (this.isDie)
                            {
                                this.checkEffectDiChuyen(false);
                                yield break;
                            }
                            // MoveTowards lands exactly on the target once it is within one
                            // frame's distance, so this exact comparison does end.
                            while (this.Data.Position != base.transform.localPosition)
                            {
                                if (this.isDie)
                                {
                                    yield break;
                                }
                                base.transform.localPosition = Vector3.MoveTowards(base.transform.localPosition, this.Data.Position, Time.deltaTime * Speed);
                                yield return null;
                            }
                            if (this.State.CurrentStateOfPath == -1)
                            {
                                this.State.CurrentStateOfPath = 0;
                            }
                            else
                            {
                                this.State.CurrentStateOfPath++;
                            }
                            this.chayduocmaybuoc++;
                            // Rereading the length lets a path swapped in by SetPath take over.
                            if (this.CurrentPath != null)
                            {
                                LengthPath = this.CurrentPath.Length;
                            }
                            this.checktungbuoc();
                            if (isMe)
                            {
                                newUIByVelvevel.updateUIWhenNewPos(Coord.x, Coord.y);
                                Config.dProtocols.sendMyPos(this.Coord.x, this.Coord.y);
                                if (checkXemDuocAttackChua())
                                {
                                    needexit = true;
                                    break;
                                }
                            }
                            this.canmove = true;
                        }
                        this.canmove = false;
                        // gotoPos runs before isWaiteMove is cleared, so SetPath sees a moving
                        // character with a queued move and starts a fresh walker. Clearing the
                        // flag first would leave the new path without a walker.
                        if (this.isWaiteMove)
                        {
                            this.gotoPos(this.waitCoord);
                            this.isWaiteMove = false;
                            yield break;
                        }
                        this.chayduocmaybuoc = 0;
                        this.State.isMove = false;
                        this.checkBoneMeshWhenMoveSwim(false);
                        this.SetDir(this.Data.Dir, true);
                        if (this.EventEndMove != null)
                        {
                            this.EventEndMove(this.Data);
                        }
                        this.checkEffectDiChuyen(false);
                        this.checktungbuoc();
                        this.checksitdown();
                        checkattacknormal();
                        yield break;
                    }
                }
            }
            yield break;
        }


        /// <summary>
        /// Toggles movement effects. With wings, only the wing animation speed changes; otherwise,
        /// weapon effects marked showwhenmove appear while moving and hide when standing.
        /// </summary>
        private void checkEffectDiChuyen(bool dichuyen)
        {
            if (this.State._sudungwing)
            {
                this.setspeedWingMove(dichuyen);
                return;
            }
            if (this.ivkphai.active == 1)
            {
                if (ItemsClass.itemAr[this.ivkphai.gr].itGr[this.ivkphai.id].itemeff.active)
                {
                    if (ItemsClass.itemAr[this.ivkphai.gr].itGr[this.ivkphai.id].itemeff.showwhenmove)
                    {
                        if (this.effvkphai != null)
                        {
                            this.effvkphai.SetActive(dichuyen);
                        }
                    }
                }
            }
            if (!(this.ivktrai.active == 1 && ItemsClass.itemAr[this.ivktrai.gr].itGr[this.ivktrai.id].itemeff.active && ItemsClass.itemAr[this.ivktrai.gr].itGr[this.ivktrai.id].itemeff.showwhenmove && this.effvktrai != null))
            {
                return;
            }
            this.effvktrai.SetActive(dichuyen);
        }

        /// <summary>
        /// Clears a remote character's moving flag two seconds after its walk started, and slows
        /// the wing animation once the character stands still.
        /// </summary>
        private void checkMoveStop()
        {
            if (State == null)
            {
                return;
            }
            if (!isMe)
            {
                if (State.isMove)
                {
                    if (Time.time - this.lastStartMove > 2f)
                    {
                        State.isMove = false;
                        this.chayduocmaybuoc = 0;
                    }
                }
            }
            if (!State.isMove)
            {
                if (this.isspeedwing)
                {

                    this.setspeedWingMove(false);
                }
            }
        }

        /// <summary>
        /// Reads the seat grid for the current tile. A nonzero bone is converted for class and
        /// traigai, then the state is refreshed and the character turned to the seat angle.
        /// </summary>
        private void checksitdown()
        {
            State.aasit.boneid = 0;
            State.aasit = Config.sitdown[this.Coord.x, this.Coord.y];
            if (State.aasit.boneid != 0)
            {
                State.aasit.boneid = lorvotro.getBoneOfSitDownFromPlayer(State.aasit.boneid, this.myOp.cClass, State.traigai);
                State.capnhattrangthainhanvat();
                this.SetDir(State.aasit.goc, false);
            }
        }

        /// <summary>
        /// Starts a push-back, with _ob[1] as the distance and _ob[2] going to runningTienLui;
        /// movement and attack flags are cleared first.
        /// </summary>
        public void runruning(string[] _ob)
        {
            State.runningTienLui = int.Parse(_ob[2]);
            State.isMove = false;
            State.isAttack = false;
            State.totaldayxa = int.Parse(_ob[1]);
            State.needdayxa = true;
            StartCoroutine("StartLuiLui");
        }

        private IEnumerator StartLuiLui()
        {
            // The push-back distance is applied over successive frames at 400 units per second
            // of frame time.
            while (State.totaldayxa > 0f)
            {
                transform.Translate(0f, 0f, 400f * Time.deltaTime);
                State.totaldayxa -= Time.deltaTime * 400f;
                yield return null;
            }
            // The final position becomes a tile by truncating to int and dividing by 100, so x
            // 1234.5 gives tile 12. The local player then reports the new tile.
            Vector3 V = base.transform.localPosition;
            int xx = (int)V.x / 100;
            Vector3 VZ = base.transform.localPosition;
            int zz = (int)VZ.z / 100;
            this.SetCoord(new MuCoord
            {
                x = xx,
                y = zz
            });
            State.needdayxa = false;
            if (this.isMe)
            {
                Config.dProtocols.sendRunbackDone(this.Coord.x, this.Coord.y);
                newUIByVelvevel.updateUIWhenNewPos(this.Coord.x, this.Coord.y);
                Config.dProtocols.sendMyPos(this.Coord.x, this.Coord.y);
            }
            yield break;
        }

        /// <summary>
        /// Local player only: faces the position that lorvotro.getXY returns for a tile, using the
        /// same atan2 formula, and keeps the angle in __huongGoc.
        /// </summary>
        public void chuyenHuongTheoPos(int px, int py)
        {
            if (!this.isMe)
            {
                return;
            }
            Vector2 xy = lorvotro.getXY(px, py);
            this.__huongGoc = (180 + (int)(Mathf.Atan2(base.transform.localPosition.x - xy.x, base.transform.localPosition.z - xy.y) / 0.017453292f));
            this.changeRotate(0, this.__huongGoc, 0);
        }


        /// <summary>
        /// Tiles walked in the current movement. The count survives walker restarts and is reset
        /// when the movement ends; 2 or more enables the 500 speed.
        /// </summary>
        private int chayduocmaybuoc;

        private Vector3 lastposfun;


            

        public int __huongGoc;

        private float lastTimeMove;

        /// <summary>
        /// Walker for other characters. Unlike StepByStep, it runs the wing animation fast for the
        /// whole walk and keeps isMove set on every frame of each glide. It does not stop early for
        /// skills, and it exits without cleanup if the path is removed. At the end it sets
        /// isWaiteMove so the next SetPath starts at once, clears movement only when needStop is
        /// set, and stamps lastTimeMove for CheckNeedStop.
        /// </summary>
        protected IEnumerator StepByStepOther()
        {
            setspeedWingMove(true);
            State.aasit.boneid = 0;
            if (this.State.CurrentStateOfPath == -1)
            {
                if (this.CurrentPath != null)
                {
                    if (this.CurrentPath.Length != 0)
                    {
                        this.State.CurrentStateOfPath = 0;
                        if (isMe)
                        {
                            newUIByVelvevel.checkCloseUIWhenMove();
                        }
                        int LengthPath = this.CurrentPath.Length;
                        if (!this.State.isMove)
                        {
                            this.State.isMove = true;
                            checkBoneMeshWhenMoveSwim(true);
                            if (this.EventStartMove != null)
                            {
                                this.EventStartMove(this.Data);
                            }
                        }
                        if (LengthPath > 1)
                        {
                            needStop = true;
                        }
                        this.lastStartMove = Time.time;
                        while (this.State.CurrentStateOfPath < LengthPath)
                        {
                            MuCoord newcoord = this.CurrentPath[this.State.CurrentStateOfPath];
                            this.SetDir(Util.Map.GetDirectionFloat(this.Coord, newcoord), true);
                            this.Coord = newcoord;
                            this.lastPos = this.lastposfun;
                            this.checkIces();
                            this.lastposfun = new Vector3((float)this.Coord.x, (float)this.Coord.y);
                            float Speed = 400f;
                            if (!this.State.isSafe)
                            {
                                if (this.State.sudungthucuoi)
                                {
                                    Speed = 600f;
                                }
                                else
                                {
                                    if (this.State._sudungwing && (Config.myMapId < 30 || Config.myMapId >= 40))
                                    {
                                        Speed = 550f;
                                    }
                                    else
                                    {
                                        if (this.State.CurrentStateOfPath >= 2 || this.State._chaynhanh == 1 || this.chayduocmaybuoc >= 2)
                                        {
                                            Speed = 500f;
                                        }
                                        if (this.State.CurrentStateOfPath == 2 || this.chayduocmaybuoc == 2)
                                        {
                                            if (this.State._chaynhanh == 0)
                                            {
                                                this.State._chaynhanh = 1;
                                                this.State.capnhattrangthainhanvat();
                                            }
                                        }
                                    }
                                }
                                if (this.State.trungbang)
                                {
                                    Speed = Config.tocdodichuyentrungbang;
                                }
                            }
                            if (this.isDie)
                            {
                                yield break;
                            }
                            while (this.Data.Position != base.transform.localPosition)
                            {
                                if (this.isDie)
                                {
                                    yield break;
                                }
                                if (!this.State.isMove)
                                {
                                    this.State.isMove = true;
                                }
                                base.transform.localPosition = Vector3.MoveTowards(base.transform.localPosition, this.Data.Position, Time.deltaTime * Speed);
                                yield return null;
                            }
                            if (this.State.CurrentStateOfPath == -1)
                            {
                                this.State.CurrentStateOfPath = 0;
                            }
                            else
                            {
                                this.State.CurrentStateOfPath++;
                            }
                            this.chayduocmaybuoc++;
                            if (this.CurrentPath == null)
                            {
                                yield break;
                            }
                            LengthPath = this.CurrentPath.Length;
                            this.checktungbuoc();
                        }
                        if (isMe)
                        {
                            newUIByVelvevel.updateUIWhenNewPos(Coord.x, Coord.y);
                            Config.dProtocols.sendMyPos(this.Coord.x, this.Coord.y);
                        }
                        
                        if (this.isWaiteMove)
                        {
                            this.gotoPos(this.waitCoord);
                            this.isWaiteMove = false;
                            this.setspeedWingMove(false);
                            yield break;
                        }
                        this.isWaiteMove = true;
                        checkBoneMeshWhenMoveSwim(false);
                        if (this.needStop)
                        {
                            this.chayduocmaybuoc = 0;
                            State.isMove = false;
                            this.needStop = false;
                        }
                        this.checksitdown();
                        this.lastTimeMove = Time.time;
                        this.setspeedWingMove(false);
                        this.checktungbuoc();
                        yield break;
                    }
                }
            }
            yield break;
        }

        /// <summary>
        /// After each tile, the helper pet and the quatinh pet reposition to follow.
        /// </summary>
        private void checktungbuoc()
        {
            if (this.State.helpercl != null)
            {
                this.State.helpercl.checkVitriPet();
            }
            if (this.State.quatinh != null)
            {
                this.State.quatinh.checkVitriPet();
            }
        }

        /// <summary>
        /// True once the queued skill's target is within the skill's dist; only skills with target
        /// 1 can end a walk early.
        /// </summary>
        private bool checkXemDuocAttackChua()
        {
            if (this.needattackSkill)
            {
                if (skillClass.skillArr[this.idskillforneed].target == 1)
                {
                    if (Config.lockPlayer != -1)
                    {
                        float num = gamerClass.getkhoangcach(World.arr[Config.lockPlayer].obj.Coord.x, World.arr[Config.lockPlayer].obj.Coord.y, this.Coord.x, this.Coord.y);
                        int dist = skillClass.skillArr[this.idskillforneed].dist;
                        if (num <= (float)dist)
                        {
                            return true;
                        }
                    }
                    else
                    {
                        if (Config.lockMonster == -1)
                        {
                            return false;
                        }
                        float num2 = gamerClass.getkhoangcach(Config.velvevelMonsterClass.velvevelMonster[Config.lockMonster].obj.myCord.x, Config.velvevelMonsterClass.velvevelMonster[Config.lockMonster].obj.myCord.y, this.Coord.x, this.Coord.y);
                        int dist2 = skillClass.skillArr[this.idskillforneed].dist;
                        if (num2 <= (float)dist2)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Resumes what the walk was for: a pending normal attack first, otherwise a queued skill.
        /// </summary>
        private bool checkattacknormal()
        {
            if (this.needattackNormal)
            {
                return this.attackNormal(-1);
            }
            if (this.needattackSkill)
            {
                this.playActionOfSkill(this.idskillforneed);
            }
            return false;
        }

        /// <summary>
        /// Last fast or normal request made to setspeedWingMove; checkMoveStop uses it to slow the
        /// wing once standing.
        /// </summary>
        private bool isspeedwing;

        /// <summary>
        /// Sets the wing animation "Take 001" to three times
        /// Config.AnimationSpeedWorldObjectsPlayer while moving, or back to normal otherwise. Safe
        /// zones always get normal speed. Without a wing, nothing changes.
        /// </summary>
        private void setspeedWingMove(bool what)
        {
            if (winggo == null)
            {
                return;
            }
            this.isspeedwing = what;
            if (what && State.isSafe)
            {
                what = false;
            }
            if (winggo.animation != null)
            {
                if (what)
                {
                    if (winggo.animation["Take 001"])
                    {
                        winggo.animation["Take 001"].speed = Config.AnimationSpeedWorldObjectsPlayer * 3f;
                    }
                }
                else
                {
                    if (winggo.animation["Take 001"])
                    {
                        winggo.animation["Take 001"].speed = Config.AnimationSpeedWorldObjectsPlayer;
                    }
                }
            }
        }
    }
}
