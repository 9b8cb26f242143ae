/*
 * Runs the launcher screen for a set of online games. It restores a pipe-separated settings line
 * from version.txt in persistent data. It asks a server for a zone list and a paged game list, and
 * lets the player pick a zone, a game and a language. It then queries the chosen game's server and
 * applies the '|'-separated reply to Config, downloads the XML data files, news, background and
 * banners, and shows the play button only after each file in fileToLoad has arrived. Start wires
 * the buttons and calls checkUpdate, which leads to xulyloadgame and then LoadversionNow.
 * luuversion saves the shared Config state back to version.txt, and Update runs a two-finger
 * gesture check when the server enables it.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using UnityEngine.UI;

public class laucher : Scene {
    /// <summary>
    /// One banner slot filled by configbaner: image url, display size xx by yy in pixels, and
    /// seconds on screen in thoigian; active is set when configured and stays set only if the image
    /// downloads in loadmyBaner.
    /// </summary>
    struct banerx{
        public Texture img;
        public string url;
        public int xx;
        public int yy;
        public int thoigian;
        public bool active;
    }
    
    /// <summary>
    /// One row of the game list page; gogo is the prebuilt "list/iconN" object bound once in
    /// configchongame, the other fields are filled from the server by xulylistgame and copied into
    /// Config by clickplaygame.
    /// </summary>
    struct danhsachgame{
        public string title;
        public string noidung;
        public string logo;
        public string language;
        public bool active;
        public string urlgame;
        public string linkgame;
        public GameObject gogo;
    }

    struct locaz{
        public bool active;
        public int idzone;
    }

    /// <summary>
    /// One language entry built by buildlanguage: ten is the label shown, nn is the number passed
    /// to chonngonngu when the entry is clicked.
    /// </summary>
    struct slg{
        public string ten;
        public bool active;
        public string scr;
        public int nn;
    }

    /// <summary>
    /// configbaner fills these five slots in order, three ';' fields per banner, so the server's
    /// banner string holds at most five banners.
    /// </summary>
    banerx[] ducbaner = new banerx[5];
    /// <summary>
    /// Ten slots match the ten scene objects "list/icon0" to "list/icon9" and the page size of ten
    /// used to compute tongsotrang.
    /// </summary>
    private danhsachgame[] ducgame = new danhsachgame[10];
    /// <summary>
    /// buildlanguage clears all 100 entries before refilling, so entries from a previous game's
    /// language string do not survive.
    /// </summary>
    private slg[] duclang = new slg[100];
    /// <summary>
    /// Maps a zone button's position to its real zone id; buildGolbal resets unused slots to -1,
    /// and at most 200 zones fit.
    /// </summary>
    private int[] duczone = new int[200];
    /// <summary>
    /// Page number sent to the list request; clicktienlui clamps it to 1..tongsotrang, while
    /// clickmyzone sets it to 0 before reloading.
    /// </summary>
    int tranghientai = 1;
    /// <summary>
    /// News ids parsed from the news list, indexed by the position of the "tin" button that shows
    /// the title; clicktintuc sends the id as the view parameter.
    /// </summary>
    private int[] idnoidung = new int[10];
   GameObject me;
   GameObject loading;
  /// <summary>
  /// File names appended to linkdownloadxml in loadtextass; the position of a name decides which
  /// slot of Config.ductextasset receives that file's text.
  /// </summary>
  string[] fileToLoad;
  GameObject nutcapnhat;
  /// <summary>
  /// Set true at the start of loadtextass and cleared by any failed download; the play button is
  /// shown only if it is still true at the end.
  /// </summary>
  bool loadAllDone;
   GameObject[] tintucgo;
   string linkdownloadxml;
   GameObject viewtintucgo;
   GameObject panelgr;
   GameObject nutgraphicxxx;
   GameObject checkgialapgo;
   GameObject nutandroid;
   GameObject nutwindow;
   GameObject bangchongame;
   GameObject nutchongame;
   GameObject langgo;
   /// <summary>
   /// Count of zone buttons built so far, also used as the next button's slot and x offset.
   /// </summary>
   private int maxzone = 0;
   private GameObject zonego;
   private GameObject icl;
   private GameObject iczone;
   private GameObject zonegamego;
   private GameObject nutchonzone;
   private GameObject fbgo;
   private GameObject homego;

   void showchongame(){
       loadListGame();
   }

   void thoatchon(){
       bangchongame.SetActive(false);
   }

   /// <summary>
   /// Parses the zone reply: the first '*' field is the heading and each later non-empty field is
   /// "id;icon;title". For "Zones*3;iconA;North*7;iconB;South" it builds two buttons at x 0 and
   /// 120, with duczone[0]=3 and duczone[1]=7, and sets the content width to 240.
   /// </summary>
   void buildGolbal(string str){
       for (int iii = 0; iii < duczone.Length; iii++) {
           duczone[iii] = -1;
       }
       // The old container and its buttons are destroyed so a reload replaces the zone buttons
       // instead of stacking new ones on top.
       if (zonego != null) {
           Destroy (zonego);
       }
       maxzone = 0;
       zonego = new GameObject ();
       zonego.transform.SetParent (transform.Find ("bangchongame/zonegame/bgicon/bgbg"));
       zonego.transform.localPosition = Vector3.zero;
       string[] tach = str.Split (new char[]{ '*' });
       transform.Find ("bangchongame/zonegame/Text").GetComponent<Text> ().text = tach [0];
       for (int i = 1; i < tach.Length; i++) {
           if (tach [i] != string.Empty) {
               string[] tachnho = tach [i].Split (new char[]{ ';' });
               duczone [maxzone] = int.Parse (tachnho [0]);
               GameObject go = Instantiate (iczone) as GameObject;
               go.transform.SetParent (zonego.transform);
               go.transform.Find ("Text").GetComponent<Text> ().text = tachnho [2];
               go.transform.localPosition = new Vector3 (maxzone * 120, 0f, 0f);
               // Copies taken inside the loop body give each listener its own index, icon and
               // title, because maxzone keeps changing after this step.
               int idz = maxzone;
               string urlic = tachnho [1];
               string titi = tachnho [2];
               go.GetComponent<Button> ().onClick.AddListener (delegate() {
                   clickmyzone (idz, urlic, titi);
               });
               go.SetActive (true);
               go.name = "icz" + maxzone;
               // The icon loads asynchronously, so the button is visible before its texture
               // arrives and stays blank if the download fails.
               StartCoroutine (loadlogoiconvaodau (go.transform.Find ("icon").gameObject, tachnho [1]));
               maxzone++;
           }
       }
       // Each zone takes 120 pixels, so the scroll content is exactly as wide as the buttons
       // built.
       transform.Find("bangchongame/zonegame/bgicon/bgbg").GetComponent<RectTransform>().sizeDelta = new Vector2((float)maxzone * 120f, 120f);
       buildIcon ();
   }

   void buildIcon(){
   }

   /// <summary>
   /// Clearing the texture first means a failed icon download leaves the button empty rather than
   /// showing the previous zone's icon.
   /// </summary>
   void updatezonebutton(){
       nutchonzone.GetComponent<RawImage>().texture = null;
       nutchonzone.transform.Find("Text").GetComponent<Text>().text = Config.titlezone;
       StartCoroutine(loadlogoiconvaodau(nutchonzone, Config.urliconzone));
   }

   /// <summary>
   /// Maps the button position idz through duczone to the real zone id. It saves the choice, closes
   /// the zone panel, resets the page to 0, reloads the game list and updates the zone button.
   /// </summary>
   void clickmyzone(int idz,string icu,string til){
       print ("Click id :" + idz + "/" + icu + "////" + til);
       Config.myzone = duczone [idz];
       Config.titlezone = til;
       Config.urliconzone = icu;
       luuversion();
       closemecz ();
       tranghientai = 0;
       showchongame ();
       updatezonebutton ();
   }

   /// <summary>
   /// Parses a '*'-separated list of "label;number" entries, for example "A;0*B;1", into rows
   /// placed 50 pixels apart at y 5 and -45. The panel height is rows times 50, capped at 310, so
   /// six rows fit before the list needs scrolling. An empty string builds no rows.
   /// </summary>
   void buildlanguage(string str){
       for (int iii = 0; iii < duclang.Length; iii++) {
           duclang [iii].active = false;
           duclang [iii].ten = string.Empty;
       }
       string[] tach = str.Split (new char[]{ '*' });
       int maxcout = 0;
       if (langgo != null) {
           Destroy (langgo);
       }
       langgo = new GameObject ();
       langgo.transform.SetParent (transform.Find ("bglanguage/item"));
       langgo.transform.localPosition = Vector3.zero;
       for (int i = 0; i < tach.Length; i++) {
           if (tach [i] != string.Empty) {
               string[] tachnho = tach [i].Split (new char[]{ ';' });
               duclang [maxcout].active = true;
               duclang [maxcout].ten = tachnho [0];
               duclang [maxcout].nn = int.Parse (tachnho [1]);
               GameObject go = Instantiate (icl) as GameObject;
               go.transform.SetParent (langgo.transform);
               go.transform.Find ("Text").GetComponent<Text> ().text = tachnho [0];
               int gi = maxcout;
               go.GetComponent<Button> ().onClick.AddListener (delegate() {
                   clickmemelang (gi);
               });
               go.transform.localPosition = new Vector3 (5, -maxcout * 50 + 5, 0f);
               maxcout++;
           }
       }
       int tong = maxcout * 50;
       if (tong > 310)
           tong = 310;
       transform.Find ("bglanguage").GetComponent<RectTransform> ().sizeDelta = new Vector2 (160f, (float)tong);
       // The item content keeps its full height (rows times 50) while the outer panel is capped,
       // which lets the extra rows scroll.
       transform.Find("bglanguage/item").GetComponent<RectTransform>().sizeDelta = new Vector2(100f, (float)maxcout * 50f);

       // The list starts hidden; the icl button toggles it through clickshowlanguage.
       transform.Find ("bglanguage").gameObject.SetActive (false);
       // showngonngu picks duclang by the position Config.ngonngu, not by matching nn, so the
       // label comes from the entry at that position.
       showngonngu ();
   }

   /// <summary>
   /// Shows the clicked entry's label, hides the list and applies its language number; chonngonngu
   /// does nothing when that number is already selected.
   /// </summary>
   void clickmemelang(int gi){
       icl.transform.Find ("Text").GetComponent<Text> ().text = duclang [gi].ten;
       transform.Find ("bglanguage").gameObject.SetActive (false);
       chonngonngu (duclang [gi].nn);
   }

   void clickshowlanguage(){
       transform.Find ("bglanguage").gameObject.SetActive (!transform.Find ("bglanguage").gameObject.activeSelf);
   }


   void clickchonzone(){
       processLoadListZone ();
   }

   /// <summary>
   /// If no zone was chosen yet (-1), falls back to zone 0 and loads its game list before hiding
   /// the zone panel.
   /// </summary>
   void closemecz(){
       if (Config.myzone == -1) {
           Config.myzone = 0;
           loadListGame ();
       }
       zonegamego.SetActive (false);
   }

   /// <summary>
   /// Each link button is shown only when LoadversionNow stored a non-empty link for it.
   /// </summary>
   void checkfbhomebutton(){
       fbgo.SetActive (false);
       homego.SetActive (false);
       if (linkfb != string.Empty) {
           fbgo.SetActive (true);
       }
       if (linkhome != string.Empty) {
           homego.SetActive (true);
       }
   }

   void clickfbfb(){
       Application.OpenURL (linkfb);
   }
   void clickhome(){
       Application.OpenURL (linkhome);
   }

   // Use this for initialization
    void Start () {
       // The order of steps matters. configchongame must bind ducgame[i].gogo before checkUpdate
       // runs, because checkUpdate can reach loadListGame, which touches every row object.
       fbgo = transform.Find ("fb").gameObject;
       homego = transform.Find ("home").gameObject;
       fbgo.SetActive (false);
       homego.SetActive (false);

       fbgo.GetComponent<Button> ().onClick.AddListener (delegate() {
           clickfbfb ();
       });
       homego.GetComponent<Button> ().onClick.AddListener (delegate() {
           clickhome ();
       });


       
       icl = transform.Find ("iconlang").gameObject;
       
       zonegamego = transform.Find ("bangchongame/zonegame").gameObject;

       
       iczone =transform.Find ("bangchongame/zonegame/bgicon/icon").gameObject;
       nutchonzone = transform.Find ("bangchongame/chonzone").gameObject;

       transform.Find ("bangchongame/zonegame/closeme").GetComponent<Button> ().onClick.AddListener (delegate() {
           closemecz ();
       });

       nutchonzone.GetComponent<Button> ().onClick.AddListener (delegate() {
           clickchonzone ();
       });
       
       // Hidden template that buildGolbal clones for each zone button.
       iczone.SetActive (false);
       
       icl.GetComponent<Button> ().onClick.AddListener (delegate() {
           clickshowlanguage ();
       });
       
       nutchongame = transform.Find ("chongame").gameObject;
       bangchongame = transform.Find ("bangchongame").gameObject;
       nutchongame.GetComponent<Button> ().onClick.AddListener (delegate() {
           showchongame ();
       });
       
       bangchongame.transform.Find ("close").GetComponent<Button> ().onClick.AddListener (delegate() {
           thoatchon ();
       });
       bangchongame.SetActive (false);
       configchongame ();
       // Eight news title buttons, "tintuc/tin0" to "tintuc/tin7", are bound in the loop below.
       tintucgo = new GameObject[8];
       fileToLoad = new string[]
           {
               "text.xml",
               "boneplay.xml",
               "effnew.xml",
               "interface_character_01.xml",
               "interface_graphicandbutton.xml",
               "items_0.xml",
               "mapsettings.xml",
               "material.xml",
               "mixItem.xml",
               "monster.xml",
               "move.xml",
               "music.xml",
               "setitem.xml",
               "skills.xml",
               "strings.xml",
               "menuchotroi.xml",
                "tipitems.xml",
                "newtextinter.xml",
                "items_1.xml"
           };
       // Sized to fileToLoad so loadtextass can store each file's text at the file's own index.
       Config.ductextasset = new string[fileToLoad.Length];
       zonegamego.SetActive (false);

       loading = transform.Find ("loading").gameObject;
       loading.SetActive (false);
       me = transform.Find ("Button").gameObject;
       me.GetComponent<Button>().onClick.AddListener(delegate() {
           clickOtherButton();
       });

       nutcapnhat = transform.Find ("nutupdate").gameObject;
       viewtintucgo = transform.Find ("viewtintuc").gameObject;
       nutcapnhat.GetComponent<Button> ().onClick.AddListener (delegate() {
           capnhatphienban ();
       });

       transform.Find ("tintuc/xemthem").GetComponent<Button> ().onClick.AddListener (delegate() {
           Xemthemtintuc ();

       });
       transform.Find ("tiengviet").GetComponent<Button> ().onClick.AddListener (delegate() {
           chonngonngu (0);
       });
       transform.Find ("tienganh").GetComponent<Button> ().onClick.AddListener (delegate() {
           chonngonngu (1);
       });
       transform.Find ("music").GetComponent<Button> ().onClick.AddListener (delegate() {
           clicksound ();
       });
       transform.Find("IPV6").GetComponent<Button>().onClick.AddListener(delegate() {
           clickIPV6();
       });
       transform.Find ("next").GetComponent<Button> ().onClick.AddListener (delegate() {
           nextbacktintuc (1);
       });

       panelgr = transform.Find ("Panelgr").gameObject;
       nutgraphicxxx = transform.Find ("graphic").gameObject;
       transform.Find ("graphic").GetComponent<Button> ().onClick.AddListener (delegate() {
           clickGraphic ();
       });
       transform.Find ("back").GetComponent<Button> ().onClick.AddListener (delegate() {
           nextbacktintuc (2);
       });

       transform.Find ("Panelgr/gra").GetComponent<Button> ().onClick.AddListener (delegate() {
           ongra ();
       });
       transform.Find ("Panelgr/rss").GetComponent<Button> ().onClick.AddListener (delegate() {
           ongre ();
       });
       // The banner image and its RectTransform are cached here for okebaner, which swaps the
       // texture and size on each rotation step.
       banerimg = transform.Find("bannermini").GetComponent<RawImage>();
       transbaner = transform.Find("bannermini").GetComponent<RectTransform>();
       nutandroid = transform.Find ("android").gameObject;
       nutwindow = transform.Find ("window").gameObject;
       nutwindow.GetComponent<Button> ().onClick.AddListener (delegate() {
           clicknutwindow ();
       });
       nutandroid.GetComponent<Button> ().onClick.AddListener (delegate() {
           clicknutandroid ();
       });

       nutandroid.SetActive (false);
       nutwindow.SetActive (false);
       checkgialapgo = transform.Find ("checkgialap").gameObject;
       checkgialapgo.SetActive (false);
       nutgraphicxxx.SetActive (false);
       panelgr.SetActive (false);
       for (int i =0;i<tintucgo.Length;i++){
           tintucgo [i] = transform.Find ("tintuc/tin" + i).gameObject;
           int gigi = i;
           tintucgo [i].GetComponent<Button> ().onClick.AddListener (delegate() {
               clicktintuc(gigi);
           });
           tintucgo [i].SetActive (false);
       }
       viewtintucgo.transform.Find ("close").GetComponent<Button> ().onClick.AddListener (delegate() {
           closeviewtintuc ();
       });
       // Hides the news viewer at startup; its close button calls the same method.
       closeviewtintuc ();

       nutcapnhat.SetActive(false);
       Application.runInBackground=true;
       transform.Find("tintuc").gameObject.SetActive(false);
       Screen.fullScreen = true;
       // The real screen size is recorded before forcing 800x480, and LoadversionNow sends it to
       // the server as w and h.
       Config.daigoc = Screen.width;
       Config.caogoc = Screen.height;
       Screen.SetResolution (800, 480, true);
       // Restores settings and starts the version check. The play button is hidden right after,
       // and only loadtextass shows it again once the XML files have downloaded.
       checkUpdate();
       me.SetActive(false);
       // With no saved zone, the zone panel is opened and the zone list requested; loadzonenao
       // hides the panel again until the reply is built.
       if (Config.myzone == -1) {
           zonegamego.SetActive (true);
           processLoadListZone();
       }
    }

    void processLoadListZone(){
        StartCoroutine ("loadzonenao");
    }

    /// <summary>
    /// Requests the zone list, passing the current zone. On an error it only logs and leaves the
    /// panel hidden. A reply of exactly "test" selects zone 0 and loads its game list directly. Any
    /// other reply is parsed by buildGolbal.
    /// </summary>
    IEnumerator loadzonenao(){
        zonegamego.SetActive (false);
        WWW ww = new WWW ("http://games.example/listgame.php?cmd=zone" + "&&current=" + Config.myzone);
        print("http://games.example/listgame.php?cmd=zone" + "&&current=" + Config.myzone);

        yield return ww;

        if (ww.error != null) {
            print ("Loi :"+ww.error);
            ww.Dispose ();
            ww = null;
            yield break;
        }
        if (ww.text == "test") {
            Config.myzone = 0;
            print("Load zone test");
            loadListGame ();
            zonegamego.SetActive (false);
            yield break;
        }
        bangchongame.SetActive(true);
        buildGolbal (ww.text);
        zonegamego.SetActive (true);
        ww.Dispose ();
        ww = null;
    }

    /// <summary>
    /// All ten rows are hidden before the request, so rows from a previous page do not remain when
    /// the new page has fewer games.
    /// </summary>
    void loadListGame(){
        for (int i = 0; i < ducgame.Length; i++) {
            ducgame[i].active = false;
            ducgame [i].gogo.SetActive (false);
        }
        StartCoroutine ("loadmylistgame");
    }

    /// <summary>
    /// Does nothing while no zone is chosen. The reply is split on '|': if the first part is
    /// "test", the second part becomes the game server URL and the list is skipped; otherwise the
    /// text is parsed as a list page.
    /// </summary>
    IEnumerator loadmylistgame(){
        print("Load list nao :" + Config.myzone);
        if (Config.myzone == -1) {
            yield break;
        }
        WWW ww = new WWW ("http://games.example/listgame.php?page=" + tranghientai + "&&zone=" + Config.myzone);
        print("http://games.example/listgame.php?page=" + tranghientai + "&&zone=" + Config.myzone);


        yield return ww;

        if (ww.error != null) {
            print ("Loi :"+ww.error);
            ww.Dispose ();
            ww = null;
            yield break;
        }
        string[] tcheck = ww.text.Split(new char[]{ '|' });
        print("Tra ve :" + ww.text);
        if (tcheck [0] == "test") {
            Config.mydomainurl = tcheck [1];
            print("test game ?" + Config.mydomainurl);
            bangchongame.SetActive (false);
            xulyloadgame ();
            checkNewVersionUpdate ();
            yield break;
        }
        xulylistgame (ww.text);
        bangchongame.SetActive(true);
        ww.Dispose ();
        ww = null;
    }

    /// <summary>
    /// Expects "heading;total||logo;;title;;info;;homepage;;serverurl[;;languages]||...". The page
    /// count rounds up by tens: a total of 25 gives (25+9)/10 = 3 pages. Games beyond ten on a page
    /// are counted but not shown.
    /// </summary>
    void xulylistgame(string gi){
        string[] tacha = new string[]{ "||" };
        string[] tachb = new string[]{ ";;" };
        string[] listgame = gi.Split(tacha,System.StringSplitOptions.None);

        string[] tachset = listgame [0].Split(new char[]{';'});
        tongsotrang = (int.Parse (tachset [1]) + 9)/10;
        bangchongame.transform.Find ("list/Text").GetComponent<Text> ().text = tranghientai + "/" + tongsotrang;

        bangchongame.transform.Find ("tieude").GetComponent<Text> ().text = tachset [0];
        int dem = 0;
        for(int i = 1;i<listgame.Length;i++){
            string[] tachgame = listgame [i].Split (tachb, System.StringSplitOptions.None);
            if (dem < ducgame.Length) {
               
                ducgame [dem].active = true;
                ducgame [dem].gogo.SetActive (true);
                ducgame [dem].gogo.transform.Find ("title").GetComponent<Text> ().text = tachgame [1];
                ducgame [dem].gogo.transform.Find ("thongtin").GetComponent<Text> ().text = tachgame [2];
                ducgame [dem].linkgame = tachgame[3];
                ducgame [dem].title = tachgame [1];
                ducgame [dem].logo = tachgame [0];
                ducgame [dem].urlgame = tachgame[4];

                ducgame [dem].language = string.Empty;
                // The language list is optional; without it the game keeps an empty language
                // string, and buildlanguage then shows no language rows.
                if(tachgame.Length > 5){
                    ducgame [dem].language = tachgame [5];
                }
                StartCoroutine (loadlogoiconvaodau(ducgame [dem].gogo.transform.Find ("icon").gameObject,tachgame[0]));
            }
            dem++;
        }
    }

    /// <summary>
    /// Binds the page buttons and each row's homepage and play buttons once; the captured gi keeps
    /// each row's own index.
    /// </summary>
    void configchongame(){
        bangchongame.transform.Find ("list/Text").GetComponent<Text> ().text = string.Empty;
        bangchongame.transform.Find ("list/next").GetComponent<Button> ().onClick.AddListener (delegate() {
            clicktienlui(1);
        });
        bangchongame.transform.Find ("list/lui").GetComponent<Button> ().onClick.AddListener (delegate() {
            clicktienlui(-1);
        });


        for (int i = 0; i < ducgame.Length; i++) {
            ducgame [i].gogo = bangchongame.transform.Find ("list/icon" + i).gameObject;
            ducgame [i].gogo.SetActive (false);
            ducgame [i].active = false;
            int gi = i;
            ducgame [i].gogo.transform.Find ("trangchu").GetComponent<Button> ().onClick.AddListener (delegate() {
                clicktrangchu(gi);
            });
            ducgame [i].gogo.transform.Find ("play").GetComponent<Button> ().onClick.AddListener (delegate() {
                clickplaygame(gi);
            });
        }
    }

    void clicktrangchu(int gi){
        Application.OpenURL (ducgame [gi].linkgame);
    }

    /// <summary>
    /// Copies the chosen row into Config and saves it. xulyloadgame then updates the header,
    /// checkNewVersionUpdate queries the new server, and buildlanguage rebuilds the list from the
    /// game's language string.
    /// </summary>
    void clickplaygame(int gi){
        bangchongame.SetActive(false);
        Config.titlegame = ducgame [gi].title;
        Config.mydomainurl = ducgame [gi].urlgame;
        Config.imgcurrent = ducgame [gi].logo;
        Config.configlanguage = ducgame [gi].language;
        luuversion ();
        xulyloadgame ();
        checkNewVersionUpdate ();
        buildlanguage (Config.configlanguage );
    }

    /// <summary>
    /// An empty server URL means no game is chosen yet, so the game list opens instead. Otherwise
    /// the header shows the game title and the play button is hidden until the new check finishes.
    /// </summary>
    void xulyloadgame(){
        if (Config.mydomainurl == string.Empty) {
            print ("Show chon game");
            showchongame ();
            return;
        }
        nutchongame.transform.Find ("Text").GetComponent<Text> ().text = Config.titlegame;
        me.SetActive (false);
        StartCoroutine ("loadlogoicon");
    }

    /// <summary>
    /// Loads Config.imgcurrent into the game button; on an error the previous texture is kept.
    /// </summary>
    IEnumerator loadlogoicon(){
        WWW xx = new WWW (Config.imgcurrent);
        yield return xx;
        if (xx.error != null) {
        } else {
            nutchongame.GetComponent<RawImage> ().texture = xx.texture;
        }
        xx.Dispose ();
        xx = null;
    }


    /// <summary>
    /// General version of loadlogoicon that puts the image into any RawImage; used for zone icons,
    /// row icons and the zone button.
    /// </summary>
    IEnumerator loadlogoiconvaodau(GameObject goo,string url){
        WWW xx = new WWW (url);
        yield return xx;
        if (xx.error != null) {
        } else {
            goo.GetComponent<RawImage> ().texture = xx.texture;
        }
        xx.Dispose ();
        xx = null;
    }

    /// <summary>
    /// Moves one page and clamps the result, upper bound first. On page 3 of 3, next gives 4, which
    /// is clamped back to 3, and page 3 is reloaded. With tongsotrang 0 the upper clamp gives 0 and
    /// the lower clamp then restores 1.
    /// </summary>
    void clicktienlui(int gi){
        if (gi == 1) {
            tranghientai++;
        } else {
            tranghientai--;
        }
        if (tranghientai > tongsotrang) {
            tranghientai = tongsotrang;
        }
        if (tranghientai < 1) {
            tranghientai = 1;
        }
        bangchongame.transform.Find ("list/Text").GetComponent<Text> ().text = tranghientai + "/" + tongsotrang;
        loadListGame ();
    }

    void clicknutwindow(){
        cuongbuccheck ();
    }

    void clicknutandroid(){
        cuongbuccheck ();
    }

    /// <summary>
    /// Cycles the graphics level through the server's dohoastr labels and wraps to 0 past the last
    /// one, then saves. The graphic button is only shown after field 25 of the reply has filled
    /// dohoastr.
    /// </summary>
    void ongra(){
        Config.graphicsetting++;
        if (Config.graphicsetting >= dohoastr.Length) {
            Config.graphicsetting = 0;
        }
        transform.Find ("Panelgr/gra/Text").GetComponent<Text> ().text = dohoastr [Config.graphicsetting];
        luuversion ();
    }

    /// <summary>
    /// Shows the label of the saved level; Config.graphicsetting must be a valid index into
    /// dohoastr.
    /// </summary>
    void ConfignutGraphic(){
        transform.Find ("Panelgr/gra/Text").GetComponent<Text> ().text = dohoastr [Config.graphicsetting];
    }
    /// <summary>
    /// Resets the resolution to 800x480 when the saved "WxH" is not in the server's list. For
    /// example, a saved 1024x600 against the list "800x480,1280x720" is reset.
    /// </summary>
    void checkdophangiai(){
        bool hascheck = false;
        string tofi = string.Concat (Config.dairet, "x", Config.caoret);
        for (int i = 0; i < phangiai.Length; i++) {
            if (tofi == phangiai[i]) {
                hascheck = true;
                break;
            }
        }
        if (!hascheck) {
            Config.dairet = 800;
            Config.caoret = 480;
            transform.Find ("Panelgr/rss/Text").GetComponent<Text> ().text = "800x480";
        }
    }
    /// <summary>
    /// pgid starts at 0 whatever resolution is saved, so the first press shows phangiai[1]. The
    /// chosen "WxH" text is split on 'x' into width and height and saved.
    /// </summary>
    void ongre(){
        pgid++;
        if (pgid >= phangiai.Length) {
            pgid = 0;
        }
        transform.Find ("Panelgr/rss/Text").GetComponent<Text> ().text = phangiai [pgid];
        string[] tach = phangiai [pgid].Split (new char[]{ 'x' });
        Config.dairet = int.Parse (tach [0]);
        Config.caoret = int.Parse (tach [1]);
        luuversion ();
    }

    void clickGraphic(){
        panelgr.SetActive (!panelgr.activeSelf);
    }

    /// <summary>
    /// Toggles between 1 and other values as 1/0; loadIPV6Click shows the "s2" child when the value
    /// is 1.
    /// </summary>
    void clickIPV6()
    {
        if(Config.ipv6support == 1)
        {
            Config.ipv6support = 0;
        }
        else
        {
            Config.ipv6support = 1;
        }
        loadIPV6Click();
    }

    void loadIPV6Click()
    {
        if(Config.ipv6support == 1)
        {
            transform.Find("IPV6/s2").gameObject.SetActive(true);
        }
        else
        {
            transform.Find("IPV6/s2").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Flips sound on or off; the "s2" child shows the current state.
    /// </summary>
    void clicksound(){
        Config.playsound = !Config.playsound;
        if (Config.playsound) {
            transform.Find ("music/s2").gameObject.SetActive (true);
        } else {
            transform.Find ("music/s2").gameObject.SetActive (false);
        }
    }

    void showngonngu(){
        icl.transform.Find ("Text").GetComponent<Text> ().text = duclang [Config.ngonngu].ten;
    }

    void nextbacktintuc (int gi)
    {
    }

    /// <summary>
    /// Returns early when the language is unchanged. Otherwise it saves, updates the label, hides
    /// the play button and repeats the version check, because the request carries the language
    /// number. checkUpdate calls this after already setting Config.ngonngu, so that call returns at
    /// once.
    /// </summary>
    void chonngonngu(int gi){
        if (Config.ngonngu == gi) {
            return;
        }
        Config.ngonngu = gi;
        luuversion ();
        showngonngu ();
        me.SetActive (false);
        checkNewVersionUpdate ();
    }

    void closeviewtintuc(){
        viewtintucgo.SetActive (false);
    }

    /// <summary>
    /// Stores the clicked button position for the title and its news id for the request, then
    /// fetches the article.
    /// </summary>
    void clicktintuc(int gigi){
        idbamvao = gigi;

        print ("Fuck gi :" + idnoidung [gigi]);

        idview = idnoidung [gigi];
       
        StartCoroutine ("showtintuc");
    }

    /// <summary>
    /// Switches the panel from its choice view to the gesture view with the first instruction.
    /// </summary>
    void dienthoaiclick(){
        checkgialapgo.transform.Find ("thongbao").gameObject.SetActive (false);
        checkgialapgo.transform.Find ("gl").gameObject.SetActive (true);
        stepgialap (0);
    }

    /// <summary>
    /// Stores isgialap 1, saves, closes the panel and shows the matching button.
    /// </summary>
    void gialapclick(){
        Config.isgialap = 1;
        luuversion ();
        checkgialapgo.SetActive (false);
        showmegiday ();
    }

    /// <summary>
    /// A server value of 1 turns on the touch check in Update, and checkGiaLap opens the panel only
    /// if isgialap is still 0.
    /// </summary>
    void checkChoPhepGiaLap(int checkkhong){
        cancheckgialap = checkkhong;
        if (cancheckgialap == 1) {
            checkGiaLap ();
        }
    }

    /// <summary>
    /// Maps the stored isgialap to a button: 1 shows "window" and 2 shows "android", while 3 is
    /// rewritten to 1 first. When devicesos is 2 both buttons stay hidden.
    /// </summary>
    void showmegiday(){
        nutandroid.SetActive (false);
        nutwindow.SetActive (false);
        if (Config.devicesos == 2) {
            return;
        }
        if (Config.isgialap == 3) {
            Config.isgialap = 1;
        }
        if (Config.isgialap == 1) {
            nutwindow.SetActive (true);
        }else if(Config.isgialap == 2){
            nutandroid.SetActive (true);
        }
    }

    /// <summary>
    /// Steps 0 and 1 set instruction text. Step 2 stores isgialap 2, saves and closes the panel. It
    /// returns early until checkGiaLap or cuongbuccheck has set temsggl.
    /// </summary>
    void stepgialap(int gi){
        if (temsggl == null) {
            return;
        }
        if (gi == 0) {
            temsggl.text = "Đặt 2 ngón tay của bạn vào 2 ô màu xanh. \nPut your 2 fingers 2 blue boxes.";
        }
        else if (gi == 1) {
            temsggl.text = "Giữ và di chuyển 2 ngón tay về 2 ô màu vàng \nHold and move two fingers on two yellow box.";
        }else if(gi == 2){
            temsggl.text = "Done!!!";
            Config.isgialap = 2;
            luuversion();
            checkgialapgo.SetActive (false);
            showmegiday ();
        }
    }

    /// <summary>
    /// Derives the gesture bands from the screen width. On a width of 800 the center is 400, the
    /// start band is 250 to 550, and the end limits are 150 and 650.
    /// </summary>
    void checkGiaLap(){
        if (Config.isgialap == 0) {
            toadogiua = Screen.width / 2;
            gioihanngon1 = toadogiua - 150;
            gioihanngon2 = toadogiua + 150;
            ketthucngon1 = toadogiua - 250;
            ketthucngon2 = toadogiua + 250;

            checkgialapgo.SetActive (true);
            checkgialapgo.transform.Find ("dienthoai").GetComponent<Button> ().onClick.AddListener (delegate() {
                dienthoaiclick ();
            });
            checkgialapgo.transform.Find ("gialap").GetComponent<Button> ().onClick.AddListener (delegate() {
                gialapclick ();
            });
            temsggl = checkgialapgo.transform.Find ("gl/msg").GetComponent<Text> ();
            checkgialapgo.transform.Find ("gl").gameObject.SetActive (false);
        }
    }

    /// <summary>
    /// Same setup as checkGiaLap but without the isgialap check; it is reached from the window and
    /// android buttons whatever value is stored.
    /// </summary>
    void cuongbuccheck(){
        toadogiua = Screen.width / 2;
        gioihanngon1 = toadogiua - 150;
        gioihanngon2 = toadogiua + 150;
        ketthucngon1 = toadogiua - 250;
        ketthucngon2 = toadogiua + 250;
        
        checkgialapgo.SetActive (true);
        checkgialapgo.transform.Find ("dienthoai").GetComponent<Button> ().onClick.AddListener (delegate() {
            dienthoaiclick ();
        });
        checkgialapgo.transform.Find ("gialap").GetComponent<Button> ().onClick.AddListener (delegate() {
            gialapclick ();
        });
        temsggl = checkgialapgo.transform.Find ("gl/msg").GetComponent<Text> ();
        checkgialapgo.transform.Find ("gl").gameObject.SetActive (false);
    }

    /// <summary>
    /// Fetches the article text for idview and shows it with the title stored at idbamvao; on an
    /// error the viewer stays closed.
    /// </summary>
    IEnumerator showtintuc(){
        WWW www = new WWW (linktintuc + "?view=" + idview);
        yield return www;
        if (www.error != null) {
        } else {
            viewtintucgo.SetActive (true);
            viewtintucgo.transform.Find ("tieude").gameObject.GetComponent<Text> ().text = titletintuc [idbamvao];
            viewtintucgo.transform.Find ("noidung/noidung").gameObject.GetComponent<Text> ().text = www.text;
        }
    }

    /// <summary>
    /// Reads the first line of version.txt as '|' fields in luuversion's order: version, language,
    /// width, height, graphics, isgialap, server URL, title, logo, language list, zone, zone title,
    /// zone icon. Missing trailing fields leave the current Config values as they are.
    /// </summary>
    void checkUpdate(){
        string filepath = Application.persistentDataPath + "/version.txt";
        print (filepath);
        if (File.Exists (filepath)) {
            StreamReader playerdata = File.OpenText (filepath);
            string gi = playerdata.ReadLine ();
            playerdata.Close ();
            print ("Doc la :" + gi);
            if (!string.IsNullOrEmpty (gi)) {
                string[] tman = gi.Split (new char[]{ '|' });
                versionhientai = int.Parse (tman [0]);
                if (tman.Length > 9) {
                    Config.configlanguage = tman [9];
                }
                if (tman.Length > 10) {
                    Config.myzone = int.Parse(tman[10]);
                }
                if (tman.Length > 11)
                {
                    Config.titlezone = tman[11];
                }
                if (tman.Length > 12)
                {
                    Config.urliconzone = tman[12];
                }
                // The zone button and language rows are built before the language is applied,
                // because showngonngu reads duclang.
                updatezonebutton();
                buildlanguage (Config.configlanguage);
                // A line with only a version field falls back to language 0.
                if (tman.Length == 1) {
                    Config.ngonngu = 0;
                    chonngonngu (Config.ngonngu);
                } else {
                    Config.ngonngu = int.Parse(tman [1]);
                    chonngonngu (Config.ngonngu);
                }
                showngonngu();
                if (tman.Length > 2) {
                    Config.dairet = int.Parse (tman [2]);
                }
                if (tman.Length > 3) {
                    Config.caoret = int.Parse (tman [3]);
                    transform.Find ("Panelgr/rss/Text").GetComponent<Text> ().text = Config.dairet + "x" + Config.caoret;
                }
                if (tman.Length > 4) {
                    Config.graphicsetting = int.Parse (tman [4]);
                }
                if (tman.Length > 5) {
                    Config.isgialap = int.Parse(tman [5]);
                    showmegiday();
                }
                if (tman.Length > 6) {
                    Config.mydomainurl = tman [6];
                }
                if (tman.Length > 7) {
                    Config.titlegame = tman [7];
                }
                if (tman.Length > 8) {
                    Config.imgcurrent = tman [8];
                }
                xulyloadgame();
            }
            // Rewrites the file in the full 13-field form, so a shorter saved line gains the
            // missing fields.
            luuversion ();
        } else {
            // First run: there is no file yet. Because luuversion writes only to an existing file,
            // creating it here is what allows later saves.
            xulyloadgame();
            print("lam gi da co???");
            StreamWriter sw = File.CreateText (filepath);
            print("Oke here??");
            // The seed line puts the server URL in field 6 and the language list in field 9, with
            // empty title and logo fields between them.
            sw.WriteLine("0|0|800|400|0|0|" + Config.mydomainurl +"|||"+Config.configlanguage);
            sw.Close ();
            buildlanguage (Config.configlanguage);
        }
        checkNewVersionUpdate ();
    }

    /// <summary>
    /// Started by name, so each call, such as a language change, runs a new full check.
    /// </summary>
    void checkNewVersionUpdate(){
        StartCoroutine ("LoadversionNow");
    }
   /// <summary>
   /// Opens the full news page and then quits the application.
   /// </summary>
   void Xemthemtintuc(){
       Application.OpenURL(linktintuc + "?cmd=all");
       Application.Quit();
    }
    /// <summary>
    /// Opens the update link chosen by devicesos in LoadversionNow and then quits.
    /// </summary>
    void capnhatphienban(){
        Application.OpenURL(linkcapnhat);
        Application.Quit();
    }
    /// <summary>
    /// Sends version, language, time and device data to the game server and applies its
    /// '|'-separated reply. A mismatched version shows the update button. A matching version
    /// downloads the XML files, background, logo and news. Both that path and a network error end
    /// with the permission check.
    /// </summary>
    IEnumerator LoadversionNow()
    {
        for (int i = 0; i < tintucgo.Length; i++) {
            tintucgo [i].SetActive (false);
        }
        // Hour, minute, second and millisecond are joined without padding, so 9:05:07.042 gives
        // "95742". This local string hides the float field of the same name; field 19 of the reply
        // must echo it.
        string timenow = System.DateTime.Now.Hour + string.Empty +System.DateTime.Now.Minute + string.Empty + System.DateTime.Now.Second +
		                 string.Empty+ System.DateTime.Now.Millisecond;
        string xyz = Config.myversion + "***" + Config.ngonngu + "***" + timenow +  
            "***" + UnityEngine.Network.player.ipAddress.ToString();
        string fix = string.Empty;
        for (int i = 0; i < xyz.Length; i++) {
            // Inserts one random character from abc after each character of the token, so "ab"
            // becomes, for example, "aXbY".
            fix = fix + xyz [i] + abc [Random.Range (0, abc.Length - 1)];
        }
        khongduocphepchoi = false;
        string xtext = string.Empty;

        // The request carries the language number, token d, device OS, and the screen size
        // recorded in Start.
        string url = Config.mydomainurl + "?language=" + Config.ngonngu + "&&d=" + fix + "&&deviceos=" + Config.devicesos+
        "&&w="+Config.daigoc+"&&h="+Config.caogoc;
        WWW www = new WWW(url);
        yield return www;
        // On a network error the message shows "Server Offline" and control skips to the
        // permission check at the end.
        if (www.error != null)
        {
            print(url + "??" + www.error);
            transform.Find("Text").GetComponent<Text>().text = "Server Offline";
        }
        else
        {
            string dest = www.text.ToString();
            string recv = dest;
            string[] lt = recv.Split('|');

            print(lt[0]);
            // An "oN" reply shows field 1 as the message and ends here, skipping the permission
            // check and banners.
            if (lt[0] == "oN")
            {
                transform.Find("Text").GetComponent<Text>().text = lt[1];
                yield break;
            }
            // Fields 8 to 16 and 19 to 21 are read without length checks, so a normal reply
            // carries at least 22 fields; only 17, 18 and 22 onward are guarded.
            linktintuc = lt[8];
            Config.linkreset = lt[9];
            Config.urlRanking = lt[10];
            // Field 11 is "version*bundleURL" and field 12 is
            // "musicVersion*soundVersion*musicLink*soundLink".
            string[] bundleversion = lt[11].Split('*');
            Config.BundleURL = bundleversion[1];
            int BundleSv = int.Parse(bundleversion[0]);
            string[] bunsoundmusic = lt[12].Split('*');
            linksoundmusic = bunsoundmusic[2];
            linksoundsound = bunsoundmusic[3];
            versionmusic = int.Parse(bunsoundmusic[0]);
            versionsound = int.Parse(bunsoundmusic[1]);
            // Field 13 is "flag*message": a flag of 0, with Config.isDevicesOk also 0, blocks the
            // play button at the end.
            string[] chophepchoi = lt[13].Split('*');
            Config.chophepchoipc = int.Parse(chophepchoi[0]);
            messchophepchoi = chophepchoi[1];
            string logolaucherloading = lt[14];
            thongbaoloading = lt[15];
            Config.loaddingstring1 = lt[16];
            if (lt.Length > 17)
            {
                Config.fixkhong = int.Parse(lt[17]);
            }
            if (lt.Length > 18)
            {
                Config.fixzero = int.Parse(lt[18]);

            }
            // If the echoed time differs, the coroutine stops after fields 8 to 18 were stored but
            // before the version branch, so the XML files are never loaded and the play button
            // stays hidden.
            if (lt[19] != timenow)
            {
                yield break;
            }
            Config.linkcashshop = lt[20];
            // Field 21 holds ';'-separated settings: indexes 0 to 2 are required and 3 to 20 are
            // each guarded by a length check further down.
            string[] loctacop = lt[21].Split(';');
            Config.fixagicheck = int.Parse(loctacop[0]);
            Config.tysotocdo = float.Parse(loctacop[1]);
            Config.dangchoigialap = int.Parse(loctacop[2]);
            if (lt.Length > 22 && lt[22] != string.Empty)
            {
                Config.posIn = lt[22].Split(new char[] { ';' });
            }
            if (lt.Length > 23 && lt[23] != string.Empty)
            {
                Config.scaIn = lt[23].Split(new char[] { ';' });
            }

            // Field 24 is "label;WxH,WxH,..." while field 25 is "label,name;name;...", so the two
            // use opposite separators.
            if (lt.Length > 24 && lt[24] != string.Empty)
            {
                string[] tachngang2 = lt[24].Split(new char[] { ';' });
                phangiai = tachngang2[1].Split(new char[] { ',' });
                transform.Find("Panelgr/Textgr").GetComponent<Text>().text = tachngang2[0];
                checkdophangiai();
            }
            if (lt.Length > 25 && lt[25] != string.Empty)
            {
                string[] tachngang2 = lt[25].Split(new char[] { ',' });
                dohoastr = tachngang2[1].Split(new char[] { ';' });
                ConfignutGraphic();
                transform.Find("Panelgr/Textre").GetComponent<Text>().text = tachngang2[0];
                nutgraphicxxx.SetActive(true);
            }
            if (lt.Length > 26 && lt[26] != string.Empty)
            {
                string[] tmtm = lt[26].Split(';');
                Config.testko = int.Parse(tmtm[0]);
                Config.acctest = tmtm[1];
                Config.passtest = tmtm[2];
                Config.iptest = tmtm[3];
                Config.porttest = int.Parse(tmtm[4]);
                Config.idLogintest = tmtm[5];
            }
            // Banners run only when the reply reaches field 27, laid out as groups of
            // "url;WxH;seconds".
            isbaner = false;
            if (lt.Length > 27)
            {
                isbaner = true;
                configbaner(lt[27]);
            }
            if (loctacop.Length > 3)
            {
                Config.kieuclasscu = int.Parse(loctacop[3]);
            }
            if (loctacop.Length > 4)
            {
                Config.ydownIn = float.Parse(loctacop[4]);
            }
            if (loctacop.Length > 5)
            {
                Config.scaleY = float.Parse(loctacop[5]);
            }
            if (loctacop.Length > 6)
            {
                Config.dairet = int.Parse(loctacop[6]);
            }
            if (loctacop.Length > 7)
            {
                Config.caoret = int.Parse(loctacop[7]);
            }
            if (loctacop.Length > 8)
            {
                Config.scaleUI = float.Parse(loctacop[8]);
            }
            if (loctacop.Length > 9)
            {
                Config.defaultResX = int.Parse(loctacop[9]);
                // Stored both raw and divided by 100: a defaultResX of 1280 gives 12.8.
                Config.macdinhpmtdai = (float)Config.defaultResX / 100f;
            }
            if (loctacop.Length > 10)
            {
                Config.defaultResY = int.Parse(loctacop[10]);
                Config.macdinhpmtcao = (float)Config.defaultResY / 100f;
            }
            if (loctacop.Length > 11)
            {
                Config.defaultScalePlayer = float.Parse(loctacop[11]);
            }
            if (loctacop.Length > 12)
            {
                // Index 12 can turn on the touch check in Update and open the gesture panel.
                checkChoPhepGiaLap(int.Parse(loctacop[12]));
            }
            if (loctacop.Length > 13)
            {
                Config.thoigianAddFreeMemory = int.Parse(loctacop[13]);

            }
            if (loctacop.Length > 14)
            {
                Config.oldFont = int.Parse(loctacop[14]);
            }
            if (loctacop.Length > 15)
            {
                Config.ipv6support = int.Parse(loctacop[15]);
                loadIPV6Click();
            }
            if (loctacop.Length > 16)
            {
                Config.bandolenchotroi = int.Parse(loctacop[16]);
            }
            if (loctacop.Length > 17)
            {
                Config.loadeffectnow = int.Parse(loctacop[17]);
            }

            //check fb home butto
            linkfb = string.Empty;
            linkhome = string.Empty;
            if (loctacop.Length > 18)
            {
                linkfb = loctacop[18];
            }
            if (loctacop.Length > 19)
            {
                linkhome = loctacop[19];
            }
            // Index 20 holds seven '*' values: field of view, then camera position x, y, z, then
            // rotation x, y, z.
            if (loctacop.Length > 20)
            {
                print("Camera :" + loctacop[20]);
                string[] ttkk = loctacop[20].Split(new char[] { '*' });
                Config.dfview = float.Parse(ttkk[0]);
                Config.dfcamerapos = new Vector3(float.Parse(ttkk[1]), float.Parse(ttkk[2]), float.Parse(ttkk[3]));
                Config.dfcameraro = new Vector3(float.Parse(ttkk[4]), float.Parse(ttkk[5]), float.Parse(ttkk[6]));
            }

            checkfbhomebutton();

            loading.transform.Find("Text").GetComponent<Text>().text = thongbaoloading;
            www.Dispose();
            www = null;
            // When the version differs, field 1 becomes the message and the update link comes from
            // field 2 when devicesos is 1 or field 3 when it is 2. The update button is shown and
            // the XML files are not loaded.
            if (lt[0] != Config.myversion)
            {
                transform.Find("Text").GetComponent<Text>().text = lt[1];
                if (Config.devicesos == 1)
                {
                    linkcapnhat = lt[2];
                }
                else if (Config.devicesos == 2)
                {
                    linkcapnhat = lt[3];
                }
                nutcapnhat.SetActive(true);
                me.SetActive(false);
            }
            else
            {
                // When the version matches, field 5 is the XML base URL, field 6 the process URL
                // and field 4 the message. loadXmlFile runs alongside while this coroutine goes on
                // to the background (field 7) and loading logo (field 14); "0" means none.
                linkdownloadxml = lt[5];
                Config.linkprocessurl = lt[6];
                transform.Find("Text").GetComponent<Text>().text = lt[4];
                loadXmlFile();
                if (lt[7] != "0")
                {
                    linkbg = lt[7];
                    WWW wwwx = new WWW(linkbg);
                    yield return wwwx;
                    if (wwwx != null)
                    {
                        if (wwwx.error == null)
                        {
                            transform.Find("bg").GetComponent<RawImage>().texture = wwwx.texture;
                        }

                    }
                    transform.Find("bg").gameObject.SetActive(true);
                    wwwx.Dispose();
                    wwwx = null;
                }
                if (logolaucherloading != "0")
                {
                    WWW wwwxx = new WWW(logolaucherloading);
                    yield return wwwxx;
                    if (wwwxx != null)
                    {
                        if (wwwxx.error == null)
                        {
                            transform.Find("loading").GetComponent<RawImage>().texture = wwwxx.texture;
                        }
                    }
                    wwwxx.Dispose();
                    wwwxx = null;
                }
            }

            //tintuc
            if (linktintuc != "0")
            {
                // The news list is '|'-separated "title;id" entries; the first eight non-empty
                // ones fill tin0 to tin7, and later ones are counted but skipped.
                WWW wwwxx = new WWW(linktintuc);
                yield return wwwxx;
                if (wwwxx != null)
                {
                    if (wwwxx.error == null)
                    {
                        transform.Find("tintuc").gameObject.SetActive(true);
                        tieudetintuc = wwwxx.text.Split('|');
                        int stt = 0;
                        for (int i = 0; i < tieudetintuc.Length; i++)
                        {
                            if (tieudetintuc[i] != string.Empty)
                            {
                                if (stt < tintucgo.Length)
                                {
                                    string[] tacktd = tieudetintuc[i].Split(new char[] { ';' });
                                    tintucgo[stt].transform.Find("Text").GetComponent<Text>().text = tacktd[0];
                                    idnoidung[stt] = int.Parse(tacktd[1]);
                                    tintucgo[stt].SetActive(true);
                                    titletintuc[stt] = tacktd[0];
                                }
                                stt++;
                            }
                        }
                    }
                }
                wwwxx.Dispose();
                wwwxx = null;
            }
        }
        // Runs after a network error and after a full parse alike; khongduocphepchoi makes the
        // play button show messchophepchoi instead of moving on.
        if (Config.chophepchoipc == 0 && Config.isDevicesOk == 0)
        {
            khongduocphepchoi = true;
            settextmsg(messchophepchoi);
        }
        if (isbaner)
        {
            runningbaner();
        }
    }

    /// <summary>
    /// Starts the download pass, which in turn starts the endless rotation.
    /// </summary>
    void runningbaner(){
        StartCoroutine (loadmyBaner());
    }

    /// <summary>
    /// Downloads active banners one at a time. active is cleared before each wait and set again
    /// only on success, so a failed image drops out of the rotation.
    /// </summary>
    IEnumerator loadmyBaner(){
        WWW www;
        for (int i = 0; i < ducbaner.Length; i++) {
            if (ducbaner [i].active) {
                www = new WWW (ducbaner [i].url);
                ducbaner [i].active = false;
                yield return www;
                if (www != null) {
                    if (www.error != null) {
                        continue;
                    } else {
                        ducbaner [i].active = true;
                        ducbaner [i].img = www.texture;
                    }

                }
            }

        }
        banerloadDone = true;
        www = null;
        print("load done");
        StartCoroutine("okebaner");
    }

    /// <summary>
    /// Shows each loaded banner at its own size for its seconds, waits 3 seconds, then restarts
    /// itself by name, so it loops forever. With no loaded banners it only waits 3 seconds per
    /// pass.
    /// </summary>
    IEnumerator okebaner()
    {
        for (int i = 0; i < ducbaner.Length; i++)
        {
            if (ducbaner[i].active)
            {
                banerimg.texture = ducbaner[i].img;
                transbaner.sizeDelta = new Vector2(ducbaner[i].xx, ducbaner[i].yy);
                yield return new WaitForSeconds(ducbaner[i].thoigian);
            }
        }
        yield return new WaitForSeconds(3);        
        StartCoroutine("okebaner");
    }

    /// <summary>
    /// Reads groups of three ';' fields: "u1;300x100;5;u2;200x80;3" gives two slots, 300x100 shown
    /// for 5 seconds and 200x80 for 3 seconds. The field count must be a multiple of three because
    /// i+1 and i+2 are read.
    /// </summary>
    void configbaner(string stt){
        int dem = 0;
        for (int i = 0; i < ducbaner.Length; i++) {
            ducbaner [i].active = false;
        }
        string[] tach = stt.Split (new char[]{ ';' });
        for (int i = 0; i < tach.Length; i+=3) {
            string[] xx = tach [i + 1].Split (new char[]{ 'x' });
            ducbaner [dem].active = true;
            ducbaner [dem].url = tach [i];
            ducbaner [dem].xx = int.Parse (xx [0]);
            ducbaner [dem].yy = int.Parse (xx [1]);
            ducbaner [dem].thoigian = int.Parse (tach [i+2]);
            dem++;
            maxbaner = dem;
        }
    }

    /// <summary>
    /// Writes the 13-field line in the order checkUpdate reads it. It does nothing when the file is
    /// missing, so saves made before checkUpdate's first-run creation are lost.
    /// </summary>
    void luuversion(){
        string filepath = Application.persistentDataPath + "/version.txt";
        if (File.Exists (filepath)) {
            StreamWriter sw = File.CreateText (filepath);
            string vlp = versionhientai + "|" + Config.ngonngu + "|" + Config.dairet + "|" + Config.caoret + "|" + Config.graphicsetting + "|" + Config.isgialap + "|" +Config.mydomainurl + "|" + 
                Config.titlegame + "|" +Config.imgcurrent +"|" + Config.configlanguage + "|" + Config.myzone + "|" + Config.titlezone+"|" +Config.urliconzone;
            sw.WriteLine (vlp);
            print ("Luu verion :"+Config.titlegame);
            sw.Close ();
        }
    }
   void Awake() {
       Application.targetFrameRate = 30;
   }
   void settextmsg(string textgi){
       transform.Find("Text").GetComponent<Text>().text = textgi;
   }

   /// <summary>
   /// A blocked device only sees the server message. Otherwise the language buttons are hidden, the
   /// loading view is shown and the inherited NextScene is started with "Loading", "LoadingUI" and
   /// 0.
   /// </summary>
   void clickOtherButton() {
       if (khongduocphepchoi) {
           settextmsg(messchophepchoi);
           return;
       }
       transform.Find("tiengviet").gameObject.SetActive(false);
       transform.Find("tienganh").gameObject.SetActive(false);
       transform.Find("ngonngu").gameObject.SetActive(false);
       loading.SetActive (true);
       me.SetActive(false);
       StartCoroutine(NextScene("Loading", "LoadingUI", 0));
   }

    void loadXmlFile()
    {
        StartCoroutine("loadtextass");
    }

   /// <summary>
   /// Downloads the files one after another from linkdownloadxml. A failed file is logged and its
   /// slot left unfilled, which keeps the play button hidden; there is no retry.
   /// </summary>
   IEnumerator loadtextass(){
       string file = string.Empty;
       loadAllDone = true;
       for(int i = 0;i<fileToLoad.Length;i++){
           file = linkdownloadxml +fileToLoad[i];
           WWW www = new WWW(file);
           yield return www;
           if(www.error != null){
               loadAllDone = false;
               print (fileToLoad[i]+"Err:"+www.error);
           }else{
               Config.ductextasset[i] = www.text;
               www.Dispose();
               www = null;
           }
       }
       if(loadAllDone){
           me.SetActive(true);
       }
   }

    /// <summary>
    /// Defaults for an 800-pixel-wide screen; checkGiaLap and cuongbuccheck recompute them from the
    /// real width before the check can start.
    /// </summary>
    float toadogiua = 400;
    float gioihanngon1 = 300;
    float gioihanngon2 = 500;
    float ketthucngon1 = 150;
    float ketthucngon2 = 650;
    /// <summary>
    /// Runs the two-finger check only while the server enabled it and it has not passed yet. Both
    /// touches must start inside the central band; then within 6 seconds one finger must end left
    /// of ketthucngon1 and the other right of ketthucngon2, each having moved more than 100 pixels
    /// vertically.
    /// </summary>
    void Update()
    {
        if (cancheckgialap == 0)
        {
            return;
        }
        if (checkresult == 2)
        {
            return;
        }
        if (Input.touchCount == 2)
        {
            Touch one = Input.GetTouch(0);
            Touch two = Input.GetTouch(1);
            // Positions before this frame's movement are used, so the check reads where each
            // finger was at the start of the frame.
            Vector2 ponetrc = one.position - one.deltaPosition;
            Vector2 ptwotrc = two.position - two.deltaPosition;
            if (startcheck == false)
            {
                if (ponetrc.x > gioihanngon1 && ponetrc.x < gioihanngon2 && ptwotrc.x > gioihanngon1 && ptwotrc.x < gioihanngon2)
                {
                    if (ponetrc.x > gioihanngon1 && ponetrc.x < gioihanngon2 && ptwotrc.x > gioihanngon1 && ptwotrc.x < gioihanngon2)
                    {
                        goc1 = ponetrc;
                        goc2 = ptwotrc;
                        timenow = Time.time;
                        thatbai = false;
                        startcheck = true;
                        checkresult = 1;
                        stepgialap(1);
                    }
                }
            }
            else
            {
                // After 6 seconds the result becomes 0 but startcheck stays true, so each later
                // frame fails the same way until the fingers lift and the branch below resets.
                float thoigiandemduoc = Time.time - timenow;
                if (thoigiandemduoc > 6)
                {
                    thatbai = true;
                    checkresult = 0;
                    return;
                }
                // Either finger may be the one on the left; both orders pass.
                if ((ponetrc.x < ketthucngon1 && ptwotrc.x > ketthucngon2) || (ptwotrc.x < ketthucngon1 && ponetrc.x > ketthucngon2))
                {
                    float nho = goc1.y - ponetrc.y;
                    float nho2 = goc2.y - ptwotrc.y;
                    if (nho < 0)
                    {
                        nho *= -1;
                    }
                    if (nho2 < 0)
                    {
                        nho2 *= -1;
                    }
                    if (nho > 100 && nho2 > 100)
                    {
                        checkresult = 2;
                        stepgialap(2);
                        return;
                    }
                }
                tutu1 = ponetrc;
                tutu2 = ptwotrc;
            }
        }
        else
        {
            // Any touch count other than two resets the check and rewrites the first instruction
            // every frame.
            ohtu = 0;
            thatbai = false;
            startcheck = false;
            checkresult = 0;
            stepgialap(0);
        }
    }
    /// <summary>
    /// Time.time when both fingers entered the start band; the 6-second limit counts from here.
    /// </summary>
    float timenow;
    int ohtu;
    Vector2 tutu1;
    Vector2 tutu2;
    bool startcheck = false;
    bool thatbai = false;
    Vector2 goc1;
    Vector2 goc2;
    /// <summary>
    /// 0 means idle or failed, 1 in progress, 2 passed; once it is 2, Update returns at its start.
    /// </summary>
    int checkresult = 0;
    /// <summary>
    /// Set by checkChoPhepGiaLap from the server; at 0, Update does nothing.
    /// </summary>
    int cancheckgialap = 0;
    string textWCamera = string.Empty;
    /// <summary>
    /// Pool of filler characters mixed into the request token in LoadversionNow.
    /// </summary>
    string abc = "ARGJFHQUOPPRLGMMVNXMZNAQWEDF2LPO..abcdefghijklmouilghmdn0123456789-=_";
    string linkcapnhat = string.Empty;
    string linkfb = string.Empty;
    string linkhome = string.Empty;

    /// <summary>
    /// Holds ten titles, but only the first eight are filled, matching the eight news buttons.
    /// </summary>
    string[] titletintuc = new string[10];
    RawImage banerimg;
    int lastbaner;
    int maxbaner;
    bool banerloadDone;
    bool isbaner;
    RectTransform transbaner;
    /// <summary>
    /// "WxH" strings from reply field 24, used by ongre and checkdophangiai.
    /// </summary>
    string[] phangiai;
    /// <summary>
    /// Read from field 0 of version.txt and written back unchanged by luuversion.
    /// </summary>
    int versionhientai;
    string linksoundmusic;
    string linksoundsound;
    int versionmusic = 0;
    int versionsound = 0;
    string linktintuc;
    string[] tieudetintuc = new string[8];
    string[] tieudexxx;
    string thongbaoloading;
    string[] dohoastr;
    int pgid = 0;
    string linkbg = string.Empty;
    TextAsset textgame;
    string messchophepchoi;

    /// <summary>
    /// Page count computed by xulylistgame; it stays 0 until a list page has arrived.
    /// </summary>
    int tongsotrang = 0;
    int idview = 0;
    int idbamvao = 0;
    Text temsggl;

    /// <summary>
    /// Cleared at the start of each LoadversionNow and set at its end when the server and device
    /// checks both give 0.
    /// </summary>
    private bool khongduocphepchoi = false;
}
