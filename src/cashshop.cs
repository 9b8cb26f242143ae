/*
 * Runs a shop panel whose categories come from an XML text asset and whose listings, balances and
 * banner images come from HTTP requests to Config.linkcashshop. Start loads the categories into
 * ctsub, builds the top tabs and left entries, wires nine item slots and the paging buttons, then
 * hides the panel. openme shows it and runs startOpenMe, which restores the server's saved tab and
 * entry. Choosing an entry or a page runs loaditems, whose reply xulydulieuchotroi parses into
 * ducitshop and itemchotroi, both indexed by slot in step with nutbam. A purchase goes through
 * buyitemschotroi or Config.dProtocols, whose reply arrives in resonchotroi.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

public class cashshop : MonoBehaviour
{
    /// <summary>
    /// Top tab buttons; setupinterchotroi fills indices 0 to 3 and assigns them in the XML order of
    /// sub 1 entries, so clickmesub must walk the entries the same way.
    /// </summary>
    GameObject[] menutop;
    GameObject[] menuleft;
    GameObject masterchotroi;
    /// <summary>
    /// Nine item slot buttons; index i matches ducitshop[i] and itemchotroi[i].
    /// </summary>
    GameObject[] nutbam;
    /// <summary>
    /// Listings of the current page, one per slot, with active marking the filled slots.
    /// </summary>
    public itinfostr[] ducitshop;
    /// <summary>
    /// Category rows parsed from XML, of which the first maxsub entries are filled.
    /// </summary>
    menuctsubstr[] ctsub;
    GameObject introimggo;
    GameObject img1go;
    GameObject img2go;
    GameObject img3go;
    int maxsub;
    /// <summary>
    /// Type of the selected top tab, sent to the server as "sub" and used to filter left entries.
    /// </summary>
    int lasttype;
    /// <summary>
    /// Id of the selected left entry, sent to the server as "type".
    /// </summary>
    string lastid = string.Empty;
    int tongsotrang = 1;
    int tranghientai = 1;
    public GameObject itemsgroup;
    public ItemsClass.arrayMyItems[] itemchotroi;
    /// <summary>
    /// Time of the last page change, used for the 1.5 second throttle in tienlenluilai.
    /// </summary>
    float lastclickct = 0;
    /// <summary>
    /// Price and currency saved by muaitems, read back in resonchotroi to deduct from the cached
    /// balance.
    /// </summary>
    int tempsotien = 0;
    int temploaitien = 0;
    /// <summary>
    /// Cached balances, set from startOpenMe and lowered locally after a protocol purchase
    /// succeeds.
    /// </summary>
    int tienzentemp = 0;
    int tiendcoinstemp = 0;
    int tiengoldtemp = 0;
    /// <summary>
    /// Maps a listing's currency code to an index into textGame.arrThongBao for the price label.
    /// </summary>
    int[] loaitien = new int[] {102, 102, 103, 104, 105, 106, 107, 108, 109};

    /// <summary>
    /// When false, the next finished loaditems leaves the notice open so a purchase message stays
    /// visible; loaditems then sets it back to true.
    /// </summary>
    bool candisko = true;

    void closeimgintro()
    {
        introimggo.SetActive(false);
    }
    private void Start()
    {
        introimggo = transform.Find("intro").gameObject;
        introimggo.GetComponent<Button>().onClick.AddListener(() =>
        {
            closeimgintro();
        });
        img1go = transform.Find("img1").gameObject;
        img2go = transform.Find("img2").gameObject;
        img3go = transform.Find("img3").gameObject;
        nutbam = new GameObject[9];
        ducitshop = new itinfostr[9];
        masterchotroi = transform.gameObject;
        ctsub = new menuctsubstr[50];
        menuleft = new GameObject[15];
        menutop = new GameObject[10];
        itemsgroup = transform.Find("groupitems").gameObject;
        // ctsub, menuleft, menutop and ducitshop must already exist here, because this call builds
        // the menus and opens tab 1.
        loadxmlchotroi();
        for (int i = 0; i < 9; i++)
        {
            nutbam[i] = transform.Find("bamitem" + (i + 1)).gameObject;
            // A fresh copy per iteration, so each listener keeps its own slot index; capturing i
            // directly would give every listener the final value 9.
            int iiii = i;
            nutbam[i].GetComponent<Button>().onClick.AddListener(() =>
            {
                clickvaoitems(iiii);
            });
            nutbam[i].SetActive(false);
        }
        // The paging objects get a Button added at runtime, while the other controls use an
        // existing Button.
        transform.Find("tienlen").gameObject.AddComponent<Button>().onClick.AddListener(() =>
        {
            tienlenluilai(1);
        });
        transform.Find("luilai").gameObject.AddComponent<Button>().onClick.AddListener(() =>
        {
            tienlenluilai(0);
        });
        transform.Find("close").gameObject.GetComponent<Button>().onClick.AddListener(() =>
        {
            closeMe();
        });
        transform.Find("inven").gameObject.GetComponent<Button>().onClick.AddListener(() =>
        {
            showmeInventory();
        });
        transform.Find("reload").gameObject.GetComponent<Button>().onClick.AddListener(() =>
        {
            reloadmoney();
        });
        //chotroixy
        if (newUIByVelvevel.chotroixy == null)
        {
            // Slot positions are static, so they are filled only once. They form three rows of
            // three, with y written as -(770 - row), so the top row is -(770 - 677) = -93.
            newUIByVelvevel.chotroixy = new newUIByVelvevel.outxypos[9];
            newUIByVelvevel.chotroixy[0].x = 196; newUIByVelvevel.chotroixy[0].y = -(770 - 677);
            newUIByVelvevel.chotroixy[1].x = 350; newUIByVelvevel.chotroixy[1].y = -(770 - 677);
            newUIByVelvevel.chotroixy[2].x = 501; newUIByVelvevel.chotroixy[2].y = -(770 - 677);
            newUIByVelvevel.chotroixy[3].x = 196; newUIByVelvevel.chotroixy[3].y = -(770 - 544);
            newUIByVelvevel.chotroixy[4].x = 350; newUIByVelvevel.chotroixy[4].y = -(770 - 544);
            newUIByVelvevel.chotroixy[5].x = 501; newUIByVelvevel.chotroixy[5].y = -(770 - 544);
            newUIByVelvevel.chotroixy[6].x = 196; newUIByVelvevel.chotroixy[6].y = -(770 - 420);
            newUIByVelvevel.chotroixy[7].x = 350; newUIByVelvevel.chotroixy[7].y = -(770 - 420);
            newUIByVelvevel.chotroixy[8].x = 501; newUIByVelvevel.chotroixy[8].y = -(770 - 420);
        }
        // Registers the instance in Config, then starts hidden until openme is called.
        Config.chotroi = this;
        closeMe();
    }

    /// <summary>
    /// Reads the "dt" attribute; a first field of "-1" shows message 448 and any other value shows
    /// 449.
    /// </summary>
    public void sendbanlenchotroi(XmlAttributeCollection xxx)
    {
        string[] lt = xxx["dt"].Value.Split(';');
        if (lt[0] == "-1")
        {
            newUIByVelvevel.setnoticenewtext(textGame.arrThongBao[448].msg);
        }
        else
        {
            newUIByVelvevel.setnoticenewtext(textGame.arrThongBao[449].msg);
        }
    }

    void showmeInventory()
    {
        newUIByVelvevel.openGi(1);
    }
    /// <summary>
    /// Shows placeholder balances until startOpenMe replaces them. It also resets itemClickTipTop
    /// to -1, so clickvaoitems accepts clicks again.
    /// </summary>
    public void openme()
    {
        transform.Find("tennv").GetComponent<Text>().text = Config.tennhanvatdangchoi;
        transform.Find("infozen").GetComponent<Text>().text = "--[Zen]\n--[dCoins]\n--[Gold]";
        newUIByVelvevel.itemClickTipTop = -1;
        gameObject.SetActive(true);
        StartCoroutine("startOpenMe");
    }
    void closeMe()
    {
        gameObject.SetActive(false);
    }
    /// <summary>
    /// Only prints; the balances shown are not re-requested here.
    /// </summary>
    void reloadmoney()
    {
        print("Reload money");
    }
    /// <summary>
    /// Each child of the root element that has a "sub" attribute becomes the next ctsub entry, and
    /// children without one are skipped. "type" must be present when "sub" is, while "id", "title"
    /// and "ten" are optional.
    /// </summary>
    void loadxmlchotroi()
    {
        XmlDocument doc = new XmlDocument();
        doc.LoadXml(Config.ductextasset[15]);
        // a counts stored entries separately from i, because skipped nodes use no slot.
        int i, a = 0;
        for (a = i = 0; i < doc.DocumentElement.ChildNodes.Count; i++)
        {
            if (doc.DocumentElement.ChildNodes[i] == null) continue;
            if (doc.DocumentElement.ChildNodes[i].Attributes == null) continue;
            if (doc.DocumentElement.ChildNodes[i].Attributes["sub"] == null) continue;
            ctsub[a].active = true;
            ctsub[a].sub = int.Parse(doc.DocumentElement.ChildNodes[i].Attributes["sub"].Value);
            ctsub[a].type = int.Parse(doc.DocumentElement.ChildNodes[i].Attributes["type"].Value);
            if (doc.DocumentElement.ChildNodes[i].Attributes["id"] != null)
                ctsub[a].id = doc.DocumentElement.ChildNodes[i].Attributes["id"].Value;
            if (doc.DocumentElement.ChildNodes[i].Attributes["title"] != null)
                ctsub[a].title = doc.DocumentElement.ChildNodes[i].Attributes["title"].Value;
            if (doc.DocumentElement.ChildNodes[i].Attributes["ten"] != null)
                ctsub[a].ten = doc.DocumentElement.ChildNodes[i].Attributes["ten"].Value;
            a++;
        }
        maxsub = a;
        setupinterchotroi();
    }

    /// <summary>
    /// Hides all four top and fifteen left buttons. It then shows one top button per sub 1 entry,
    /// in order, each calling clickmesub with that entry's type, and finally opens type 1.
    /// </summary>
    void setupinterchotroi()
    {
        for (int i = 0; i < 4; i++)
        {
            menutop[i] = transform.Find("nutbamtop" + (i + 1)).gameObject;
            menutop[i].SetActive(false);
        }
        for (int i = 0; i < 15; i++)
        {
            menuleft[i] = transform.Find("men" + (i + 1)).gameObject;
            menuleft[i].SetActive(false);
        }
        int gi = 0;
        for (int i = 0; i < maxsub; i++)
        {
            if (ctsub[i].sub == 1)
            {
                menutop[gi].SetActive(true);
                menutop[gi].transform.Find("Text").GetComponent<Text>().text = ctsub[i].title;
                menutop[gi].transform.Find("nutbamtop2").gameObject.SetActive(false);
                // The type is copied per button, so each click sends its own tab's type.
                int sttabc = ctsub[i].type;
                menutop[gi].AddComponent<Button>().onClick.AddListener(() =>
                 {
                     clickmesub(sttabc);
                 });
                gi++;
            }
        }
        clickmesub(1);
    }
    /// <summary>
    /// Clears the shown items and highlights the top button whose entry type equals gi. htg counts
    /// only sub 1 entries, so it lines up with the menutop index assigned in setupinterchotroi. It
    /// then rebuilds the left menu for gi.
    /// </summary>
    void clickmesub(int gi)
    {
        int htg = 0;
        xoahetitemshientai();
        for (int i = 0; i < maxsub; i++)
        {
            if (ctsub[i].sub == 1)
            {
                if (gi == ctsub[i].type)
                {
                    menutop[htg].transform.Find("nutbamtop2").gameObject.SetActive(true);
                }
                else
                {
                    menutop[htg].transform.Find("nutbamtop2").gameObject.SetActive(false);
                }

                htg++;
            }
        }
        loadsubnao(gi);
    }
    /// <summary>
    /// Shows one left button per sub 2 entry with type gi, in XML order. For example, matching
    /// entries at ctsub 5, 6 and 9 give buttons 0, 1 and 2, calling clickmetoken(5), (6) and (9).
    /// Listeners are removed before being added, because buttons are reused across tabs. The Button
    /// component is added only the first time.
    /// </summary>
    void loadsubnao(int gi)
    {
        lasttype = gi;
        for (int i = 0; i < menuleft.Length; i++)
        {
            if (menuleft[i] != null)
            {
                menuleft[i].SetActive(false);
            }
        }
        int min = 0;
        for (int i = 0; i < maxsub; i++)
        {
            if (ctsub[i].type == gi)
            {
                if (ctsub[i].sub == 2)
                {
                    if (min < menuleft.Length)
                    {
                        menuleft[min].SetActive(true);
                        menuleft[min].transform.Find("Text").GetComponent<Text>().text = ctsub[i].ten;
                        menuleft[min].transform.Find("nutbamtop2").gameObject.SetActive(false);
                        // The ctsub index, not the button index, is what clickmetoken expects.
                        int ahihi = i;
                        if (menuleft[min].GetComponent<Button>() != null)
                        {
                            menuleft[min].GetComponent<Button>().onClick.RemoveAllListeners();
                            menuleft[min].GetComponent<Button>().onClick.AddListener(() =>
                                {
                                    clickmetoken(ahihi);
                                });
                        }
                        else
                        {
                            menuleft[min].AddComponent<Button>().onClick.AddListener(() =>
                                {
                                    clickmetoken(ahihi);
                                });
                        }
                    }
                    min++;
                }
            }
        }
    }
    /// <summary>
    /// gi is a ctsub index. Resets to page 1 and stores the entry id. It then walks the same sub 2
    /// and type filter as loadsubnao, so ggo matches the button index, and highlights every entry
    /// with the same id before loading items.
    /// </summary>
    void clickmetoken(int gi)
    {
        int ggo = 0;
        tranghientai = 1;
        lastid = ctsub[gi].id;
        print("Click token :" + ctsub[gi].id + " type :" + lasttype + "/" + lastid);
        for (int i = 0; i < maxsub; i++)
        {
            if (ggo < menuleft.Length && ctsub[i].sub == 2)
            {
                if (lasttype == ctsub[i].type)
                {
                    if (ctsub[gi].id == ctsub[i].id)
                    {
                        menuleft[ggo].transform.Find("nutbamtop2").gameObject.SetActive(true);
                    }
                    else
                    {
                        menuleft[ggo].transform.Find("nutbamtop2").gameObject.SetActive(false);
                    }
                    ggo++;
                }
            }
        }

        StartCoroutine("loaditems");

    }
    /// <summary>
    /// gi 0 steps back and 1 steps forward. Clicks within 1.5 seconds of the last one are ignored.
    /// The page is clamped to 1..tongsotrang and reloaded even when unchanged; for example, forward
    /// on page 3 of 3 gives 4, clamped back to 3.
    /// </summary>
    void tienlenluilai(int gi)
    {
        if (Time.time - lastclickct < 1.5f)
        {
            return;
        }
        lastclickct = Time.time;
        if (gi == 0)
        {
            print("Lui lai");
            tranghientai--;
        }
        else if (gi == 1)
        {
            tranghientai++;
            print("Tien len");
        }

        if (tranghientai <= 0)
        {
            tranghientai = 1;
        }
        if (tranghientai > tongsotrang)
        {
            tranghientai = tongsotrang;
        }
        StartCoroutine("loaditems");
    }
    /// <summary>
    /// Destroys the icon object of each active slot, hides its button and marks every listing
    /// inactive. itemchotroi is created here on first use.
    /// </summary>
    void xoahetitemshientai()
    {
        if (itemchotroi == null) itemchotroi = new ItemsClass.arrayMyItems[9];
        for (int i = 0; i < itemchotroi.Length; i++)
        {
            if (itemchotroi[i].active == true)
            {
                if (itemchotroi[i].go != null)
                {
                    Destroy(itemchotroi[i].go);
                }
                itemchotroi[i].active = false;
                nutbam[i].SetActive(false);
            }
        }
        for (int i = 0; i < ducitshop.Length; i++)
        {
            ducitshop[i].active = false;
        }
    }
    /// <summary>
    /// The reply is "page;total" followed by '|' separated items. Each item is
    /// "gr,id,cidit;dataitem;tennv,cidnv,giaban,loaitien". Empty items are skipped, and gi counts
    /// only the filled ones. For example, "2;5|..." sets page 2 of 5 and shows "2/5". A reply
    /// without items returns after clearing, leaving the page label as it was.
    /// </summary>
    void xulydulieuchotroi(string it)
    {
        if (itemchotroi == null) itemchotroi = new ItemsClass.arrayMyItems[9];
        xoahetitemshientai();
        if (it == string.Empty) return;
        string[] lt = it.Split('|');
        if (lt.Length < 2) return;
        string[] lt1 = lt[0].Split(';');
        tongsotrang = int.Parse(lt1[1]);
        // The current page is taken from the server, overriding the locally clamped value.
        tranghientai = int.Parse(lt1[0]);
        transform.Find("sotrang").GetComponent<Text>().text = lt1[0] + "/" + lt1[1];
        int gi = 0;
        for (int i = 1; i < lt.Length; i++)
        {
            if (lt[i] != string.Empty)
            {
                string[] lt2 = lt[i].Split(';');
                string[] inp1 = lt2[0].Split(',');
                // giaban_loaitien
                string[] inp2 = lt2[2].Split(',');
                ducitshop[gi].active = true;
                ducitshop[gi].id = int.Parse(inp1[1]);
                ducitshop[gi].gr = int.Parse(inp1[0]);
                ducitshop[gi].cidit = int.Parse(inp1[2]);
                ducitshop[gi].cidnv = int.Parse(inp2[1]);
                ducitshop[gi].tennv = inp2[0];
                ducitshop[gi].dataitem = lt2[1];
                ducitshop[gi].giaban = int.Parse(inp2[2]);
                ducitshop[gi].loaitien = int.Parse(inp2[3]);
                gi++;
            }
        }
        for (int i = 0; i < ducitshop.Length; i++)
        {
            if (ducitshop[i].active == true)
            {
                nutbam[i].SetActive(true);
                nutbam[i].transform.Find("ten").GetComponent<Text>().text = ducitshop[i].tennv;
                // The currency code selects a label through loaitien; for example, code 2 reads
                // arrThongBao[103].
                nutbam[i].transform.Find("gia").GetComponent<Text>().text = ducitshop[i].giaban + " [" + textGame.arrThongBao[loaitien[ducitshop[i].loaitien]].msg + "]";
                buildthisItems(i);
            }
        }
    }
    /// <summary>
    /// True when the slot's listing belongs to the character whose id is Config.cid.
    /// </summary>
    public bool isme(int gi)
    {
        if (ducitshop[gi].cidnv == Config.cid)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Converts the slot's raw item data with buildStructItem. The result is stored before
    /// buildIconchotroi is called, since that call receives only the slot index.
    /// </summary>
    void buildthisItems(int gi)
    {
        ItemsClass.arrayMyItems tarr = Config.velvevelItemClass.buildStructItem(ducitshop[gi].dataitem);
        itemchotroi[gi] = tarr;
        newUIByVelvevel.buildIconchotroi(gi);
    }
    /// <summary>
    /// Selects the sub 2 entry of the current type whose id is gi, as a click would. If no entry
    /// matches, nothing is selected and no items load.
    /// </summary>
    void opengi(string gi)
    {
        for (int i = 0; i < maxsub; i++)
        {
            if (ctsub[i].sub == 2 && lasttype == ctsub[i].type)
            {
                if (gi == ctsub[i].id)
                {
                    clickmetoken(i);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// The reply has six '|' fields: intro "enable;width;height;url", three images
    /// "flag;url;width;height", state "type;id" and balances "zen;dcoins;gold". On a request error
    /// the panel keeps its placeholder balances and loads no listing.
    /// </summary>
    IEnumerator startOpenMe()
    {
        WWW www = new WWW(Config.linkcashshop + "?ac=newOpen&&account=" + Config.taikhoangame + "&&lang=" + Config.ngonngu + "&&sv=" + Config.servernao);
        yield return www;
        if (www.error != null)
        {
            yield break;
        }
        else
        {
            gameObject.SetActive(true);
            string or = www.text;
            www.Dispose();
            www = null;
            string[] lt = or.Split('|');
            string[] itt = lt[0].Split(';');
            string[] img1 = lt[1].Split(';');
            string[] img2 = lt[2].Split(';');
            string[] img3 = lt[3].Split(';');
            string[] st = lt[4].Split(';');
            string[] inmo = lt[5].Split(';');
            tienzentemp = int.Parse(inmo[0]);
            tiendcoinstemp = int.Parse(inmo[1]);
            tiengoldtemp = int.Parse(inmo[2]);
            transform.Find("infozen").GetComponent<Text>().text = inmo[0] + " [Zen]\n" + inmo[1] + " [dCoins]\n" + inmo[2] + " [Gold]";
            lasttype = int.Parse(st[0]);
            lastid = st[1];
            tranghientai = 1;
            // clickmesub must run before opengi, because opengi looks only at left entries of
            // lasttype, which this call rebuilds.
            clickmesub(lasttype);
            opengi(lastid);
            int enableintro = int.Parse(itt[0]);
            if (enableintro == 1)
            {
                int xx = int.Parse(itt[1]);
                int yy = int.Parse(itt[2]);
                string link = itt[3];
                StartCoroutine(buildImageForGo(link, introimggo, xx, yy));
            }
            else
            {
                introimggo.SetActive(false);
            }
            // A flag of "0" hides the image; any other value downloads it at the given size.
            if (img1[0] == "0")
            {
                img1go.SetActive(false);
            }
            else
            {
                StartCoroutine(buildImageForGo(img1[1], img1go, int.Parse(img1[2]), int.Parse(img1[3])));
            }
            if (img2[0] == "0")
            {
                img2go.SetActive(false);
            }
            else
            {
                StartCoroutine(buildImageForGo(img2[1], img2go, int.Parse(img2[2]), int.Parse(img2[3])));
            }
            if (img3[0] == "0")
            {
                img3go.SetActive(false);
            }
            else
            {
                StartCoroutine(buildImageForGo(img3[1], img3go, int.Parse(img3[2]), int.Parse(img3[3])));
            }
        }
    }

    /// <summary>
    /// Downloads the image into the object's RawImage and sizes it to xx by yy; on error the object
    /// is hidden instead.
    /// </summary>
    IEnumerator buildImageForGo(string link, GameObject go, int xx, int yy)
    {
        WWW www = new WWW(link);
        yield return www;
        if (www.error != null)
        {
            go.SetActive(false);
            go = null;
        }
        else
        {
            go.SetActive(true);
            go.GetComponent<RawImage>().texture = www.texture;
            go.GetComponent<RectTransform>().sizeDelta = new Vector2(xx, yy);
        }
        www.Dispose();
        www = null;
    }

    /// <summary>
    /// Requests the page for lasttype, lastid, the character id and tranghientai, then parses the
    /// reply into the slots. A request error leaves the current slots as they are.
    /// </summary>
    IEnumerator loaditems()
    {
        newUIByVelvevel.opennoticenew("Loading...");
        WWW www = new WWW(Config.linkcashshop + "?sub=" + lasttype + "&&type=" + lastid + "&&myid=" + Config.cid + "&&pag=" + tranghientai + "&&lang=" + Config.ngonngu + "&&sv=" + Config.servernao);
        print(Config.linkcashshop + "?sub=" + lasttype + "&&type=" + lastid + "&&myid=" + Config.cid + "&&pag=" + tranghientai + "&&lang=" + Config.ngonngu);

        yield return www;
        // A purchase reply clears candisko before this point is reached, because StartCoroutine
        // runs only up to the first yield; its message then stays instead of being closed.
        if (candisko)
            newUIByVelvevel.closeFocusNewNotice();
        candisko = true;
        if (www.error != null)
        {
            yield break;
        }
        else
        {
            xulydulieuchotroi(www.text);
        }
        www.Dispose();
        www = null;
    }


    /// <summary>
    /// gi is a slot index. The web path buys through buyitemschotroi. The other path checks for
    /// inventory room and sends the request through Config.dProtocols.
    /// </summary>
    public void muaitems(int gi, int muanguoikhac)
    {
        newUIByVelvevel.opennoticenew("Loading...");
        if (Config.muadochotroikieuweb)
        {
            StartCoroutine(buyitemschotroi(ducitshop[gi].cidit));
        }
        else
        {
            print("Mua items cho troi :" + ducitshop[gi].cidit + " id gr:" + ducitshop[gi].id + "/" + ducitshop[gi].gr);
            // The price is saved only when muanguoikhac is 1; otherwise both are zeroed, so
            // resonchotroi deducts nothing.
            if (muanguoikhac == 1)
            {
                tempsotien = ducitshop[gi].giaban;
                temploaitien = ducitshop[gi].loaitien;
            }
            else
            {
                tempsotien = 0;
                temploaitien = 0;
            }
            int vt = Config.velvevelItemClass.checkPos(ducitshop[gi].gr, ducitshop[gi].id, 20, 84, 1);
            // -1 means no position was found, so a message is shown in the notice and the chat,
            // and no request is sent.
            if (vt == -1)
            {
                print("Khong the mua duoc vi hom do full");
                newUIByVelvevel.setnoticenewtext(textGame.arrThongBao[126].msg);
                chatclass.addTextChat(textGame.arrThongBao[126].msg, 1, 5);
                return;
            }
            print("Mua item nay :" + ducitshop[gi].cidit + "/ vi tri :" + vt + "/ gia ban :" + ducitshop[gi].giaban + " loai tien :" + ducitshop[gi].loaitien);
            Config.dProtocols.buyItemsCashShop(vt, ducitshop[gi].cidit);
        }
    }

    /// <summary>
    /// Handles the protocol reply code in "d". Code 1 shows message 483. Code 3 reloads and shows
    /// 484. Code 99 reloads, shows 485 and deducts the saved price. Any other code shows "Error".
    /// </summary>
    public void resonchotroi(XmlAttributeCollection xxx)
    {
        print("day ne :" + xxx["d"].Value);
        string[] lt = xxx["d"].Value.Split(';');

        if (lt[0] == "1")
        {
            newUIByVelvevel.setnoticenewtext(textGame.arrThongBao[483].msg);
        }
        else if (lt[0] == "3")
        {
            StartCoroutine("loaditems");
            candisko = false;
            newUIByVelvevel.setnoticenewtext(textGame.arrThongBao[484].msg);
        }
        else if (lt[0] == "99")
        {
            StartCoroutine("loaditems");
            candisko = false;
            newUIByVelvevel.setnoticenewtext(textGame.arrThongBao[485].msg);
            // Currency 1 lowers zen, 2 lowers gold and 3 lowers dCoins. For example, a saved price
            // of 50 in currency 2 drops tiengoldtemp by 50. Any other currency changes nothing.
            if (temploaitien == 1)
            {
                tienzentemp -= tempsotien;
            }
            else if (temploaitien == 2)
            {
                tiengoldtemp -= tempsotien;
            }
            else if (temploaitien == 3)
            {
                tiendcoinstemp -= tempsotien;
            }
            reloadMoneymoney();
        }
        else
        {
            newUIByVelvevel.setnoticenewtext("Error");
        }
    }

    /// <summary>
    /// Redraws the balance text from the cached values.
    /// </summary>
    void reloadMoneymoney()
    {
        transform.Find("infozen").GetComponent<Text>().text = tienzentemp + " [Zen]\n" + tiendcoinstemp + " [dCoins]\n" + tiengoldtemp + " [Gold]";
    }


    /// <summary>
    /// gi is the listing's cidit. The request carries Time.time as "ti", and a reply whose fourth
    /// field does not print the same is dropped. Reply fields are: status, payload, echo time, a
    /// printed value, "zen;dcoins;gold" and a message.
    /// </summary>
    IEnumerator buyitemschotroi(int gi)
    {
        float titi = Time.time;
        WWW www = new WWW(Config.linkcashshop + "?ac=buy&&sid=" + gi + "&&ti=" + titi + "&&acc=" + Config.taikhoangame + "&&nv=" + Config.cid + "&&cidacc=" + Config.accuid + "&&lang=" + Config.ngonngu + "&&sv=" + Config.servernao);
        yield return www;
        if (www.error != null)
        {
            newUIByVelvevel.setnoticenewtext("error009");
            yield break;
        }
        else
        {
            print("Tra ve :" + www.text);
            string[] catcuc = www.text.Split('|');
            www.Dispose();
            www = null;
            float retti = float.Parse(catcuc[3]);
            if (titi.ToString() != retti.ToString())
            {
                yield break;
            }
            // Status 0 only shows the message. Status 2 shows it and reloads. Status 999 passes
            // the payload to Config.ProcessWeb.xuly and reloads.
            if (catcuc[0] == "0")
            {
                newUIByVelvevel.setnoticenewtext(catcuc[6]);
                yield break;
            }
            print("Du :" + catcuc[4]);
            if (catcuc[0] == "2")
            {
                newUIByVelvevel.setnoticenewtext(catcuc[6]);
                StartCoroutine("loaditems");
                yield break;
            }
            if (catcuc[0] == "999")
            {
                Config.ProcessWeb.xuly("buy***" + catcuc[1]);
                StartCoroutine("loaditems");
                yield break;
            }

            // Any other status updates the balance text, but not the cached balance fields, then
            // reloads the page.
            string[] inmo = catcuc[5].Split(';');
            newUIByVelvevel.setnoticenewtext(catcuc[6]);
            transform.Find("infozen").GetComponent<Text>().text = inmo[0] + " [Zen]\n" + inmo[1] + " [dCoins]\n" + inmo[2] + " [Gold]";
            StartCoroutine("loaditems");

        }

    }

    /// <summary>
    /// Clicks are ignored while itemClickTipTop is not -1 or within 1 second of
    /// newUIByVelvevel.timeCheck. Otherwise it plays sound 28 and passes the slot to
    /// checkClickChotroifun.
    /// </summary>
    void clickvaoitems(int gi)
    {
        if (newUIByVelvevel.itemClickTipTop != -1) return;
        if (Time.time - newUIByVelvevel.timeCheck < 1.0f) return;
        soundmusic.playSound(28);
        newUIByVelvevel.checkClickChotroifun(gi);
    }

    void Update()
    {
    }

    /// <summary>
    /// gr and id are passed to checkPos, cidit identifies the listing in purchases, cidnv is
    /// compared in isme, and dataitem is the raw item text for buildStructItem.
    /// </summary>
    public struct itinfostr
    {
        public int loaitien;
        public int giaban;
        public string tennv;
        public int cidnv;
        public int id;
        public int gr;
        public int cidit;
        public bool active;
        public string dataitem;
    }

    /// <summary>
    /// sub 1 marks a top tab and sub 2 a left entry. type links left entries to their tab, title
    /// labels a tab and ten labels an entry.
    /// </summary>
    struct menuctsubstr
    {
        public int sub;
        public int type;
        public string id;
        public string title;
        public string ten;
        public bool active;
    }
}
