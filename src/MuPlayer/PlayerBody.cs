/*
 * Builds the visible model of one player and keeps it in step with what the player wears: a body
 * container of swappable part meshes, two weapon anchors, a wing anchor and helper objects, all
 * under this GameObject. InitBody makes the containers and CreateBody loads the default parts for
 * a class. sudungitems and removeItemsGi swap a default part for an item mesh and back, and
 * checkmeshBoneControll then looks up the hand, spine and head bones again from the Armor or Pant
 * skeleton. CreateWeapon and createWing instantiate meshes described by
 * ItemsClass.itemAr[gr].itGr[id], and trangthaiitemSafe and checkBoneMeshWhenMoveSwim move the
 * weapon anchors between the hand bones and the spine bone Bone01 by State.isSafe, swim zone and
 * weapon type. updateTrangThaiSome writes animation numbers into State, and the active flags on
 * the pObjectItems fields plus the child names under body and the anchors are the state these
 * methods share.
 */
using System;
using UnityEngine;
using Util;

namespace MuPlayer
{
    /// <summary>
    /// Extends WorldScene. Most methods below read State, aIndex and the slot records, and expect
    /// InitBody to have run so that body and the anchors exist.
    /// </summary>
    public class PlayerBody : WorldScene
    {
        /// <summary>
        /// Per-slot equipment records. gr and id index ItemsClass.itemAr[gr].itGr[id], level feeds
        /// the level-15 effect check, and active is 1 while the item mesh is worn and 0 after
        /// removeItemsGi.
        /// </summary>
        public pObjectItems iArmor;
        public pObjectItems iHelm;
        public pObjectItems iPant;
        public pObjectItems iGlove;
        public pObjectItems iBoot;
        /// <summary>
        /// Weapon records for the two anchors: ivktrai pairs with handtrai, found under the L Hand
        /// bone, and ivkphai with handphai, found under the R Hand bone. Their own type field picks
        /// the anchor offsets, and removeVukhi sets it to -1 so an emptied hand falls to the
        /// default offsets.
        /// </summary>
        public pObjectItems ivktrai;
        public pObjectItems ivkphai;
        public pObjectItems ihelpher;
        public pObjectItems ivktrairf;
        public pObjectItems ivkphairf;
        /// <summary>
        /// Wing record read by createWing to find the wing mesh and its scale.
        /// </summary>
        public pObjectItems iwing;
        /// <summary>
        /// Index of this player in World.arr. When it differs from Config._aIndex and
        /// Config.hiennguoichoi is false, meshes made by AttachDetail, AttachVukhi and
        /// sudungvukhiRF start inactive.
        /// </summary>
        public int aIndex;
        public PlayerData Data;
        public bool doidich = false;
        /// <summary>
        /// Shared flags and animation numbers. isSafe and isSwimZone pick the weapon placement,
        /// _sudungwing guards createWing and removeWing, and updateTrangThaiSome fills dungYen,
        /// diChuyen, diChuyen1, AttackNo and Attack.
        /// </summary>
        public PlayerState State;
        GameObject playerx;
        /// <summary>
        /// Container for the part meshes. Default parts are named after the slot (Armor, Pant,
        /// Helm, Glove, Boot) and worn items after the slot plus _item. Every FindChild lookup in
        /// this class depends on those names.
        /// </summary>
        public GameObject body;
        public GameObject textnameGO;
        /// <summary>
        /// Container created next to body. sudungitems and removeItemsGi move it under body before
        /// an Armor or Pant mesh is destroyed.
        /// </summary>
        public GameObject weapon;
        /// <summary>
        /// vukhitaytrai and vukhitayphai hold weapon meshes named vktraicon and vkphaicon, wing
        /// holds the wing mesh named wingwingwing, and cobanghoi follows wing onto Bone01. They get
        /// parented to bones of a body mesh, and checksomemiss recreates any of them that is gone.
        /// </summary>
        public GameObject vukhitaytrai, vukhitayphai, helper, wing, cobanghoi;
        public GameObject agentagent;
        /// <summary>
        /// effectvukhisum component, replaced on each call of sudungvukhilabuasum.
        /// </summary>
        public effectvukhisum vksum;
        /// <summary>
        /// Bone targets set by checkmeshBoneControll. handtrai and handphai receive the weapon
        /// anchors when not safe. wingwing, Bone01 under the spine, receives wing and cobanghoi,
        /// and also both weapon anchors in safe or swim placement.
        /// </summary>
        Transform handtrai;
        Transform handphai;
        Transform wingwing, hantraiSafe, hanphaiSafe;
        /// <summary>
        /// Head bone, found by checkmeshBoneControll in the same skeleton as the hands.
        /// </summary>
        public Transform headPos;

        /// <summary>
        /// Prefab paths of the default parts. CreateBody fills them so that removeItemsGi can
        /// reload a default part that an item replaced.
        /// </summary>
        string _sArmor, _sHelm, _sGlove, _sBoot, _sPant;
        int xyx = 0;
        /// <summary>
        /// Default part instances created by CreateBody or reloaded by removeItemsGi.
        /// </summary>
        public GameObject _armor, _pant, _glove, _boot, _helm;
        /// <summary>
        /// Item part instances from sudungitems. They hold null when AttachDetail finds no item
        /// mesh.
        /// </summary>
        public GameObject _armor_item, _pant_item, _glove_item, _boot_item, _helm_item;
        /// <summary>
        /// Side-specific weapon meshes made by sudungvukhiRF from lgo or rgo. They sit under body
        /// rather than under an anchor, and removeVukhi destroys them.
        /// </summary>
        public GameObject Vukhitrai_rf;
        public GameObject Vukhiphai_rf;
        public PlayerBody.structOfItem[] dStructItems;
        public ItemsClass.arrayMyItems[] velvevelItemOther;
        /// <summary>
        /// Root of the part whose skeleton supplied the current bone references.
        /// </summary>
        public Transform masterBone;
        /// <summary>
        /// Last weapon meshes returned by AttachVukhi in CreateWeapon, plus their "eff" holders,
        /// which exist only when the item has an active effect.
        /// </summary>
        public GameObject vukhitraigogogo, vukhiphaigogogo, effvkphai, effvktrai;
        public GameObject winggo;
        /// <summary>
        /// Instances of Config.wingswordrf attached to a hand bone of an lgo or rgo weapon whose nw
        /// is 1.
        /// </summary>
        GameObject wingvkt, wingvkp;
        /// <summary>
        /// Name of the part whose Bip01 skeleton checkmeshBoneControll uses, "Armor" or "Pant".
        /// sudungitems points it at a part that is not about to be destroyed: Object.Destroy only
        /// removes the old part at the end of the frame, and FindChild would still return it until
        /// then.
        /// </summary>
        string lastBonemesh = "Armor";

