/*
 * Runs a reward panel. Start wires five category buttons and five reward rows. loadInfo then
 * fetches a category list from the gift endpoint, and loadMenupp shows it five entries per page.
 * Clicking a category stores its type and calls loadProcess, which hands the reply to xulytrave;
 * the reply's leading field picks a reward list, a text page, an image page or a message. Claiming
 * a row goes either to the web endpoint or to a protocol request after an inventory slot check,
 * with the answer arriving in resonnhanthuong. resonnhanthuong and loadProcess share candisko to
 * decide whether the loading notice is closed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using System;


public class nhanthuong : MonoBehaviour {

    /// <summary>
    /// One UI slot. Menu buttons use type and str; reward rows use gr, id and idthuong, filled by
    /// xulytrave.
    /// </summary>
    struct ntstruct
    {
        public GameObject go;
        public string str;
        public int type;
        public bool active;

        public int idthuong;
        public int gr;
        public int id;
    }

    /// <summary>
    /// Reward rows, five per page, matching the /5 used for maxPage.
    /// </summary>
    ntstruct[] tkphanthuong = new  ntstruct[5];
    /// <summary>
    /// Category buttons, five per menu page; its length also sets the menu page size in loadMenupp.
    /// </summary>
    ntstruct[] ducmenu = new ntstruct[5];
    int loadme;
    bool candisko = true;
    /// <summary>
    /// Sent as the page query value; clickmenu resets it to 0.
    /// </summary>
    int currentPage = 1;
    /// <summary>
    /// Index of the last clicked menu slot; xulylisttext sends it as idthuong.
    /// </summary>
    int temgi;
    /// <summary>
    /// Category type of the last click, reused by tienlui when paging.
    /// </summary>
    int temtype;
    int maxMenuPage;
    int maxPage;



    /// <summary>
    /// Raw "type-label" entries filled by loadInfoNow, read by loadMenupp.
    /// </summary>
    string[] mymenu;
    int ppmenu;
    static UnityEngine.Events.UnityAction wi;
    // Use this for initialization
    void Start()
    {

        int ijj = 1;
        for (int i = 0; i < ducmenu.Length; i++)
        {
             // Buttons are named menu1..menu5, hence the counter starting at 1.
             ducmenu[i].go = transform.Find("menu" + ijj).gameObject;
            // Copying the loop index makes each lambda keep its own slot; capturing i directly
            // would give every button the value 5 after the loop.
            int ihi = i;
            ducmenu[i].go.GetComponent<Button>().onClick.AddListener(() => {
                clickmenu(ihi);
            });
            ducmenu[i].go.SetActive(false);
            ijj++;
        }

        ijj = 0;
        for (int i = 0; i < tkphanthuong.Length; i++)
        {
            ijj++;
             // The counter is incremented before use so rows are found as it1..it5.
             tkphanthuong[i].go = transform.Find("listthuong/it" + ijj).gameObject;
            int idthuong = i;
             tkphanthuong[i].go.transform.Find("nhan").GetComponent<Button>().onClick.AddListener(()=> {
                nhanthuongnay(idthuong);
            }) ;
             tkphanthuong[i].go.SetActive(false);
        }


        transform.Find("close").GetComponent<Button>().onClick.AddListener(() =>
        {
            closeme();
        });

        transform.Find("listthuong/tienlen").GetComponent<Button>().onClick.AddListener(() =>
        {
            tienlui(1);
        });
        transform.Find("listthuong/luilai").GetComponent<Button>().onClick.AddListener(() =>
        {
            tienlui(0);
        });
        transform.Find("xuly").GetComponent<Button>().onClick.AddListener(() =>
        {
            xulylisttext();
        });
        transform.Find("inven").GetComponent<Button>().onClick.AddListener(() =>
        {
            newUIByVelvevel.openGi(1);
        });


        transform.Find("tienlen").GetComponent<Button>().onClick.AddListener(()=> {
            tienluiooo(1);
            });

        transform.Find("luilai").GetComponent<Button>().onClick.AddListener(()=> {
            tienluiooo(0);
        });



        // waitforload only acts on failure, hiding the whole panel.
        StartCoroutine("waitforload");

        // All three content sections stay hidden until a reply from xulytrave selects one.
        transform.Find("listthuong").gameObject.SetActive(false);
        transform.Find("listtext").gameObject.SetActive(false);
        transform.Find("listimg").gameObject.SetActive(false);
        loadme++;
    }

    /// <summary>
    /// Reads attribute "d" and switches on its first ';' field. Codes "3" and "99" clear candisko,
    /// so the next loadProcess leaves its notice open and sets the flag back. "99" also steps back
    /// a page and reloads, e.g. page 2 to page 1.
    /// </summary>
    public void resonnhanthuong(System.Xml.XmlAttributeCollection xxx)
    {
        string[] tt = xxx["d"].Value.Split(';');
        if (tt[0] == "1") {
            newUIByVelvevel.opennoticenew(textGame.arrThongBao[483].msg);       }
        else if (tt[0] == "3") {
            candisko = false;
            newUIByVelvevel.opennoticenew(textGame.arrThongBao[484].msg);
        }
        else if (tt[0] == "99") {
            tienlui(0);
            candisko = false;
            newUIByVelvevel.opennoticenew("OK!");
        }
        else
        {
            newUIByVelvevel.opennoticenew("Error");
        }

    }

    /// <summary>
    /// gi is the row index. In web mode it sends act "gift" with the row's idthuong and type -1.
    /// Otherwise checkPos looks for a spot for the row's item; -1 shows message 126 as a notice and
    /// in chat, and any other result is sent as the slot with the reward id.
    /// </summary>
    void nhanthuongnay(int gi)
    {
        print("Nhan thuong :" + gi+"??"+ tkphanthuong[gi].idthuong );
        if (Config.nhanthuongWeb)
        {
            newUIByVelvevel.opennoticenew("Loading...");
            StartCoroutine(loadProcess(-1, "gift",tkphanthuong[gi].idthuong.ToString()));
        }
        else
        {
            int kq = Config.velvevelItemClass.checkPos(tkphanthuong[gi].gr, tkphanthuong[gi].id, 20, 84,1);
            if (kq == -1)
            {
                print("Khong the mua duoc vi hom do full");
                newUIByVelvevel.opennoticenew(textGame.arrThongBao[126].msg);
                chatclass.addTextChat(textGame.arrThongBao[126].msg, 1, 5);
            }
            else
            {
                Config.dProtocols.sendGetGift(kq, tkphanthuong[gi].idthuong);
            }
        }
    }
    /// <summary>
    /// Hides every section, resets to page 0 and remembers the slot and its type before requesting
    /// that type.
    /// </summary>
    void clickmenu(int gi)
    {
        transform.Find("listthuong").gameObject.SetActive(false);
        transform.Find("listtext").gameObject.SetActive(false);
        transform.Find("listimg").gameObject.SetActive(false);
        currentPage = 0;
        temgi = gi;
        temtype = ducmenu[gi].type;
        StartCoroutine(loadProcess(ducmenu[gi].type));
    }
    void closeme()
    {
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// Builds a GET query from idthuong, currentPage, act, type gi, language, account and server
    /// values; act defaults to "getType". The reply text reaches xulytrave only when the request
    /// has no error.
    /// </summary>
    IEnumerator loadProcess(int gi, string act = "getType", string idthuong = "")
    {
        WWW www = new WWW(Config.linkprocessurl + "/requestgift.php?idthuong=" + idthuong + "&page=" + currentPage + "&&act=" + act + "&&type=" + gi + "&&language=" + Config.ngonngu + "&&acc=" + Config.taikhoangame + "&&accuid=" + Config.accuid + "&&nv=" + Config.cid+ "&&sv=" + Config.servernao);
        print(Config.linkprocessurl + "/requestgift.php?idthuong=" + idthuong + "&page=" + currentPage + "&&act=" + act + "&&type=" + gi + "&&language=" + Config.ngonngu + "&&acc=" + Config.taikhoangame + "&&accuid=" + Config.accuid + "&&nv=" + Config.cid);

        yield return www;
        // Only closes the loading notice while candisko is true; after a claim reply clears it,
        // the next load leaves that notice open.
        if (candisko)
        {
            newUIByVelvevel.closeFocusNewNotice();
        }
        else
        {
            candisko = true;
        }
        if (www != null && www.error == null)
        {
            xulytrave(www.text);
        }
    }

    /// <summary>
    /// Requests act "event" with type -1, passing the last clicked menu index as idthuong.
    /// </summary>
    void xulylisttext()
    {
            newUIByVelvevel.opennoticenew("Loading...");
        StartCoroutine(loadProcess(-1, "event", temgi.ToString()));
    }

    /// <summary>
    /// Pages the category menu; ppmenu is held within 0..maxMenuPage.
    /// </summary>
    void tienluiooo(int gi)
    {
        if (gi == 1)
        {
            ppmenu++;
        }
        else
        {
            ppmenu--;
        }
        if (ppmenu < 0)
        {
            ppmenu = 0;
        }
        if (ppmenu > maxMenuPage)
        {
            ppmenu = maxMenuPage;
        }
        loadMenupp(ppmenu);
    }

    /// <summary>
    /// Moves currentPage. Below 0 it stops at 0, but past maxPage it wraps to 0: with maxPage 2,
    /// forward from 2 gives 3, then 0. It then reloads the stored category type.
    /// </summary>
    void tienlui(int gi)
    {
        if (gi == 1) {
            currentPage++;
        }
        else  {
            currentPage--;
        }
        if (currentPage < 0) {
            currentPage = 0;
        }
        if (currentPage > maxPage) {
            currentPage = 0;
        }
        StartCoroutine(loadProcess(temtype));
    }

    /// <summary>
    /// Splits the reply on ';'. For code "0", pts[1] is a total count and later fields are '|'
    /// rows: reward id, two description lines, claim flag, and a '-' item record of group, id,
    /// level, option, set and luck.
    /// </summary>
    void xulytrave(string str)
    {
        string[] pts = str.Split(new char[] {';'});
        if (pts[0] == "0") {
            transform.Find("listthuong").gameObject.SetActive(true);
            transform.Find("listtext").gameObject.SetActive(false);
            transform.Find("listimg").gameObject.SetActive(false);
            // Integer division: a count of 12 gives maxPage 2.
            maxPage = int.Parse(pts[1]) / 5;
            transform.Find("listthuong/page").GetComponent<Text>().text = currentPage+"/" + maxPage;
            int cd = 0;
            for (int i = 0; i < tkphanthuong.Length; i++)
            {
                tkphanthuong[i].go.SetActive(false);
            }
            // Fields past the fifth row are not shown, though cd keeps counting.
            for (int i = 2; i < pts.Length; i++) { 
                string[] pt = pts[i].Split(new char[] { '|' });
                if (cd < tkphanthuong.Length) { 
                    string[] xx = pt[4].Split(new char[] {'-' });
                        // Looks up the base name by item group and id.
                        string nn = ItemsClass.itemAr[int.Parse(xx[0])].itGr[int.Parse(xx[1])].name;
                    if (int.Parse(xx[2]) > 0) {
                        nn += " +" + xx[2];
                    }

                    // Set 1 prefixes "Excellent"; a higher set prefixes that set's name from
                    // _setitems.
                    int sett = int.Parse(xx[4]);
                    if (sett == 1) {
                        nn = "Excellent " + nn;  }
                    else if (sett > 1) {
                        nn = ItemsClass._setitems[sett].ten + " 's" + nn;
                    }

                    if (xx[3] != "0") {
                        nn += " +op";
                    }

                    if (xx[5] != "0") {
                        nn += " +luck";
                    }
                    tkphanthuong[cd].gr = int.Parse(xx[0]);
                    tkphanthuong[cd].id = int.Parse(xx[1]);
                    tkphanthuong[cd].go.transform.Find("ten").GetComponent<Text>().text = nn;
                    tkphanthuong[cd].go.transform.Find("chuthich").GetComponent<Text>().text = pt[1] + "\n"+ pt[2];
                    tkphanthuong[cd].idthuong = int.Parse(pt[0]);
                    tkphanthuong[cd].go.SetActive(true);
                    // A claim flag of "0" hides the claim button for that row.
                    if (pt[3] == "0")
                    {
                        tkphanthuong[cd].go.transform.Find("nhan").gameObject.SetActive(false);
                    }
                    else
                    {
                        tkphanthuong[cd].go.transform.Find("nhan").gameObject.SetActive(true);
                    }

                }
                    cd++;
            }
        }
       else if (pts[0] == "1") {
            transform.Find("listthuong").gameObject.SetActive(false);
            transform.Find("listimg").gameObject.SetActive(false);
            transform.Find("listtext").gameObject.SetActive(true);
            transform.Find("listtext/tieude").GetComponent<Text>().text = pts[3];
            Text tt = transform.Find("listtext/noidung/str").GetComponent<Text>();
            tt.text = pts[4];
            // The text height is set to its preferred height at a fixed width of 500, so long
            // bodies fit the scroll area.
            transform.Find("listtext/noidung/str").GetComponent<RectTransform>().sizeDelta = new Vector2(500f, tt.preferredHeight);
        }
        else if (pts[0] == "2")
        {
            transform.Find("listthuong").gameObject.SetActive(false);
            transform.Find("listtext").gameObject.SetActive(false);
            transform.Find("listimg").gameObject.SetActive(true);

            RectTransform bg = transform.Find("listimg/img").GetComponent<RectTransform>();
            bg.sizeDelta = new Vector2(int.Parse(pts[1]), int.Parse(pts[2]));
            StartCoroutine(loadHinhAnh(pts[4]));
        }

        else if (pts[0] == "3")
        {
            transform.Find("listthuong").gameObject.SetActive(true);
        }
        else if (pts[0] == "msg")
        {
            newUIByVelvevel.opennoticenew(pts[1]);
        }
    }

    /// <summary>
    /// On a download error the whole panel is hidden rather than only the image section.
    /// </summary>
    IEnumerator loadHinhAnh(string url)
    {
        WWW www = new WWW(url);
        yield return www;
        if (www != null)
        {
            if (www.error == null)
            {
                transform.Find("listimg/img").GetComponent<RawImage>().texture = www.texture;
            }
            else
            {
                this.gameObject.SetActive(false);
            }
        }
        www = null;
    }

        /// <summary>
        /// The success branch does nothing; only a failed request acts, closing the panel.
        /// </summary>
        IEnumerator waitforload()
    {
        WWW www = new WWW(Config.linkprocessurl + "/requestgift.php?language=" + Config.ngonngu + "&&acc=" + Config.taikhoangame + "&&accuid=" + Config.accuid + "&&nv=" + Config.cid+ "&&sv=" + Config.servernao);

        yield return www;
        if (www != null)
        {
            if (www.error == null)
            {

            }
            else
            {
                this.gameObject.SetActive(false);
            }
        }
        www = null;
    }


    /// <summary>
    /// The null check allows this to run before Start has assigned the menu objects.
    /// </summary>
    public void loadInfo() {
        
        for (int i = 0; i < ducmenu.Length; i++)
        {
            if (ducmenu[i].go != null) {
            ducmenu[i].go.SetActive(false);}
        }
        StartCoroutine("loadInfoNow");
    }

    /// <summary>
    /// Page pp covers entries pp*5 up to pp*5+5, clipped to mymenu.Length. For 7 entries, page 1
    /// shows entries 5 and 6 on two buttons. Each entry splits on '-' into type and label. mymenu
    /// must already be set by loadInfoNow.
    /// </summary>
    void loadMenupp(int pp)
    {
        for (int i = 0; i < ducmenu.Length; i++)
        {
            ducmenu[i].active = false;
            ducmenu[i].go.SetActive(false);
        }
        int vitri = pp * ducmenu.Length;
        int vitri2 = vitri + ducmenu.Length;
        if (vitri2 > mymenu.Length)
        {
            vitri2 = mymenu.Length;
        }
        if (vitri > vitri2)
        {
            vitri = vitri2;
        }
        int jj = 0;
        for (int i = vitri; i < vitri2; i++)
        {
            string[] ss = mymenu[i].Split(new char[] { '-' });

            ducmenu[jj].active = true;
            ducmenu[jj].str = ss[1];
            ducmenu[jj].type = int.Parse(ss[0]);
            ducmenu[jj].go.transform.Find("Text").GetComponent<Text>().text = ss[1];
            ducmenu[jj].go.SetActive(true);
            jj++;
        }
        transform.Find("page").GetComponent<Text>().text = ppmenu + "/" + maxMenuPage;
    }

    /// <summary>
    /// Requests act "default" and closes the notice whatever the outcome. On success the first ';'
    /// field of the reply is dropped and the rest become mymenu.
    /// </summary>
    IEnumerator loadInfoNow()
    {
        WWW www = new WWW(Config.linkprocessurl + "/requestgift.php?act=default&&language=" + Config.ngonngu + "&&acc=" + Config.taikhoangame + "&&c=" + Config.accuid + "&&nv=" + Config.cid + "&&sv=" + Config.servernao);
        print(Config.linkprocessurl + "/requestgift.php?act=default&&language=" + Config.ngonngu + "&&acc=" + Config.taikhoangame + "&&accuid=" + Config.accuid + "&&nv=" + Config.cid);
        yield return www;
        newUIByVelvevel.closeFocusNewNotice();
        if (www != null)
        {
            if (www.error == null)
            {
                var ss = www.text.Split(';');
                // A fresh list always starts on menu page 0.
                ppmenu = 0;
                mymenu = new string[ss.Length - 1];
                int aa = 0;
                for (int i = 1; i < ss.Length; i++)
                {
                    mymenu[aa] = ss[i];
                    aa++;
                }
                // Integer division: 10 entries gives maxMenuPage 2, so the last page may be empty
                // when the count is a multiple of five.
                maxMenuPage = aa / ducmenu.Length;
                loadMenupp(ppmenu);
            }
            else
            {
                this.gameObject.SetActive(false);
            }
        }

        www = null;
    }

    // Update is called once per frame
    void Update () {
		
	}
}
