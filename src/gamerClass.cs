/*
 * Handles incoming XML messages for the game client. Each public static method takes an
 * XmlAttributeCollection, and sometimes the message node. It splits delimited attributes such as
 * "dt", "d" or "data" into fields and parses them by position. The values go into shared static
 * state (myPlayerStruct._pObject, ItemsClass.myArrayItem, Config fields) or into the per-player
 * objects in World.arr, and the UI is then refreshed through newUIByVelvevel or chatclass.
 * Handlers that name another player mostly check the index and skip unloaded objects, and several
 * ask for that player again through getPlayerToMeet. getUpPlayer stores Config._aIndex when the
 * message marks the local player, and every handler that reaches World.arr[Config._aIndex].obj
 * depends on that index and its object being in place.
 */
using UnityEngine;
using System.Xml;
/// <summary>
/// print and Destroy are called unqualified throughout, so they resolve through the WorldScene
/// base; every member shown here is static.
/// </summary>
public class gamerClass : WorldScene
{
    /// <summary>
    /// Fixed table of 50 entries; because hpScorestr is a struct, each slot starts with a null go
    /// and active set to false.
    /// </summary>
    public static hpScorestr[] myHpScore = new hpScorestr[50];

    /// <summary>
    /// Groups a class code into 1 to 7 by range: below 10 gives 1, 11–19 gives 2, 30–39 gives 3,
    /// 46–51 gives 4, 61–69 gives 5, 80–89 gives 6 and 91–99 gives 7. Any other value returns 0,
    /// including 10, 20–29, 40–45, 52–60, 70–79, 90 and 100 or more. For example, 48 returns 4 and
    /// 60 returns 0, while negative codes fall into the first range and return 1.
    /// </summary>
    public static int getNumClassNumber(int num)
    {
        if (num < 10)
        {
            return 1;
        }
        if (num > 10 && num < 20)
        {
            return 2;
        }
        if (num >= 30 && num < 40)
        {
            return 3;
        }
        if (num > 45 && num < 52)
        {
            return 4;
        }
        if (num > 60 && num < 70)
        {
            return 5;
        }
        if (num >= 80 && num < 90)
        {
            return 6;
        }
        if (num > 90 && num < 100)
        {
            return 7;
        }
        return 0;
    }

    /// <summary>
    /// Asks to enter the game again with the character name kept in Config.tennhanvatdangchoi; the
    /// print is a log line only.
    /// </summary>
    public static void reconnectNext()
    {
        print("Buoc tiep theo cua reconnect nao ");
        Config.dProtocols.sendEnterGame(Config.tennhanvatdangchoi);
    }

    /// <summary>
    /// Reads "data" as two space-separated fields. The first replaces the stored current exp,
    /// parsed as a 64-bit value. The second is only inserted between notice entries 217 and 218 in
    /// a chat line sent with arguments 2 and 6.
    /// </summary>
    public static void getupExpPlayer(XmlAttributeCollection p)
    {
        string[] tempArray = p["data"].Value.Split(new char[]{' '});
        myPlayerStruct._pObject.cexp = System.Convert.ToInt64(tempArray[0]);
        newUIByVelvevel.loadExpUI(true);
        string str = textGame.arrThongBao[217].msg + " " + tempArray[1] + " " + textGame.arrThongBao[218].msg;
        chatclass.addTextChat(str, 2, 6);
        // Without a "pe" attribute only the exp and the chat line change, and the equipment slots
        // are left alone.
        if (p["pe"]==null)
        {
            return;
        }
        // "pe" holds up to two ';' segments: the first updates the item in slot 8 and the second
        // the item in slot 1. An empty segment leaves its slot untouched.
        string[] arr = p["pe"].Value.Split(new char[]{';'});
        if (arr[0] != string.Empty)
        {
            string[] tempPetData = arr[0].Split(new char[]{' '});
            // Only a leading flag of "1" applies the update. The fields after it are level, doben,
            // hapthusatthuong, luck and manalost, in that order, so "1 5 40 3 2 1" sets level 5,
            // doben 40 and manalost 1.
            if (tempPetData[0] == "1")
            {
                ItemsClass.myArrayItem[8].hapthusatthuong = int.Parse(tempPetData[3]);
                ItemsClass.myArrayItem[8].level = int.Parse(tempPetData[1]);
                ItemsClass.myArrayItem[8].doben = int.Parse(tempPetData[2]);
                ItemsClass.myArrayItem[8].luck = int.Parse(tempPetData[4]);
                ItemsClass.myArrayItem[8].manalost = int.Parse(tempPetData[5]);
            }
        }
        // The Length test lets a "pe" with no ';' skip this part. The slot 1 fields after the "1"
        // flag are luck, manalost, doben, attackSpeed, level, damageMin and damageMax.
        if (arr.Length > 1 && arr[1] != string.Empty)
        {
            string[] tempWingData = arr[1].Split(new char[]{' '});
            if (tempWingData[0] == "1")
            {
                ItemsClass.myArrayItem[1].luck = int.Parse(tempWingData[1]);
                ItemsClass.myArrayItem[1].manalost = int.Parse(tempWingData[2]);
                ItemsClass.myArrayItem[1].doben = int.Parse(tempWingData[3]);
                ItemsClass.myArrayItem[1].attackSpeed = int.Parse(tempWingData[4]);
                ItemsClass.myArrayItem[1].level = int.Parse(tempWingData[5]);
                ItemsClass.myArrayItem[1].damageMin = int.Parse(tempWingData[6]);
                ItemsClass.myArrayItem[1].damageMax = int.Parse(tempWingData[7]);
            }
        }
    }

    /// <summary>
    /// Builds a chat record from "str", "n", "g" and "d", then hands it straight to _showNotice.
    /// Here "d" is "type;color;aIndex;post" with an optional fifth field for typeG.
    /// </summary>
    public static void chatxxx(XmlAttributeCollection _pObj)
    {
        string str = _pObj["d"].Value;
        string[] tempArray = str.Split(new string[]{";"},System.StringSplitOptions.None);
        myPlayerStruct.chatStr tempchat = new myPlayerStruct.chatStr();
        tempchat.str = _pObj["str"].Value;
        tempchat.name = _pObj["n"].Value;
        tempchat.g = _pObj["g"].Value;
        tempchat.type = int.Parse(tempArray[0]);
        tempchat.color = int.Parse(tempArray[1]);
        tempchat.aIndex = int.Parse(tempArray[2]);
        tempchat.post = int.Parse(tempArray[3]);
        // A missing or non-numeric fifth field throws into the catch and gives typeG 0, so
        // "3;2;15;1" yields 0 while "96;0;-1;0;2" yields 2.
        try
        {
            tempchat.typeG = int.Parse(tempArray[4]);
        }
        catch
        {
            tempchat.typeG = 0;
        }
        // callFrom is read only by the 999 branch of _showNotice.
        tempchat.callFrom = string.Empty;
        _showNotice(tempchat);
    }

    /// <summary>
    /// "data" is a comma list: the player index followed by two x,y,z triples. The triples become
    /// the two Vector3 arguments of checkQuaAttack, and the last argument is fixed at 0.
    /// </summary>
    public static void checkQuaTinhAttack(XmlAttributeCollection xxx)
    {
        string[] tempArray = xxx["data"].Value.Split(new char[]{','});
        print("????" + xxx["data"].Value);
        int aIndex = int.Parse(tempArray[0]);
        // Both bounds are checked before World.arr is indexed, and an unloaded player is skipped
        // without asking the server for it.
        if (aIndex < 0 || aIndex >= Config.maxPlayer)
        {
            return;
        }
        if (World.arr[aIndex].obj != null)
        {
            World.arr[aIndex].obj.checkQuaAttack(new Vector3(int.Parse(tempArray[1]), int.Parse(tempArray[2]), int.Parse(tempArray[3])), new Vector3(int.Parse(tempArray[4]), int.Parse(tempArray[5]), int.Parse(tempArray[6])), 0);
        }
    }

    /// <summary>
    /// "data" is "index,status"; the status number reaches updateStatusQuaTinh only for a loaded
    /// player.
    /// </summary>
    public static void quatinhStatus(XmlAttributeCollection xxx)
    {
        string[] arr = xxx["data"].Value.Split(new char[]{','});
        int aIndex = int.Parse(arr[0]);
        if (aIndex < 0 || aIndex > Config.maxPlayer - 1)
        {
            return;
        }
        if (World.arr[aIndex].obj != null)
        {
            World.arr[aIndex].obj.updateStatusQuaTinh(int.Parse(arr[1]));
        }
    }

    /// <summary>
    /// Each call adds another hpscore component to the shared Config.uiHpGameobject and installs it
    /// with the given hpobj, so several popups can live on that object at once.
    /// </summary>
    public static void addHpContent(hpobj xhp)
    {
        var TG = Config.uiHpGameobject.AddComponent<hpscore>();
        TG.install(xhp);
    }

