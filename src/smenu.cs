/*
 * Shows a server-driven popup with up to ten link buttons and a text view with an OK button.
 * buildSmenu stores the menu id and fills the buttons. A click sends a script request with option
 * 0, the reply is shown by showMessRequestScript or xacnhanscript, and OK resends the same menu id
 * and slot with option 1. install must run once, after smenugo is assigned, before any other
 * method.
 */
using System;
using UnityEngine;
using System.Xml;
using UnityEngine.UI;

public class smenu : MonoBehaviour
{
    public static GameObject smenugo = null;
    // 10 cai
    public static GameObject linkviewgo;
    public static GameObject viewgo;
    public struct structsmenu
    {
        public int id;
        public bool active;
        public string str;
        public GameObject go;
    }
    /// <summary>
    /// Slot i is bound in install to button listlink/l(i+1), so its click reports the zero-based
    /// index i.
    /// </summary>
    public static structsmenu[] ducsmenu;
    /// <summary>
    /// Menu id from the last buildSmenu, sent with every request.
    /// </summary>
    public static int ids;
    /// <summary>
    /// Zero-based slot last clicked; nutokview reuses it for the confirm request.
    /// </summary>
    public static int idgi;

    public static int _xidss;
    public static int _xids;



    public static void install()
    {
        ducsmenu = new structsmenu[10];
        linkviewgo = smenugo.transform.Find("listlink").gameObject;
        smenugo.transform.Find("can").GetComponent<Button>().onClick.AddListener(() =>
            {
                smenu.closeme();
            }
        );
        viewgo = smenugo.transform.Find("view").gameObject;
        viewgo.transform.Find("ok").GetComponent<Button>().onClick.AddListener(()=>
            {
                smenu.nutokview();
            }
        );
        linkviewgo.SetActive(false);
        viewgo.transform.Find("ok").gameObject.SetActive(false);
        viewgo.SetActive(false);
        for (int i = 0; i < ducsmenu.Length; i++)
        {
            ducsmenu[i].go = smenugo.transform.Find("listlink/l" + (i + 1)).gameObject;
            // Each listener needs its own copy of the counter; capturing i would give every button
            // the final value 10.
            int stt = i;
            ducsmenu[i].go.GetComponent<Button>().onClick.AddListener(()=>
                {
                    smenu.clicksmenu(stt);
                }
            );
            ducsmenu[i].go.SetActive(false);
            ducsmenu[i].active = false;
            ducsmenu[i].id = -1;
            ducsmenu[i].go.transform.Find("Text").GetComponent<Text>().text = string.Empty;
        }
        smenugo.SetActive(false);
    }

    public static void checkcloseme()
    {
        if (smenugo.activeSelf)
            closeme();
    }

    public static void clicksmenu(int gi)
    {
        idgi = gi;
        // Option 0 asks for the slot's script; the reply comes back through showMessRequestScript
        // or xacnhanscript.
        Config.dProtocols.sendRequestScript(ids, idgi, 0);
        print("Click smenu nao :" + ids + "/" + idgi);
    }

    public static void closeme()
    {
        smenugo.SetActive(false);
    }

    public static void showMessRequestScript(string str)
    {
        string gi = str;
        // A leading @ marks a colour prefix: the next six characters are the hex colour and the
        // text starts at index 7, so @FF0000Hi becomes <color='#FF0000'>Hi</color>. Such a string
        // needs at least seven characters.
        if (str.StartsWith("@"))
        {
            gi = str.Substring(7);
            string mau = str.Substring(1, 6);
            gi = "<color='#" + mau + "'>" + gi + "</color>";
        }
        linkviewgo.SetActive(false);
        viewgo.SetActive(true);
        viewgo.transform.Find("view").GetComponent<Text>().text = gi;
    }

    public static void serverSendText(XmlAttributeCollection xxx)
    {
        string ducd = xxx["d"].Value;
        // Only nv2 and nv3 send a request, with 1 and 2; any other d value is ignored.
        if (ducd == "nv2")
        {
            Config.dProtocols.sendLamNhiemVu(1);
        }
        else if (ducd == "nv3")
        {
            Config.dProtocols.sendLamNhiemVu(2);
        }
    }

