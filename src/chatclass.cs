/*
 * Drives the in-game chat panel and two rolling text feeds. chatsenddi reads the recipient and
 * message fields, then dispatches the text: to a whisper, to a "//mu " handler, to player commands
 * or map travel, or to a prefixed chat channel through Config.dProtocols. Incoming lines go
 * through addTextChat into addTextChat1, which shifts a 10-line chat buffer or a 4-line exp buffer
 * and re-renders the text objects that buildChat creates, so buildChat must run before lines are
 * shown. Timed notices use fixed slots: setNotice fills a slot, updateNotice shows it, and
 * noticeSetCheck pulses their alpha and expires them after 20 seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;

public class chatclass : MonoBehaviour
{
    public static string[] textchat = new string[10];
    public static string[] textchatexp = new string[10];
    /// <summary>
    /// Line count of the chat feed. It sizes myChatTextArr, textChatInGame, textNotice and dNotice,
    /// so index i in one matches index i in the others.
    /// </summary>
    public const int maxlengchat = 10;
    /// <summary>
    /// Line count of the exp feed, sizing myExpTextArr and textExpShow.
    /// </summary>
    public const int maxlengExp = 4;
    public static int index = 0;
    public static int indexexp = 0;
    public static Vector2 baseChat = new Vector2(5, 320);
    public static Vector2 baseChatexp = new Vector2(5, 160);
    /// <summary>
    /// Highest slot index that addTextChat1 re-renders while shifting. At 10 it covers every slot
    /// 1..9 of both feeds.
    /// </summary>
    public static int maxChatLine = 10;
    /// <summary>
    /// Parsed once by HexToRGB: "6593cf" gives r = 0x65 = 101/255 ≈ 0.396, g = 0x93 = 147/255 ≈
    /// 0.576, b = 0xcf = 207/255 ≈ 0.812, alpha 1.
    /// </summary>
    public static Color myColor1 = HexToRGB("6593cf");

    /// <summary>
    /// Line buffers with slot 0 as the newest line. Both are allocated lazily by addTextChat1 on
    /// first use.
    /// </summary>
    public static objchat[] myChatTextArr;
    public static objchat[] myExpTextArr;
    public static GameObject[] textChatInGame = new GameObject[maxlengchat];
    public static GameObject[] textExpShow = new GameObject[maxlengExp];
    public static GameObject[] textNotice = new GameObject[maxlengchat];

    /// <summary>
    /// One buffered line: its text, the style it was rendered with, the feed type (1 chat, 2 exp)
    /// and whether it has been filled.
    /// </summary>
    public struct objchat
    {
        public int type;
        public string str;
        public bool active;
        public int style;
    }

    public struct objmau
    {
        public int rate;
        public int manalost;
        public int dontrungphat;
        public int dontrimang;
        public int rateluck;
        public int combo;
    }

    public static Vector2 scrollViewVector = Vector2.zero;
    public static GameObject chatGo;
    public static int stt = 0;
    /// <summary>
    /// Passes the call through Loom.RunAsync and Loom.QueueOnMainThread rather than calling
    /// addTextChat1 directly. addTextChat1 also re-enters here for each overflow remainder.
    /// </summary>
    public static void addTextChat(string xtr, int type = 1, int style = 1)
    {
        Loom.RunAsync(() =>
        {
            Loom.QueueOnMainThread(() =>
            {
                addTextChat1(xtr, type, style);
            });
        });


    }

    /// <summary>
    /// Fills the recipient field and opens the panel, so the next send becomes a whisper to that
    /// name.
    /// </summary>
    public static void showchatwithname(string name)
    {
        chatGo.transform.Find("nguoichat").GetComponent<InputField>().text = name;
        chatGo.SetActive(true);
    }
    public static string[] arrayCheckChat;
    /// <summary>
    /// Needs chatGo assigned first. It wires the send button and the "newUIByVelvevel/nutchat"
    /// toggle button, then starts with both fields empty and the panel hidden.
    /// </summary>
    public static void install()
    {
        chatGo.transform.Find("send").GetComponent<Button>().onClick.AddListener(
            () =>
            {
                chatsenddi();
            }
        );


        UnityEngine.GameObject.Find("newUIByVelvevel/nutchat").GetComponent<Button>().onClick.AddListener(
            () =>
            {
                showchatdinao();
            }
        );
        resetchat();
        chatGo.SetActive(false);


    }

    /// <summary>
    /// Reads both fields and clears them before parsing. Empty text or text over 50 characters is
    /// then discarded with nothing sent.
    /// </summary>
    public static void chatsenddi()
    {
        print("Send chat nao :" + chatGo.transform.Find("nguoichat").GetComponent<InputField>().text + "//" + chatGo.transform.Find("chattext").GetComponent<InputField>().text);
        string nguoichat = chatGo.transform.Find("nguoichat").GetComponent<InputField>().text;
        string s1 = chatGo.transform.Find("chattext").GetComponent<InputField>().text;
        resetchat();
        string s2 = string.Empty;
        // Prefixes are cut only when the text is longer than the prefix. A lone "@" or "@@"
        // therefore keeps s2/s2_1 empty and is sent as plain chat.
        if (s1.Length > 2)
        {
            s2 = s1.Substring(0, 2);
        }
        string s2_1 = string.Empty;
        if (s1.Length > 1)
        {
            s2_1 = s1.Substring(0, 1);
        }
        string s3 = string.Empty;
        if (s1.Length > 6)
        {
            s3 = s1.Substring(0, 6);
        }
        // Channel code for sendChat: 0 plain, 1 "@", 2 "@@", 3 "~".
        int guild = 0;
        string ttt = string.Empty;




        if (s1.Length < 1 || s1.Length > 50)
        {
            return;
        }

        // A filled-in recipient sends the raw text as a whisper (type 99) only, without any command
        // or prefix handling below.
        if (nguoichat != string.Empty)
        {
            Config.dProtocols.sendChat(s1, 99, nguoichat);
            return;
        }
        int outType = -1;
        // Checked before the slash commands. The 5-character prefix is dropped and spaces become
        // "**", so "//mu a b" passes "a**b" to Config.ProcessWeb.xuly and nothing is sent as chat.
        if(checklenh(s1, "//mu "))
        {
            ttt = s1.Substring(5, s1.Length - 5);
            string abccc = "**";
            ttt = ttt.Replace(" ", abccc);
            Config.ProcessWeb.xuly(ttt);
            return;
        }

        // checklenh is a plain prefix test, so "/tradeXYZ" also selects trade. The order of these
        // checks decides which one wins.
        if (checklenh(s1, "/trade"))
        {
            outType = 0;
        }
        else if (checklenh(s1, "/party"))
        {
            outType = 2;
        }
        else if (checklenh(s1, "/guild"))
        {
            outType = 4;
        }
        else if (checklenh(s1, "/buy"))
        {
            outType = 1;
        }
        else if (checklenh(s1, "/duel"))
        {
            outType = 10;
        }
        else if (checklenh(s1, "/follow"))
        {
            outType = 9;
        }
        else if (checklenh(s1, "/move"))
        {
            // "/move" needs a map name as the second space-separated word. It sends only a travel
            // request, with the map's gate, when the map passes the level and zen checks.
            string[] szc = s1.Split(new char[]{' '});
            if (szc.Length < 2)
            {
                return;
            }
            int idmid = findIdMapByName(szc[1], myPlayerStruct._pObject.level);
            if(idmid == -1)
            {
                return;
            }
            Config.dProtocols.moveToMap(newUIByVelvevel.myMap[idmid].gate);
            return;
        }


        // Commands act only with a locked player whose world object still exists. If that object
        // is gone, the lock is cleared. Except for follow (9), the command text then falls through
        // and is also sent as chat on channel 0.
        if (outType != -1 && Config.lockPlayer != -1)
        {
            if (World.arr[Config.lockPlayer].obj != null)
            {
                if (outType == 9)
                {
                    Config.myWorld.myAIProcess.theoSauPlayerFun();
                    return;
                }
                addTextChat(textGame.arrThongBao[398].msg, 1, 7);
                Config.dProtocols.sendCommandForPlayer(outType);
            }
            else
            {
                Config.lockPlayer = -1;
            }
        }

        // "@@" is tested before "@" so a doubled prefix isn't read as a single one. For example,
        // "@@hi" sends "hi" on channel 2 and "@hi" sends "hi" on channel 1.
        if (s2 == "@@")
        {
            guild = 2;
            ttt = s1.Substring(2, s1.Length - 2);
            s1 = ttt;
        }
        else if (s2_1 == "@")
        {
            guild = 1;
            ttt = s1.Substring(1, s1.Length - 1);
            s1 = ttt;
        }
        if (s2_1 == "~")
        {
            guild = 3;
            ttt = s1.Substring(1, s1.Length - 1);
            s1 = ttt;
        }

        // The filter runs after the prefix is stripped, so only the message body is censored.
        s1 = checkNgonTu(s1);



        print("Send guild la :" + guild);

        Config.dProtocols.sendChat(s1, guild);



    }

    /// <summary>
    /// True when str starts with lenh, using ordinal, case-sensitive comparison. A str shorter than
    /// lenh returns false, which avoids the Substring throw.
    /// </summary>
    public static bool checklenh(string str, string lenh)
    {
        if (str.Length >= lenh.Length && str.Substring(0, lenh.Length) == lenh)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// With no word list the text is returned unchanged. Each non-empty entry is replaced wherever
    /// it occurs with six asterisks, whatever its length, and entries apply in list order to the
    /// already-replaced text.
    /// </summary>
    public static string checkNgonTu(string ginao)
    {
        if (arrayCheckChat == null)
        {
            return ginao;
        }
        string tre = "******";
        for(int i = 0;i < arrayCheckChat.Length; i++)
        {
            if(arrayCheckChat[i] != string.Empty)
            {
                ginao = ginao.Replace(arrayCheckChat[i], tre);
            }
        }

        return ginao;
    }
    /// <summary>
    /// Returns the index of the first active map whose name matches exactly. A match with level
    /// above the player's, for example map level 50 and player 40, posts notice 175 and returns -1;
    /// not enough money posts notice 174. No match returns -1 with no message.
    /// </summary>
    public static int findIdMapByName(string ten,int level)
    {
        for (int i = 0; i < newUIByVelvevel.myMap.Length; i++)
        {
            if (newUIByVelvevel.myMap[i].active)
            {
                if (newUIByVelvevel.myMap[i].name == ten)
                {
                    if (newUIByVelvevel.myMap[i].level > level)
                    {
                        addTextChat(textGame.arrThongBao[175].msg, 1, 5);
                        return -1;
                    }
                    if (newUIByVelvevel.myMap[i].zen > myPlayerStruct._pObject.money)
                    {
                        addTextChat(textGame.arrThongBao[174].msg, 1, 5);
                        return -1;
                    }
                    return i;
                }
            }
        }
        return -1;
    }

    public static void resetchat()
    {
        chatGo.transform.Find("nguoichat").GetComponent<InputField>().text = string.Empty;
        chatGo.transform.Find("chattext").GetComponent<InputField>().text = string.Empty;
    }
    /// <summary>
    /// Toggles visibility, and does nothing before chatGo is assigned.
    /// </summary>
    public static void showchatdinao()
    {
        if (chatGo == null)
        {
            return;
        }
        chatGo.SetActive(!chatGo.activeSelf);
    }


    static public void setConfigNotice()
    {
    }

    /// <summary>
    /// Attribute "d" holds "index;suffix". For example, "12;abc" shows arrThongBao[12].msg followed
    /// by "abc" in the chat feed with style 5.
    /// </summary>
    static public void checkNeedABC(System.Xml.XmlAttributeCollection xxx)
    {
        string[] ooo = xxx["d"].Value.Split(new char[]{';'});
        int idchat = int.Parse(ooo[0]);
        addTextChat(textGame.arrThongBao[idchat].msg + ooo[1], 1, 5);
    }

    /// <summary>
    /// Lines arriving while Config.stageState is not 3 are dropped, not queued. Type 1 goes to the
    /// chat feed, type 2 to the exp feed, and any other type is ignored.
    /// </summary>
    static public void addTextChat1(string xtr, int type = 1, int style = 1)
    {
        if(Config.stageState != 3)
        {
            return;
        }
        if (myChatTextArr == null)
        {
            myChatTextArr = new objchat[maxlengchat];
        }
        if (myExpTextArr == null)
        {
            myExpTextArr = new objchat[maxlengExp];
        }


        if (type == 1)
        {
            // Shifts each slot down one from the bottom up, so slot 9's old line is lost and slot
            // 0 is freed for the new one.
            for (int i = maxlengchat - 1; i > 0; i--)
            {
                myChatTextArr[i].str = myChatTextArr[i - 1].str;
                myChatTextArr[i].style = myChatTextArr[i - 1].style;
                if (maxChatLine >= i)
                {
                    lorvotro.rebuildTextChat(textChatInGame[i], myChatTextArr[i].style, myChatTextArr[i].str);
                }

            }
            myChatTextArr[0].str = xtr;
            myChatTextArr[0].type = type;
            myChatTextArr[0].active = true;
            myChatTextArr[0].style = style;
            // rebuildTextChat's return value is used as the rendered width to decide whether the
            // line must be split.
            float chatWidth = lorvotro.rebuildTextChat(textChatInGame[0], myChatTextArr[0].style, myChatTextArr[0].str);
            if (chatWidth > 250)
            {
                // Estimates how many characters fit in 250 from the average character width. For
                // example, width 500 for 40 characters gives 12.5 per character and newMax 20, so
                // 20 characters stay here and the other 20 are re-added as a new line, pushing
                // this part to slot 1.
                int newMax = (int)(250 / (chatWidth / xtr.Length));
                string str1 = xtr.Substring(0, newMax);
                string str2 = xtr.Substring(newMax, (xtr.Length - newMax));
                myChatTextArr[0].str = str1;
                myChatTextArr[0].type = type;
                myChatTextArr[0].active = true;
                myChatTextArr[0].style = style;
                lorvotro.rebuildTextChat(textChatInGame[0], myChatTextArr[0].style, myChatTextArr[0].str);
                addTextChat(str2, type, style);
            }


        }
        else if (type == 2)
        {
            for (int i = maxlengExp - 1; i > 0; i--)
            {
                myExpTextArr[i].str = myExpTextArr[i - 1].str;
                myExpTextArr[i].style = myExpTextArr[i - 1].style;
                if (maxChatLine >= i)
                {
                    lorvotro.rebuildTextChat(textExpShow[i], myExpTextArr[i].style, myExpTextArr[i].str);
                }

            }
            myExpTextArr[0].str = xtr;
            myExpTextArr[0].type = type;
            myExpTextArr[0].active = true;
            myExpTextArr[0].style = style;
            float chatWidth = lorvotro.rebuildTextChat(textExpShow[0], myExpTextArr[0].style, myExpTextArr[0].str);
            if (chatWidth > 250)
            {
                int newMax = (int)(250 / (chatWidth / xtr.Length));
                string str1 = xtr.Substring(0, newMax);
                string str2 = xtr.Substring(newMax, (xtr.Length - newMax));
                myExpTextArr[0].str = str1;
                myExpTextArr[0].type = type;
                myExpTextArr[0].active = true;
                myExpTextArr[0].style = style;
                lorvotro.rebuildTextChat(textExpShow[0], myExpTextArr[0].style, myExpTextArr[0].str);
                // The exp remainder is re-added with style 1, while the chat branch keeps the
                // caller's style.
                addTextChat(str2, type, 1);
            }

        }
    }

    /// <summary>
    /// Does nothing without Config.myNewUI. It reuses or creates a "TotalChat" container and places
    /// the objects 17 units apart: chat from y 440, exp from y 270, notices at x 400 from y 400.
    /// Running it again replaces the stored object references.
    /// </summary>
    static public void buildChat()
    {
        if (Config.myNewUI != null)
        {
            GameObject myCh;
            if (Config.myNewUI.transform.Find("TotalChat") == null)
            {
                myCh = lorvotro.addSimpleToCanvans(Config.myNewUI.transform, "TotalChat");
            }
            else
            {
                myCh = Config.myNewUI.transform.Find("TotalChat").gameObject;
            }

            for (int i = 0; i < textChatInGame.Length; i++)
            {
                textChatInGame[i] = lorvotro.CreateTextChat(myCh.transform, 0, 440 - i * 17, 200, 20, String.Empty, 0, i);
            }

            for (int i = 0; i < textExpShow.Length; i++)
            {
                textExpShow[i] = lorvotro.CreateTextChat(myCh.transform, 0, 270 - i * 17, 200, 20, String.Empty, 4, i);
            }

            for (int i = 0; i < textNotice.Length; i++)
            {
                textNotice[i] = lorvotro.CreateTextChat(myCh.transform, 400, 400 - i * 17, 0, 20, String.Empty, 4, i, 1);
            }
        }
    }

    /// <summary>
    /// Re-renders every chat slot with style 1, not the stored style. It needs myChatTextArr, which
    /// exists only after addTextChat1 has run once.
    /// </summary>
    public static void showChatChat()
    {
        for (int i = 0; i < maxlengchat; i++)
        {
            if (i > maxChatLine)
            {
                break;
            }
            lorvotro.rebuildTextChat(textChatInGame[i], 1, myChatTextArr[i].str);
        }

    }

    /// <summary>
    /// Entry point for the per-call notice pulse and expiry in noticeSetCheck.
    /// </summary>
    static public void showText()
    {
        noticeSetCheck();
    }

    public struct myNotice
    {
        public string str;
        public int end;
        public bool active;
    }

    /// <summary>
    /// Fixed notice slots, where slot i is shown through textNotice[i].
    /// </summary>
    public static myNotice[] dNotice = new myNotice[maxlengchat];

    /// <summary>
    /// TickCount is masked to a non-negative millisecond stamp. The notice goes, bolded, into the
    /// first free slot and lives 20000 ms. When all 10 slots are busy it is dropped.
    /// </summary>
    static public void setNotice(string addstr)
    {
        int boxanh0 = (Environment.TickCount & int.MaxValue);
        for (int i = 0; i < dNotice.Length; i++)
        {
            if (!dNotice[i].active)
            {
                dNotice[i].str = "<b>" + addstr + "</b>";
                dNotice[i].active = true;
                dNotice[i].end = boxanh0 + 20000;
                updateNotice();
                return;
            }
        }
    }
    public static int lastti = 0;
    public static bool isDown = false;
    public static bool pingNotice = false;
    public static bool isfixcolor = false;
    /// <summary>
    /// Syncs each notice object's visibility with its slot, re-renders active text, and recomputes
    /// pingNotice, so it turns false once the last notice ends.
    /// </summary>
    static public void updateNotice()
    {
        pingNotice = false;
        for (int i = 0; i < dNotice.Length; i++)
        {
            textNotice[i].SetActive(dNotice[i].active);
            if (dNotice[i].active)
            {
                pingNotice = true;
                lorvotro.rebuildTextChat(textNotice[i], 1, dNotice[i].str, 1);
            }
        }
    }



    /// <summary>
    /// Only "str" and "type" are required. A missing or unparsable "color" falls back to 0 and a
    /// missing "callFrom" to empty, since the exceptions from .Value or int.Parse are caught.
    /// </summary>
    static public void showNotice(System.Xml.XmlAttributeCollection _pObj)
    {
        myPlayerStruct.chatStr chacacter;
        chacacter = new myPlayerStruct.chatStr();
        chacacter.str = _pObj["str"].Value;
        chacacter.type = int.Parse(_pObj["type"].Value);
        try
        {
            chacacter.color = int.Parse(_pObj["color"].Value);
        }
        catch
        {
            chacacter.color = 0;
        }

        chacacter.aIndex = -1;
        try
        {
            chacacter.callFrom = _pObj["callFrom"].Value;
        }
        catch
        {
            chacacter.callFrom = String.Empty;
        }
        gamerClass._showNotice(chacacter);
    }



    /// <summary>
    /// Maps one hex digit of either case to 0..15. Any other character counts as 0.
    /// </summary>
    public static int HexToInt(char hexChar)
    {
        switch ("" + hexChar)
        {
            case "0": return 0;
            case "1": return 1;
            case "2": return 2;
            case "3": return 3;
            case "4": return 4;
            case "5": return 5;
            case "6": return 6;
            case "7": return 7;
            case "8": return 8;
            case "9": return 9;
            case "A": return 10;
            case "B": return 11;
            case "C": return 12;
            case "D": return 13;
            case "E": return 14;
            case "F": return 15;
            case "a": return 10;
            case "b": return 11;
            case "c": return 12;
            case "d": return 13;
            case "e": return 14;
            case "f": return 15;
            default: return 0;
        }
    }
    /// <summary>
    /// Reads exactly six digits as RRGGBB pairs with no leading '#', for example "ff8000" gives r
    /// 1, g ≈ 0.502, b 0, and alpha is fixed at 1.
    /// </summary>
    public static Color HexToRGB(string color)
    {
        return new Color() { r = (HexToInt(color[1]) + (HexToInt(color[0]) * 16)) / 255.0f, g = (HexToInt(color[3]) + (HexToInt(color[2]) * 16)) / 255.0f, b = (HexToInt(color[5]) + (HexToInt(color[4]) * 16)) / 255.0f, a = 1f };
    }
    public static GUIStyle centerStyle;
    /// <summary>
    /// Returns at once when no notice is active. Each call moves Config.clvang1's alpha by 0.05
    /// between 0.5 and 1, reversing at either end, so a full sweep down takes 10 calls.
    /// </summary>
    public static void noticeSetCheck()
    {
        if (!pingNotice)
        {
            return;
        }
        int boxanh0 = (Environment.TickCount & int.MaxValue);
        if (isDown)
        {
            Config.clvang1.a -= 0.05f;
            if (Config.clvang1.a <= 0.5f)
            {
                isDown = false;
            }
        }
        else
        {
            Config.clvang1.a += 0.05f;
            if (Config.clvang1.a >= 1f)
            {
                isDown = true;
            }
        }

        for (int i = 0; i < dNotice.Length; i++)
        {
            if (dNotice[i].active)
            {
                // An expired slot is freed and every notice is re-rendered. The rest are recolored
                // with the current pulsing alpha.
                if (boxanh0 >= dNotice[i].end)
                {
                    dNotice[i].active = false;
                    updateNotice();
                }
                else
                {
                    lorvotro.setTextColorAlphaBlaBla(textNotice[i], Config.clvang1);
                }
            }
        }

    }




    static public void MyOnGui()
    {

    }

    void Start()
    {

    }
    void Update()
    {

    }
}