        /// <summary>
        /// Creates the containers and anchors under this GameObject. updateTrangThaiSome runs
        /// partway through and does nothing while State is null or Config.stageState is not 3. The
        /// "agent" object is made last and can later be replaced by makeAngel.
        /// </summary>
        protected void InitBody()
        {
            // CreateContainer offsets body by -Config.PlayerCenter, while the Weapon container is
            // created without an offset.
            body = CreateContainer("Body");
            weapon = CreateContainer1("Weapon");
            vukhitaytrai = GO.Create("vktrai", gameObject.transform);
            vukhitayphai = GO.Create("vkphai", gameObject.transform);
            wing = GO.Create("wing", gameObject.transform);
            cobanghoi = GO.Create("cobanghoi", gameObject.transform);
            helper = GO.Create("helper", gameObject.transform);
            updateTrangThaiSome();
            agentagent = GO.Create("agent", gameObject.transform);
        }
        /// <summary>
        /// Equips the part slot named by dogi: "Armor", "Pant", "Helm", "Glove" or "Boot". Any
        /// other string changes only xyx and lastBonemesh. Depending on the item's model value, the
        /// item mesh is added beside or instead of the default part.
        /// </summary>
        protected void sudungitems(string dogi)
        {
            if (xyx == 0)
                xyx = 1;
            else
                xyx = 0;

            // Example: equipping Armor sets lastBonemesh to "Pant", so bones are read from the
            // Pant or Pant_item skeleton while the Armor mesh is destroyed. Every other slot sets
            // it to "Armor".
            if (dogi == "Armor")
                lastBonemesh = "Pant";
            else
                lastBonemesh = "Armor";
            if (dogi == "Armor")
            {
                // A worn slot must first be cleared with removeItemsGi. This return leaves the
                // active flag and the meshes as they are.
                if (iArmor.active == 1)
                {
                    print("Dang su dung Ao. Phai thao armor ra truoc");
                    return;
                }
                else
                {
                    iArmor.active = 1;
                    // When the item's model is not 1, the default Armor part is destroyed and
                    // replaced by the item. With model 1 the default part stays and the item is
                    // added on top of it.
                    if (ItemsClass.itemAr[iArmor.gr].itGr[iArmor.id].model != 1)
                    {
                        GameObject körpermap123 = body.transform.FindChild("Armor").gameObject;
                        weapon.transform.parent = body.transform;
                        UnityEngine.Object.Destroy(körpermap123);

                        // Rebinds the bones and places the weapon anchors again after the part
                        // change.
                        checkmeshBoneControll();
                    }
                    // gr and id are set, so AttachDetail instantiates the item's cached mesh and
                    // does not read the file argument. A level of 15 or more adds effItems15Check.
                    _armor_item = AttachDetail(body, "Armor_item", ItemsClass.itemAr[iArmor.gr].itGr[iArmor.id].file, iArmor.gr, iArmor.id, iArmor.level);
                }
            }
            else if (dogi == "Pant")
            {
                if (iPant.active == 1)
                {
                    print("Dang su dung pant. Phai thao pant ra truoc");
                    return;
                }
                else
                {
                    iPant.active = 1;
                    // Same rule as Armor: a model other than 1 replaces the default Pant part, and
                    // lastBonemesh is "Armor" at this point.
                    if (ItemsClass.itemAr[iPant.gr].itGr[iPant.id].model != 1)
                    {
                        GameObject beinkörper123 = body.transform.FindChild("Pant").gameObject;
                        weapon.transform.parent = body.transform;
                        UnityEngine.Object.Destroy(beinkörper123);
                        checkmeshBoneControll();
                    }
                    _pant_item = AttachDetail(body, "Pant_item", ItemsClass.itemAr[iPant.gr].itGr[iPant.id].file, iPant.gr, iPant.id, iPant.level);
                }
            }
            else if (dogi == "Helm")
            {
                if (iHelm.active == 1)
                {
                    print("Dang su dung helm. Phai thao Helm ra truoc");
                    return;
                }
                else
                {
                    iHelm.active = 1;
                    // Helm, Glove and Boot never supply the skeleton, so replacing them needs no
                    // bone rebinding.
                    if (ItemsClass.itemAr[iHelm.gr].itGr[iHelm.id].model != 1)
                    {
                        GameObject kopfbodyx123 = body.transform.FindChild("Helm").gameObject;
                        UnityEngine.Object.Destroy(kopfbodyx123);
                    }
                    _helm_item = AttachDetail(body, "Helm_item", ItemsClass.itemAr[iHelm.gr].itGr[iHelm.id].file, iHelm.gr, iHelm.id, iHelm.level);
                }
            }
            else if (dogi == "Glove")
            {
                if (iGlove.active == 1)
                {
                    print("Dang su dung glove. Phai thao glove ra truoc");
                    return;
                }
                else
                {
                    iGlove.active = 1;
                    if (ItemsClass.itemAr[iGlove.gr].itGr[iGlove.id].model != 1)
                    {
                        GameObject handbodyx123 = body.transform.FindChild("Glove").gameObject;
                        UnityEngine.Object.Destroy(handbodyx123);
                    }
                    _glove_item = AttachDetail(body, "Glove_item", ItemsClass.itemAr[iGlove.gr].itGr[iGlove.id].file, iGlove.gr, iGlove.id, iGlove.level);
                }
            }
            else if (dogi == "Boot")
            {
                if (iBoot.active == 1)
                {
                    print("Dang su dung boot. Phai thao boot ra truoc");
                    return;
                }
                else
                {
                    iBoot.active = 1;
                    if (ItemsClass.itemAr[iBoot.gr].itGr[iBoot.id].model != 1)
                    {
                        GameObject schuebodyx123 = body.transform.FindChild("Boot").gameObject;
                        UnityEngine.Object.Destroy(schuebodyx123);
                    }
                    _boot_item = AttachDetail(body, "Boot_item", ItemsClass.itemAr[iBoot.gr].itGr[iBoot.id].file, iBoot.gr, iBoot.id, iBoot.level);
                }
            }
        }
        /// <summary>
        /// Takes off the item worn in the named slot and restores the default part. A slot that is
        /// not active, or an unknown name, returns with nothing changed.
        /// </summary>
        protected void removeItemsGi(string itemgi)
        {
            if (itemgi == "Armor")
            {
                if (iArmor.active == 0)
                {
                    return;
                }
                else
                {
                    iArmor.active = 0;
                    // The item mesh is looked up by the slot name plus _item, the name sudungitems
                    // gave it.
                    GameObject arm = body.transform.FindChild("Armor_item").gameObject;
                    weapon.transform.parent = body.transform;
                    UnityEngine.Object.Destroy(arm);
                    // The default part is reloaded from _sArmor only when the item had replaced
                    // it. With a model 1 item the default Armor was kept and is reused.
                    if (body.transform.FindChild("Armor") == null)
                        _armor = AttachDetail(body, "Armor", _sArmor);
                    // Armor and Pant can hold the skeleton, so bones and anchors are looked up
                    // again after the change.
                    checkmeshBoneControll();
                }
            }
            else if (itemgi == "Pant")
            {
                if (iPant.active == 0)
                {
                    return;
                }
                else
                {
                    iPant.active = 0;
                    GameObject pant = body.transform.FindChild("Pant_item").gameObject;
                    weapon.transform.parent = body.transform;
                    UnityEngine.Object.Destroy(pant);
                    if (body.transform.FindChild("Pant") == null)
                        _pant = AttachDetail(body, "Pant", _sPant);
                    checkmeshBoneControll();
                }
            }
            else if (itemgi == "Helm")
            {

                if (iHelm.active == 0)
                {
                    return;
                }
                else
                {
                    iHelm.active = 0;
                    GameObject helm = body.transform.FindChild("Helm_item").gameObject;
                    UnityEngine.Object.Destroy(helm);
                    // This branch returns when the default Helm still exists and reloads it from
                    // _sHelm otherwise. The end state matches the other slots.
                    if (body.transform.FindChild("Helm"))
                    {
                        return;
                    }
                    else
                    {
                        _helm = AttachDetail(body, "Helm", _sHelm);
                    }
                }
            }
            else if (itemgi == "Glove")
            {
                if (iGlove.active == 0)
                {
                    return;
                }
                else
                {

                    iGlove.active = 0;
                    GameObject glove = body.transform.FindChild("Glove_item").gameObject;
                    UnityEngine.Object.Destroy(glove);
                    // Glove and Boot do not feed checkmeshBoneControll, so no rebinding follows.
                    if (body.transform.FindChild("Glove") == null)
                        _glove = AttachDetail(body, "Glove", _sGlove);
                }
            }
            else if (itemgi == "Boot")
            {
                if (iBoot.active == 0)
                {
                    return;
                }
                else
                {
                    iBoot.active = 0;
                    GameObject boot = body.transform.FindChild("Boot_item").gameObject;
                    UnityEngine.Object.Destroy(boot);
                    if (body.transform.FindChild("Boot") == null)
                        _boot = AttachDetail(body, "Boot", _sBoot);
                }
            }
        }
        /// <summary>
        /// Forwards to CreateWeapon. taynao "trai" builds on the vukhitaytrai anchor, and any other
        /// string builds on vukhitayphai.
        /// </summary>
        protected void sudungvukhiBody(string taynao, int pos = -1)
        {
            CreateWeapon(taynao, pos);
        }
        /// <summary>
        /// Loads the default parts for Class. Index i picks which path field is stored, while
        /// consist[i] becomes the child name that sudungitems and removeItemsGi look up.
        /// Util.Player.BodyConsist must therefore list Armor, Boot, Glove, Helm and Pant in that
        /// order, and entries past index 4 are skipped.
        /// </summary>
        protected void CreateBody(Util.Player.Class Class)
        {
            string[] consist = Util.Player.BodyConsist;
            for (int i = 0; i < Util.Player.BodyConsist.Length; i++)
            {
                if (i == 0)
                {
                    // Util.File.BodyStorageDir gives the prefab path that is kept in _sArmor for
                    // later reloads.
                    _sArmor = Util.File.BodyStorageDir(Class, consist[i]);
                    _armor = AttachDetail(body, consist[i], _sArmor);
                }
                else if (i == 1)
                {
                    _sBoot = Util.File.BodyStorageDir(Class, consist[i]);
                    _boot = AttachDetail(body, consist[i], _sBoot);
                }
                else if (i == 2)
                {
                    _sGlove = Util.File.BodyStorageDir(Class, consist[i]);
                    _glove = AttachDetail(body, consist[i], _sGlove);
                }
                else if (i == 3)
                {
                    _sHelm = Util.File.BodyStorageDir(Class, consist[i]);
                    _helm = AttachDetail(body, consist[i], _sHelm);
                }
                else if (i == 4)
                {
                    _sPant = Util.File.BodyStorageDir(Class, consist[i]);
                    _pant = AttachDetail(body, consist[i], _sPant);
                }
            }
            // Xac dinh cac bone chinh (set)
            checkmeshBoneControll();
        }
        /// <summary>
        /// Adds the "Player/Angel" prefab under body as "ducagent", which makes AttachDetail pass 2
        /// to PlayerDetail.Init. AgentClass.setup then receives aIndex. The empty "agent" object
        /// from InitBody is no longer referenced by agentagent afterwards.
        /// </summary>
        public void makeAngel()
        {
            agentagent = AttachDetail(body, "ducagent", "Player/Angel");
            agentagent.AddComponent<AgentClass>().setup(aIndex);
        }
        /// <summary>
        /// Finds the bone targets and re-parents the anchors. The default part named lastBonemesh
        /// is tried first and its _item version second; if neither exists, the previous bone
        /// references are kept. trangthaiitemSafe can call back here only when checksomemiss
        /// reports a missing anchor, and the checksomemiss call at the top has already recreated
        /// them, so the recursion stops.
        /// </summary>
        void checkmeshBoneControll()
        {
            // The anchors must exist before they are re-parented below.
            checksomemiss();
            // Transform's implicit bool is false for a missing child, so this is a presence test.
            if (body.transform.FindChild(lastBonemesh))
            {
                masterBone = body.transform.FindChild(lastBonemesh);
                // The hand targets are child bones named hand_bofdgne01 and knife_gdf under the L
                // Hand and R Hand bones of the Bip01 hierarchy. A model without those exact names
                // leaves the reference null.
                handtrai = body.transform.FindChild(lastBonemesh + "/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 L Clavicle/Bip01 L UpperArm/Bip01 L Forearm/Bip01 L Hand/hand_bofdgne01");
                handphai = body.transform.FindChild(lastBonemesh + "/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 R Clavicle/Bip01 R UpperArm/Bip01 R Forearm/Bip01 R Hand/knife_gdf");
                // wingwing is Bone01, directly under the spine bone.
                wingwing = body.transform.FindChild(lastBonemesh + "/Bip01/Bip01 Pelvis/Bip01 Spine/Bone01");
                headPos = body.transform.FindChild(lastBonemesh + "/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 Head");
            }
            else if (body.transform.FindChild(lastBonemesh + "_item"))
            {
                // Same bone paths as above, but under the item mesh that replaced the default
                // part.
                handtrai = body.transform.FindChild(lastBonemesh + "_item/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 L Clavicle/Bip01 L UpperArm/Bip01 L Forearm/Bip01 L Hand/hand_bofdgne01");
                handphai = body.transform.FindChild(lastBonemesh + "_item/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 R Clavicle/Bip01 R UpperArm/Bip01 R Forearm/Bip01 R Hand/knife_gdf");
                wingwing = body.transform.FindChild(lastBonemesh + "_item/Bip01/Bip01 Pelvis/Bip01 Spine/Bone01");
                headPos = body.transform.FindChild(lastBonemesh + "_item/Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 Head");
                masterBone = body.transform.FindChild(lastBonemesh + "_item");
            }
            // Weapons are placed for the current safe flag before wing and cobanghoi are moved.
            trangthaiitemSafe(State.isSafe);
            // wing and cobanghoi sit on Bone01 at zero local offset and identity rotation.
            wing.transform.parent = wingwing.transform;
            wing.transform.localPosition = Vector3.zero;
            wing.transform.localRotation = Quaternion.identity;
            wing.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
            cobanghoi.transform.parent = wingwing.transform;
            cobanghoi.transform.localPosition = Vector3.zero;
            cobanghoi.transform.localRotation = Quaternion.identity;
            cobanghoi.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
        }
        /// <summary>
        /// Re-places the weapon anchors while in a swim zone and returns at once outside one. With
        /// movekhong true, no wing in use and not safe, both anchors go on Bone01 with the swim
        /// offsets. With movekhong true, no wing and safe, nothing changes. In every other case the
        /// placement matches trangthaiitemSafe for the current safe flag.
        /// </summary>
        public void checkBoneMeshWhenMoveSwim(bool movekhong)
        {
            if (!State.isSwimZone)
                return;
            if (movekhong && !State._sudungwing)
            {
                // The swim offsets below are the same values trangthaiitemSafe uses for safe
                // placement, so a moving swimmer without a wing carries weapons as in a safe zone.
                if (State.isSwimZone && !State.isSafe)
                {
                    // == Vu khi trai
                    vukhitaytrai.transform.parent = wingwing.transform;
                    vukhitaytrai.transform.localPosition = Vector3.zero;
                    vukhitaytrai.transform.localRotation = Quaternion.identity;
                    vukhitaytrai.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
                    // == Vu khi phai
                    vukhitayphai.transform.parent = wingwing.transform;
                    vukhitayphai.transform.localPosition = Vector3.zero;
                    vukhitayphai.transform.localRotation = Quaternion.identity;
                    vukhitayphai.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
                    // The offset goes on the weapon mesh child, not on the anchor. It is skipped
                    // when no vkphaicon child exists, which includes weapons built by
                    // sudungvukhiRF, since those live under body.
                    if (vukhitayphai.transform.FindChild("vkphaicon"))
                    {
                        // 1:Loai Kiem|2:Loai Dao|3:Loai Cung|4:Loai So|5:LoaiGayCorcQuia|6:Giao|7:gay|8:Shield(Duy trái bắt bằng giáo)|9:Book|0:Staff|11:Loai K++|12:Rikem
                        if (ivkphai.type == 11)
                        {
                            vukhitayphai.transform.FindChild("vkphaicon").transform.localPosition = new Vector3(20, 30, 45);
                            vukhitayphai.transform.FindChild("vkphaicon").transform.localEulerAngles = new Vector3(270, 200, 0);
                        }
                        else if (ivkphai.type == 12)
                        {
                            vukhitayphai.transform.FindChild("vkphaicon").transform.localPosition = new Vector3(0, 30, 0);
                            vukhitayphai.transform.FindChild("vkphaicon").transform.localEulerAngles = new Vector3(0, 145, 90);
                        }
                        else
                        {

                            vukhitayphai.transform.FindChild("vkphaicon").transform.localPosition = new Vector3(22, 30, 45);
                            vukhitayphai.transform.FindChild("vkphaicon").transform.localEulerAngles = new Vector3(0, 200, 90);
                        }

                    }
                    // Left weapon offsets depend on ivktrai.type. For example, type 4 gives local
                    // position (15, 25, -25) and Euler (0, 245, 270), and types other than 4, 10
                    // and 12 share (-15, 30, 45).
                    if (vukhitaytrai.transform.FindChild("vktraicon"))
                    {
                        // 1:Loai Kiem|2:Loai Dao|3:Loai Cung|4:Loai So|5:LoaiGayCorcQuia|6:Giao|7:gay|8:Shield(Duy trái bắt bằng giáo)|9:Book|0:Staff|11:Loai K++|12:Rikem
                        if (ivktrai.type == 4)
                        {
                            vukhitaytrai.transform.FindChild("vktraicon").transform.localPosition = new Vector3(15, 25, -25);
                            vukhitaytrai.transform.FindChild("vktraicon").transform.localEulerAngles = new Vector3(0, 245, 270);
                        }
                        else if (ivktrai.type == 10)
                        {
                            vukhitaytrai.transform.FindChild("vktraicon").transform.localPosition = new Vector3(0, 30, 0);
                            vukhitaytrai.transform.FindChild("vktraicon").transform.localEulerAngles = new Vector3(0, 15, 90);
                        }
                        else if (ivktrai.type == 12)
                        {
                            vukhitaytrai.transform.FindChild("vktraicon").transform.localPosition = new Vector3(-10, 30, 0);
                            vukhitaytrai.transform.FindChild("vktraicon").transform.localEulerAngles = new Vector3(0, 160, 90);
                        }
                        else
                        {
                            vukhitaytrai.transform.FindChild("vktraicon").transform.localPosition = new Vector3(-15, 30, 45);
                            vukhitaytrai.transform.FindChild("vktraicon").transform.localEulerAngles = new Vector3(0, 160, 90);
                        }
                    }
                }
            }
            else
            {
                // Reached when movekhong is false or a wing is in use.
                if (!State.isSafe)
                {
                    // A type 12 weapon stays on Bone01 even outside a safe zone, while other types
                    // go to the hand bone.
                    if (ivkphai.type == 12)
                    {
                        // == Vu khi phai
                        vukhitayphai.transform.parent = wingwing.transform;
                        vukhitayphai.transform.localPosition = Vector3.zero;
                        vukhitayphai.transform.localRotation = Quaternion.identity;
                        vukhitayphai.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
                    }
                    else
                    {
                        // == Vu khi phai
                        vukhitayphai.transform.parent = handphai.transform;
                        vukhitayphai.transform.localPosition = Vector3.zero;
                        vukhitayphai.transform.localRotation = Quaternion.identity;
                        vukhitayphai.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
                    }
                    if (ivktrai.type == 12)
                    {
                        // == Vu khi trai
                        vukhitaytrai.transform.parent = wingwing.transform;
                        vukhitaytrai.transform.localPosition = Vector3.zero;
                        vukhitaytrai.transform.localRotation = Quaternion.identity;
                        vukhitaytrai.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
                    }
                    else
                    {
                        // == Vu khi trai
                        vukhitaytrai.transform.parent = handtrai.transform;
                        vukhitaytrai.transform.localPosition = Vector3.zero;
                        vukhitaytrai.transform.localRotation = Quaternion.identity;
                        vukhitaytrai.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);

                    }
                    // In a hand, the mesh child sits at zero with Euler (90, 0, 0), the pose
                    // AttachVukhi gives new weapons. Type 12 is the exception and keeps its Bone01
                    // offset.
                    if (vukhitayphai.transform.FindChild("vkphaicon"))
                    {
                        if (ivkphai.type == 12)
                        {
                            vukhitayphai.transform.FindChild("vkphaicon").transform.localPosition = new Vector3(0, 30, 0);
                            vukhitayphai.transform.FindChild("vkphaicon").transform.localEulerAngles = new Vector3(0, 145, 90);
                        }
                        else
                        {
                            vukhitayphai.transform.FindChild("vkphaicon").transform.localPosition = new Vector3(0, 0, 0);
                            vukhitayphai.transform.FindChild("vkphaicon").transform.localEulerAngles = new Vector3(90, 0, 0);
                        }
                    }
                    if (vukhitaytrai.transform.FindChild("vktraicon"))
                    {

                        if (ivktrai.type == 12)
                        {
                            vukhitaytrai.transform.FindChild("vktraicon").transform.localPosition = new Vector3(-10, 30, 0);
                            vukhitaytrai.transform.FindChild("vktraicon").transform.localEulerAngles = new Vector3(0, 160, 90);
                        }
                        else
                        {
                            vukhitaytrai.transform.FindChild("vktraicon").transform.localPosition = new Vector3(0, 0, 0);
                            vukhitaytrai.transform.FindChild("vktraicon").transform.localEulerAngles = new Vector3(90, 0, 0);
                        }
                    }
                }
                else
                {

                    // == Vu khi trai
                    vukhitaytrai.transform.parent = wingwing.transform;
                    // Safe placement inside the swim zone: both anchors go on Bone01 with the same
                    // offsets as trangthaiitemSafe(true).
                    vukhitaytrai.transform.localPosition = Vector3.zero;
                    vukhitaytrai.transform.localRotation = Quaternion.identity;
                    vukhitaytrai.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
                    // == Vu khi phai
                    vukhitayphai.transform.parent = wingwing.transform;
                    vukhitayphai.transform.localPosition = Vector3.zero;
                    vukhitayphai.transform.localRotation = Quaternion.identity;
                    vukhitayphai.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
                    if (vukhitayphai.transform.FindChild("vkphaicon"))
                    {
                        // 1:Loai Kiem|2:Loai Dao|3:Loai Cung|4:Loai So|5:LoaiGayCorcQuia|6:Giao|7:gay|8:Shield(Duy trái bắt bằng giáo)|9:Book|0:Staff|11:Loai K++|12:Rikem
                        if (ivkphai.type == 11)
                        {
                            vukhitayphai.transform.FindChild("vkphaicon").transform.localPosition = new Vector3(20, 30, 45);
                            vukhitayphai.transform.FindChild("vkphaicon").transform.localEulerAngles = new Vector3(270, 200, 0);
                        }
                        else if (ivkphai.type == 12)
                        {
                            vukhitayphai.transform.FindChild("vkphaicon").transform.localPosition = new Vector3(0, 30, 0);
                            vukhitayphai.transform.FindChild("vkphaicon").transform.localEulerAngles = new Vector3(0, 145, 90);
                        }
                        else
                        {
                            vukhitayphai.transform.FindChild("vkphaicon").transform.localPosition = new Vector3(22, 30, 45);
                            vukhitayphai.transform.FindChild("vkphaicon").transform.localEulerAngles = new Vector3(0, 200, 90);
                        }

                    }
                    if (vukhitaytrai.transform.FindChild("vktraicon"))
                    {
                        // 1:Loai Kiem|2:Loai Dao|3:Loai Cung|4:Loai So|5:LoaiGayCorcQuia|6:Giao|7:gay|8:Shield(Duy trái bắt bằng giáo)|9:Book|0:Staff|11:Loai K++|12:Rikem
                        if (ivktrai.type == 10)
                        {
                            vukhitaytrai.transform.FindChild("vktraicon").transform.localPosition = new Vector3(0, 30, 0);
                            vukhitaytrai.transform.FindChild("vktraicon").transform.localEulerAngles = new Vector3(0, 15, 90);
                        }
                        else if (ivktrai.type == 4)
                        {
                            vukhitaytrai.transform.FindChild("vktraicon").transform.localPosition = new Vector3(15, 25, -25);
                            vukhitaytrai.transform.FindChild("vktraicon").transform.localEulerAngles = new Vector3(0, 245, 270);
                        }
                        else if (ivktrai.type == 12)
                        {
                            vukhitaytrai.transform.FindChild("vktraicon").transform.localPosition = new Vector3(-10, 30, 0);
                            vukhitaytrai.transform.FindChild("vktraicon").transform.localEulerAngles = new Vector3(0, 160, 90);
                        }
                        else
                        {
                            vukhitaytrai.transform.FindChild("vktraicon").transform.localPosition = new Vector3(-15, 30, 45);
                            vukhitaytrai.transform.FindChild("vktraicon").transform.localEulerAngles = new Vector3(0, 160, 90);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Recreates lost anchors under this GameObject. Unity's == null is also true for a
        /// destroyed object, so an anchor destroyed along with a body mesh is caught. Returns true
        /// when either weapon anchor or wing was missing; cobanghoi and helper are checked only in
        /// that case.
        /// </summary>
        bool checksomemiss()
        {
            if (vukhitayphai == null || vukhitaytrai == null || wing == null)
            {
                if (vukhitaytrai == null)
                    vukhitaytrai = GO.Create("vktrai", gameObject.transform);
                if (vukhitayphai == null)
                    vukhitayphai = GO.Create("vkphai", gameObject.transform);
                if (wing == null)
                    wing = GO.Create("wing", gameObject.transform);
                if (cobanghoi == null)
                    cobanghoi = GO.Create("cobanghoi", gameObject.transform);
                if (helper == null)
                    helper = GO.Create("helper", gameObject.transform);
                // true tells trangthaiitemSafe that the bones must be looked up again for the new
                // anchors.
                return true;
            }
            else
            {
                return false;
            }
        }
        /// <summary>
        /// Puts both weapon anchors on bones for the given safe flag. true sends both to Bone01
        /// with per-type offsets on the mesh child. false sends them to the hand bones, except type
        /// 12 weapons, which stay on Bone01. Called by checkmeshBoneControll and at the end of
        /// CreateWeapon.
        /// </summary>
        public void trangthaiitemSafe(bool antoankhong)
        {
            // When anchors had to be recreated, checkmeshBoneControll runs first and calls this
            // method again with State.isSafe. The placement below, done with antoankhong, is the
            // one that remains.
            if (checksomemiss())
            {
                checkmeshBoneControll();
            }
            // Stops with a printed message when an anchor is still missing after the rebuild.
            if (vukhitayphai == null || vukhitaytrai == null || wing == null)
            {
                print("Null ?");
                return;
            }
            else
            {
                // Safe placement example: ivkphai.type 11 puts the right mesh child at (20, 30,
                // 45) with Euler (270, 200, 0). Types other than 11 and 12 use (22, 30, 45) and
                // (0, 200, 90).
                if (antoankhong)
                {
                    // == Vu khi trai
                    vukhitaytrai.transform.parent = wingwing.transform;
                    vukhitaytrai.transform.localPosition = Vector3.zero;
                    vukhitaytrai.transform.localRotation = Quaternion.identity;
                    vukhitaytrai.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
                    // == Vu khi phai
                    vukhitayphai.transform.parent = wingwing.transform;
                    vukhitayphai.transform.localPosition = Vector3.zero;
                    vukhitayphai.transform.localRotation = Quaternion.identity;
                    vukhitayphai.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
                    if (vukhitayphai.transform.FindChild("vkphaicon"))
                    {
                        // 1:Loai Kiem|2:Loai Dao|3:Loai Cung|4:Loai So|5:LoaiGayCorcQuia|6:Giao|7:gay|8:Shield(Duy trái bắt bằng giáo)|9:Book|0:Staff|11:Loai K++|12:Rikem
                        if (ivkphai.type == 11)
                        {
                            vukhitayphai.transform.FindChild("vkphaicon").transform.localPosition = new Vector3(20, 30, 45);
                            vukhitayphai.transform.FindChild("vkphaicon").transform.localEulerAngles = new Vector3(270, 200, 0);
                        }
                        else if (ivkphai.type == 12)
                        {
                            vukhitayphai.transform.FindChild("vkphaicon").transform.localPosition = new Vector3(0, 30, 0);
                            vukhitayphai.transform.FindChild("vkphaicon").transform.localEulerAngles = new Vector3(0, 145, 90);
                        }
                        else
                        {

                            vukhitayphai.transform.FindChild("vkphaicon").transform.localPosition = new Vector3(22, 30, 45);
                            vukhitayphai.transform.FindChild("vkphaicon").transform.localEulerAngles = new Vector3(0, 200, 90);
                        }

                    }
                    if (vukhitaytrai.transform.FindChild("vktraicon"))
                    {
                        // 1:Loai Kiem|2:Loai Dao|3:Loai Cung|4:Loai So|5:LoaiGayCorcQuia|6:Giao|7:gay|8:Shield(Duy trái bắt bằng giáo)|9:Book|0:Staff|11:Loai K++|12:Rikem
                        if (ivktrai.type == 10)
                        {
                            vukhitaytrai.transform.FindChild("vktraicon").transform.localPosition = new Vector3(0, 30, 0);
                            vukhitaytrai.transform.FindChild("vktraicon").transform.localEulerAngles = new Vector3(0, 15, 90);
                        }
                        else if (ivktrai.type == 4)
                        {
                            vukhitaytrai.transform.FindChild("vktraicon").transform.localPosition = new Vector3(15, 25, -25);
                            vukhitaytrai.transform.FindChild("vktraicon").transform.localEulerAngles = new Vector3(0, 245, 270);
                        }
                        else if (ivktrai.type == 12)
                        {
                            vukhitaytrai.transform.FindChild("vktraicon").transform.localPosition = new Vector3(-10, 30, 0);
                            vukhitaytrai.transform.FindChild("vktraicon").transform.localEulerAngles = new Vector3(0, 160, 90);
                        }
                        else
                        {
                            vukhitaytrai.transform.FindChild("vktraicon").transform.localPosition = new Vector3(-15, 30, 45);
                            vukhitaytrai.transform.FindChild("vktraicon").transform.localEulerAngles = new Vector3(0, 160, 90);
                        }
                    }
                }
                else
                {
                    // Not safe: here the anchor itself moves, and the mesh child offsets follow
                    // below.
                    if (ivkphai.type == 12)
                    {
                        // == Vu khi phai
                        vukhitayphai.transform.parent = wingwing.transform;
                        vukhitayphai.transform.localPosition = Vector3.zero;
                        vukhitayphai.transform.localRotation = Quaternion.identity;
                        vukhitayphai.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
                    }
                    else
                    {
                        // == Vu khi phai
                        vukhitayphai.transform.parent = handphai.transform;
                        vukhitayphai.transform.localPosition = Vector3.zero;
                        vukhitayphai.transform.localRotation = Quaternion.identity;
                        vukhitayphai.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
                    }
                    if (ivktrai.type == 12)
                    {
                        // == Vu khi trai
                        vukhitaytrai.transform.parent = wingwing.transform;
                        vukhitaytrai.transform.localPosition = Vector3.zero;
                        vukhitaytrai.transform.localRotation = Quaternion.identity;
                        vukhitaytrai.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
                    }
                    else
                    {
                        // == Vu khi trai
                        vukhitaytrai.transform.parent = handtrai.transform;
                        vukhitaytrai.transform.localPosition = Vector3.zero;
                        vukhitaytrai.transform.localRotation = Quaternion.identity;
                        vukhitaytrai.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);

                    }
                    // Not-safe mesh child offsets, the same values as the not-safe branch of
                    // checkBoneMeshWhenMoveSwim.
                    if (vukhitayphai.transform.FindChild("vkphaicon"))
                    {
                        if (ivkphai.type == 12)
                        {
                            vukhitayphai.transform.FindChild("vkphaicon").transform.localPosition = new Vector3(0, 30, 0);
                            vukhitayphai.transform.FindChild("vkphaicon").transform.localEulerAngles = new Vector3(0, 145, 90);
                        }
                        else
                        {
                            vukhitayphai.transform.FindChild("vkphaicon").transform.localPosition = new Vector3(0, 0, 0);
                            vukhitayphai.transform.FindChild("vkphaicon").transform.localEulerAngles = new Vector3(90, 0, 0);
                        }
                    }
                    if (vukhitaytrai.transform.FindChild("vktraicon"))
                    {

                        if (ivktrai.type == 12)
                        {
                            vukhitaytrai.transform.FindChild("vktraicon").transform.localPosition = new Vector3(-10, 30, 0);
                            vukhitaytrai.transform.FindChild("vktraicon").transform.localEulerAngles = new Vector3(0, 160, 90);
                        }
                        else
                        {
                            vukhitaytrai.transform.FindChild("vktraicon").transform.localPosition = new Vector3(0, 0, 0);
                            vukhitaytrai.transform.FindChild("vktraicon").transform.localEulerAngles = new Vector3(90, 0, 0);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Chooses animation numbers in State. Class ranges give the base values. An active right
        /// weapon then overrides them by its ItemsClass type and hand count, and an active left
        /// weapon overrides dungYen, diChuyen and diChuyen1 again but leaves AttackNo. Example:
        /// class 32 with a one-handed type 4 right weapon and a type 10 left weapon goes 2/16/16
        /// with AttackNo 38, then 4/17/27 with 39, then 8/21/30 with Attack 50 and AttackNo still
        /// 39.
        /// </summary>
        public void updateTrangThaiSome()
        {
            // A null State or a stage other than 3 leaves State untouched, including
            // isupdatetrangthai.
            if (State == null)
                return;
            if (Config.stageState != 3)
                return;

            State.AttackNo = 38;
            State.diChuyen1 = 26;

            int classC = 1;
            // The bounds are strict. cClass 31 to 34 and 81 to 84 get their own idle numbers,
            // while 30, 35, 80 and 85 fall to the default 1/15/15.
            if (World.arr[aIndex].myOp.cClass > 30
                    && World.arr[aIndex].myOp.cClass < 35) {
                State.dungYen = 2;
                State.diChuyen = 16;
                State.diChuyen1 = 16;
            }
            else if (World.arr[aIndex].myOp.cClass > 80
                    && World.arr[aIndex].myOp.cClass < 85) {
                State.dungYen = 3;
                State.diChuyen = 16;
                State.diChuyen1 = 16;
            }
            else {
                State.dungYen = 1;
                State.diChuyen = 15;
                State.diChuyen1 = 15;
            }
            State.AttackNo = 38;
            // ==================vu khi phai
            if (ivkphai.active == 1)
            {
                // This type comes from the ItemsClass table, not from ivkphai.type, which is what
                // the placement methods read.
                classC = ItemsClass.itemAr[ivkphai.gr].itGr[ivkphai.id].type;

                // Type 11 sets Attack to 51 and leaves AttackNo at 38. Right weapon types not
                // listed in this chain keep the class values.
                if (classC == 11)
                {
                    State.dungYen = 9;
                    State.diChuyen = 22;
                    State.diChuyen1 = 22;
                    State.Attack = 51;
                }
                else if (classC == 4 || classC == 1 || classC == 3 || classC == 5 || classC == 2)
                {
                    State.dungYen = 4;
                    State.diChuyen = 17;
                    State.diChuyen1 = 27;
                    State.AttackNo = 39;
                }
                else if (classC == 7)
                {
                    State.dungYen = 5;
                    State.diChuyen = 18;
                    State.diChuyen1 = 28;
                    State.AttackNo = 39;
                }
                else if (classC == 6)
                {
                    State.dungYen = 7;
                    State.diChuyen = 20;
                    State.diChuyen1 = 29;
                    State.AttackNo = 39;
                }
                // The hand count is checked after the type chain. A two-handed type 1 replaces the
                // 4/17/27/39 set above, and a two-handed type 3 replaces it with 7/20/29/43. Other
                // two-handed types keep the chain values.
                if (ItemsClass.itemAr[ivkphai.gr].itGr[ivkphai.id].hands == 2)
                {
                    //Vukhi 2 tay
                    if (classC == 1)
                    {
                        // rekiem is a string, and only "1" selects 142/143/144; anything else
                        // gives 5/18/28. AttackNo is 43 in both cases.
                        if (ItemsClass.itemAr[ivkphai.gr].itGr[ivkphai.id].rekiem == "1")
                        {
                            State.dungYen = 142;
                            State.diChuyen = 143;
                            State.diChuyen1 = 144;
                            State.AttackNo = 43;
                        }
                        else
                        {
                            State.dungYen = 5;
                            State.diChuyen = 18;
                            State.diChuyen1 = 28;
                            State.AttackNo = 43;
                        }
                    }
                    else if (classC == 3)
                    {
                        State.dungYen = 7;
                        State.diChuyen = 20;
                        State.diChuyen1 = 29;
                        State.AttackNo = 43;
                    }
                }
            }
            // ==================vu khi trai
            if (ivktrai.active == 1)
            {
                // Left weapon types 1, 2, 3, 5 and 7 overwrite the idle and move numbers. Type 4
                // is not in this list, unlike the right weapon chain.
                classC = ItemsClass.itemAr[ivktrai.gr].itGr[ivktrai.id].type;
                if (classC == 1 || classC == 3 || classC == 5 || classC == 2)
                {
                    State.dungYen = 4;
                    State.diChuyen = 17;
                    State.diChuyen1 = 27;
                }
                else if (classC == 7)
                {
                    State.dungYen = 5;
                    State.diChuyen = 18;
                    State.diChuyen1 = 28;
                }
                // 1:Loai Kiem|2:Loai Dao|3:Loai Cung|4:Loai So|5:LoaiGayCorcQuia|6:Giao|7:gay|8:Shield(Duy tri bat bang giao)|9:Book|0:Staff
                if (classC == 10)
                {
                    // Type 10 is checked separately after the chain and also sets Attack to 50.
                    State.dungYen = 8;
                    State.diChuyen = 21;
                    State.diChuyen1 = 30;
                    State.Attack = 50;
                }
            }
            // Marks that State holds fresh values. It stays unset when an early return happened.
            State.isupdatetrangthai = true;
        }
        /// <summary>
        /// Replaces the effectvukhisum component: the old one gets deleteme, then a new one is
        /// added and installed with gr, id and sudung. removeVukhi calls this with -1, -1 and
        /// false.
        /// </summary>
        void sudungvukhilabuasum(int gr, int id, bool sudung)
        {
            if (vksum != null)
            {
                vksum.deleteme();
            }
            vksum = gameObject.AddComponent<effectvukhisum>();
            vksum.install(gr, id, sudung);
        }
        /// <summary>
        /// Builds the weapon mesh for one anchor from ivktrai or ivkphai: loai "trai" uses the left
        /// record and anchor, and anything else uses the right. After the mesh and its optional
        /// effect are made, the anchors are placed for State.isSafe.
        /// </summary>
        protected void CreateWeapon(string loai, int pos = -1)
        {
            // Rebuilding through checkmeshBoneControll ensures the anchors exist before FindChild
            // runs on them.
            if (vukhitaytrai == null || vukhitayphai == null || wing == null)
            {
                checkmeshBoneControll();
            }
            if (loai == "trai")
            {
                // Items in gr 5 with id 22, 23 or 24 create no mesh. They only install
                // effectvukhisum and return before State and anchor placement are updated.
                if (ivktrai.gr == 5)
                {
                    if (ivktrai.id == 22 || ivktrai.id == 23 || ivktrai.id == 24)
                    {
                        sudungvukhilabuasum(ivktrai.gr, ivktrai.id, true);
                        return;
                    }
                }
                // Animation numbers are refreshed before the mesh is built. The left weapon only
                // counts there if ivktrai.active is already 1.
                updateTrangThaiSome();
                // Lay 2 loai vu khi 1:Loai Kiem|2:Loai Dao|3:Loai Cung|4:Loai So|5:LoaiGayCorcQuia|6:Giao|7:gay|8:Shield(Duy trái bắt bằng giáo)|9:Book|0:Staff
                if (vukhitaytrai.transform.FindChild("vktraicon"))
                {
                    // Removes the previous left mesh; Destroy takes effect at the end of the
                    // frame.
                    UnityEngine.Object.Destroy(vukhitaytrai.transform.FindChild("vktraicon").gameObject);
                }
                // _vukhihaitay follows whichever weapon was built last, on either side.
                if (ItemsClass.itemAr[ivktrai.gr].itGr[ivktrai.id].hands == 2)
                    State._vukhihaitay = true;
                else
                    State._vukhihaitay = false;
                // Returns null when the item mesh is missing. A weapon with lgo is built under
                // body by sudungvukhiRF rather than under the anchor.
                GameObject vukhitraigogo = AttachVukhi(vukhitaytrai, "vktraicon", ItemsClass.itemAr[ivktrai.gr].itGr[ivktrai.id].file, ivktrai.gr, ivktrai.id);
                vukhitraigogogo = vukhitraigogo;
                // The effect is built only for a created weapon whose itemeff is active with an id
                // of 0 or more. That id indexes Config.effnew.
                if (vukhitraigogo != null && ItemsClass.itemAr[ivktrai.gr].itGr[ivktrai.id].itemeff.active && ItemsClass.itemAr[ivktrai.gr].itGr[ivktrai.id].itemeff.id >= 0) {

                    // The holder named "eff" sits on the weapon's local z axis at
                    // itemeff.khoangcach, and the effect prefab inside it is turned to Euler (270,
                    // 0, 0).
                    effvktrai = new GameObject();
                    effvktrai.transform.SetParent(vukhitraigogo.transform);
                    effvktrai.transform.localEulerAngles = Vector3.zero;
                    effvktrai.transform.localPosition = Vector3.zero;
                    effvktrai.transform.localPosition = new Vector3(0, 0, ItemsClass.itemAr[ivktrai.gr].itGr[ivktrai.id].itemeff.khoangcach);
                    effvktrai.name = "eff";
                    // lorvotro.effchecker runs with the effect id before Config.effnew is read for
                    // that id.
                    lorvotro.effchecker(ItemsClass.itemAr[ivktrai.gr].itGr[ivktrai.id].itemeff.id);
                    GameObject dskökdsfx = Instantiate(Config.effnew[ItemsClass.itemAr[ivktrai.gr].itGr[ivktrai.id].itemeff.id]) as GameObject;
                    dskökdsfx.transform.SetParent(effvktrai.transform);
                    dskökdsfx.transform.localEulerAngles = new Vector3(270, 0, 0);
                    dskökdsfx.transform.localPosition = Vector3.zero;
                    // With showwhenmove set, the holder starts inactive.
                    if (ItemsClass.itemAr[ivktrai.gr].itGr[ivktrai.id].itemeff.showwhenmove)
                    {
                        effvktrai.SetActive(false);
                    }
                }
            }
            else
            {
                if (ivkphai.gr == 5)
                {
                    if (ivkphai.id == 22 || ivkphai.id == 23 || ivkphai.id == 24)
                    {
                        sudungvukhilabuasum(ivkphai.gr, ivkphai.id, true);
                        return;
                    }
                }
                updateTrangThaiSome();
                // The right side sets _vukhihaitay before destroying the old mesh, the reverse of
                // the left side, with the same result.
                if (ItemsClass.itemAr[ivkphai.gr].itGr[ivkphai.id].hands == 2)
                    State._vukhihaitay = true;
                else
                    State._vukhihaitay = false;
                if (vukhitayphai.transform.FindChild("vkphaicon"))
                {
                    Destroy(vukhitayphai.transform.FindChild("vkphaicon").gameObject);
                }
                // Same build path as the left side, using rgo and Vukhiphai_rf in sudungvukhiRF.
                GameObject vukhiphaigo = AttachVukhi(vukhitayphai, "vkphaicon", ItemsClass.itemAr[ivkphai.gr].itGr[ivkphai.id].file, ivkphai.gr, ivkphai.id);
                vukhiphaigogogo = vukhiphaigo;
                if (vukhiphaigo != null && ItemsClass.itemAr[ivkphai.gr].itGr[ivkphai.id].itemeff.active && ItemsClass.itemAr[ivkphai.gr].itGr[ivkphai.id].itemeff.id >= 0) {
                    effvkphai = new GameObject();
                    effvkphai.transform.SetParent(vukhiphaigo.transform);
                    effvkphai.transform.localEulerAngles = Vector3.zero;
                    effvkphai.transform.localPosition = Vector3.zero;
                    effvkphai.transform.localPosition = new Vector3(0, 0, ItemsClass.itemAr[ivkphai.gr].itGr[ivkphai.id].itemeff.khoangcach);
                    effvkphai.name = "eff";
                    lorvotro.effchecker(ItemsClass.itemAr[ivkphai.gr].itGr[ivkphai.id].itemeff.id);
                    GameObject dskökdsfx1 = Instantiate(Config.effnew[ItemsClass.itemAr[ivkphai.gr].itGr[ivkphai.id].itemeff.id]) as GameObject;
                    dskökdsfx1.transform.SetParent(effvkphai.transform);
                    dskökdsfx1.transform.localEulerAngles = new Vector3(270, 0, 0);
                    dskökdsfx1.transform.localPosition = Vector3.zero;
                    if (ItemsClass.itemAr[ivkphai.gr].itGr[ivkphai.id].itemeff.showwhenmove)
                    {
                        effvkphai.SetActive(false);
                    }
                }
            }
            // Reached for both sides, but not after the gr 5 early returns.
            trangthaiitemSafe(State.isSafe);
        }
        /// <summary>
        /// Attaches the wing mesh once. While State._sudungwing is set, further calls do nothing
        /// until removeWing clears it.
        /// </summary>
        protected void createWing()
        {
            if (State._sudungwing)
                return;
            // The mesh is named wingwingwing under the wing anchor, which is the name removeWing
            // looks for.
            winggo=AttachWing(wing, "wingwingwing", ItemsClass.itemAr[iwing.gr].itGr[iwing.id].file, iwing.gr, iwing.id);
            State._sudungwing = true;
        }
        public void removeWing()
        {
            if (!State._sudungwing)
                return;
            // The wing mesh is destroyed only if found, but the flag is cleared either way.
            if (wing.transform.FindChild("wingwingwing"))
                UnityEngine.Object.Destroy(wing.transform.FindChild("wingwingwing").gameObject);
            State._sudungwing = false;
        }
        /// <summary>
        /// Takes off one weapon, "trai" or "phai". Any other name only resets the effectvukhisum
        /// component and re-evaluates isSudungVukhi.
        /// </summary>
        public void removeVukhi(string name)
        {
            // Resets the effectvukhisum component whichever side is removed.
            sudungvukhilabuasum(-1, -1, false);
            if (name == "trai")
            {
                // Both the side mesh under body and the anchor child are removed, since either
                // build path may have made the weapon.
                if (Vukhitrai_rf != null)
                {
                    UnityEngine.Object.Destroy(Vukhitrai_rf);
                }
                if (vukhitaytrai.transform.FindChild("vktraicon"))
                {
                    UnityEngine.Object.Destroy(vukhitaytrai.transform.FindChild("vktraicon").gameObject);
                }
                // type -1 makes the placement methods fall back to their default offsets for this
                // hand.
                ivktrai.active = 0;
                ivktrai.type = -1;
            }
            else if (name == "phai")
            {
                if (Vukhiphai_rf != null)
                {
                    UnityEngine.Object.Destroy(Vukhiphai_rf);
                }
                if (vukhitayphai.transform.FindChild("vkphaicon"))
                {
                    UnityEngine.Object.Destroy(vukhitayphai.transform.FindChild("vkphaicon").gameObject);
                }
                ivkphai.type = -1;
                ivkphai.active = 0;
                // Only the right side clears State._rekiem.
                State._rekiem = false;
            }
            // && binds tighter than ||, so this reads: right empty with a type 12 left, or left
            // empty with a type 12 right, or both empty. Example: removing the right weapon while
            // the left has type 12 sets isSudungVukhi to -1.
            if (ivkphai.active == 0 && ivktrai.type == 12 || ivktrai.active == 0 && ivkphai.type == 12 || (ivkphai.active == 0 && ivktrai.active == 0))
            {
                State.isSudungVukhi = -1;
            }
        }
        /// <summary>
        /// Tears down this player. If it is the locked target, the lock is cleared and the info
        /// panel hidden first. Then the name label and this GameObject, with every child mesh and
        /// anchor, are destroyed.
        /// </summary>
        public void deleteMeMe()
        {
            if (Config.lockPlayer == aIndex)
            {
                Config.lockPlayer = -1;
                Config.velvevelMonsterClass.showthongtinPlayer(false);
            }
            UnityEngine.Object.Destroy(textnameGO);
            UnityEngine.Object.Destroy(gameObject);
        }
        /// <summary>
        /// Pairs an item record with an active flag; it is the element type of dStructItems.
        /// </summary>
        public struct structOfItem
        {
            public pObjectItems obj;
            public bool active;
        }
        #region Support Methods
        /// <summary>
        /// Creates a named child and places it at -Config.PlayerCenter, local to this GameObject.
        /// </summary>
        private GameObject CreateContainer(string name)
        {
            GameObject _o = GO.Create(name, gameObject.transform);

            _o.transform.localPosition = -Config.PlayerCenter;

            return _o;
        }
        /// <summary>
        /// Same as CreateContainer, but the child is left at the parent's origin.
        /// </summary>
        private GameObject CreateContainer1(string name)
        {
            GameObject _o = GO.Create(name, gameObject.transform);
            return _o;
        }
        /// <summary>
        /// Builds a weapon mesh that carries its own Bip01 hierarchy. With gr and id both -1 the
        /// prefab comes from Storage.LoadPrefab(file). Otherwise path "vktraicon" clones the item's
        /// lgo into Vukhitrai_rf, and any other path clones rgo into Vukhiphai_rf. Returns null
        /// when the prefab or side mesh is missing.
        /// </summary>
        private GameObject sudungvukhiRF(GameObject parent, string path, string file, int gr = -1, int id = -1, int level = 0)
        {
            GameObject _o;

            if (gr == -1 && id == -1)
            {
                GameObject _p = Storage.LoadPrefab(file);

                if (_p == null)
                {
                    return null;
                }
                _o = (GameObject)GameObject.Instantiate(_p);
            }
            else
            {
                if (path == "vktraicon")
                {
                    if (ItemsClass.itemAr[gr].itGr[id].lgo == null)
                    {
                        return null;
                    }
                    _o = (GameObject)GameObject.Instantiate(ItemsClass.itemAr[gr].itGr[id].lgo);

                    // When nw is 1, a Config.wingswordrf instance is attached to the L Hand bone
                    // of the new mesh with Euler (0, 0, 270).
                    if (ItemsClass.itemAr[gr].itGr[id].nw == 1) {
                        wingvkt = Instantiate(Config.wingswordrf) as GameObject;
                        wingvkt.transform.SetParent(_o.transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 L Clavicle/Bip01 L UpperArm/Bip01 L Forearm/Bip01 L Hand"));
                        wingvkt.transform.localPosition = Vector3.zero;
                        wingvkt.transform.localEulerAngles = new Vector3(0, 0, 270);
                    }  
                    Vukhitrai_rf = _o;
                }
                else
                {
                    if (ItemsClass.itemAr[gr].itGr[id].rgo == null)
                    {
                        return null;
                    }
                    _o = (GameObject)GameObject.Instantiate(ItemsClass.itemAr[gr].itGr[id].rgo);
                    if (ItemsClass.itemAr[gr].itGr[id].nw == 1) {
                        wingvkp = Instantiate(Config.wingswordrf) as GameObject;
                        wingvkp.transform.SetParent(_o.transform.Find("Bip01/Bip01 Pelvis/Bip01 Spine/Bip01 Spine1/Bip01 Neck/Bip01 R Clavicle/Bip01 R UpperArm/Bip01 R Forearm/Bip01 R Hand"));
                        wingvkp.transform.localPosition = Vector3.zero;
                        wingvkp.transform.localEulerAngles = new Vector3(0, 0, 270);
                    }
                    Vukhiphai_rf = _o;
                }


            }
            // The mesh is parented to the parent argument, and AttachVukhi passes body here, not
            // the anchor.
            GO.SetParent(_o.transform, parent.transform);

            _o.name = path;

            // Levels of 15 or more add effItems15Check with the level, gr and id.
            if (level >= 15)
            {
                effItems15Check eff = _o.AddComponent<effItems15Check>();
                eff.install(level,gr,id,-1);
            }
 
            // PlayerDetail.Init gets Config.Animations and 1, as body parts do in AttachDetail.
            PlayerDetail detail = _o.AddComponent<PlayerDetail>();
            detail.Init(Config.Animations, 1);
            // Other players' meshes start inactive unless Config.hiennguoichoi is set.
            if (aIndex != Config._aIndex && !Config.hiennguoichoi)
            {
                _o.SetActive(false);
            }
            return _o;
        }
        /// <summary>
        /// Instantiates a body part under parent and names it path. With gr and id both -1 the
        /// prefab comes from file. Otherwise ItemsClass.loadFileChecker runs first, the item's go
        /// is cloned, and file is not read. Returns null when either source is missing, so callers
        /// can end up holding null.
        /// </summary>
        GameObject AttachDetail(GameObject parent, string path, string file, int gr = -1, int id = -1, int level = 0)
        {
            GameObject _o;

            // Both gr and id must be -1 to take the file path, which the default arguments give
            // for plain part prefabs.
            if (gr == -1 && id == -1)
            {
                GameObject _p = Storage.LoadPrefab(file);

                if (_p == null)
                {
                    return null;
                }
                _o = (GameObject)GameObject.Instantiate(_p);
            }
            else
            {
                ItemsClass.loadFileChecker(gr, id);
                if (ItemsClass.itemAr[gr].itGr[id].go == null)
                {
                    return null;
                }
                _o = (GameObject)GameObject.Instantiate(ItemsClass.itemAr[gr].itGr[id].go);
            }
            // The name is set after parenting, and every FindChild lookup in this class relies on
            // it.
            GO.SetParent(_o.transform, parent.transform);

            _o.name = path;
            if (level >= 15)
            {
                effItems15Check eff = _o.AddComponent<effItems15Check>();
                eff.install(level, gr, id, -1);
            }
            PlayerDetail detail = _o.AddComponent<PlayerDetail>();
            // Only "ducagent", which comes from makeAngel, passes 2 as the second Init argument.
            if (path == "ducagent")
            {
                detail.Init(Config.Animations, 2);
            }
            else
                detail.Init(Config.Animations, 1);

            if (aIndex != Config._aIndex && !Config.hiennguoichoi)
            {
                _o.SetActive(false);
            }
            return _o;
        }
        /// <summary>
        /// Returns null when the item's go is missing. The left branch below checks lgo and the
        /// right branch checks rgo before building through sudungvukhiRF. Those weapons
        /// take their effect level from iPant.level.
        /// </summary>
        GameObject AttachVukhi(GameObject parent, string path, string file, int gr, int id)
        {
            // The go check comes first, so an item with lgo or rgo but no go still returns null.
            ItemsClass.loadFileChecker(gr, id);
            if (ItemsClass.itemAr[gr].itGr[id].go == null)
            {
                return null;
            }
            // Logs gr, id, path and both side meshes on every call.
            print(gr + "??" + id + "DKM :" + path + "????" + ItemsClass.itemAr[gr].itGr[id].lgo + "///" + ItemsClass.itemAr[gr].itGr[id].rgo);
            GameObject _o;
            // Final local pose for anchor-parented weapons: zero position and Euler (90, 0, 0),
            // matching the hand placement in trangthaiitemSafe.
            Vector3 pos = new Vector3(0, 0, 0);
            Vector3 eulerAngles = new Vector3(90, 0, 0);
            if (path == "vktraicon")
            {
                if (ItemsClass.itemAr[gr].itGr[id].lgo != null)
                {
                    return sudungvukhiRF(body, "vktraicon", ItemsClass.itemAr[gr].itGr[id].file, gr, id, iPant.level);
                }
            }
            else if (path == "vkphaicon")
            {
                if (ItemsClass.itemAr[gr].itGr[id].rgo != null)
                {
                    return sudungvukhiRF(body, "vkphaicon", ItemsClass.itemAr[gr].itGr[id].file, gr, id, iPant.level);
                }

            }
            // Reached when the side mesh for this path is null, or for any path other than the two
            // anchor names.
            _o = (GameObject)GameObject.Instantiate(ItemsClass.itemAr[gr].itGr[id].go);


            GO.SetParent(_o.transform, parent.transform);

            _o.name = path;
            // The weapon mesh is put on layer 9.
            _o.layer = 9;
            // The pos and eulerAngles lines below overwrite position and rotation, so only the
            // scale from Config.ScaleObject survives from these three.
            _o.transform.localPosition = Config.PlayerCenter; // OP
            _o.transform.localRotation = Quaternion.identity; // OP
            _o.transform.localScale = Config.ScaleObject;// OP
            _o.transform.localPosition = pos;
            _o.transform.localEulerAngles = eulerAngles;
            // lorvotro.checkEffectForItems receives the finished mesh after it has been placed.
            lorvotro.checkEffectForItems(gr, id, _o);

            if (aIndex != Config._aIndex && !Config.hiennguoichoi)
            {
                _o.SetActive(false);
            }
            return _o;
        }
        /// <summary>
        /// Instantiates a wing mesh under parent. Returns null for a null parent or a missing item
        /// mesh. The item's scale field is used on all three axes.
        /// </summary>
        private GameObject AttachWing(GameObject parent, string path, string file, int gr, int id)
        {
            if (parent == null)
            {
                return null;
            }
           ItemsClass.loadFileChecker(gr, id);
           if (ItemsClass.itemAr[gr].itGr[id].go == null)
           {
                return null;
           }

            GameObject _o = (GameObject)GameObject.Instantiate(ItemsClass.itemAr[gr].itGr[id].go);


            GO.SetParent(_o.transform, parent.transform);

            _o.name = path;
            _o.layer = 9;
            _o.transform.localPosition = Config.PlayerCenter; // OP
            _o.transform.localRotation = Quaternion.identity; // OP
            _o.transform.localScale = new Vector3(ItemsClass.itemAr[gr].itGr[id].scale, ItemsClass.itemAr[gr].itGr[id].scale, ItemsClass.itemAr[gr].itGr[id].scale);
            // Default wing pose is (0, 15, 0) with Euler (85, 0, 0). Group 12 with ids 189 to 192,
            // 64 or 65 gets (3.2, 25.8, -21.5) and (68, 210, 210) instead.
            Vector3 pos = new Vector3(0, 15, 0);
            Vector3 eulerAngles = new Vector3(85, 0, 0);
            if (gr == 12)
            {
                if (id == 189 || id == 190 || id == 191 || id == 192 || id == 65 || id == 64)
                {
                    pos = new Vector3(3.2f, 25.8f, -21.5f);
                    eulerAngles = new Vector3(68, 210, 210);
                }
            }
            // These replace the Config.PlayerCenter position set above.
            _o.transform.localPosition = pos;
            _o.transform.localEulerAngles = eulerAngles;
            // When there is a legacy Animation component, its "Take 001" clip loops at speed 0.22.
            // A wing without that clip is only reported with a print.
            if (_o.animation != null) {
                    if (_o.animation["Take 001"])
                    {
                        _o.animation["Take 001"].wrapMode = WrapMode.Loop;
                        _o.animation["Take 001"].speed = 0.22f;
                    }
                    else
                    {
                        print("Wing loi animation");
                    }
            }
            
            // lorvotro.checkEffectForItems receives the wing after its pose and animation are set.
            lorvotro.checkEffectForItems(gr, id, _o);
            return _o;
        }
        #endregion
    }
}