    /// <summary>
    /// Shows a message according to its type, and does nothing unless Config.stageState is 3. Type
    /// 1 is a notice, 3 a named chat line, 4 a line prefixed by entry 72, and 5 text for
    /// smenu.showMessRequestScript. Type 8 gives a styled or plain line chosen by post, 96 a guild
    /// or chat line chosen by typeG, 987 a popup and 999 a timed notice. Every other type shows
    /// nothing.
    /// </summary>
    public static void _showNotice(myPlayerStruct.chatStr _pObject)
    {
        if (Config.stageState != 3)
        {
            return;
        }
        switch (_pObject.type)
        {
            case 1:
                print("Notice :" + _pObject.str);
                string noticeText = _pObject.str;
                // str may be a numeric index into textGame.arrThongBao. A non-number, or an index
                // outside the table, throws and the catch keeps the raw text, so "217" shows entry
                // 217 and "hi" shows "hi".
                try
                {
                    noticeText = textGame.arrThongBao[int.Parse(_pObject.str)].msg;
                }
                catch
                {
                    noticeText = _pObject.str;
                }
                print("Text la :" + noticeText);
                chatclass.setNotice(noticeText);
                break;
            case 3:
                string strg = string.Empty;
                if (_pObject.g != string.Empty)
                {
                    strg = " (" + _pObject.g + ")";
                }
                // A null g passes the empty-string test and concatenates as nothing, giving " ()",
                // which this resets to empty.
                if (strg == " ()")
                {
                    strg = string.Empty;
                }
                string str1 = string.Empty;
                string clsin = "#00CCFF";
                int villitype = 0;
                // Post 1 sets the style argument passed to addTextChat below to 2; every other
                // post leaves it at 0.
                if (_pObject.post == 1)
                {
                    str1 = textGame.arrThongBao[142].msg;
                    clsin = "#FFFF33";
                    villitype = 2;
                }
                if (_pObject.post == 9)
                {
                    clsin = "#7AAFFF";
                    _pObject.color = 9;
                }

                chatclass.addTextChat(_pObject.name + " : " + _pObject.str, 1, villitype);
                // The index comes from the message, so it is range-checked against World.arr
                // before the text is added to a loaded player's object.
                if (_pObject.aIndex >= 0 && _pObject.aIndex < World.arr.Length && World.arr[_pObject.aIndex].obj != null)
                {
                    World.arr[_pObject.aIndex].obj.addChat(_pObject.str);
                }
                break;
            case 4:
                string strs = _pObject.str;
                int _i = -1;
                // A str that is not a number throws, and _i stays -1 so the raw text is kept. A
                // number from 0 to 10000 is replaced by its table entry, so "5" shows entry 72, "
                // : " and entry 5, and color is used as the style.
                try
                {
                    _i = int.Parse(_pObject.str);
                }
                catch
                {
                    _i = -1;
                }
                if (_i >= 0 && _i <= 10000)
                {
                    strs = textGame.arrThongBao[_i].msg;
                }
                chatclass.addTextChat(textGame.arrThongBao[72].msg + " : " + strs, 1, _pObject.color);
                break;
            case 5:
                int javaIndex;
                bool issNum = int.TryParse(_pObject.str, out javaIndex);
                // TryParse returns false for non-numeric text, so only indexes from 0 to 9999 are
                // looked up; "12" shows entry 12 and "go" shows "go".
                if (issNum && javaIndex >= 0 && javaIndex < 10000)
                {
                    _pObject.str = textGame.arrThongBao[javaIndex].msg;
                }
                smenu.showMessRequestScript(_pObject.str);
                break;
            case 8:
                string strg2 = string.Empty;
                if (_pObject.g != string.Empty)
                {
                    strg2 = " (" + _pObject.g + ")";
                }
                if (strg2 == " ()")
                {
                    strg2 = string.Empty;
                }
                string str2 = string.Empty;
                string clsin2 = "#00CCFF";
                // Post picks the output. Post 1 gives title entry 142 in "#FFFF33", post 9 gives
                // "#7AAFFF" with color 9, and post 0 writes a plain "[name]: str" line with style
                // 7 and returns. Any other post keeps "#00CCFF". The colored line holds the title
                // and guild text, so post 1 with g "Abc" yields "<color='#FFFF33'>", entry 142, "
                // (Abc)" and "</color>".
                if (_pObject.post == 1)
                {
                    str2 = textGame.arrThongBao[142].msg;
                    clsin2 = "#FFFF33";
                }
                else
                {
                    if (_pObject.post == 9)
                    {
                        clsin2 = "#7AAFFF";
                        _pObject.color = 9;
                    }
                    else
                    {
                        if (_pObject.post == 0)
                        {
                            chatclass.addTextChat("[" + _pObject.name + "]: " + _pObject.str, 1, 7);
                            return;
                        }
                    }
                }

                // clsin2 already starts with '#', so the tag adds no '#' of its own.
                chatclass.addTextChat("<color='" + clsin2 + "'>" + str2 + strg2 + "</color>", 1, 1);
                break;
            case 999:
                // callFrom must hold an integer here; the text and that number go to
                // Config.noticecl.runningTimeOut.
                Config.noticecl.runningTimeOut(_pObject.str, int.Parse(_pObject.callFrom));
                break;
            case 987:
                print("Nhan ve thong bao:" + _pObject.str);
                int javaIndex987 = -1;
                string notice987 = string.Empty;
                // TryParse writes 0 when str is not a number, so the -1 start value never reaches
                // the range test and such text falls below the lower bound of 1 and is shown as it
                // is. A valid index from 1 to Length − 1 is replaced by its table text.
                int.TryParse(_pObject.str, out javaIndex987);
                print("??????" + javaIndex987);
                if (javaIndex987 < 1 || javaIndex987 >= textGame.arrThongBao.Length)
                {
                    notice987 = _pObject.str;
                }
                else
                {
                    notice987 = textGame.arrThongBao[javaIndex987].msg;
                }
                // The popup is a clPop component added to the scene object named
                // "newUIByVelvevel", with 555 and 0 as its first two install arguments.
                GameObject.Find("newUIByVelvevel").AddComponent<clPop>().install(555, 0, notice987);
                break;
            case 96:
                print("day :" + _pObject.typeG + "???" + _pObject.str);
                // typeG 2 shows the text through guild.thongbaodongxanhgiuamanhinh. Any other
                // value writes a chat line with style 3, including the 0 set by chatxxx when the
                // fifth field is absent.
                if (_pObject.typeG == 2)
                {
                    guild.thongbaodongxanhgiuamanhinh(_pObject.str);
                }
                else
                {
                    chatclass.addTextChat(_pObject.str, 1, 3);
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// The warehouse list is built from "data" before panel 2 is opened, so the panel opens on the
    /// new contents.
    /// </summary>
    public static void getupItemsWarehouse(XmlAttributeCollection _pObj)
    {
        Config.velvevelItemClass.buildItemsWarehouse(_pObj["data"].Value);
        newUIByVelvevel.openGi(2);
    }

    /// <summary>
    /// "dt" is a set of ';' segments whose first is "index,pk". The pk value goes to
    /// updatePKStatus, and the whole array, first segment included, goes to xulyEffect.
    /// </summary>
    public static void applyEffect(XmlAttributeCollection _p)
    {
        string[] tempArray = _p["dt"].Value.Split(new char[]{';'});
        string[] arr1 = tempArray[0].Split(new char[]{','});
        int aIndex = int.Parse(arr1[0]);
        if (aIndex < 0 || aIndex >= World.arr.Length)
        {
            return;
        }
        if (World.arr[aIndex].obj == null)
        {
            return;
        }
        World.arr[aIndex].obj.updatePKStatus(int.Parse(arr1[1]));
        // A single segment lists no effects, so the existing ones are removed before xulyEffect
        // runs.
        if (tempArray.Length <= 1)
        {
            World.arr[aIndex].obj.removeEffect();
        }
        World.arr[aIndex].obj.xulyEffect(tempArray);
        // For the local player the same array also drives the skill title icons.
        if (aIndex == Config._aIndex)
        {
            Config.velvevelSkillClass.setupTitleIconSkill(tempArray);
        }
    }

    /// <summary>
    /// Same shape as the warehouse handler, using the shop builder and panel 3.
    /// </summary>
    public static void getupItemsShop(XmlAttributeCollection _pObj)
    {
        Config.velvevelItemClass.buildTestItemsInventoryshop(_pObj["data"].Value);
        newUIByVelvevel.openGi(3);
    }

    /// <summary>
    /// Passes the clicked monster number straight on; no bounds check happens here.
    /// </summary>
    public static void xulyPlayer(int clickMon)
    {
        Config.velvevelMonsterClass.xulyClickMonsterNay(clickMon);
    }

    /// <summary>
    /// "dt" is "cexp nextExp level point reset relife", so "900 1000 12 5 0 0" sets level 12. The
    /// values are stored before the UI reloads so the refresh shows them.
    /// </summary>
    public static void showExpLevelPoint(XmlAttributeCollection p)
    {
        string[] tempArray = p["dt"].Value.Split(new string[]{" "},System.StringSplitOptions.None);
        myPlayerStruct._pObject.cexp = System.Convert.ToInt64(tempArray[0]);
        myPlayerStruct._pObject.level = int.Parse(tempArray[2]);
        myPlayerStruct._pObject.point = int.Parse(tempArray[3]);
        myPlayerStruct._pObject.nextExp = System.Convert.ToInt64(tempArray[1]);
        myPlayerStruct._pObject.reset = int.Parse(tempArray[4]);
        myPlayerStruct._pObject.relife = int.Parse(tempArray[5]);
        newUIByVelvevel.loadDataForUI();
        newUIByVelvevel.checkMoveMapLevelAndMoney();
        // The "aIndex" attribute picks who the level effect is installed for; it must be present
        // and numeric.
        Config.effMc.AddComponent<effectlevel>().install(int.Parse(p["aIndex"].Value));
    }

    /// <summary>
    /// -1 marks an empty slot in Config.arcothepk, and installPK relies on that marker both to add
    /// and to remove.
    /// </summary>
    public static void resetPKAr()
    {
        for (int k = 0; k < Config.arcothepk.Length; k++)
        {
            Config.arcothepk[k] = -1;
        }
    }

    /// <summary>
    /// Keeps player indexes in fixed slots of Config.arcothepk. Adding writes ai into the first -1
    /// slot without looking for an existing copy, so adding twice fills two slots, and a full table
    /// ignores the add. Removing clears only the first match, and the local index is never entered.
    /// Example: [-1,7,-1] with installPK(4,true) becomes [4,7,-1], then installPK(7,false) gives
    /// [4,-1,-1].
    /// </summary>
    public static void installPK(int ai, bool ac)
    {
        print("Install PK:" + ai + "///" + ac);
        if (ai == Config._aIndex)
        {
            return;
        }
        if (!ac)
        {
            for (int z = 0; z < Config.arcothepk.Length; z++)
            {
                if (Config.arcothepk[z] == ai)
                {
                    Config.arcothepk[z] = -1;
                    return;
                }
            }
        }
        else
        {
            for (int k = 0; k < Config.arcothepk.Length; k++)
            {
                if (Config.arcothepk[k] == -1)
                {
                    Config.arcothepk[k] = ai;
                    return;
                }
            }
        }
    }

    /// <summary>
    /// "data" is a comma list whose third and fourth fields are the target x and y; the last two
    /// arguments to gotoPosWithXY are -1.
    /// </summary>
    public static void playerMovemove(XmlAttributeCollection p)
    {
        int ai = int.Parse(p["ai"].Value);
        if (ai >= 0 && ai < Config.maxPlayer && World.arr[ai].obj != null)
        {
            string str = p["data"].Value;
            string[] temparr = str.Split(new char[]{','});
            int Xgo = int.Parse(temparr[2]);
            int Ygo = int.Parse(temparr[3]);
            World.arr[ai].obj.gotoPosWithXY(Xgo, Ygo, -1, -1);
        }
    }

    /// <summary>
    /// "dt" is "index value"; the value reaches updatePkLevel only for a loaded player in range.
    /// </summary>
    public static void showinfopkplayer(XmlAttributeCollection p)
    {
        string[] temparr = p["dt"].Value.Split(new char[]{' '});
        int ind = int.Parse(temparr[0]);
        if (ind < 0 || ind >= Config.maxPlayer)
        {
            return;
        }
        if (World.arr[ind].obj != null)
        {
            World.arr[ind].obj.updatePkLevel(int.Parse(temparr[1]));
        }
    }

    /// <summary>
    /// myDrop is indexed directly, so drop ids run from 0 to 999 and others are ignored. If
    /// Config.nhatzendi holds the same id it is reset to -1 first, so it no longer refers to the
    /// removed drop. The drop's object is then destroyed and its entry marked inactive.
    /// </summary>
    public static void removeItemsDrop(XmlAttributeCollection _pObj)
    {
        if (_pObj["data"] != null)
        {
            int monitemid = int.Parse(_pObj["data"].Value);
            if (monitemid >= 0 && monitemid < 1000)
            {
                if (Config.nhatzendi == monitemid)
                {
                    Config.nhatzendi = -1;
                }
                GameObject.Destroy(Config.velvevelItemClass.myDrop[monitemid].go);
                Config.velvevelItemClass.myDrop[monitemid].active = false;
            }
        }
    }

    /// <summary>
    /// Same removal as removeItemsDrop for an id known locally, without touching Config.nhatzendi.
    /// </summary>
    public static void removeDropCustom(int mySid)
    {
        if (mySid >= 0 && mySid < 1000)
        {
            GameObject.Destroy(Config.velvevelItemClass.myDrop[mySid].go);
            Config.velvevelItemClass.myDrop[mySid].active = false;
        }
    }

    /// <summary>
    /// Takes the first ';' field of "hm" and applies it to the local player's object, so
    /// Config._aIndex must be set and that object loaded. A missing "hm" does nothing.
    /// </summary>
    public static void checkBuahomenhlinhtinh(XmlAttributeCollection ppp)
    {
        if (ppp["hm"] == null)
        {
            return;
        }
        print("Check bua ho menh nao :" + ppp["hm"].Value);
        string[] temparray = ppp["hm"].Value.Split(new char[]{';'});
        int buannnn = int.Parse(temparray[0]);
        World.arr[Config._aIndex].obj.setupNonPK(buannnn);
    }

    /// <summary>
    /// "d" is index;value. A player whose world object is not loaded is skipped.
    /// </summary>
    public static void checkBuaHoMenh(XmlAttributeCollection ppp)
    {
        string[] temparr = ppp["d"].Value.Split(new char[]{';'});
        int ii = int.Parse(temparr[0]);
        int numShow = int.Parse(temparr[1]);
        if (ii < 0 || ii >= Config.maxPlayer)
        {
            return;
        }
        if (World.arr[ii].obj == null)
        {
            return;
        }
        World.arr[ii].obj.setupNonPK(numShow);
    }

    /// <summary>
    /// "a" and "d" are both optional: with no "a" the inventory is built for index -1, and with no
    /// "d" no inventory is built. The steps that follow run in every case.
    /// </summary>
    public static void getMyItems(XmlAttributeCollection _p)
    {
        int aIndex = -1;
        if (_p["a"] != null)
        {
            aIndex = int.Parse(_p["a"].Value);
        }
        if (_p["d"] != null)
        {
            Config.velvevelItemClass.buildTestItemsInventory(_p["d"].Value, aIndex);
        }
        // isGetChar is set true here and false again at the end of getUpPlayer.
        // needSendLoadMapDone is cleared in the same step that sends the load-done message.
        Config.isGetChar = true;
        Config.needSendLoadMapDone = false;
        Config.dProtocols.sendLoadMapDone();
        newUIByVelvevel.updateMauManaSD();
    }

    /// <summary>
    /// "dt" holds the attacker index and two values passed to attackNormalOther in that order. The
    /// local player's own entries are ignored. An unloaded attacker is not animated; instead it is
    /// requested with getPlayerToMeet(ai, 1).
    /// </summary>
    public static void playerAttackNormal(XmlAttributeCollection p)
    {
        string str = p["dt"].Value;
        string[] temparray = str.Split(new char[]{' '});
        int ai = int.Parse(temparray[0]);
        if (ai == Config._aIndex)
        {
            return;
        }
        if (ai < 0 || ai >= World.arr.Length)
        {
            return;
        }
        if (World.arr[ai].obj != null)
        {
            World.arr[ai].obj.attackNormalOther(int.Parse(temparray[1]), int.Parse(temparray[2]));
        }
        else
        {
            Config.dProtocols.getPlayerToMeet(ai, 1);
        }
    }

    public static void playerAmini(XmlAttributeCollection p)
    {
        string str = p["dt"].Value;
        string[] temparray = str.Split(new char[]{' '});
        int ai = int.Parse(temparray[0]);
        if (ai == Config._aIndex)
        {
            return;
        }
        if (ai < 0 || ai >= World.arr.Length)
        {
            return;
        }
        if (World.arr[ai].obj != null)
        {
            // Field 3 equal to "0", or field 5 above 1, only logs, and because || short-circuits,
            // field 5 is not parsed when field 3 is "0". Otherwise setupPlayAttackNormal gets
            // fields 2, 1, 4, 5 and 3, so "9 10 20 30 40 1" calls it with 20, 10, 40, 1 and 30.
            if (temparray[3] == "0" || int.Parse(temparray[5]) > 1)
            {
                print("Attack skill cua vu khi");
            }
            else
            {
                World.arr[ai].obj.setupPlayAttackNormal(int.Parse(temparray[2]), int.Parse(temparray[1]), int.Parse(temparray[4]), int.Parse(temparray[5]), int.Parse(temparray[3]));
            }
        }
        else
        {
            Config.dProtocols.getPlayerToMeet(ai, 1);
        }
    }

    /// <summary>
    /// Field 1 is parsed before any check and becomes the last argument of the skill call. The
    /// local index is tested only after the range and loaded-object tests.
    /// </summary>
    public static void playerAttack(XmlAttributeCollection p)
    {
        string str = p["dt"].Value;
        string[] temparray = str.Split(new string[]{" "},System.StringSplitOptions.None);
        int ai = int.Parse(temparray[0]);
        int hpp = int.Parse(temparray[1]);
        if (ai < 0 || ai >= World.arr.Length)
        {
            return;
        }
        if (World.arr[ai].obj != null)
        {
            if (Config._aIndex == ai)
            {
                return;
            }
            if (World.arr[ai].obj != null)
            {
                // Same split as playerAmini: the normal path passes fields 4 and 2. The skill path
                // first calls changeRotate with field 4 as its middle argument, then
                // AttackSkillTDXY with fields 3, 6, 7 and 8 and the field 1 value.
                if (temparray[3] == "0" || int.Parse(temparray[5]) > 1)
                {
                    print("Danh thuong ah ???");
                    World.arr[ai].obj.attackNormalOther(int.Parse(temparray[4]), int.Parse(temparray[2]));
                }
                else
                {
                    World.arr[ai].obj.changeRotate(0, int.Parse(temparray[4]), 0);
                    World.arr[ai].obj.AttackSkillTDXY(int.Parse(temparray[3]), int.Parse(temparray[6]), int.Parse(temparray[7]), int.Parse(temparray[8]), hpp);
                }
            }
            else
            {
                Config.dProtocols.getPlayerToMeet(ai, 1);
            }
        }
    }

    /// <summary>
    /// "dt" positions 0 to 3 fill lm, lm1, lmn and lmn1 in that order. luongmanaaaa is then lmn1 +
    /// 49, so 151 gives 200.
    /// </summary>
    public static void showMauMana(XmlAttributeCollection p)
    {
        string str = p["dt"].Value;
        string[] point = str.Split(new string[]{" "},System.StringSplitOptions.None);
        myPlayerStruct._pObject.lm = int.Parse(point[0]);
        myPlayerStruct._pObject.lmn = int.Parse(point[2]);
        myPlayerStruct._pObject.lm1 = int.Parse(point[1]);
        myPlayerStruct._pObject.lmn1 = int.Parse(point[3]);
        Config.luongmanaaaa = myPlayerStruct._pObject.lmn1 + 49;
        // "sd" puts its first field into diemSDConlai and its second into diemSD; with fewer than
        // two fields neither value changes.
        if (p["sd"] != null)
        {
            string[] temarr = p["sd"].Value.Split(new char[]{';'});
            if (temarr.Length > 1)
            {
                myPlayerStruct._pObject.diemSD = int.Parse(temarr[1]);
                myPlayerStruct._pObject.diemSDConlai = int.Parse(temarr[0]);
            }
        }
        newUIByVelvevel.loadDataForUIMauMana();
    }

    /// <summary>
    /// Each call adds a new mybot component to Config.petmcgo, which receives the whole attribute
    /// set in install.
    /// </summary>
    public static void addBot(XmlAttributeCollection p)
    {
        var TG = Config.petmcgo.AddComponent<mybot>();
        TG.install(p);
    }

    /// <summary>
    /// Optional "seti" holds four ';' values for seti1, seti2, slseti1 and slseti2, followed by
    /// fullthancheck. "dt" needs at least 28 space-separated fields: 0 point, 1–5 str, agi, vit,
    /// ene, cmd, 6–9 _st, _st1, _pt, _td, and 10–13 lm1, lm, lmn1, lmn. Then come 14 _tc, 15 level,
    /// 16 cexp, 17 nextExp, 18–19 phepmin and phepmax, 20–24 the add values, 25 _knpt, 26 reset and
    /// 27 relife.
    /// </summary>
    public static void getOpition(XmlAttributeCollection _p)
    {
        if (_p["seti"] != null)
        {
            string[] temparr = _p["seti"].Value.Split(new char[]{';'});
            myPlayerStruct._pObject.seti1 = int.Parse(temparr[0]);
            myPlayerStruct._pObject.seti2 = int.Parse(temparr[1]);
            myPlayerStruct._pObject.slseti1 = int.Parse(temparr[2]);
            myPlayerStruct._pObject.slseti2 = int.Parse(temparr[3]);
            newUIByVelvevel.fullthancheck();
        }
        string str = _p["dt"].Value;
        string[] point = str.Split(new string[]{" "},System.StringSplitOptions.None);
        myPlayerStruct._pObject.nextExp = System.Convert.ToInt64(point[17]);
        myPlayerStruct._pObject.cexp = System.Convert.ToInt64(point[16]);
        myPlayerStruct._pObject.level = int.Parse(point[15]);
        myPlayerStruct._pObject.point = int.Parse(point[0]);
        myPlayerStruct._pObject.str = int.Parse(point[1]);
        myPlayerStruct._pObject.agi = int.Parse(point[2]);
        myPlayerStruct._pObject.vit = int.Parse(point[3]);
        myPlayerStruct._pObject.ene = int.Parse(point[4]);
        myPlayerStruct._pObject.cmd = int.Parse(point[5]);
        myPlayerStruct._pObject._st = int.Parse(point[6]);
        myPlayerStruct._pObject._st1 = int.Parse(point[7]);
        myPlayerStruct._pObject._pt = int.Parse(point[8]);
        myPlayerStruct._pObject._td = int.Parse(point[9]);
        myPlayerStruct._pObject.lm1 = int.Parse(point[10]);
        myPlayerStruct._pObject.lm = int.Parse(point[11]);
        myPlayerStruct._pObject.lmn1 = int.Parse(point[12]);
        myPlayerStruct._pObject.lmn = int.Parse(point[13]);
        myPlayerStruct._pObject._tc = int.Parse(point[14]);
        myPlayerStruct._pObject.phepmin = int.Parse(point[18]);
        myPlayerStruct._pObject.phepmax = int.Parse(point[19]);
        myPlayerStruct._pObject.addstr = int.Parse(point[20]);
        myPlayerStruct._pObject.addagi = int.Parse(point[21]);
        myPlayerStruct._pObject.addvit = int.Parse(point[22]);
        myPlayerStruct._pObject.addene = int.Parse(point[23]);
        myPlayerStruct._pObject.addcmd = int.Parse(point[24]);
        myPlayerStruct._pObject._knpt = int.Parse(point[25]);
        myPlayerStruct._pObject.reset = int.Parse(point[26]);
        myPlayerStruct._pObject.relife = int.Parse(point[27]);
        // _td is copied to the local player's world object, so that object must exist.
        // chisospeedgoc is _td + 76, so 24 gives 100, and luongmanaaaa is lmn1 + 49.
        World.arr[Config._aIndex].obj._td = myPlayerStruct._pObject._td;
        Config.chisospeedgoc = myPlayerStruct._pObject._td + 76;
        Config.luongmanaaaa = myPlayerStruct._pObject.lmn1 + 49;
        // An optional 29th field "a;b" fills diemSD from a and diemSDConlai from b, the reverse of
        // the "sd" order in showMauMana.
        if (point.Length > 28)
        {
            string[] tempArrRa = point[28].Split(new string[]{";"},System.StringSplitOptions.None);
            myPlayerStruct._pObject.diemSD = int.Parse(tempArrRa[0]);
            myPlayerStruct._pObject.diemSDConlai = int.Parse(tempArrRa[1]);
        }
        newUIByVelvevel.loadDataForUI();
        newUIByVelvevel.showhideaddpoint();
    }

    /// <summary>
    /// "data" needs at least two space-separated fields. A third field equal to "888" sends the
    /// first field to person.xoaitemnaydi; every other case sends the second field to removeItems.
    /// So "12 4 888" calls xoaitemnaydi(12) and "12 4" calls removeItems(4).
    /// </summary>
    public static void removeItems(XmlAttributeCollection _pObj)
    {
        string[] tempArray = _pObj["data"].Value.Split(new char[]{' '});
        print("Remove :" + _pObj["data"].Value + "? leng:" + tempArray.Length);
        if (tempArray.Length > 2)
        {
            print("Items array :" + tempArray[2]);
            if (tempArray[2] == "888")
            {
                print("Xoa di ");
                person.xoaitemnaydi(int.Parse(tempArray[0]));
            }
            else
            {
                Config.velvevelItemClass.removeItems(int.Parse(tempArray[1]));
            }
        }
        else
        {
            Config.velvevelItemClass.removeItems(int.Parse(tempArray[1]));
        }
        // An optional "cmua" value is shown in brackets ahead of notice entry 69.
        if (_pObj["cmua"] != null)
        {
            chatclass.addTextChat("[" + _pObj["cmua"].Value + "]" + textGame.arrThongBao[69].msg, 1, 1);
        }
    }

    /// <summary>
    /// Outside stage 3 the reply is ignored. The shown number is the seconds since Config.timePing
    /// times 100, floored at 1 and truncated to an int, so a 0.25 s gap shows "Ping 25 ms" and
    /// 0.004 s shows "Ping 1 ms".
    /// </summary>
    public static void processPing(XmlAttributeCollection _po)
    {
        if (Config.stageState != 3)
        {
            return;
        }
        Config.pingTime = Time.time - Config.timePing;
        Config.pingTime *= 100f;
        if (Config.pingTime < 1f)
        {
            Config.pingTime = 1f;
        }
        newUIByVelvevel.textPing.text = "Ping " + (int)Config.pingTime + " ms";
    }

    /// <summary>
    /// "d" is a set of ';' entries, each "slot doben tongdoben". Empty entries, entries with fewer
    /// than three fields and slots outside myArrayItem are skipped. For example, "1 30 50;8 10 20;"
    /// updates slots 1 and 8 and skips the trailing empty entry.
    /// </summary>
    public static void updatedobenitemxxx(XmlAttributeCollection _pObj)
    {
        string str = _pObj["d"].Value;
        string[] tempArray = str.Split(new char[]{';'});
        for (int i = 0; i < tempArray.Length; i++)
        {
            if (tempArray[i] != string.Empty)
            {
                string[] temparr = tempArray[i].Split(new char[]{' '});
                if (temparr.Length > 2)
                {
                    int slot = int.Parse(temparr[0]);
                    if (slot < 0 || slot >= ItemsClass.myArrayItem.Length)
                    {
                        continue;
                    }
                    ItemsClass.myArrayItem[slot].doben = int.Parse(temparr[1]);
                    ItemsClass.myArrayItem[slot].tongdoben = int.Parse(temparr[2]);
                    // The pet bar refresh matches the text "8", so a slot written "08" is stored
                    // in slot 8 but does not refresh the bar. dohong.checkDobenItems runs for
                    // every slot that was stored.
                    if (temparr[0] == "8")
                    {
                        World.arr[Config._aIndex].obj.updatePetHpBar();
                    }
                    dohong.checkDobenItems(int.Parse(temparr[0]));
                }
            }
        }
    }

    /// <summary>
    /// Single-item form: "data" is "slot doben" with no total, and the same "8" text test refreshes
    /// the pet bar.
    /// </summary>
    public static void updatedobenitem(XmlAttributeCollection _pObj)
    {
        string[] temparr = _pObj["data"].Value.Split(new char[]{' '});
        print("Update do ben :" + _pObj["data"].Value);
        int slot = int.Parse(temparr[0]);
        if (slot < 0 || slot >= ItemsClass.myArrayItem.Length)
        {
            return;
        }
        ItemsClass.myArrayItem[slot].doben = int.Parse(temparr[1]);
        if (temparr[0] == "8")
        {
            World.arr[Config._aIndex].obj.updatePetHpBar();
        }
    }

    /// <summary>
    /// "data" goes on as a comma array together with the slot parsed from "pos", which must be
    /// present.
    /// </summary>
    public static void updateItems(XmlAttributeCollection _pObj)
    {
        string[] tempArray = _pObj["data"].Value.Split(new char[]{','});
        ItemsClass.arrayMyItems tempStr;
        tempStr = new ItemsClass.arrayMyItems();
        if (_pObj["opet"] != null && _pObj["opet"].Value != string.Empty)
        {
            string[] temparr = _pObj["opet"].Value.Split(new char[]{','});
            // petActive is 0 when "opet" is present with fewer than eight values, and becomes 1
            // only when all eight are read.
            tempStr.petActive = 0;
            print("aaa:" + _pObj["opet"].Value);
            // The pet data is a comma list of at least eight values read up to index 7.
            if (temparr.Length > 7)
            {
                tempStr.petActive = 1;
                tempStr.petLv = int.Parse(temparr[0]);
                tempStr.petVit = int.Parse(temparr[1]);
                tempStr.petStr = int.Parse(temparr[2]);
                tempStr.petMana = int.Parse(temparr[3]);
                tempStr.petAgi = int.Parse(temparr[4]);
                tempStr.petMonId = int.Parse(temparr[5]);
                tempStr.petExp = int.Parse(temparr[6]);
                // A last field of "0" zeroes petMonId while petActive stays 1.
                if (temparr[7] == "0")
                {
                    tempStr.petMonId = 0;
                }
            }
        }
        Config.velvevelItemClass.updateItems(tempArray, tempStr, int.Parse(_pObj["pos"].Value));
    }

    /// <summary>
    /// Builds one ground drop from three sources. "data" gives "sid x z gr id level map",
    /// optionally followed by exl, luck and op. Field 1 of "zen" is used for both zen and money.
    /// The optional "s", "an" and "o" flags default to "0".
    /// </summary>
    public static void addItemsDrop(XmlAttributeCollection _pObj)
    {
        string[] tempStr = _pObj["data"].Value.Split(new char[]{' '});
        string[] operVarStr = _pObj["zen"].Value.Split(new char[]{' '});
        string isNew = "0";
        if (_pObj["s"] != null)
        {
            isNew = _pObj["s"].Value;
        }
        string s_an = "0";
        if (_pObj["an"] != null)
        {
            s_an = _pObj["an"].Value;
        }
        string old = "0";
        if (_pObj["o"] != null)
        {
            old = _pObj["o"].Value;
        }
        ItemsClass.arrayMyItems a;
        a = new ItemsClass.arrayMyItems();
        a.active = true;
        a.sid = int.Parse(tempStr[0]);
        a.id = int.Parse(tempStr[4]);
        a.gr = int.Parse(tempStr[3]);
        a.level = int.Parse(tempStr[5]);
        a.map = int.Parse(tempStr[6]);
        a.an = int.Parse(s_an);
        a.x = int.Parse(tempStr[1]);
        a.z = int.Parse(tempStr[2]);
        a.zen = int.Parse(operVarStr[1]);
        a.money = int.Parse(operVarStr[1]);
        // Assignments stop at the first one that throws. With eight or nine data fields exl is set
        // but op and luck are not, and all three need ten fields.
        try
        {
            a.exl = int.Parse(tempStr[7]);
            a.op = int.Parse(tempStr[9]);
            a.luck = int.Parse(tempStr[8]);
        }
        catch
        {
        }
        a.isNew = int.Parse(isNew);
        a.old = int.Parse(old);
        // The id is checked only after every field is parsed, and an id outside 0 to 999 drops the
        // message. A drop already stored at that id has its object destroyed before the new one
        // takes its place.
        if (a.sid < 0 || a.sid >= 1000)
        {
            return;
        }
        if (Config.velvevelItemClass.myDrop[a.sid].go != null)
        {
            Destroy(Config.velvevelItemClass.myDrop[a.sid].go);
        }
        GameObject sdkbgo;
        // The new object is parented under Config.itemsDropContai, given an itemscontent component
        // installed with the drop record, and stored in myDrop by id.
        sdkbgo = new GameObject();
        sdkbgo.transform.SetParent(Config.itemsDropContai.transform);
        sdkbgo.AddComponent<itemscontent>().install(a);
        Config.velvevelItemClass.myDrop[a.sid].go = sdkbgo;
    }

    /// <summary>
    /// Calls sleepMe on a loaded player in range; the rest of the message is not read.
    /// </summary>
    public static void checkDinhSleep(XmlAttributeCollection xxx)
    {
        int ai = int.Parse(xxx["ai"].Value);
        if (ai < 0 || ai >= Config.maxPlayer)
        {
            return;
        }
        if (World.arr[ai].obj == null)
        {
            return;
        }
        World.arr[ai].obj.sleepMe();
    }

    /// <summary>
    /// Only stores the id in Config.iddiebot; nothing is removed here.
    /// </summary>
    public static void deleteBotmy(XmlAttributeCollection xxx)
    {
        Config.iddiebot = int.Parse(xxx["data"].Value);
    }

    /// <summary>
    /// "d" is a set of ';' entries, each split on '$' with the first part as a command name, and
    /// only "OpenCreateGuild" is acted on. The result is true if any entry matched, so
    /// "A$1;OpenCreateGuild$x" opens the form and returns true, and an empty "d" returns false.
    /// </summary>
    public static bool checkScriptMenu(XmlAttributeCollection xxx)
    {
        string str = xxx["d"].Value;
        string[] tempArray = str.Split(new char[]{';'});
        bool willReturn = false;
        for (int i = 0; i < tempArray.Length; i++)
        {
            if (tempArray[i] != string.Empty)
            {
                string[] tempSC = tempArray[i].Split(new char[]{'$'});
                if (tempSC[0] == "OpenCreateGuild")
                {
                    guild.openCreateGuild();
                    willReturn = true;
                }
            }
        }
        return willReturn;
    }

    /// <summary>
    /// "d" is "id;amount;kind;hp". Kind "1" treats id as a player index, anything else as a monster
    /// index, and each branch checks its own bound and loaded object before adding a popup with
    /// trungdoc 1. For the local player, field 3 replaces lm1; a negative value is clamped to 0 and
    /// calls dieByMonster, while exactly 0 does not.
    /// </summary>
    public static void trungdocplayermonster(XmlAttributeCollection xxx)
    {
        string[] tempArray = xxx["d"].Value.Split(new char[]{';'});
        int mid = int.Parse(tempArray[0]);
        if (tempArray[2] == "1")
        {
            if (mid < 0 || mid >= Config.maxPlayer)
            {
                return;
            }
            if (World.arr[mid].obj == null)
            {
                return;
            }
            hpobj tempHpStr;
            tempHpStr = new hpobj();
            tempHpStr.indexMon = -1;
            tempHpStr.indexPlayer = mid;
            tempHpStr.luongmau = int.Parse(tempArray[1]);
            tempHpStr.trungdoc = 1;
            if (mid == Config._aIndex)
            {
                myPlayerStruct._pObject.lm1 = int.Parse(tempArray[3]);
                if (myPlayerStruct._pObject.lm1 < 0)
                {
                    myPlayerStruct._pObject.lm1 = 0;
                    World.arr[Config._aIndex].obj.dieByMonster();
                }
                newUIByVelvevel.loadDataForUIMauMana();
            }
            addHpContent(tempHpStr);
        }
        else
        {
            if (mid < 0 || mid >= Config.velvevelMonsterClass.velvevelMonster.Length)
            {
                return;
            }
            if (Config.velvevelMonsterClass.velvevelMonster[mid].obj == null)
            {
                return;
            }
            addHpContent(new hpobj(){indexMon = mid, indexPlayer = -1, luongmau = int.Parse(tempArray[1]), trungdoc = 1});
        }
    }

    /// <summary>
    /// "d" is "index;flag"; only "1" passes true, and every other flag passes false.
    /// </summary>
    public static void playerTrungBang(XmlAttributeCollection xxx)
    {
        string str = xxx["d"].Value;
        string[] tempArray = str.Split(new char[]{';'});
        int i = int.Parse(tempArray[0]);
        if (i < 0 || i >= Config.maxPlayer)
        {
            return;
        }
        if (World.arr[i].obj == null)
        {
            return;
        }
        if (tempArray[1] == "1")
        {
            World.arr[i].obj.playerTrungBang(true);
        }
        else
        {
            World.arr[i].obj.playerTrungBang(false);
        }
    }

    /// <summary>
    /// Messages carrying "timeout" are dropped by this form. Otherwise "pos", "data" and "req" are
    /// joined with single spaces into one string and added with a 0f delay argument.
    /// </summary>
    public static void addItemsForBag(XmlAttributeCollection _pObj)
    {
        if (_pObj["timeout"] != null)
        {
            return;
        }
        string addItemStr = _pObj["pos"].Value + " " + _pObj["data"].Value + " " + _pObj["req"].Value;
        Config.velvevelItemClass.addThisItemsForBag(addItemStr, 0f);
    }

    /// <summary>
    /// This form takes "data" as the full item string and passes 5f as the delay argument when
    /// "timeout" is present, 0f otherwise.
    /// </summary>
    public static void addItemsForBag1(XmlAttributeCollection _pObj)
    {
        if (_pObj["timeout"] != null)
        {
            Config.velvevelItemClass.addThisItemsForBag(_pObj["data"].Value, 5f);
        }
        else
        {
            Config.velvevelItemClass.addThisItemsForBag(_pObj["data"].Value, 0f);
        }
    }

    /// <summary>
    /// Plays animation "d" on every loaded player in slots 0 to Config.maxPlayer − 1.
    /// </summary>
    public static void AllplayBone(XmlAttributeCollection _p)
    {
        int bonid = int.Parse(_p["d"].Value);
        int all = 1;
        if (_p["all"] != null)
        {
            all = int.Parse(_p["all"].Value);
        }
        for (int i = 0; i < Config.maxPlayer; i++)
        {
            if (World.arr[i].obj != null)
            {
                World.arr[i].obj.playAmi(bonid);
            }
        }
    }

    /// <summary>
    /// "d" is "index;value". An unloaded player is requested from the server and the value is not
    /// applied.
    /// </summary>
    public static void upPlayerGoc(XmlAttributeCollection _p)
    {
        string[] tempArray = _p["d"].Value.Split(new string[]{";"},System.StringSplitOptions.None);
        int aIndex = int.Parse(tempArray[0]);
        if (aIndex < 0 || aIndex >= World.arr.Length)
        {
            return;
        }
        if (World.arr[aIndex].obj == null)
        {
            Config.dProtocols.getPlayerToMeet(aIndex, 1);
            return;
        }
        World.arr[aIndex].obj.updatePlayerTheoGoc(int.Parse(tempArray[1]));
    }

    /// <summary>
    /// After deleteMeMe the slot is set to null, so later handlers treat the index as missing, and
    /// those that call getPlayerToMeet request it again.
    /// </summary>
    public static void delPlayer(XmlAttributeCollection _p)
    {
        if (_p["aIndex"] != null)
        {
            int aIndex = int.Parse(_p["aIndex"].Value);
            if (aIndex >= 0 && aIndex < World.arr.Length)
            {
                if (World.arr[aIndex].obj != null)
                {
                    World.arr[aIndex].obj.deleteMeMe();
                    World.arr[aIndex].obj = null;
                }
            }
        }
    }

    /// <summary>
    /// "data" is "money;gold;ddv"; money is parsed as 64-bit and the other two as int.
    /// </summary>
    public static void someUpdateCharacter(XmlAttributeCollection _p)
    {
        string[] tempArray = _p["data"].Value.Split(new char[]{';'});
        myPlayerStruct._pObject.money = long.Parse(tempArray[0]);
        myPlayerStruct._pObject.gold = int.Parse(tempArray[1]);
        myPlayerStruct._pObject.ddv = int.Parse(tempArray[2]);
        newUIByVelvevel.loadMonneyAndOtherNew();
    }

    /// <summary>
    /// Only the first field of "dt" is read, and an unloaded player is skipped.
    /// </summary>
    public static void die(XmlAttributeCollection p)
    {
        string[] temparray = p["dt"].Value.Split(new char[]{' '});
        int ai = int.Parse(temparray[0]);
        if (ai >= 0 && ai < World.arr.Length)
        {
            if (World.arr[ai].obj == null)
            {
                return;
            }
            World.arr[ai].obj.dieByMonster();
        }
    }

    public static void loadSkill(XmlAttributeCollection _p)
    {
        Config.velvevelSkillClass.loadMySkill(_p["dt"].Value);
    }

    /// <summary>
    /// "dt" is the bare player index.
    /// </summary>
    public static void needStopPlayer(XmlAttributeCollection _p)
    {
        int aIndex = int.Parse(_p["dt"].Value);
        if (aIndex >= 0 && aIndex < World.arr.Length)
        {
            if (World.arr[aIndex].obj != null)
            {
                World.arr[aIndex].obj.CheckNeedStop(true);
            }
        }
    }

    /// <summary>
    /// "to" is "index;a;b;x;y". Fields 3 and 4 are the target, and fields 1 and 2 become the last
    /// two arguments of gotoPosWithXY. An unloaded player is requested and not moved, and parse
    /// errors in the later fields are swallowed.
    /// </summary>
    public static void meetPlayerMove(XmlAttributeCollection _p)
    {
        string[] tempArray = _p["to"].Value.Split(new string[]{";"},System.StringSplitOptions.None);
        int aIndex = int.Parse(tempArray[0]);
        if (aIndex >= 0 && aIndex < World.arr.Length)
        {
            if (World.arr[aIndex].obj == null)
            {
                Config.dProtocols.getPlayerToMeet(aIndex, 1);
                return;
            }
        }
        else
        {
            return;
        }
        try
        {
            World.arr[aIndex].obj.gotoPosWithXY(int.Parse(tempArray[3]), int.Parse(tempArray[4]), int.Parse(tempArray[1]), int.Parse(tempArray[2]));
        }
        catch
        {
        }
    }

    /// <summary>
    /// "dt" is "map x y". On the same map the local player is placed at once and load-done is sent.
    /// On a new map Config.myMapId is updated, LoadMapNew runs and the coordinate is set after it,
    /// and this path sends no load-done itself. Both paths need the local player's object.
    /// </summary>
    public static void setupMap(XmlAttributeCollection p)
    {
        Config.timeMap = Time.time;
        Config.camchuotskill = -1;
        string str = p["dt"].Value;
        string[] temparray = str.Split(new string[]{" "},System.StringSplitOptions.None);
        int mapNum33 = int.Parse(temparray[0]);
        if (mapNum33 == Config.myMapId)
        {
            MuCoord sdsksdsgj = new MuCoord(){ x = int.Parse(temparray[1]), y = int.Parse(temparray[2])};
            World.arr[Config._aIndex].obj.SetCoord(sdsksdsgj);
            Config.dProtocols.sendLoadMapDone();
        }
        else
        {
            Config.myMapId = mapNum33;
            MuCoord dsasds = new MuCoord(){ x = int.Parse(temparray[1]), y = int.Parse(temparray[2])};
            Config.myWorld.LoadMapNew(mapNum33);
            World.arr[Config._aIndex].obj.SetCoord(dsasds);
        }
    }

    /// <summary>
    /// "dt" is "index x y", passed to updatepositionByTD for a loaded player in range.
    /// </summary>
    public static void teleport(XmlAttributeCollection xxx)
    {
        string[] tempArray = xxx["dt"].Value.Split(new char[]{' '});
        int ai = int.Parse(tempArray[0]);
        if (ai < 0 || ai >= Config.maxPlayer)
        {
            return;
        }
        if (World.arr[ai].obj == null)
        {
            return;
        }
        World.arr[ai].obj.updatepositionByTD(int.Parse(tempArray[1]), int.Parse(tempArray[2]));
    }

    /// <summary>
    /// The whole ';' array, index included, goes to runruning.
    /// </summary>
    public static void runBackPlayer(XmlAttributeCollection xxx)
    {
        string[] temparray = xxx["d"].Value.Split(new char[]{';'});
        int ai = int.Parse(temparray[0]);
        if (ai < 0 || ai >= Config.maxPlayer)
        {
            return;
        }
        if (World.arr[ai].obj == null)
        {
            return;
        }
        World.arr[ai].obj.runruning(temparray);
    }

    /// <summary>
    /// __huongGoc is read after chuyenHuongTheoPos runs, so sendRunBack carries the heading just
    /// set from the two fields of "d".
    /// </summary>
    public static void TaoVuNo(XmlAttributeCollection xxx)
    {
        string[] temparray = xxx["d"].Value.Split(new char[]{';'});
        World.arr[Config._aIndex].obj.chuyenHuongTheoPos(int.Parse(temparray[0]), int.Parse(temparray[1]));
        Config.dProtocols.sendRunBack(0, 1, World.arr[Config._aIndex].obj.__huongGoc);
    }

    /// <summary>
    /// Creates another player from the message, and is ignored outside stage 3. "op" is a comma
    /// list whose optional fields 3, 4 and 5 fill trungbangice, a percent scale and buahomenh. A
    /// scale of 120 gives 1.2, and an absent one keeps the default. "dt" needs at least 13 ';'
    /// fields, name through die, and fields 14 and 15 add guild level and guild id.
    /// </summary>
    public static void meetPlayer(XmlAttributeCollection _p, XmlNode xml)
    {
        if (Config.stageState != 3)
        {
            return;
        }
        print("???:" + _p["dt"].Value);
        string[] kkkkRaStr = _p["op"].Value.Split(new char[]{','});
        string[] tempArray = _p["dt"].Value.Split(new string[]{";"},System.StringSplitOptions.None);
        myPlayerStruct.pObj admin;
        admin = new myPlayerStruct.pObj();
        if (kkkkRaStr.Length > 3)
        {
            admin.trungbangice = int.Parse(kkkkRaStr[3]);
        }
        admin.myScale = Config.defaultScalePlayer;
        if (kkkkRaStr.Length > 4)
        {
            admin.myScale = int.Parse(kkkkRaStr[4]) / 100f;
        }
        if (kkkkRaStr.Length > 5)
        {
            admin.buahomenh = int.Parse(kkkkRaStr[5]);
        }
        if (_p["love"] != null)
        {
            admin.myLove = _p["love"].Value;
        }
        string lienminhgi = string.Empty;
        if (_p["lm"] != null)
        {
            // Each non-empty alliance name other than the player's own guild is wrapped as
            // "<name>" plus a newline, so "A;B;;C" with guild "B" gives "<A>\n<C>\n".
            string[] TenLienMinh = _p["lm"].Value.Split(new char[]{';'});
            for (int i = 0; i < TenLienMinh.Length; i++)
            {
                if (TenLienMinh[i] != string.Empty && tempArray[1] != TenLienMinh[i])
                {
                    lienminhgi = lienminhgi + "<" + TenLienMinh[i] + ">\n";
                }
            }
        }
        admin.lienminhguild = lienminhgi;
        admin.name = tempArray[0];
        admin.guild = tempArray[1];
        admin.level = int.Parse(tempArray[2]);
        admin.cClass = int.Parse(tempArray[3]);
        admin.pk = int.Parse(tempArray[4]);
        admin.mapNum = int.Parse(tempArray[5]);
        admin.x = int.Parse(tempArray[6]);
        admin.y = int.Parse(tempArray[7]);
        admin.z = int.Parse(tempArray[8]);
        admin.pX = int.Parse(tempArray[9]);
        admin.pY = int.Parse(tempArray[10]);
        admin.aIndex = int.Parse(tempArray[11]);
        admin.isMe = false;
        admin.die = int.Parse(tempArray[12]);
        admin.doidich = false;
        if (tempArray.Length > 14)
        {
            admin.guildlevel = int.Parse(tempArray[14]);
        }
        // The guild id is checked with guild.checkDoiDich, and a true result adds the player to
        // the PK table through installPK.
        if (tempArray.Length > 15)
        {
            admin.guildId = int.Parse(tempArray[15]);
            admin.doidich = guild.checkDoiDich(admin.aIndex, admin.guildId);
            if (admin.doidich)
            {
                installPK(admin.aIndex, true);
            }
        }
        else
        {
            admin.guildId = 0;
        }
        admin.mocuahang = 0;
        admin.cuahang = string.Empty;
        if (_p["ef"] != null)
        {
            admin.effFull = int.Parse(_p["ef"].Value);
        }
        if (_p["shop"] != null)
        {
            // "shop" is "flag||text"; without it mocuahang stays 0 and cuahang stays empty.
            string[] shopstr = _p["shop"].Value.Split(new string[]{"||"},System.StringSplitOptions.None);
            admin.mocuahang = int.Parse(shopstr[0]);
            admin.cuahang = shopstr[1];
        }
        // The player object is created before its equipment string is built from the child nodes.
        Config.myWorld.createOther(admin);
        string items = string.Empty;
        foreach (XmlNode childNode in xml.ChildNodes)
        {
            // Each child node adds "pos data|". A node lacking either attribute throws and is
            // skipped by the empty catch.
            try
            {
                items = items + childNode.Attributes["pos"].Value + " " + childNode.Attributes["data"].Value + "|";
            }
            catch
            {
            }
        }
        Config.velvevelItemClass.buildTestItemsInventoryOther(items, admin.aIndex);
    }

    /// <summary>
    /// "d" is "index;value"; the value goes to settime on a new EffectBoom component on the loaded
    /// player's body.
    /// </summary>
    public static void checkBoom(XmlAttributeCollection xxx)
    {
        string[] tempArray = xxx["d"].Value.Split(new char[]{';'});
        int aIndex = int.Parse(tempArray[0]);
        if (aIndex < 0 || aIndex >= Config.maxPlayer)
        {
            return;
        }
        if (World.arr[aIndex].obj != null)
        {
            int i = int.Parse(tempArray[1]);
            World.arr[aIndex].obj.body.AddComponent<EffectBoom>().settime(i);
        }
    }

    /// <summary>
    /// "dt" is "index;value". effFull is written first, then setEffCall is called on the player's
    /// state.
    /// </summary>
    public static void fixEffectFullItems(XmlAttributeCollection xxx)
    {
        string[] arr = xxx["dt"].Value.Split(new char[]{';'});
        int aIndex = int.Parse(arr[0]);
        if (aIndex < 0 || aIndex >= Config.maxPlayer)
        {
            return;
        }
        if (World.arr[aIndex].obj != null)
        {
            World.arr[aIndex].obj.myOp.effFull = int.Parse(arr[1]);
            World.arr[aIndex].obj.State.duceffectitem.setEffCall();
        }
    }

    /// <summary>
    /// Returns the exact absolute difference when the points share an axis. Otherwise it returns
    /// the Euclidean distance cut down by the int cast, so (0,0)-(0,-7) gives 7, (0,0)-(3,4) gives
    /// 5 and (1,1)-(2,2) gives 1.
    /// </summary>
    public static int getkhoangcachINT(int x1, int y1, int x2, int y2)
    {
        int rarr = 1;
        if (x1 == x2)
        {
            rarr = (y1 > y2) ? (y1 - y2) : (-y1 + y2);
        }
        else
        {
            if (y1 == y2)
            {
                rarr = (x1 > x2) ? (x1 - x2) : (-x1 + x2);
            }
            else
            {
                int nj = x2 - x1;
                int mk = y2 - y1;
                rarr = (int)Mathf.Sqrt(nj * nj + mk * mk);
            }
        }
        return rarr;
    }

    /// <summary>
    /// Along a shared axis the float difference is exact; the diagonal case is truncated to a whole
    /// number by the int cast. So (0,0)-(1.5,0) gives 1.5 but (0,0)-(1,1) gives 1, and the 100f
    /// start value is overwritten on every path.
    /// </summary>
    public static float getkhoangcach(float x1, float y1, float x2, float y2)
    {
        float rarr = 100f;
        if (x1 == x2)
        {
            rarr = (y1 > y2) ? (y1 - y2) : (-y1 + y2);
        }
        else
        {
            if (y1 == y2)
            {
                rarr = (x1 > x2) ? (x1 - x2) : (-x1 + x2);
            }
            else
            {
                float nj = x2 - x1;
                float mk = y2 - y1;
                rarr = (int)Mathf.Sqrt(nj * nj + mk * mk);
            }
        }
        return rarr;
    }

    private struct efstr
    {
        public int ideff;
        public int iconEff;
        public float timeOut;
    }

    /// <summary>
    /// Pairs a scene object with an active flag; myHpScore holds 50 of them.
    /// </summary>
    public struct hpScorestr
    {
        public GameObject go;
        public bool active;
    }

    /// <summary>
    /// One popup record for addHpContent. In every record built in this file exactly one of
    /// indexMon and indexPlayer names the target and the other is -1. refect is set by
    /// playerbimatmau when refx is 1, and trungdoc by trungdocplayermonster.
    /// </summary>
    public struct hpobj
    {
        public int refect;
        public int netranh;
        public short rateluck;
        public short rate;
        public short manalost;
        public short dontrungphat;
        public short dontrimang;
        public int bitrumau;
        public int id;
        public short trungdoc;
        public short combo;
        public int luongmau;
        public int indexMon;
        public int indexPlayer;
    }

    /// <summary>
    /// "dt" is "index flag"; only flag "1" runs rebornxxx, and only on a loaded player.
    /// </summary>
    public static void rebornxxx(XmlAttributeCollection p)
    {
        string str = p["dt"].Value;
        string[] temparray = str.Split(new string[]{" "},System.StringSplitOptions.None);
        if (temparray[1] == "1")
        {
            int aIndex = int.Parse(temparray[0]);
            if (aIndex >= 0 && aIndex < World.arr.Length)
            {
                if (World.arr[aIndex].obj != null)
                {
                    World.arr[aIndex].obj.rebornxxx();
                }
            }
        }
    }

    /// <summary>
    /// Builds an item record and passes it with the "type" value to addorremoveItems on a loaded
    /// player. The record uses "data" (id, gr and level at 0–2, type at 5, optional exl at 6) and
    /// the slot from "pos". Stage 3, "data" and "aIndex" are checked, and "type" and "pos" must
    /// also be present.
    /// </summary>
    public static void itemSwith(XmlAttributeCollection _pOb)
    {
        if (Config.stageState != 3)
        {
            return;
        }
        if (_pOb["data"] == null || _pOb["aIndex"] == null)
        {
            return;
        }
        string[] tempArray = _pOb["data"].Value.Split(new string[]{","},System.StringSplitOptions.None);
        int aIndex = int.Parse(_pOb["aIndex"].Value);
        if (aIndex < 0 || aIndex >= Config.maxPlayer)
        {
            return;
        }
        if (World.arr[aIndex].obj == null)
        {
            return;
        }
        int typeFunction = int.Parse(_pOb["type"].Value);
        ItemsClass.arrayMyItems temp;
        temp = new ItemsClass.arrayMyItems();
        temp.id = int.Parse(tempArray[0]);
        temp.gr = int.Parse(tempArray[1]);
        temp.level = int.Parse(tempArray[2]);
        temp.type = int.Parse(tempArray[5]);
        try
        {
            temp.exl = int.Parse(tempArray[6]);
        }
        catch
        {
            temp.exl = 0;
        }
        temp.slot = int.Parse(_pOb["pos"].Value);
        // hand comes from the item table by gr and id, so both must be valid indexes into
        // ItemsClass.itemAr.
        temp.hand = ItemsClass.itemAr[temp.gr].itGr[temp.id].hands;
        World.arr[aIndex].obj.addorremoveItems(temp, typeFunction);
    }

    /// <summary>
    /// "dt" is space-separated with the target index first and the amount at field 3. With refx 1
    /// the popup carries only the amount and refect 1, and an amount of 0 or below gives a zero
    /// popup. Otherwise fields 6 to 12 fill rate, manalost, dontrungphat, dontrimang, rateluck,
    /// netranh and combo, so this path needs thirteen fields.
    /// </summary>
    public static void playerbimatmau(XmlAttributeCollection _pob, int refx = 0)
    {
        string[] arr = _pob["dt"].Value.Split(new char[]{' '});
        if (arr == null)
        {
            return;
        }
        int aIndex = int.Parse(arr[0]);
        if (aIndex < 0 || aIndex >= World.arr.Length)
        {
            return;
        }
        if (World.arr[aIndex].obj == null)
        {
            return;
        }
        int lm = int.Parse(arr[3]);
        hpobj tempHpStr;
        tempHpStr = new hpobj();
        if (refx == 1)
        {
            tempHpStr.refect = 1;
            tempHpStr.luongmau = lm;
            tempHpStr.indexPlayer = aIndex;
            tempHpStr.indexMon = -1;
            addHpContent(tempHpStr);
            return;
        }
        if (lm <= 0)
        {
            tempHpStr.luongmau = 0;
            tempHpStr.indexPlayer = aIndex;
            tempHpStr.indexMon = -1;
            addHpContent(tempHpStr);
            return;
        }
        tempHpStr.rate = short.Parse(arr[6]);
        tempHpStr.manalost = short.Parse(arr[7]);
        tempHpStr.dontrungphat = short.Parse(arr[8]);
        tempHpStr.dontrimang = short.Parse(arr[9]);
        tempHpStr.rateluck = short.Parse(arr[10]);
        tempHpStr.netranh = int.Parse(arr[11]);
        tempHpStr.combo = short.Parse(arr[12]);
        tempHpStr.indexMon = -1;
        tempHpStr.indexPlayer = aIndex;
        tempHpStr.luongmau = lm;
        addHpContent(tempHpStr);
    }

    /// <summary>
    /// Fields 3 and 4 of "dt" overwrite the local player's lm and lm1 whatever index field 0 holds.
    /// Field 0 then names the popup target and field 5 gives its amount.
    /// </summary>
    public static void bomokeokeoke(XmlAttributeCollection p)
    {
        string[] arr = p["dt"].Value.Split(new string[]{";"},System.StringSplitOptions.None);
        myPlayerStruct._pObject.lm = int.Parse(arr[3]);
        myPlayerStruct._pObject.lm1 = int.Parse(arr[4]);
        newUIByVelvevel.loadDataForUIMauMana();
        int damageHp = int.Parse(arr[5]);
        addHpContent(new hpobj(){luongmau = damageHp, indexPlayer = int.Parse(arr[0]), indexMon = -1});
    }

    /// <summary>
    /// "d" is "index;class", and a loaded player gets SetClassNew. For the local index the class is
    /// also stored, sttclass and levelsttclass are recomputed, and _playerClass is regrouped. The
    /// flag for updateMG is true for 47 to 51, so 48 gives true with group 4 and 46 gives false
    /// with group 4.
    /// </summary>
    public static void updateClass(XmlAttributeCollection xxx)
    {
        string[] arr = xxx["d"].Value.Split(new char[]{';'});
        int aIndex = int.Parse(arr[0]);
        if (aIndex >= 0 && aIndex < Config.maxPlayer)
        {
            if (World.arr[aIndex].obj != null)
            {
                World.arr[aIndex].obj.SetClassNew(int.Parse(arr[1]));
            }
            if (aIndex == Config._aIndex)
            {
                myPlayerStruct._pObject.cClass = int.Parse(arr[1]);
                updateThongTinClass();
                bool dkskdj = false;
                if (myPlayerStruct._pObject.cClass > 46 && myPlayerStruct._pObject.cClass < 52)
                {
                    dkskdj = true;
                }
                newUIByVelvevel.updateMG(dkskdj);
                myPlayerStruct._playerClass = getNumClassNumber(myPlayerStruct._pObject.cClass);
            }
        }
    }

    /// <summary>
    /// Reads fields 0, 2 and 3 of "d": the effect id and an x,y map coordinate. The effect is
    /// placed at the terrain height of that coordinate, lifted 100 units, with arguments 1 and 1f.
    /// </summary>
    public static void xulyeff(XmlAttributeCollection xxx)
    {
        string[] tempArray = xxx["d"].Value.Split(new char[]{';'});
        int iq = int.Parse(tempArray[0]);
        MuCoord shAo = new MuCoord(){ x = int.Parse(tempArray[2]), y = int.Parse(tempArray[3])};
        Vector3 SD = Config.myWorld.map.terrain.GetHeight(shAo);
        SD.y += 100f;
        lorvotro.AddEff(SD, iq, 1, 1f);
    }

    /// <summary>
    /// sttclass follows the class range: below 10 gives 0, then 20 gives 1, 40 gives 2, 55 gives 3,
    /// 70 gives 4, 86 gives 5 and 99 gives 6. Codes 99 and above keep the previous value.
    /// levelsttclass starts at 1 and becomes 2 or 3 for the listed codes. So 49 gives 3 and 3, 35
    /// gives 2 and 1, and 0 gives 0 and 1.
    /// </summary>
    public static void updateThongTinClass()
    {
        if (myPlayerStruct._pObject.cClass < 10)
        {
            myPlayerStruct._pObject.sttclass = 0;
        }
        else
        {
            if (myPlayerStruct._pObject.cClass < 20)
            {
                myPlayerStruct._pObject.sttclass = 1;
            }
            else
            {
                if (myPlayerStruct._pObject.cClass < 40)
                {
                    myPlayerStruct._pObject.sttclass = 2;
                }
                else
                {
                    if (myPlayerStruct._pObject.cClass < 55)
                    {
                        myPlayerStruct._pObject.sttclass = 3;
                    }
                    else
                    {
                        if (myPlayerStruct._pObject.cClass < 70)
                        {
                            myPlayerStruct._pObject.sttclass = 4;
                        }
                        else
                        {
                            if (myPlayerStruct._pObject.cClass < 86)
                            {
                                myPlayerStruct._pObject.sttclass = 5;
                            }
                            else
                            {
                                if (myPlayerStruct._pObject.cClass < 99)
                                {
                                    myPlayerStruct._pObject.sttclass = 6;
                                }
                            }
                        }
                    }
                }
            }
        }
        myPlayerStruct._pObject.levelsttclass = 1;
        // The first list sets the same 1 as the default, and codes in neither list also keep 1.
        if (myPlayerStruct._pObject.cClass == 0 || myPlayerStruct._pObject.cClass == 16 || myPlayerStruct._pObject.cClass == 32 || myPlayerStruct._pObject.cClass == 80)
        {
            myPlayerStruct._pObject.levelsttclass = 1;
        }
        else
        {
            if (myPlayerStruct._pObject.cClass == 1 || myPlayerStruct._pObject.cClass == 17 || myPlayerStruct._pObject.cClass == 33 || myPlayerStruct._pObject.cClass == 48 || myPlayerStruct._pObject.cClass == 64 || myPlayerStruct._pObject.cClass == 81 || myPlayerStruct._pObject.cClass == 96)
            {
                myPlayerStruct._pObject.levelsttclass = 2;
            }
            else
            {
                if (myPlayerStruct._pObject.cClass == 2 || myPlayerStruct._pObject.cClass == 18 || myPlayerStruct._pObject.cClass == 34 || myPlayerStruct._pObject.cClass == 49 || myPlayerStruct._pObject.cClass == 65 || myPlayerStruct._pObject.cClass == 82 || myPlayerStruct._pObject.cClass == 97)
                {
                    myPlayerStruct._pObject.levelsttclass = 3;
                }
            }
        }
    }

    /// <summary>
    /// Fills myPlayerStruct._pObject from "dt", which needs 29 ';' fields, and from "op", whose
    /// field 6 sets Config.cid, so "op" needs at least seven fields. An optional "gdd" is imported
    /// into guild data before anything else.
    /// </summary>
    public static void getUpPlayer(XmlAttributeCollection ob, XmlNode xml)
    {
        string[] tempArray = ob["dt"].Value.Split(new string[]{";"},System.StringSplitOptions.None);
        string[] kkkkRaStr = ob["op"].Value.Split(new char[]{','});
        string lienminhguildss = string.Empty;
        if (ob["gdd"] != null)
        {
            guild.importGuildDoiDich(ob["gdd"].Value);
        }

        Config.cid = int.Parse(kkkkRaStr[6]);
        if (kkkkRaStr.Length > 11)
        {
            // Field 11 is the exp rate, and the notice built from entry 453 is written only when
            // Config.dangchoigialap is 1, so 150 shows "[150%] Exp".
            Config.tylekinhnghiemnhanduoc = int.Parse(kkkkRaStr[11]);
            if (Config.dangchoigialap == 1)
            {
                chatclass.addTextChat(textGame.arrThongBao[453].msg + "[" + Config.tylekinhnghiemnhanduoc + "%] Exp", 1, 5);
            }
        }
        myPlayerStruct._pObject.myScale = Config.defaultScalePlayer;
        if (kkkkRaStr.Length > 12)
        {
            myPlayerStruct._pObject.myScale = int.Parse(kkkkRaStr[12]) / 100f;
        }
        if (ob["dh"] != null)
        {
            myPlayerStruct._pObject.myLove = ob["dh"].Value;
        }
        if (ob["lmg"] != null)
        {
            string[] TenLienMinh = ob["lmg"].Value.Split(new char[]{';'});
            for (int i = 0; i < TenLienMinh.Length; i++)
            {
                if (TenLienMinh[i] != string.Empty && tempArray[1] != TenLienMinh[i])
                {
                    lienminhguildss = lienminhguildss + "<" + TenLienMinh[i] + ">\n";
                }
            }
        }
        myPlayerStruct._pObject.lienminhguild = lienminhguildss;
        myPlayerStruct._pObject.name = tempArray[0];
        myPlayerStruct._pObject.guild = tempArray[1];
        myPlayerStruct._pObject.level = int.Parse(tempArray[2]);
        myPlayerStruct._pObject.cClass = int.Parse(tempArray[3]);
        myPlayerStruct._pObject.pk = int.Parse(tempArray[4]);
        myPlayerStruct._pObject.mapNum = int.Parse(tempArray[5]);
        myPlayerStruct._pObject.x = int.Parse(tempArray[6]);
        myPlayerStruct._pObject.y = int.Parse(tempArray[7]);
        myPlayerStruct._pObject.z = int.Parse(tempArray[8]);
        myPlayerStruct._pObject.pX = int.Parse(tempArray[9]);
        myPlayerStruct._pObject.pY = int.Parse(tempArray[10]);
        myPlayerStruct._pObject.aIndex = int.Parse(tempArray[11]);
        myPlayerStruct._pObject.str = int.Parse(tempArray[12]);
        myPlayerStruct._pObject.agi = int.Parse(tempArray[13]);
        myPlayerStruct._pObject.vit = int.Parse(tempArray[14]);
        myPlayerStruct._pObject.ene = int.Parse(tempArray[15]);
        myPlayerStruct._pObject.cmd = int.Parse(tempArray[16]);
        myPlayerStruct._pObject.point = int.Parse(tempArray[17]);
        myPlayerStruct._pObject.money = System.Convert.ToInt64(tempArray[18]);
        myPlayerStruct._pObject.gold = int.Parse(tempArray[19]);
        myPlayerStruct._pObject.ddv = int.Parse(tempArray[20]);
        myPlayerStruct._pObject.cexp = System.Convert.ToInt64(tempArray[21]);
        myPlayerStruct._pObject.nextExp = System.Convert.ToInt64(tempArray[22]);
        myPlayerStruct._pObject.lm = int.Parse(tempArray[23]);
        myPlayerStruct._pObject.lmn = int.Parse(tempArray[24]);
        myPlayerStruct._pObject.lm1 = int.Parse(tempArray[25]);
        myPlayerStruct._pObject.lmn1 = int.Parse(tempArray[26]);
        myPlayerStruct._pObject.guildlevel = int.Parse(tempArray[27]);
        myPlayerStruct._pObject.guildId = int.Parse(tempArray[28]);
        myPlayerStruct._pObject.mocuahang = 0;
        myPlayerStruct._pObject.cuahang = string.Empty;
        // _td is not read from this message, so chisospeedgoc uses whatever _td already holds,
        // from an earlier getOpition or its default.
        Config.chisospeedgoc = myPlayerStruct._pObject._td + 76;
        Config.luongmanaaaa = myPlayerStruct._pObject.lmn1 + 49;
        if (kkkkRaStr.Length > 13)
        {
            myPlayerStruct._pObject.buahomenh = int.Parse(kkkkRaStr[13]);
        }
        updateThongTinClass();
        bool dkskdj = false;
        if (myPlayerStruct._pObject.cClass > 46 && myPlayerStruct._pObject.cClass < 52)
        {
            dkskdj = true;
        }
        bool isDark = false;
        // isDark is true for classes 90 to 99 and is sent to updateRF before updateMG gets its own
        // flag.
        if (myPlayerStruct._pObject.cClass >= 90 && myPlayerStruct._pObject.cClass < 100)
        {
            isDark = true;
        }
        newUIByVelvevel.updateRF(isDark);
        newUIByVelvevel.updateMG(dkskdj);
        myPlayerStruct._playerClass = getNumClassNumber(myPlayerStruct._pObject.cClass);
        Config.myMapId = myPlayerStruct._pObject.mapNum;
        newUIByVelvevel.loadDataForUI();
        newUIByVelvevel.checkMoveMapLevelAndMoney();
        Config.loadInfoDone = true;
        // A missing "me" sets isMe false, a "me" other than "1" leaves isMe as it was, and "1"
        // also sets Config._aIndex, which later handlers use to find the local player.
        if (ob["me"] == null)
        {
            myPlayerStruct._pObject.isMe = false;
        }
        else
        {
            if (ob["me"].Value == "1")
            {
                Config._aIndex = myPlayerStruct._pObject.aIndex;
                myPlayerStruct._pObject.isMe = true;
            }
        }
        newUIByVelvevel.updateUIWhenNewPos(myPlayerStruct._pObject.pX, myPlayerStruct._pObject.pY);
        Config.dProtocols.getSkill();
        Config.dProtocols.getBotNpc();
        // Skills and bots are requested in every case. createIsMe and sendNhan1VaiThu(10) run only
        // when Config.myWorld exists, and isGetChar is cleared last.
        if (Config.myWorld != null)
        {
            Config.myWorld.createIsMe();
            Config.dProtocols.sendNhan1VaiThu(10);
        }
        Config.isGetChar = false;
    }
}