    public static void nutokview()
    {
        viewgo.transform.Find("ok").gameObject.SetActive(false);
        // Option 1 confirms, reusing the menu id and slot stored by buildSmenu and clicksmenu.
        Config.dProtocols.sendRequestScript(ids,idgi, 1);
    }

    public static void xacnhanscript(XmlAttributeCollection xxx)
    {
        print("Xac nhan script:" + xxx["d"].Value);
        string[] str_xx = xxx["d"].Value.Split(',');
        _xidss = int.Parse(str_xx[0]);
        _xids = int.Parse(str_xx[1]);
        // yc needs at least seven semicolon-separated integers. Each positive field adds one
        // requirement line, and field 3 only picks the currency label for field 2.
        string[] str_arr = xxx["yc"].Value.Split(';');
        string str = string.Empty;
        if (int.Parse(str_arr[0]) > 0)
            str += "- " + textGame.arrThongBao[384].msg + " <b>" + str_arr[0] + "</b> level";
        if (int.Parse(str_arr[1]) > 0)
            str += "\n- " + textGame.arrThongBao[384].msg + " <b>" + str_arr[1] + "</b> reset";
        int myxu = int.Parse(str_arr[2]);
        if (myxu > 0)
        {
            int idthongbao = 102;
            if (str_arr[3] == "2")
                idthongbao = 103;
            else if (str_arr[3] == "3")
                idthongbao = 104;
            // The 0,0 format groups digits, so 1500 becomes 1,500 with a comma separator.
            str += "\n- " + textGame.arrThongBao[384].msg + " <b>" + myxu.ToString("0,0") + "</b>" + textGame.arrThongBao[idthongbao].msg;
        }
        if (int.Parse(str_arr[4]) > 0)
            str += "\n- " + textGame.arrThongBao[385].msg + " <b>" + str_arr[4] + "</b> reset";
        if (int.Parse(str_arr[5]) > 0)
            str += "\n- " + textGame.arrThongBao[386].msg;
        if (int.Parse(str_arr[6]) > 0)
            str += "\n- " + textGame.arrThongBao[387].msg + " <b>" + str_arr[6] + "</b> level";

        // A negative level field adds its absolute value as the last line, so -20 shows 20.
        if (int.Parse(str_arr[0]) < 0)
            str += "\n- " + textGame.arrThongBao[388].msg + " <b>" + (-1 * int.Parse(str_arr[0])) + "</b> level";

        string gi_ = xxx["tit"].Value;
        // With no requirement lines, the title is followed by message 428 instead.
        if (str != string.Empty)
        {
            gi_ += "\n\n" + textGame.arrThongBao[389].msg + "\n";
            gi_ += str;
        }
        else
            gi_ += "\n" + textGame.arrThongBao[428].msg;
        print("Gi nao :" + gi_);
        viewgo.transform.Find("view").GetComponent<Text>().text = gi_;
        linkviewgo.SetActive(false);
        viewgo.SetActive(true);
        viewgo.transform.Find("ok").gameObject.SetActive(true);
    }

    public static void buildSmenu(XmlAttributeCollection xxx)
    {
        ids = int.Parse(xxx["i"].Value);
        string[] details = xxx["d"].Value.Split(';');
        int iit = 0;
        // Every slot is hidden first so that buttons from a previous menu do not remain.
        for (int i = 0; i < ducsmenu.Length; i++)
        {
            ducsmenu[i].active = false;
            ducsmenu[i].go.SetActive(false);
        }

        for (int i = 0; i < details.Length; i++)
        {
            // Empty entries are skipped and filled slots stay contiguous, and only the text before
            // the first $ is shown. For example, A$x;;B puts [1] A in slot 0 and [2] B in slot 1.
            // More than ten non-empty entries overflow the ten slots.
            if (details[i] != string.Empty)
            {
                string[] xxx2 = details[i].Split('$');
                if (xxx2.Length > 0)
                {
                    // build
                    ducsmenu[iit].go.transform.Find("Text").GetComponent<Text>().text = "[" + (iit + 1) + "] " + xxx2[0];
                    ducsmenu[iit].go.SetActive(true);
                    iit++;
                }
            }
        }
        linkviewgo.SetActive(true);
        viewgo.SetActive(false);
        smenugo.SetActive(true);
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

}
