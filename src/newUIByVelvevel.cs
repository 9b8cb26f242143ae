using System;
using System.IO;
using System.Xml;
using System.Collections;
using UnityEngine;
using MuPlayer;
using Util;
using UnityEngine.UI;

public class newUIByVelvevel : Scene
{
	/// <summary>
	/// Per-map cache of minimap textures, indexed by map id. isLoad is 0 before any attempt, 1
	/// during the load and 2 once img has been assigned, even when the load returned null.
	/// </summary>
	public struct minimapstruct
	{
		public int isLoad;
		public Texture2D img;
	};

	public newUIByVelvevel()
	{
	}

	/// <summary>
	/// Used only as an index into Config.sometex467 in setupCharacterInfo, where it picks entry 11,
	/// between the literal indexes 10 and 12.
	/// </summary>
	private const int LayerEffect = 11;
	/// <summary>
	/// Indexed by Config.myMapId, so map ids must stay below 200. Because the array is static,
	/// loaded textures stay cached when the scene is loaded again.
	/// </summary>
	public static minimapstruct[] minimap = new minimapstruct[200];
	public static bool isShowInventory = false;
	/// <summary>
	/// xx and yy are the origin of the 8x8 inventory cells built in setupInventory. The cell in
	/// column c and row r sits at (xx + 32c, yy + 32r), so slot 20 is at (547, 205) and slot 83 at
	/// (771, 429).
	/// </summary>
	public static int xx = 547;
	public static int yy = 205;
	public static Text textPing;
	/// <summary>
	/// Last PK state passed to updateMyStatusPK. A value of 0 shows the off icon and any other
	/// value shows the on icon.
	/// </summary>
	public static int pkState = 0;
	/// <summary>
	/// Mirrors Config.isAuto for the auto button. When Config.isAuto is cleared elsewhere while
	/// this is still true, Update calls huyAuto to bring the two back in step.
	/// </summary>
	public static bool autois = false;

	/// <summary>
	/// Index of the last map entry written by setupMapUI. checkMoveMapLevelAndMoney loops up to and
	/// including it.
	/// </summary>
	public static int toindexmap = 0;
	/// <summary>
	/// Minimap scale factor, always kept equal to mapSize / 256. That gives 1, 2 or 4 for the three
	/// sizes that clickMiniMapIcon cycles through, and updateUIWhenNewPos multiplies tile
	/// coordinates by it.
	/// </summary>
	public static int chiso = 4;
	public static int mapSize = 1024;
	public static float motphantramcotmau = 1.6f;
	public static float motphantramcotmana = 1.6f;

	/// <summary>
	/// Grid cell record. x is the column and y the row inside the cell's own grid, pos is set to -1
	/// when the cell is built, and go is the cell background created by
	/// lorvotro.createSimpleImageButton. setPosition reads x and y to place models, and setactive
	/// passes go to lorvotro.changeColor.
	/// </summary>
	public struct outxypos
	{
		public int x;
		public int y;
		public int pos;
		public GameObject go;
	};
	/// <summary>
	/// Allocated in Start with 120 entries, which matches the 15 rows of 8 columns built in
	/// setupShopUI.
	/// </summary>
	public static outxypos[] shopitem;
	/// <summary>
	/// Cells of the other player's trade grid, indexed like trade.itemsPlayerTrade1. setPosition,
	/// setactive and checkTitleIconItems use it when shop is 999.
	/// </summary>
	public static outxypos[] tradeitem;
	/// <summary>
	/// Fixed positions for market items. setPosition uses them directly as the model's local x and
	/// y when called with shop 6699.
	/// </summary>
	public static outxypos[] chotroixy;
	/// <summary>
	/// Cells of another player's personal shop, indexed like person.itemOtherPerson and used when
	/// shop is 888.
	/// </summary>
	public static outxypos[] personitem;
	public static GameObject inventoryGO;
	public static GameObject warehouseGO;
	public static GameObject shopUIGO;
	public static GameObject testobj;
	public float smooth = 2.0f;
	public float tiltAngle = 30.0f;
	private float rotSpeed = 200f;
	/// <summary>
	/// Origin that setPosition adds for models in inventory slots 20 to 83. buildItemPlayerEquit
	/// declares a local Vector2 with the same name, which hides this field inside that method.
	/// </summary>
	public static Vector2 xyxy = new Vector2 (530, 189);
	/// <summary>
	/// One table of 500 cells shared by several grids: slots 20 to 83 are the 8x8 inventory from
	/// setupInventory and slots 250 to 361 are the 8x14 warehouse from setupWarehouse. setPosition
	/// also reads x and y here for slots 84 to 181. The table is static and is allocated only once,
	/// in Start.
	/// </summary>
	public static outxypos[] homcanhanpos;
	public static GameObject itemShow;
	public static GameObject itemShowwarehouse;
	public static GameObject itemShoop;
	public static GameObject UIOfCharacterInfo;
	public static GameObject equitttt;
	
	public static GameObject otherUI;
	public static GameObject mapUI;
	public static GameObject miniMapUI;
	public static GameObject skillUI;
	public static GameObject skillPanel;
	public static GameObject iconSkillPanel;
	public static GameObject hpbarpet;
	public static GameObject quatinh;
	public static GameObject noticenew;
	public static Text testcheck;
	/// <summary>
	/// Index of the selected item, or -1 when nothing is selected. Depending on which show flag is
	/// set, it indexes ItemsClass.myArrayItem, ItemsClass.myShopInGame, trade.itemsPlayerTrade1,
	/// person.itemOtherPerson or Config.chotroi.itemchotroi, so the flag and this value must be
	/// changed together.
	/// </summary>
	public static int lastclick = -1;
	/// <summary>
	/// Time of the previous single click. checkDoubleClick treats a second click within 0.3 seconds
	/// of it as a double click.
	/// </summary>
	public static float lastClickTime = 0;
	/// <summary>
	/// Set by closeTopTip. checkClick ignores any click that arrives less than 0.1 seconds after
	/// it.
	/// </summary>
	public static float timeCheck = 0;
	public static bool showInfoOfItems = false;
	public static bool showInfoOfItemChoTroi = false;
	public static bool showInfoOfItemsShop = false;
	/// <summary>
	/// Index whose tooltip createTopTipOfItems draws; at -1 nothing is drawn.
	/// </summary>
	public static int itemClickTipTop = -1;
	/// <summary>
	/// Stores the isshop argument of the most recent checkDoubleClick call.
	/// </summary>
	public static int clickshop = 0;
	public static Camera camui;
	public static GameObject tatmanhinh;
	private GameObject invenGO;
	private GameObject nutsupport;
	private GameObject nutevent;
	public static GameObject supportgo;
	public static GameObject buttonPk;
	public static GameObject button3d;
	public static GameObject camerasystembutton;
	public static GameObject commandwindow;
	public static GameObject noticeGo;

	private GameObject eventgo;

	private Vector2 vtcl;
	private string urlbanerorevent;
	private float timeoutbanerevent;
	private Vector2 dairongbanerevent;
	private GameObject myBanerrevent;
	/// <summary>
	/// Time base for closenoticenew, which refuses to close the notice while Time.time minus this
	/// value is below 10 seconds.
	/// </summary>
	public static float tinoticenew = 0;

	private GameObject bangxephanggo;
	/// <summary>
	/// Open state of the ranking panel. The panel is shown and hidden by moving it, so activeSelf
	/// does not reflect this state.
	/// </summary>
	private bool disablebangxephang = false;
	public static GameObject daumglogo;
	public static GameObject tayrf;
	/// <summary>
	/// temp_i, temp_j, temp_fro and temp_shop hold the arguments of a click that was held back
	/// while the server checks an equipment drop. checksudungvukhiclickdone replays checkClick with
	/// them.
	/// </summary>
	public static int temp_i;
	public static int temp_j;
	public static int temp_fro;
	public static int temp_shop;
	/// <summary>
	/// The value lastclick had when checkClick last started. It is restored before the deferred
	/// click is replayed.
	/// </summary>
	public static int temp_lastclick = -1;
	private GameObject configautogo;
	/// <summary>
	/// Shared by showConfigAuto and showAnHienConfig, so both buttons toggle the same window. They
	/// differ only in the page number passed to openbuttongi.
	/// </summary>
	private bool isopenconfigautogo;
	public static GameObject quatinhgo;

	private GameObject menushowconfig;
	public static GameObject panelOfSkillList;
	public static GameObject phimtatGo;
	public static GameObject attackNormal;
	private GameObject conchuot;

	public static GameObject nutautoGo;
	private bool bambamchuot = false;
	/// <summary>
	/// Set to 1 while an equipment drop waits for the reply to checkSuDungItems. While it is 1,
	/// checkClick skips both the double-click exit and the server request; checkClick clears it
	/// again afterwards.
	/// </summary>
	public static int statecheck = 0;
	/// <summary>
	/// Written by showSlotChangeSkill and clickPhimTatChonSkill.
	/// </summary>
	public static int skillforSlot = 0;
	/// <summary>
	/// The key index chosen in the shortcut panel. clickPhimTat passes it to changeSlotSkillFire
	/// when OK is pressed.
	/// </summary>
	public static int indexForSlot = 0;
	private GameObject conbutconcon;
	/// <summary>
	/// Open state of the map-travel list. The list stays active and is moved on or off screen
	/// instead of being hidden.
	/// </summary>
	private bool mapac = false;

	public static UnityEngine.GameObject linhtinhminimap;
	public static GameObject goMiniMap;
	public static GameObject mte;

	public static GameObject maumanaother;
	public static GameObject newuimaumana;
	public static RectTransform recmau;
	public static RectTransform recmana;
	public static RectTransform recsd;
	public static RectTransform recag;
	/// <summary>
	/// Health and mana percentages last computed by loadmaumanaother, capped at 100.
	/// </summary>
	public static float ptramluongmaumau;
	public static float ptramluongmanamana;
	public static bool showinfotradeother = false;
	public static bool showinfopersonother = false;
	/// <summary>
	/// Totals written by updateMauManaSD. bommaumana sends a request only when the matching total
	/// is above 0.
	/// </summary>
	public static int soluongbinhmau = 0;
	public static int soluongbinhmana = 0;

	/// <summary>
	/// One entry per map read from XML in setupMapUI. gate is what moveToMap receives, level and
	/// zen are the requirements that checkMoveMapLevelAndMoney compares with the player, and okego
	/// stores the result of that check, which mapClickMove requires.
	/// </summary>
	public struct mapstrc
	{
		public string name;
		public int level;
		public int zen;
		public GameObject go;
		public int id;
		public bool active;
		public bool okego;
		public int gate;
	}

	public static mapstrc[] myMap = new mapstrc[200];
	public static Texture texture_toptip_item_info;
	
	public static GameObject bgitemtoptip;

	/// <summary>
	/// The slot tables are static, so they are allocated only on the first run and keep their
	/// contents across scene loads. They must exist before createInventory, because setupInventory,
	/// setupWarehouse and setupShopUI write into them. InterFace.playEQuitRender must also be
	/// filled before setupInventory reads it.
	/// </summary>
	private void Start(){
		if(homcanhanpos == null){
			homcanhanpos = new outxypos[500];
		}
		if(shopitem == null){
			shopitem = new outxypos[120];
		}
		if(InterFace.playEQuitRender == null){
			InterFace.setupInvntoryCharacter01();
		}
		createInventory ();
	}
	
	/// <summary>
	/// Looks up each panel by its path under this transform and stores it in static fields, here or
	/// in other classes, so every later static call depends on this running first. If a child is
	/// missing, Find returns null and the following .gameObject throws, which stops the rest of the
	/// setup.
	/// </summary>
	private void createInventory(bool accc = true){

		// Config.popgo is static, so the pop panel is looked up only once and hidden at that
		// point.
		if(Config.popgo == null){
			Config.popgo = transform.Find("pop").gameObject;
			Config.popgo.SetActive(false);
		}
		// Searched by name in the whole scene rather than under this transform.
		camui = GameObject.Find ("Camera_UI").GetComponent<Camera> ();
		chatclass.chatGo = this.transform.Find ("chatin").gameObject;
		dohong.dobengo = this.transform.Find("otherUI/dohong").gameObject;
		chaosGolbin.chaosGo = this.transform.Find("golbin").gameObject;
		person.personGo = this.transform.Find("personShop/person1").gameObject;
		trade.tradeGo = this.transform.Find("trade").gameObject;
		commandwindow = this.transform.Find("commandwindow").gameObject;
		GameObject popclass;
		popclass = this.transform.Find("popclass").gameObject;
		popclass.SetActive(true);
		noticeGo = this.transform.Find("notice").gameObject;
		quatinh = this.transform.Find("otherUI/quatinh").gameObject;
		hpbarpet = this.transform.Find("otherUI/hpbarpet").gameObject;
		buttonPk = this.transform .Find("otherUI/pkbutton").gameObject;
		button3d = this.transform .Find("otherUI/nut3d").gameObject;
		configautogo = this.transform.Find("autowindow").gameObject;
		camerasystembutton = this.transform .Find("otherUI/camerasystem").gameObject;
		// Camera controls start hidden; nut3dclick shows them only while 3D mode is on.
		camerasystembutton.SetActive(false);
		itemShow = this.transform.Find("inventory/itemshow").gameObject;
		inventoryGO = this.transform.Find ("inventory").gameObject;
		var bgInven = this.transform.Find ("inventory/bg").gameObject;
		invenGO = this.transform.Find ("inventory/icon").gameObject;
		equitttt = this.transform.Find ("inventory/equit").gameObject;
		// The ping label is kept in a static field so other code can write to it.
		textPing = this.transform.Find ("otherUI/soping").GetComponent<Text> ();;
		equitttt.transform.localPosition = new Vector3 (0, 0, -20);
		//Khoi tao wearHouse
		warehouseGO = this.transform.Find ("warehouseUI").gameObject;
		
		//Khoi tao shopUI
		shopUIGO = this.transform.Find ("shopUI").gameObject;
		
		UIOfCharacterInfo = this.transform.Find ("characterinfo").gameObject;
		mte = UIOfCharacterInfo.transform.Find("text").gameObject;
		otherUI = this.transform.Find ("otherUI").gameObject;
		miniMapUI = this.transform.Find ("minimap").gameObject;
		bgitemtoptip = this.transform.Find("bgofTitleTipItems").gameObject;
		Config.itemsTitle = this.transform.Find("itemsUI").gameObject;
		Config.uiHpGameobject = this.transform.Find("uihp").gameObject;
		guild.guildGo = this.transform.Find("guild").gameObject;
		guild.createguildGo = this.transform.Find("guildcreate").gameObject;
		toptipitemfull.go = this.transform.Find("titleFullItemSet").gameObject;
		disconnectfromserver.disconnectmsggo = this.transform.Find("showmsg").gameObject;
		tatmanhinh = this.transform.Find("tatmanhinh").gameObject;
		// Both the batden button and the tatmanhinh overlay itself call battatmanhinh. Clicking
		// the overlay therefore closes it again.
		this.transform.Find ("otherUI/batden").GetComponent<Button> ().onClick.AddListener (delegate() {
			battatmanhinh();
		});
		tatmanhinh.GetComponent<Button> ().onClick.AddListener (delegate() {
			battatmanhinh();
		});
		tatmanhinh.SetActive(false);
		tatmanhinh.AddComponent<battatden>();
		/*Tao Click cho inventory*/
		GameObject tmpButtonClose = bgInven.transform.Find ("closebutton").gameObject;
		// closebutton has no Button in the prefab; one is added here at runtime.
		Button closeBtn = tmpButtonClose.AddComponent<Button> ();
		closeBtn.onClick.AddListener (delegate() {
			buttonClick ("closeinventory");
		});
		this.transform.Find ("inventory/bg/shoperson").GetComponent<Button> ().onClick.AddListener (delegate() {
			buttonClick("openShopPerson");
		});
		this.transform.Find ("inventory/bg/infobutton").gameObject.GetComponent<Button>().onClick.AddListener (delegate() {
			clickOtherButton("character");
		});
		
		buttonPk.GetComponent<Button> ().onClick.AddListener (delegate() {
			pkfunctionclick();
		});
		button3d.GetComponent<Button> ().onClick.AddListener (delegate() {
			nut3dclick();
		});
		camerasystembutton.transform.Find ("cameraup").GetComponent<Button> ().onClick.AddListener (delegate() {
			cameraUpdown(1);
		});
		camerasystembutton.transform.Find ("cameradown").GetComponent<Button> ().onClick.AddListener (delegate() {
			cameraUpdown(2);
		});
		camerasystembutton.transform.Find ("cameraupY").GetComponent<Button> ().onClick.AddListener (delegate() {
			cameraUpdown(3);
		});
		camerasystembutton.transform.Find ("cameradownY").GetComponent<Button> ().onClick.AddListener (delegate() {
			cameraUpdown(4);
		});
		camerasystembutton.transform.Find ("default").GetComponent<Button> ().onClick.AddListener (delegate() {
			cameraUpdown(0);
		});

		inventoryGO.transform.Find ("opfull").GetComponent<Button> ().onClick.AddListener (delegate() {
			clickshowopfull();
		});


		transform.Find ("otherUI/configauto").GetComponent<Button> ().onClick.AddListener (delegate() {
			showConfigAuto();
		});
		transform.Find ("otherUI/anhiennguoichoi").GetComponent<Button> ().onClick.AddListener (delegate() {
			showAnHienConfig();
		});
		transform.Find ("otherUI/chotroi").GetComponent<Button> ().onClick.AddListener (delegate() {
			showchotroinow();
		});
		transform.Find ("otherUI/banks").GetComponent<Button> ().onClick.AddListener (delegate() {
			showbanks();
		});

		myBanerrevent = this.transform.Find ("banner").gameObject;
		// Any click on the banner hides it. Unless the click lands in the top-left corner, its
		// position is then reported to the server (see clickOffEvent).
		myBanerrevent.AddComponent<Button> ().onClick.AddListener (delegate() {
			clickOffEvent();
		});
		myBanerrevent.SetActive (false);

		bangxephanggo = this.transform.Find ("bangxephang").gameObject;
		Config.uiHpClass = this.transform.Find("PlayerUI/ptbar").gameObject;
		Config.uiHpClass.SetActive(false);
		// Both the HUD button and the panel's huy button call the toggle openbangxephang, so
		// either one opens or closes the panel.
		transform.Find ("otherUI/bangxephang").GetComponent<Button> ().onClick.AddListener (delegate() {
			openbangxephang();
		});
		bangxephanggo.transform.Find("huy").GetComponent<Button>().onClick.AddListener (delegate() {
			openbangxephang();
		});
		smenu.smenugo = this.transform.Find("smenu").gameObject;
		
		invenGO.transform.localPosition = new Vector3 (0, 0, -20);
		// The autoreconnect component is looked up here but installed later, after the other
		// panels are set up.
		Config.ducreconnect = this.transform.Find("autoreconnect").GetComponent<autoreconnect>();
		this.transform.Find("cashshop").gameObject.SetActive(true);
		this.transform.Find("banks").gameObject.SetActive(true);
		this.transform.Find("otherUI/newmaumana/bommau").GetComponent<Button> ().onClick.AddListener (delegate() {
			bommaumana(1);
		});
		
		// Menu labels come from entries 2, 3 and 4 of Config.sometext465.
		transform.Find ("config/mainmenu/doisv/Text").GetComponent<Text>().text = Config.sometext465[2];
		transform.Find ("config/mainmenu/doinv/Text").GetComponent<Text>().text = Config.sometext465[3];
		transform.Find ("config/mainmenu/thoatgame/Text").GetComponent<Text>().text = Config.sometext465[4];

		this.transform.Find("otherUI/newmaumana/bommana").GetComponent<Button> ().onClick.AddListener (delegate() {
			bommaumana(2);
		});
		daumglogo = this.transform.Find("inventory/bg/inv/inven_2").gameObject;
		tayrf = this.transform.Find("inventory/bg/inv/inven_5").gameObject;
		noticenew = this.transform.Find("noticenew").gameObject;
		noticenew.transform.Find("closeme").GetComponent<Button> ().onClick.AddListener (delegate() {
			closenoticenew();
		});
		noticenew.SetActive(false);
		Config.velvevelMonsterClass.titlePlayer = this.transform.Find("otherUI/titleplayer").gameObject;
		Config.velvevelMonsterClass.titlePlayertext = this.transform.Find("otherUI/titleplayer/Text").gameObject;
		Config.velvevelMonsterClass.titlePlayer.GetComponent<Button>().onClick.AddListener (delegate() {
			Config.velvevelMonsterClass.showhidecommand();
		});
		nutevent = this.transform.Find("otherUI/event").gameObject;
		nutevent.GetComponent<Button> ().onClick.AddListener (delegate() {
			showEvent();
		});
		nutevent.SetActive (false);
		eventgo = this.transform.Find ("nhanthuong").gameObject;
		eventgo.SetActive (false);
		Config.nthuongclass = eventgo.GetComponent<nhanthuong>();
		nutsupport = this.transform.Find("otherUI/support").gameObject;
		nutsupport.GetComponent<Button> ().onClick.AddListener (delegate() {
			showsupport();
		});
		nutsupport.SetActive (false);
		supportgo = this.transform.Find ("hotro").gameObject;
		supportgo.SetActive (false);
		// These setup calls read the fields assigned above, so they must stay after the lookups.
		// configbuttonCommandWindow also wires the stat buttons of UIOfCharacterInfo, which was
		// found earlier.
		configbuttonCommandWindow ();
		configNotice ();
		setupInventory ();
		setupWarehouse ();
		setupShopUI ();
		setupCharacterInfo ();
		setupMapUI();
		setupMinimap1ST();
		setupButton ();
		setupSKILLUI ();
		configmenuConfig ();
		hpbarpet.SetActive (false);
		quatinh.SetActive (false);
		partyClass.install ();
		trade.ConfigInstall ();
		person.install ();
		// The inventory and person panels are hidden only after trade.ConfigInstall and
		// person.install, so those calls run while the panels are still active.
		inventoryGO.SetActive(false);
		person.personGo.SetActive(false);
		chaosGolbin.install ();
		dohong.install ();
		guild.install ();
		chatclass.install ();
		ConfigButtonQuaTinh();
		// Started by name, so each run of Timer1Second can start its next run in the same way.
		StartCoroutine ("Timer1Second");
		toptipitemfull.install ();
		// The window is activated and marked open here. showConfigAuto below then flips the flag
		// to false and moves the window off screen, so it starts out of view while staying active.
		configautogo.SetActive (true);
		isopenconfigautogo = true;
		smenu.install ();
		disconnectfromserver.install ();
		Config.ducreconnect.install ();
		this.transform.Find ("autowindow/close").gameObject.GetComponent<Button> ().onClick.AddListener (delegate() {
			showConfigAuto();
		});
		showConfigAuto ();
		// Layout overrides are applied last, once every panel exists, so an override can target
		// any path under this transform. OlalaFixInter runs after ConfigFixInterFace, so its
		// values win where both touch the same object.
		ConfigFixInterFace ();
		OlalaFixInter ();
		// Runs once. It waits two seconds before sending its first request.
		StartCoroutine ("checkWeb");
	}

	/// <summary>
	/// Toggles the support panel and loads its content only when it has just been opened.
	/// </summary>
	void showsupport(){
		supportgo.SetActive (!supportgo.activeSelf);
		if(supportgo.activeSelf)
		{
			supportgo.GetComponent<support>().loadInfo();
		}
	}
	/// <summary>
	/// Same toggle as showsupport, for the reward panel.
	/// </summary>
	void showEvent(){
		eventgo.SetActive (!eventgo.activeSelf);
		if(eventgo.activeSelf)
		{
			eventgo.GetComponent<nhanthuong>().loadInfo();
		}
	}
	/// <summary>
	/// Input.mousePosition counts y from the bottom, so y is flipped to count from the top: on a
	/// 768-pixel-high screen a mouse y of 750 becomes 18. A click inside the 60x40 top-left region
	/// only hides the banner. Any other click also sends its position through requestclick, which
	/// reads vtcl.
	/// </summary>
	void clickOffEvent(){
		vtcl = new Vector2 (Input.mousePosition.x, Screen.height - Input.mousePosition.y);
		myBanerrevent.SetActive (false);
		if (vtcl.x < 60 && vtcl.y < 40) {
			return;
		}
		StartCoroutine ("requestclick");
	}
	/// <summary>
	/// Sends the account, character, server, click position and screen size as query parameters.
	/// The reply is split on ';'. A first field of "0" ends the request. Otherwise fields 1 and 2
	/// give the width and height and field 3 the address of a new banner image, which a second
	/// request downloads and shows at that size.
	/// </summary>
	IEnumerator requestclick() {
		string uweb = Config.linkprocessurl + "/requestgift.php?act=clickto&&language=" + Config.ngonngu + "&&acc=" + Config.taikhoangame + "&&accuid=" + Config.accuid + "&&nv=" + Config.cid + "&&xx=" + vtcl.x + "&&yy=" + vtcl.y + "&&scrx=" + Screen.width + "&&scry=" + Screen.height + "&&sv=" + Config.servernao;
		print (uweb);
		WWW www = new WWW(uweb);
		yield return www;
		if (www != null && www.error == null) {
			// An empty reply means there is no new banner to show.
			if (www.text == string.Empty) {
				yield break;
			}
			string[] xtra = www.text.Split(new char[]{';'});
			if(xtra[0] == "0"){
				yield break;
			}
			dairongbanerevent = new Vector2 (int.Parse (xtra [1]), int.Parse (xtra [2]));
			urlbanerorevent = xtra [3];
			www = null;
			www = new WWW(urlbanerorevent);
			yield return www;
			// The new banner is shown only if the image download succeeds; otherwise it stays
			// hidden, as clickOffEvent left it.
			if (www != null && www.error == null) {
				myBanerrevent.GetComponent<RawImage>().texture = www.texture;
				myBanerrevent.GetComponent<RectTransform>().sizeDelta = dairongbanerevent;
				myBanerrevent.SetActive (true);
			}
		}
		yield break;
	}

	/// <summary>
	/// One-shot check after a two-second delay. The reply is split on ';'. Field 0 equal to "1"
	/// shows the event button, and field 2 equal to "1" then supplies the banner address, timeout,
	/// width and height in fields 3 to 6. Field 1 equal to "1" shows the support button. The banner
	/// image is downloaded only after the reply has been handled, and only when it was flagged.
	/// </summary>
	IEnumerator checkWeb(){
		bool isloadbaner = false;
		yield return new WaitForSeconds (2.0f);
		string uweb = Config.linkprocessurl + "/requestgift.php?act=get&&language=" + Config.ngonngu + "&&acc=" + Config.taikhoangame + "&&accuid=" + Config.accuid + "&&nv=" + Config.cid + "&&sv=" + Config.servernao;
		print (uweb);
		WWW www = new WWW(uweb);
		yield return www;
		if (www != null && www.error == null) {
			print("OKE :" + www.text);
			string[] xtra = www.text.Split(new char[]{';'});
			print ("info la :" + xtra[0] + "///" + xtra[2]);
			if (xtra[0] == "1"){
				print("Enter here");
				nutevent.SetActive(true);
				if(xtra[2] == "1"){
					urlbanerorevent = xtra[3];
					timeoutbanerevent = int.Parse (xtra [4]);
					dairongbanerevent = new Vector2 (int.Parse (xtra [5]), int.Parse (xtra [6]));
					isloadbaner = true;
				}
			}
			if(xtra[1] == "1"){
				nutsupport.SetActive (true);
			}
		}
		www = null;
		// isloadbaner can only be true if the first request succeeded and both flags were "1".
		if (isloadbaner) {
			www = new WWW(urlbanerorevent);
			yield return www;
			if (www != null && www.error == null) {
				myBanerrevent.GetComponent<RawImage>().texture = www.texture;
				myBanerrevent.GetComponent<RectTransform>().sizeDelta = dairongbanerevent;
				
				myBanerrevent.SetActive (true);
			}
		}
	}

	/// <summary>
	/// Goes through the first textGame.soluongdong entries of textGame.arNewInter. For each entry
	/// whose path exists under this transform, it sets the anchored position when newpos is set,
	/// the scale when newsca is set, and the Text content when msg is non-empty. Entries with an
	/// empty name or a path that is not found are skipped.
	/// </summary>
	void OlalaFixInter(){
		for (int iis=0; iis<textGame.soluongdong; iis++) {
			if(textGame.arNewInter[iis].name != string.Empty){
				Transform info = this.transform.Find(textGame.arNewInter[iis].name);
				if(info != null){
					if(textGame.arNewInter[iis].newpos){
						info.GetComponent<RectTransform>().anchoredPosition3D = textGame.arNewInter[iis].pos;
					}
					if(textGame.arNewInter[iis].newsca){
						info.GetComponent<RectTransform>().localScale = textGame.arNewInter[iis].scle;
					}
					if(textGame.arNewInter[iis].msg != string.Empty && textGame.arNewInter[iis].msg != null){
						// This needs a Text component on the target. If msg is set on an object
						// without one, GetComponent returns null and the assignment throws.
						info.GetComponent<Text>().text = textGame.arNewInter[iis].msg;
					}
				}
			}
		}
	}
	/// <summary>
	/// Each Config.posIn entry has the form "path*x,y,z*sx,sy,sz". For example,
	/// "otherUI/pkbutton*10,20,0*1,1,1" places that button at (10, 20, 0) with scale 1. An entry
	/// that holds only a path moves the object down the y axis by Config.ydownIn and keeps its x
	/// and z. Each value group must hold three comma-separated numbers, and float.Parse uses the
	/// current culture.
	/// </summary>
	void ConfigFixInterFace(){
		if(Config.posIn.Length > 0){
			for(int iis=0; iis<Config.posIn.Length; iis++){
				if(Config.posIn[iis] != string.Empty){
					string[] xx = Config.posIn[iis].Split(new char[]{'*'});
					if(xx[0] == string.Empty){
						continue;
					}
					Transform info = this.transform.Find(xx[0]);
					if(info != null){
						RectTransform rrrect = info.GetComponent<RectTransform>();
						if(xx.Length > 1 ){
							if(xx.Length > 1){
								string[] fw = xx[1].Split(new char[]{','});
								rrrect.anchoredPosition3D = new Vector3(float.Parse(fw[0]),float.Parse(fw[1]),float.Parse(fw[2]));
							}
							if(xx.Length > 2){
								string[] fww = xx[2].Split(new char[]{','});
								rrrect.localScale = new Vector3(float.Parse(fww[0]),float.Parse(fww[1]),float.Parse(fww[2]));
							}
						}else{

							rrrect.anchoredPosition3D = new Vector3(rrrect.anchoredPosition3D.x,rrrect.anchoredPosition3D.y+Config.ydownIn,rrrect.anchoredPosition3D.z);
						}
					}
				}
			}
		}
		// Config.scaIn entries put the parts in the opposite order, "path*sx,sy,sz*x,y,z". Here a
		// group that does not split into exactly three numbers is skipped. An entry with only a
		// path sets the y scale to Config.scaleY and keeps the x and z scale.
		if(Config.scaIn.Length > 0){
			for(int iis=0; iis<Config.scaIn.Length; iis++){
				if(Config.scaIn[iis] != string.Empty){
					string[] xx = Config.scaIn[iis].Split(new char[]{'*'});
					if(xx[0] != string.Empty){
						Transform info = this.transform.Find(xx[0]);
						if(info != null){
							RectTransform newRect = info.GetComponent<RectTransform>();
							if(xx.Length > 1){
								if(xx.Length > 1){
									string[] fw = xx[1].Split(new char[]{','});
									if(fw.Length == 3){
										newRect.localScale = new Vector3(float.Parse(fw[0]),float.Parse(fw[1]),float.Parse(fw[2]));
									}
								}
								if(xx.Length > 2){
									string[] fw1 = xx[2].Split(new char[]{','});
									if(fw1.Length == 3){
										newRect.anchoredPosition3D = new Vector3(float.Parse(fw1[0]),float.Parse(fw1[1]),float.Parse(fw1[2]));
									}
								}
							}else{
								newRect.localScale = new Vector3(newRect.localScale.x,Config.scaleY,newRect.localScale.z);
							}
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// Resetting tinoticenew to 0 makes Time.time - tinoticenew equal the time since startup. From
	/// then on closenoticenew refuses to close only during the first 10 seconds of the game.
	/// </summary>
	public static void setnoticenewtext(string xx){
		tinoticenew = 0;
		noticenew.transform.Find("box/text").GetComponent<Text>().text = xx;
	}
	/// <summary>
	/// A str that parses as an int is treated as an index into textGame.arrThongBao, so "12" shows
	/// message 12. Backdating tinoticenew by 8 seconds means closenoticenew accepts a close 2
	/// seconds after opening.
	/// </summary>
	public static void opennoticenew(string str = "Loading..."){
		int cpcc;
		bool parseThanhCong = int.TryParse(str, out cpcc);
		if(parseThanhCong){
			str = textGame.arrThongBao[cpcc].msg;
		}
		tinoticenew = Time.time - 8;
		noticenew.SetActive(true);
		noticenew.transform.Find("box/text").GetComponent<Text>().text = str;
	}
	/// <summary>
	/// closeFocusNewNotice below closes the notice without this time check.
	/// </summary>
	public static void closenoticenew(){
		if(Time.time - tinoticenew < 10){return;}
		noticenew.SetActive(false);
	}
	public static void closeFocusNewNotice(){
		noticenew.SetActive(false);
	}

	void showbanks(){
		Config.mybanks.openbank ();
	}
	void showchotroinow(){
		Config.chotroi.openme();
	}
	/// <summary>
	/// The ranking panel is never deactivated when it is closed. It is moved to (10000, 10000,
	/// 10000) instead, and its data is reloaded each time it opens.
	/// </summary>
	void openbangxephang(){
		disablebangxephang = !disablebangxephang;
		if (disablebangxephang) {
			if(!bangxephanggo.activeSelf){
				bangxephanggo.SetActive(true);
			}
			bangxephanggo.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
			bangxephanggo.GetComponent<bangxephang>().loadBangxephangAll();
		} else {
			bangxephanggo.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(10000, 10000, 10000);
		}
	}

	/// <summary>
	/// tayrf is shown when gigi is false. checkClick refuses drops on equipment slot 5 while tayrf
	/// is hidden.
	/// </summary>
	public static void updateRF(bool gigi){
		tayrf.SetActive (!gigi);
	}

	/// <summary>
	/// daumglogo is shown when gigi is false. checkClick refuses drops on equipment slot 2 while it
	/// is hidden.
	/// </summary>
	public static void updateMG(bool gigi){
		daumglogo.SetActive (!gigi);
	}

	/// <summary>
	/// gi 1 asks for health and gi 2 for mana. A request is sent only when updateMauManaSD found at
	/// least one matching item.
	/// </summary>
	void bommaumana(int gi){
		if(gi == 1){
			// Bom mau
			if(soluongbinhmau > 0){
				Config.dProtocols.sendBomMauManaSD(1);
			}
		}else if(gi == 2){
			// Bom mana
			if(soluongbinhmana > 0){
				Config.dProtocols.sendBomMauManaSD(2);
			}
		}
	}

	/// <summary>
	/// Runs the skill recovery check, waits one second and then starts a new copy of itself. The
	/// check therefore repeats about once per second for as long as this component runs coroutines.
	/// </summary>
	IEnumerator Timer1Second() {
		Config.velvevelSkillClass.checkPhucHoiSkill();
		yield return new WaitForSeconds(1);
		StartCoroutine ("Timer1Second");
	}

	/// <summary>
	/// Uses the same flag and window as showConfigAuto but opens page 3. Closing means moving the
	/// window far off screen, not deactivating it.
	/// </summary>
	void showAnHienConfig(){
		isopenconfigautogo = !isopenconfigautogo;
		if (isopenconfigautogo) {
			configautogo.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(510, 0, 0);
			configautogo.GetComponent<autowindow>().openbuttongi(3);
		} else {
			configautogo.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(100000, -10000, 0);
		}
	}

	/// <summary>
	/// Toggles the auto window between (510, 0, 0) and a far off-screen point, and opens page 1
	/// when showing it.
	/// </summary>
	void showConfigAuto(){
		isopenconfigautogo = !isopenconfigautogo;
		if (isopenconfigautogo) {
			configautogo.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(510, 0, 0);
			configautogo.GetComponent<autowindow>().openbuttongi(1);
		} else {
			configautogo.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(100000, -10000, 0);
		}
	}

	void clickshowopfull(){
		toptipitemfull.show ();
		print ("Show full opition");
	}
	/// <summary>
	/// Does nothing while Config._aIndex is outside the player array. Otherwise the button text
	/// gets one colour tag when seti1 or seti2 is positive and another when both are zero, and then
	/// the local player's item effect check runs.
	/// </summary>
	public static void fullthancheck(){
		if(Config._aIndex < 0 || Config._aIndex >= Config.maxPlayer){
			return;
		}
		if(myPlayerStruct._pObject.seti1 > 0 || myPlayerStruct._pObject.seti2 > 0){
			inventoryGO.transform.Find ("opfull/Text").GetComponent<Text>().text = "<color='#FFFF00'>Setitem Opition</color>";
		}else{
			inventoryGO.transform.Find ("opfull/Text").GetComponent<Text>().text = "<color='#B8B8B8'>Setitem Opition</color>";
		}
		World.arr [Config._aIndex].obj.State.duceffectitem.checkfullthanfunction ();
	}
	void configNotice(){
		noticeGo.transform.Find ("nutok").gameObject.GetComponent<Button> ().onClick.AddListener (delegate() {
			nutnotice(1);
		});
		noticeGo.transform.Find ("nutx1").gameObject.GetComponent<Button> ().onClick.AddListener (delegate() {
			nutnotice(2);
		});
		chatclass.setConfigNotice ();
		noticeGo.SetActive (false);
	}
	/// <summary>
	/// Both notice buttons simply hide the notice.
	/// </summary>
	void nutnotice(int gi){
		noticeGo.SetActive (false);
	}

	/// <summary>
	/// quatinhgo is found under skills, while the quatinh panel found earlier sits under otherUI.
	/// The buttons qua1 to qua4 update the local player first and then send the same state value to
	/// the server. The skills/quatinh group starts hidden.
	/// </summary>
	void ConfigButtonQuaTinh(){
		quatinhgo = this.transform.Find ("skills/quatinh").gameObject;
		quatinh.transform.Find ("button").GetComponent<Button> ().onClick.AddListener (delegate() {
			quatinhClickButton();
		});
		transform.Find ("skills/quatinh/qua1").GetComponent<Button> ().onClick.AddListener (delegate() {
			quatinhstatus(1);
		});
		transform.Find ("skills/quatinh/qua2").GetComponent<Button> ().onClick.AddListener (delegate() {
			quatinhstatus(2);
		});
		transform.Find ("skills/quatinh/qua3").GetComponent<Button> ().onClick.AddListener (delegate() {
			quatinhstatus(3);
		});
		transform.Find ("skills/quatinh/qua4").GetComponent<Button> ().onClick.AddListener (delegate() {
			quatinhstatus(4);
		});
		showHideQuaTinhButton (false);
	}
	public static void showHideQuaTinhButton(bool gi){
		if (quatinhgo != null) {
			quatinhgo.SetActive(gi);
		}
	}
	void quatinhstatus(int gi){
		World.arr [Config._aIndex].obj.updateStatusQuaTinh (gi);
		Config.dProtocols.sendStateQuaTinh (gi);
	}
	void quatinhClickButton(){
		print ("Qua tinh da bam ");
	}
	/// <summary>
	/// Labels come from fixed textGame.arrThongBao indexes. The code each button passes to
	/// clickcommandwindow is not the label index: party 2, trade 0, guild 4, doidich 6, ketban 8,
	/// quyetdau 10, thitham 3, buy 1, lienminh 5, ditheo 9 and marry 15.
	/// </summary>
	void configbuttonCommandWindow(){
		commandwindow.transform.Find ("party/Text").gameObject.GetComponent<Text>().text = textGame.arrThongBao[52].msg;
		commandwindow.transform.Find ("trade/Text").gameObject.GetComponent<Text>().text = textGame.arrThongBao[50].msg;
		commandwindow.transform.Find ("guild/Text").gameObject.GetComponent<Text>().text = textGame.arrThongBao[54].msg;
		commandwindow.transform.Find ("doidich/Text").gameObject.GetComponent<Text>().text = textGame.arrThongBao[56].msg;
		commandwindow.transform.Find ("ketban/Text").gameObject.GetComponent<Text>().text = textGame.arrThongBao[58].msg;
		commandwindow.transform.Find ("quyetdau/Text").gameObject.GetComponent<Text>().text = textGame.arrThongBao[60].msg;
		commandwindow.transform.Find ("thitham/Text").gameObject.GetComponent<Text>().text = textGame.arrThongBao[53].msg;
		commandwindow.transform.Find ("buy/Text").gameObject.GetComponent<Text>().text = textGame.arrThongBao[51].msg;
		commandwindow.transform.Find ("lienminh/Text").gameObject.GetComponent<Text>().text = textGame.arrThongBao[55].msg;
		commandwindow.transform.Find ("huydoidich/Text").gameObject.GetComponent<Text>().text = string.Empty;
		commandwindow.transform.Find ("ditheo/Text").gameObject.GetComponent<Text>().text = textGame.arrThongBao[59].msg;
		commandwindow.transform.Find ("party").gameObject.GetComponent<Button> ().onClick.AddListener (delegate() {
			clickcommandwindow(2);
		});
		commandwindow.transform.Find ("trade").gameObject.GetComponent<Button> ().onClick.AddListener (delegate() {
			clickcommandwindow(0);
		});
		commandwindow.transform.Find ("guild").gameObject.GetComponent<Button> ().onClick.AddListener (delegate() {
			clickcommandwindow(4);
		});
		commandwindow.transform.Find ("doidich").gameObject.GetComponent<Button> ().onClick.AddListener (delegate() {
			clickcommandwindow(6);
		});
		commandwindow.transform.Find ("ketban").gameObject.GetComponent<Button> ().onClick.AddListener (delegate() {
			clickcommandwindow(8);
		});
		commandwindow.transform.Find ("quyetdau").gameObject.GetComponent<Button> ().onClick.AddListener (delegate() {
			clickcommandwindow(10);
		});
		commandwindow.transform.Find ("thitham").gameObject.GetComponent<Button> ().onClick.AddListener (delegate() {
			clickcommandwindow(3);
		});
		commandwindow.transform.Find ("buy").gameObject.GetComponent<Button> ().onClick.AddListener (delegate() {
			clickcommandwindow(1);
		});
		commandwindow.transform.Find ("lienminh").gameObject.GetComponent<Button> ().onClick.AddListener (delegate() {
			clickcommandwindow(5);
		});
		commandwindow.transform.Find ("ditheo").gameObject.GetComponent<Button> ().onClick.AddListener (delegate() {
			clickcommandwindow(9);
		});
		commandwindow.transform.Find ("marry").gameObject.GetComponent<Button> ().onClick.AddListener (delegate() {
			clickcommandwindow(15);
		});

		commandwindow.transform.Find ("marry").gameObject.SetActive (false);
		commandwindow.SetActive (false);

		// Stat button codes for congdiem: str 1, agi 2, ene 3, vit 4, cmd 5. congvit sends 4 and
		// congene sends 3.
		UIOfCharacterInfo.transform.Find ("nutbam/congstr").GetComponent<Button> ().onClick.AddListener (delegate() {
			congdiem(1);
		});
		UIOfCharacterInfo.transform.Find ("nutbam/congagi").GetComponent<Button> ().onClick.AddListener (delegate() {
			congdiem(2);
		});
		UIOfCharacterInfo.transform.Find ("nutbam/congvit").GetComponent<Button> ().onClick.AddListener (delegate() {
			congdiem(4);
		});
		UIOfCharacterInfo.transform.Find ("nutbam/congene").GetComponent<Button> ().onClick.AddListener (delegate() {
			congdiem(3);
		});
		UIOfCharacterInfo.transform.Find ("nutbam/congcmd").GetComponent<Button> ().onClick.AddListener (delegate() {
			congdiem(5);
		});
		UIOfCharacterInfo.transform.Find ("nutbam/stradd").GetComponent<InputField> ().text = "0";
		UIOfCharacterInfo.transform.Find ("nutbam/agiadd").GetComponent<InputField> ().text = "0";
		UIOfCharacterInfo.transform.Find ("nutbam/eneadd").GetComponent<InputField> ().text = "0";
		UIOfCharacterInfo.transform.Find ("nutbam/vitadd").GetComponent<InputField> ().text = "0";
		UIOfCharacterInfo.transform.Find ("nutbam/cmdadd").GetComponent<InputField> ().text = "0";
	}
	/// <summary>
	/// Reads the amount from the matching input field, resets the field to "0" and sends a chat
	/// command such as "/str 25" for an input of "25" with gi 1. If the text is empty or not
	/// numeric, int.Parse throws before the reset, so nothing is sent and the field keeps its text.
	/// A gi outside 1 to 5 sends an empty string.
	/// </summary>
	public static void congdiem(int gi){
		int add = 0;
		string xxx = string.Empty;
		if(gi == 1){
			add = int.Parse(UIOfCharacterInfo.transform.Find ("nutbam/stradd").GetComponent<InputField> ().text);
			UIOfCharacterInfo.transform.Find ("nutbam/stradd").GetComponent<InputField> ().text = "0";
			xxx = "/str " + add;
		}else if(gi == 2){
			add = int.Parse(UIOfCharacterInfo.transform.Find ("nutbam/agiadd").GetComponent<InputField> ().text);
			UIOfCharacterInfo.transform.Find ("nutbam/agiadd").GetComponent<InputField> ().text = "0";
			xxx = "/agi " + add;
		}else if(gi == 3){
			add = int.Parse(UIOfCharacterInfo.transform.Find ("nutbam/eneadd").GetComponent<InputField> ().text);
			UIOfCharacterInfo.transform.Find ("nutbam/eneadd").GetComponent<InputField> ().text = "0";
			xxx = "/ene " + add;
		}else if(gi == 4){
			add = int.Parse(UIOfCharacterInfo.transform.Find ("nutbam/vitadd").GetComponent<InputField> ().text);
			UIOfCharacterInfo.transform.Find ("nutbam/vitadd").GetComponent<InputField> ().text = "0";
			xxx = "/vit " + add;
		}else if(gi == 5){
			add = int.Parse(UIOfCharacterInfo.transform.Find ("nutbam/cmdadd").GetComponent<InputField> ().text);
			UIOfCharacterInfo.transform.Find ("nutbam/cmdadd").GetComponent<InputField> ().text = "0";
			xxx = "/cmd " + add;
		}
		print (gi + "Cong diem :" + xxx);
		Config.dProtocols.sendChat (xxx, 0, string.Empty);
	}
	/// <summary>
	/// Shows or hides all ten point-adding controls together, showing them only while the player
	/// has unspent points.
	/// </summary>
	public static void showhideaddpoint(){
		bool hasPoints = false;
		if(myPlayerStruct._pObject.point > 0){
			hasPoints = true;
		}
		UIOfCharacterInfo.transform.Find ("nutbam/congstr").gameObject.SetActive(hasPoints);
		UIOfCharacterInfo.transform.Find ("nutbam/congagi").gameObject.SetActive(hasPoints);
		UIOfCharacterInfo.transform.Find ("nutbam/congvit").gameObject.SetActive(hasPoints);
		UIOfCharacterInfo.transform.Find ("nutbam/congene").gameObject.SetActive(hasPoints);
		UIOfCharacterInfo.transform.Find ("nutbam/congcmd").gameObject.SetActive(hasPoints);
		UIOfCharacterInfo.transform.Find ("nutbam/stradd").gameObject.SetActive(hasPoints);
		UIOfCharacterInfo.transform.Find ("nutbam/agiadd").gameObject.SetActive(hasPoints);
		UIOfCharacterInfo.transform.Find ("nutbam/eneadd").gameObject.SetActive(hasPoints);
		UIOfCharacterInfo.transform.Find ("nutbam/vitadd").gameObject.SetActive(hasPoints);
		UIOfCharacterInfo.transform.Find ("nutbam/cmdadd").gameObject.SetActive(hasPoints);
	}
	public static void trudiem(int gi){
		print ("tru diem :" + gi);
	}
	/// <summary>
	/// Code 9 starts following the locked player and code 3 opens a private chat with that player's
	/// name. Neither is sent to the server. Every other code goes to sendCommandForPlayer. The
	/// window is hidden first in every case.
	/// </summary>
	void clickcommandwindow(int what){
		commandwindow.SetActive (false);
		if(what == 9){
			print("Di theo nhan vat nay :" + Config.lockPlayer);
			Config.myWorld.myAIProcess.theoSauPlayerFun();
			return;
		}
		if(what == 3){
			chatclass.showchatwithname(World.arr[Config.lockPlayer].obj.tennv);
			return;
		}
		print("GI day :" + what);
		Config.dProtocols.sendCommandForPlayer(what);
	}
	/// <summary>
	/// The menu entries have no Button in the prefab, so one is added to each here.
	/// </summary>
	void configmenuConfig(){
		menushowconfig = this.transform.Find ("config").gameObject;
		menushowconfig.SetActive (false);
		GameObject mainmenu = menushowconfig.transform.Find("mainmenu").gameObject;
		mainmenu.transform.Find ("ok").gameObject.AddComponent<Button> ().onClick.AddListener (delegate() {
			menuclickbut("ok");
		});
		mainmenu.transform.Find ("doisv").gameObject.AddComponent<Button> ().onClick.AddListener (delegate() {
			menuclickbut("doisv");
		});
		mainmenu.transform.Find ("doinv").gameObject.AddComponent<Button> ().onClick.AddListener (delegate() {
			menuclickbut("doinv");
		});
		mainmenu.transform.Find ("playerconfig").gameObject.AddComponent<Button> ().onClick.AddListener (delegate() {
			menuclickbut("playerconfig");
		});
		mainmenu.transform.Find ("hethong").gameObject.AddComponent<Button> ().onClick.AddListener (delegate() {
			menuclickbut("hethong");
		});
		mainmenu.transform.Find ("thoatgame").gameObject.AddComponent<Button> ().onClick.AddListener (delegate() {
			menuclickbut("thoatgame");
		});
	}

	/// <summary>
	/// 1 and 2 tilt the main camera by -0.5 and +0.5 degrees around x. 3 and 4 move it up or down
	/// by 5 units. 0 resets it through resetCamera.
	/// </summary>
	void cameraUpdown(int gi){
		if(gi == 1){
			Vector3 vvv = World.arr [Config._aIndex].obj.CurrentCamera.MainCamera.transform.localEulerAngles;
			World.arr [Config._aIndex].obj.CurrentCamera.MainCamera.transform.localEulerAngles = new Vector3(vvv.x-0.5f,vvv.y,vvv.z);
			print ("Camera can up");
		}else if(gi == 2){
			Vector3 vvv = World.arr [Config._aIndex].obj.CurrentCamera.MainCamera.transform.localEulerAngles;
			World.arr [Config._aIndex].obj.CurrentCamera.MainCamera.transform.localEulerAngles = new Vector3(vvv.x+0.5f,vvv.y,vvv.z);
		}else if(gi == 3){
			Vector3 mmm = World.arr [Config._aIndex].obj.CurrentCamera.MainCamera.transform.localPosition;
			World.arr [Config._aIndex].obj.CurrentCamera.MainCamera.transform.localPosition = new Vector3(mmm.x,mmm.y+5f,mmm.z);
		}else if(gi == 4){
			Vector3 mmm = World.arr [Config._aIndex].obj.CurrentCamera.MainCamera.transform.localPosition;
			World.arr [Config._aIndex].obj.CurrentCamera.MainCamera.transform.localPosition = new Vector3(mmm.x,mmm.y-5f,mmm.z);
		}else if(gi == 0){
			World.arr [Config._aIndex].obj.CurrentCamera.resetCamera();
		}
	}

	/// <summary>
	/// Both icons are hidden first and then one is shown. nut3don appears while 3D is off, and the
	/// camera buttons appear only while 3D is on.
	/// </summary>
	void nut3dclick(){
		Config.onoff3D = !Config.onoff3D;
		button3d.transform.Find ("nut3don").gameObject.SetActive (false);
		button3d.transform.Find ("nut3doff").gameObject.SetActive (false);
		if (!Config.onoff3D) {
			button3d.transform.Find ("nut3don").gameObject.SetActive (true);
			camerasystembutton.SetActive (false);
		} else {
			button3d.transform.Find ("nut3doff").gameObject.SetActive (true);
			camerasystembutton.SetActive (true);
		}
	}
	/// <summary>
	/// Only sends a request. The icon changes later, when updateMyStatusPK receives the new state.
	/// </summary>
	void pkfunctionclick(){
		Config.dProtocols.getPK();
	}

	/// <summary>
	/// Hides both icons and then shows one. Any nonzero state counts as PK on.
	/// </summary>
	public static void updateMyStatusPK(int sss){
		pkState = sss;
		buttonPk.transform.Find ("pkon").gameObject.SetActive (false);
		buttonPk.transform.Find ("pkoff").gameObject.SetActive (false);
		if (sss == 0) {
			buttonPk.transform.Find ("pkoff").gameObject.SetActive (true);
		}else{
			buttonPk.transform.Find ("pkon").gameObject.SetActive (true);
		}
	}

	/// <summary>
	/// doisv closes the socket before loading the login scene. doinv clears the character-select
	/// entries, sets the reload flags, starts the scene change and sends the exit packet without
	/// closing the socket.
	/// </summary>
	void menuclickbut(string gi){
		if(gi == "ok"){
			menushowconfig.SetActive(false);
		}else if(gi == "doisv"){
			Config.dProtocols.closeSocket();
			StartCoroutine(NextScene("loginToGame", "LoadingUI", 0));
		}else if(gi == "doinv"){
			// Sets active to false on the six Config.dSelect entries.
			for(int ii=0; ii<6; ii++){
				Config.dSelect[ii].active = false;
			}
			Config.doinhanvat = true;
			Config.buildList = 1;
			Config.isReloadChonnhanvat = false;
			StartCoroutine(NextScene("chonnhanvat", "LoadingUI", 0));
			Config.dProtocols.sendThoatGame ();
		}else if(gi == "thoatgame"){
			Application.Quit();
		}
	}

	/// <summary>
	/// Links each of the six skill slots to its slot and phuchoi objects in
	/// Config.velvevelSkillClass.dShotCutSkill. Every slot starts empty (sID -1) and with its
	/// recovery overlay off. Slot buttons report numbers 1 to 6, and the plain attack reports 999.
	/// </summary>
	void setupSKILLUI(){

		skillUI = this.transform.Find ("skills").gameObject;
		attackNormal = skillUI.transform.Find ("danhthuong").gameObject;
		int xx;
		for (xx=0; xx<6; xx++) {
			int id = xx + 1;
			Config.velvevelSkillClass.dShotCutSkill[xx].go = skillUI.transform.Find("slot" + id).gameObject;
			Config.velvevelSkillClass.dShotCutSkill[xx].gophuchoi = skillUI.transform.Find("phuchoi" + id).gameObject;
			Config.velvevelSkillClass.dShotCutSkill[xx].gophuchoi.SetActive(false);
			Config.velvevelSkillClass.dShotCutSkill[xx].phuchoi = false;
			Config.velvevelSkillClass.dShotCutSkill[xx].active = true;
			Config.velvevelSkillClass.dShotCutSkill[xx].sID = -1;
			// A C# for loop shares one variable across all iterations. Copying id here gives each
			// listener its own slot number; capturing xx directly would give every listener the
			// final value.
			int myskill = id;
			Config.velvevelSkillClass.dShotCutSkill[xx].go.AddComponent<Button> ().onClick.AddListener(delegate() {
				clickSkillSlot (myskill);
			});
			Config.velvevelSkillClass.dShotCutSkill[xx].go.AddComponent<ondownskill>().Install(myskill);
		}
		// The plain attack button uses the same ondownskill component with the code 999.
		attackNormal.AddComponent<ondownskill>().Install(999);
		conchuot = this.transform.Find("chuotchuot").gameObject;
		conchuot.transform.Find ("chuotphai").gameObject.GetComponent<Button> ().onClick.AddListener (delegate() {
			bamchuotnao("phai");
		});
		conchuot.transform.Find ("chuottrai").gameObject.GetComponent<Button> ().onClick.AddListener (delegate() {
			bamchuotnao("trai");
		});
		nutautoGo = transform.Find ("otherUI/nutauto").gameObject;
		nutautoGo.GetComponent<Button>().onClick.AddListener (delegate() {
			bamchuotnao ("auto");
		});
		conchuot.transform.Find ("autoonoff1").gameObject.SetActive(false);
		skillPanel = this.transform.Find ("panelSkills").gameObject;
		iconSkillPanel = skillPanel.transform.Find ("itemsSkills").gameObject;
		panelOfSkillList = this.transform.Find ("panelSkills/myskill/panel").gameObject;
		skillPanel.transform.Find ("close").GetComponent<Button> ().onClick.AddListener (delegate() {
			closeSkillPanel();
		});
		iconSkillPanel.SetActive(false);
		phimtatGo = skillPanel.transform.Find ("shortcut").gameObject;
		phimtatGo.transform.Find ("close").GetComponent<Button> ().onClick.AddListener (delegate() {
			clickPhimTat("close");
		});
		phimtatGo.transform.Find ("ok").GetComponent<Button> ().onClick.AddListener (delegate() {
			clickPhimTat("ok");
		});
		int ii;
		for(ii=1; ii<5; ii++){
			// Per-iteration copy for the listener, for the same reason as myskill above.
			int mayac = ii;
			phimtatGo.transform.Find("phim"+ii).GetComponent<Button>().onClick.AddListener(delegate() {
				clickPhimTatChonSkill(mayac);
			});
		}
		this.transform.Find ("skills/bommau").gameObject.AddComponent<Button> ().onClick.AddListener (delegate() {
			clickbomgi("mau");
		});
		this.transform.Find ("skills/bommana").gameObject.AddComponent<Button> ().onClick.AddListener (delegate() {
			clickbomgi("mana");
		});
		this.transform.Find ("skills/bomsd").gameObject.AddComponent<Button> ().onClick.AddListener (delegate() {
			clickbomgi("sd");
		});
	}
	void nhachuot(){
		print ("Nha chuot");
	}
	/// <summary>
	/// Acts only while autois is true. It clears autois and leaves autoonoff as the only indicator
	/// shown.
	/// </summary>
	public void huyAuto(){
		if (autois ) {
			autois = false;
			conchuot.transform.Find ("autoonoff").gameObject.SetActive (false);
			conchuot.transform.Find ("autoonoff1").gameObject.SetActive (false);
			if(autois){
				conchuot.transform.Find ("autoonoff1").gameObject.SetActive (true);
			}else{
				conchuot.transform.Find ("autoonoff").gameObject.SetActive (true);
			}
		}
	}
	/// <summary>
	/// Makes the auto button's "on" marker match autois, for callers that change autois directly.
	/// </summary>
	public static void autoenanddis(){
		if(autois){
			nutautoGo.transform.Find("on").gameObject.SetActive(true);
		}else{
			nutautoGo.transform.Find("on").gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// "auto" flips autois and Config.isAuto together, which keeps Update from calling huyAuto.
	/// "trai" makes the local player attack with -1 as the argument. "phai" only prints a message.
	/// </summary>
	public void bamchuotnao(string gi){
		bambamchuot = true;
		if (gi == "auto") {
			autois = !autois;
			Config.isAuto = autois;
			if(autois){
				nutautoGo.transform.Find("on").gameObject.SetActive(true);
			}else{
				nutautoGo.transform.Find("on").gameObject.SetActive(false);
			}
		} else if (gi == "trai") {
			print("Bam chuot trai");
			World.arr [Config._aIndex].obj.attackNormal (-1);
		} else if (gi == "phai"){
			print ("Bam chuot phai");
		}
		print ("bam chuot nao" + gi);
	}
	/// <summary>
	/// Unlike bommaumana, this sends the request without checking the potion totals. It also plays
	/// sound 29 first. The codes are 1 for health, 2 for mana and 3 for SD.
	/// </summary>
	void clickbomgi(string bomgi){
		print ("Bom gi :" + bomgi);
		soundmusic.playSound (29);
		if (bomgi == "mau") {
			Config.dProtocols.sendBomMauManaSD(1);
		}else if(bomgi == "mana"){
			Config.dProtocols.sendBomMauManaSD(2);
		}else if(bomgi == "sd"){
			Config.dProtocols.sendBomMauManaSD(3);
		}
	}
	/// <summary>
	/// Opens the shortcut panel with ten as its title and stores ind as the pending skill.
	/// </summary>
	public static void showSlotChangeSkill(int ind, string ten = ""){
		skillforSlot = ind;
		phimtatGo.transform.Find ("title").GetComponent<Text> ().text = ten;
		phimtatGo.SetActive (true);
	}
	/// <summary>
	/// Highlights the chosen key by setting its image alpha to 0.5 and the alpha of the other three
	/// keys to 0. Both skillforSlot and indexForSlot become the key number.
	/// </summary>
	void clickPhimTatChonSkill(int chongi){
		skillforSlot = chongi;
		indexForSlot = chongi;
		Color muda = new Color();
		int i;
		for(i=1; i<5; i++){
				
			muda = phimtatGo.transform.Find("phim"+i).GetComponent<Image>().color;
			muda.a = 0f;
			if(chongi == i){
				muda.a = 0.5f;
			}
			phimtatGo.transform.Find("phim"+i).GetComponent<Image>().color = muda;
		}
	}
	/// <summary>
	/// Both buttons close the panel. Only OK applies the chosen key index.
	/// </summary>
	void clickPhimTat(string gi){
		if(gi == "close"){
			phimtatGo.SetActive(false);
			print("bam close");
		}else if(gi == "ok"){
			phimtatGo.SetActive(false);
			print("bam ok:" + skillforSlot);
			Config.velvevelSkillClass.changeSlotSkillFire(indexForSlot);
		}
	}
	void closeSkillPanel(){
		skillPanel.SetActive(false);
	}
	public static void openSKillPanel(){
		skillPanel.SetActive(true);
	}
	/// <summary>
	/// Unity's Destroy takes effect at the end of the frame, so the children are still there while
	/// the loop runs. Listeners are removed first so a destroyed icon cannot still fire a click.
	/// </summary>
	public static void phahuySkillPanelItem(){
		foreach(Transform child in panelOfSkillList.transform){
			child.gameObject.GetComponent<Button>().onClick.RemoveAllListeners();
			Destroy(child.gameObject);
		}
	}
	/// <summary>
	/// Clones the hidden icon template into the skill list and resizes the list to hold st + 1 rows
	/// of 50 pixels each; st 3 gives a height of 200. The caller sets up the returned icon.
	/// </summary>
	public static GameObject addIconSkill(int st){
		GameObject ttt3 = (GameObject)Instantiate (iconSkillPanel);
		ttt3.SetActive(true);
		ttt3.transform.SetParent(skillPanel.transform.Find("myskill/panel"));
		ttt3.transform.localScale = new Vector3(1f, 1f, 1f);

		panelOfSkillList.GetComponent<RectTransform>().sizeDelta = new Vector2(393, (st+1) * 50);;
		return ttt3;
	}
	public static void clickSkillSlot(int slotmay){
		Config.velvevelSkillClass.clickFireSlot(slotmay);
	}

	void setupButton(){
		conbutconcon = otherUI.transform.Find ("conButton").gameObject;
		otherUI.transform.Find ("menucharacter").gameObject.GetComponent<Button> ().onClick.AddListener (delegate() {
			clickOtherButton("menuclick");
		});
		otherUI.transform.Find ("cinfobutton").gameObject.GetComponent<Button> ().onClick.AddListener (delegate() {
			clickOtherButton("character");
		});
		otherUI.transform.Find ("invenbutton").gameObject.GetComponent<Button> ().onClick.AddListener (delegate() {
			clickOtherButton ("Inventory");
		});
		otherUI.transform.Find ("mapbutton").gameObject.GetComponent<Button> ().onClick.AddListener (delegate() {
			clickOtherButton ("Mapmove");
		});
		otherUI.transform.Find ("skillbutton").gameObject.GetComponent<Button> ().onClick.AddListener (delegate() {
			clickOtherButton ("skill");
		});
		otherUI.transform.Find ("guildbutton").gameObject.GetComponent<Button> ().onClick.AddListener (delegate() {
			clickOtherButton ("guild");
		});
		otherUI.transform.Find ("esc").gameObject.GetComponent<Button> ().onClick.AddListener (delegate() {
			clickOtherButton ("esc");
		});
		conbutconcon.SetActive (false);
	}

	/// <summary>
	/// Work is routed through a coroutine, but clickotherbuttonnewfun does everything before its
	/// only yield. StartCoroutine runs that part at once, so the effects are immediate.
	/// </summary>
	private void clickOtherButton(string iiss){
		StartCoroutine (clickotherbuttonnewfun (iiss));
	}
	IEnumerator clickotherbuttonnewfun(string iiss){

		if(iiss == "character"){
			openGi(4);
		}else if(iiss == "Inventory"){
			openGi(1);
		}else if(iiss == "Mapmove"){
			// The map list is moved on or off screen and never deactivated. closeMapFun and
			// mapClickMove flip the same flag through this branch.
			mapac = !mapac;
			if(!mapac){
				mapUI.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(10000, -10000);
			}else{
				mapUI.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
			}
		}else if(iiss == "skill"){
			skillPanel.SetActive (!skillPanel.activeSelf);
		}else if(iiss == "menuclick"){
			conbutconcon.SetActive(!conbutconcon.activeSelf);
		}else if(iiss == "esc"){
			menushowconfig.SetActive(true);
		}else if(iiss == "guild"){
			openGi(19);
		}
		yield break;
	}

	/// <summary>
	/// loai 1 sets money as a long and shows it with "0,0" grouping, so 1234567 appears with group
	/// separators for the current culture. loai 2 sets gold and loai 3 sets ddv. Any other value
	/// changes nothing.
	/// </summary>
	public  static void updatemoney(string mon, int loai){
		if(loai == 1){
			myPlayerStruct._pObject.money = long.Parse(mon);
			inventoryGO.transform.Find ("money").GetComponent<Text> ().text = myPlayerStruct._pObject.money.ToString("0,0");
		}else if(loai == 2){
			myPlayerStruct._pObject.gold = int.Parse(mon);
			mte.transform.Find ("gold").gameObject.GetComponent<Text> ().text = myPlayerStruct._pObject.gold + " G";
		}else if(loai == 3){
			myPlayerStruct._pObject.ddv = int.Parse(mon);
			mte.transform.Find ("dcoins").gameObject.GetComponent<Text> ().text = myPlayerStruct._pObject.ddv + string.Empty;
		}
	}


	/// <summary>
	/// Marks each listed map red and unusable when its level or zen requirement is above the
	/// player's level or money. For example, a map at level 50 is refused for a level 40 player.
	/// Entries that pass get the other colour and okego set to true, which mapClickMove requires.
	/// </summary>
	public static void checkMoveMapLevelAndMoney(){
		int iaaa;
		for (iaaa = 0; iaaa <= toindexmap; iaaa++) {
			if (myMap [iaaa].active) {
				if (myMap [iaaa].level > myPlayerStruct._pObject.level || myMap [iaaa].zen > myPlayerStruct._pObject.money) {
					lorvotro.changeColor (myMap [iaaa].go, "FF0000", 0.75f);
					myMap [iaaa].okego = false;
				} else {
					lorvotro.changeColor (myMap [iaaa].go, "000000", 0.5f);
					myMap [iaaa].okego = true;
				}
			}
		}
	}
	
	/// <summary>
	/// Clicking clicktohide toggles the minimap body. Clicking the body cycles its zoom.
	/// </summary>
	void setupMinimap1ST(){
		linhtinhminimap = miniMapUI.transform.Find ("linhtinh").gameObject;
		miniMapUI.transform.Find ("clicktohide").gameObject.AddComponent<Button> ().onClick.AddListener (delegate {
		    clickHideMiniMap();
		});
		linhtinhminimap.AddComponent<Button>().onClick.AddListener (delegate {
		    clickMiniMapIcon();
		});
	}
	/// <summary>
	/// Resets the minimap to 256 pixels, so chiso is 1, and moves it to the player's current tile.
	/// setupMinimap calls this whenever a map with a minimap image is loaded.
	/// </summary>
	public static void setminimapsmall(){
		mapSize = 256;
		chiso = mapSize / 256;
		lorvotro.setsizeSimple (goMiniMap, new Vector2 (mapSize, mapSize));
		updateUIWhenNewPos (myPlayerStruct._pObject.pX, myPlayerStruct._pObject.pY);
	}
	/// <summary>
	/// Cycles 1024 → 256 → 512 → 1024, recomputes chiso as 4, 1 or 2, and redraws at the player's
	/// position. Any other mapSize value is left as it is.
	/// </summary>
	void clickMiniMapIcon(){
		print ("Click button");
		if (mapSize == 1024) {
			mapSize = 256;
		} else if (mapSize == 256) {
			mapSize = 512;
		} else if (mapSize == 512) {
			mapSize = 1024;
		}
		chiso = mapSize / 256;
		lorvotro.setsizeSimple (goMiniMap, new Vector2 (mapSize, mapSize));
		updateUIWhenNewPos (myPlayerStruct._pObject.pX, myPlayerStruct._pObject.pY);
	}
	void clickHideMiniMap(){
		print ("Click buttton :" + linhtinhminimap.activeSelf);
		linhtinhminimap.SetActive (!linhtinhminimap.activeSelf);
	}

	/// <summary>
	/// Reads Config.ductextasset[10] as XML. Each child element must carry name, gate, money and
	/// level attributes, with gate, money and level parsed as ints. Each map gets a row cloned from
	/// the hidden mapobj template, placed at y = -40(i + 1). The panel height is count × 40, so 5
	/// maps give rows at -40 to -200 and a height of 200. The list ends up active but far off
	/// screen.
	/// </summary>
	void setupMapUI(){
		mapUI = this.transform.Find ("mapUI").gameObject;
		GameObject mapobj = mapUI.transform.Find ("mapobj").gameObject;
		GameObject panelxx = mapUI.transform.Find ("panel").gameObject;
		mapobj.SetActive (false);
		XmlDocument doc = new XmlDocument();
		doc.LoadXml(Config.ductextasset[10]);
		int jjj = 0;
		for(jjj=0;jjj < doc.DocumentElement.ChildNodes.Count; jjj++){
			string name = doc.DocumentElement.ChildNodes[jjj].Attributes["name"].Value;
			int gate = int.Parse(doc.DocumentElement.ChildNodes[jjj].Attributes["gate"].Value);
			int zen = int.Parse(doc.DocumentElement.ChildNodes[jjj].Attributes["money"].Value);
			int level = int.Parse(doc.DocumentElement.ChildNodes[jjj].Attributes["level"].Value);
			myMap[jjj].level = level;
			myMap[jjj].name = name;
			myMap[jjj].zen = zen;
			myMap[jjj].active = true;
			myMap[jjj].go = (GameObject)Instantiate(mapobj);
			myMap[jjj].go.name = name;
			myMap[jjj].id = jjj;
			myMap[jjj].gate = gate;
			myMap[jjj].go.transform.SetParent(panelxx.transform);
			RectTransform recttemps = myMap[jjj].go.GetComponent<RectTransform>();
			recttemps.localScale = new Vector3(1f, 1f, 1f);
			
			lorvotro.setTextSimple(myMap[jjj].go.transform.Find("map").gameObject, name);
			lorvotro.setTextSimple(myMap[jjj].go.transform.Find("lv").gameObject, level.ToString());
			lorvotro.setTextSimple(myMap[jjj].go.transform.Find("cost").gameObject, zen.ToString());
			recttemps.anchoredPosition3D = new Vector3(0, -jjj * 40 - 40, 0);

			// Per-iteration copy, so each row's listener keeps its own map index.
			int dddd = jjj;
			Button lick = myMap[jjj].go.AddComponent<Button>();
			lick.interactable = true; 
			lick.onClick.AddListener(delegate(){
				mapClickMove(dddd);
			});
			myMap[jjj].go.SetActive(true);
			// toindexmap ends as the index of the last row read.
			toindexmap = jjj;
			
		}
		RectTransform recttemp = panelxx.GetComponent<RectTransform> ();
		recttemp.sizeDelta = new Vector2 (320, jjj * 40);
		mapUI.transform.Find ("closemove").gameObject.GetComponent<Button> ().onClick.AddListener (delegate() {
			closeMapFun();
		});
		mapUI.SetActive (true);
		mapUI.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(100000, -10000);
	}

	/// <summary>
	/// Stores the tile position and moves the minimap image so the player stays under the marker.
	/// With chiso 1, tile (100, 50) gives ddx = -100 + 64 - 2.5 = -38.5 and ddy = (256 - 50) - 64 -
	/// 2.5 = 139.5. With chiso 4 the same tile gives -346 and 750. The player marker is turned to
	/// 360 - Config.myDir.
	/// </summary>
	public static void updateUIWhenNewPos(int xx, int yy){
		int nnn = Config.myMapId;
		// Used only for the label: map ids 11 to 19 show the name of settings entry 12, and 30 to
		// 39 show the name of entry 30.
		if(nnn >= 11 && nnn < 20){
			nnn = 12;
		}
		if(nnn >= 30 && nnn < 40){
			nnn = 30;
		}
		myPlayerStruct._pObject.pX = xx;
		myPlayerStruct._pObject.pY = yy;
		float ddx = -xx * chiso + 64;
		float ddy = (256 - yy) * chiso - 64;
		ddx -= 2.5f * chiso;
		ddy -= 2.5f * chiso;
		// goMiniMap is assigned only once setupMinimap has found a texture. Before that, only the
		// position fields and the label are updated.
		if (goMiniMap != null) {
			lorvotro.setpositionCavans (goMiniMap, new Vector3 (ddx, ddy, 0));
			lorvotro.setrotationCavans (miniMapUI.transform.Find ("linhtinh/icon/player").gameObject, new Vector3 (0, 0, 360 - Config.myDir));
		}
		lorvotro.setTextSimple (miniMapUI.transform.Find ("infomap").gameObject, Config.ducmapsettings [nnn].name + "(" + xx + ":" + yy + ")");
	}
	public static void loadForNewMap(){
		setupMinimap ();
	}
	
	/// <summary>
	/// Hides the minimap when the map's settings are inactive or when its mmap name is null or
	/// shorter than 3 characters. Otherwise the texture is loaded once and cached in minimap by map
	/// id, then shown at the smallest zoom.
	/// </summary>
	public static void setupMinimap(){
		if(!Config.ducmapsettings[Config.myMapId].active){
			linhtinhminimap.SetActive(false);
			return;
		}
		if(minimap[Config.myMapId].isLoad == 0){
			if(Config.ducmapsettings[Config.myMapId].mmap == null){
				linhtinhminimap.SetActive(false);
				return;
			}
			if(Config.ducmapsettings[Config.myMapId].mmap.Length < 3){
				linhtinhminimap.SetActive(false);
				return;
			}
			// isLoad goes to 1 before the load and to 2 after it whatever the result. A map whose
			// texture failed to load is therefore not retried on later visits; it is just hidden
			// again.
			minimap[Config.myMapId].isLoad = 1;
			Texture2D hphp = Util.Storage.LoadTextureFromResources(Util.File.LocalizationResourceAll(Config.ducmapsettings[Config.myMapId].mmap));
			minimap[Config.myMapId].isLoad = 2;
			minimap[Config.myMapId].img = hphp;
			if (hphp == null) {
				linhtinhminimap.SetActive(false);
			} else {
				linhtinhminimap.SetActive(true);
			}
		}
		if (minimap [Config.myMapId].isLoad == 2) {
			goMiniMap = miniMapUI.transform.Find ("linhtinh/panel/img").gameObject;
			goMiniMap.GetComponent<RawImage> ().texture = minimap [Config.myMapId].img;
			if (minimap [Config.myMapId].img == null) {
				linhtinhminimap.SetActive (false);
			} else {
				linhtinhminimap.SetActive (true);
				// Any exception from setminimapsmall is swallowed, so the minimap stays shown even
				// if positioning fails.
				try{
					setminimapsmall ();	
				}catch{}
			}
		}
		print ("Mini map done");
	}
	
	void closeMapFun(){
		clickOtherButton ("Mapmove");
	}
	
	/// <summary>
	/// closeMapFun flips mapac, which closes the list when it was open. The move is requested only
	/// for an active map whose okego was set by checkMoveMapLevelAndMoney.
	/// </summary>
	void mapClickMove(int idmap){
		closeMapFun ();
		if (!myMap [idmap].active) {
			return;
		}
		if (!myMap [idmap].okego) {
			return;
		}
		Config.dProtocols.moveToMap (myMap [idmap].gate);
		print ("Goto map nay :" + myMap [idmap].name + " gate la :" + myMap [idmap].gate);
	}
	/// <summary>
	/// Clears the level label on the source cell (for grid slots 20 to 361 only) and then writes
	/// the label for the destination slot.
	/// </summary>
	public static void fixTitleIconItem(int from, int to){
		if (from >= 20 && from < 362) {
			homcanhanpos[from].go.transform.Find("text").GetComponent<Text>().text = string.Empty;
		}
		checkTitleIconItems (to);
	}
	
	/// <summary>
	/// Writes a level number on the cell of a group-14 item with id 1, 2, 3, 16 or 17, or clears it
	/// when the level is 0. shop 0 reads the player's own items (grid slots 20 to 361 only), 1 the
	/// shop, 999 the other player's trade and 888 another player's shop.
	/// </summary>
	public static void checkTitleIconItems(int pos, int shop = 0){
		if (shop == 0) {
			int zzz = ItemsClass.myArrayItem [pos].id;
			int ggg = ItemsClass.myArrayItem [pos].gr;
			if(ggg == 14){
				if((zzz > 0 && zzz < 4) || zzz == 16 || zzz == 17){
					if (pos >= 20 && pos < 362) {
						if(ItemsClass.myArrayItem[pos].level > 0){
							homcanhanpos[pos].go.transform.Find("text").GetComponent<Text>().text = ItemsClass.myArrayItem[pos].level.ToString();
						}else{
							homcanhanpos[pos].go.transform.Find("text").GetComponent<Text>().text = string.Empty;
						}
					}
				}
			}
		} else if (shop == 1) {
			int zzz = ItemsClass.myShopInGame[pos].id;
			int ggg = ItemsClass.myShopInGame[pos].gr;
			if(ggg == 14){
				if((zzz > 0 && zzz < 4) || zzz == 16 || zzz == 17){
					if(ItemsClass.myShopInGame[pos].level > 0){
						shopitem[pos].go.transform.Find("text").GetComponent<Text>().text = ItemsClass.myShopInGame[pos].level.ToString();
					}else{
						shopitem[pos].go.transform.Find("text").GetComponent<Text>().text = string.Empty;
					}
				}
			}
		}else if(shop == 999){
			int zzz = trade.itemsPlayerTrade1[pos].id;
			int ggg = trade.itemsPlayerTrade1[pos].gr;
			if(ggg == 14){
				if((zzz > 0 && zzz < 4) || zzz == 16 || zzz == 17){
					if(trade.itemsPlayerTrade1[pos].level > 0){
						tradeitem[pos].go.transform.Find("text").GetComponent<Text>().text = trade.itemsPlayerTrade1[pos].level.ToString();
					}else{
						tradeitem[pos].go.transform.Find("text").GetComponent<Text>().text = string.Empty;
					}
				}
			}
		}else if(shop == 888){
			int zzz = person.itemOtherPerson[pos].id;
			int ggg = person.itemOtherPerson[pos].gr;
			if(ggg == 14){
				if((zzz > 0 && zzz < 4) || zzz == 16 || zzz == 17){
					if(person.itemOtherPerson[pos].level > 0){
						personitem[pos].go.transform.Find("text").GetComponent<Text>().text = person.itemOtherPerson[pos].level.ToString();
					}else{
						personitem[pos].go.transform.Find("text").GetComponent<Text>().text = string.Empty;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Builds 64 cells for slots 20 to 83 in row-major order: slot = 20 + 8 × row + column, so slot
	/// 29 is row 1, column 1. Equipment backgrounds are created only for active playEQuitRender
	/// entries, using each entry's own position and size, and stored back in that entry's bgbg.
	/// </summary>
	void setupInventory(){
		/*Khoi tao cac vi tri trong ho */
		int iao = 20;
		int iia;
		

		for(iia=0; iia<8; iia++){
			for(int jja=0; jja<8; jja++){
				homcanhanpos[iao].x = jja;
				homcanhanpos[iao].y = iia;
				homcanhanpos[iao].pos = -1;
				homcanhanpos [iao].go = lorvotro.createSimpleImageButton (invenGO.transform, xx + jja * 32, yy + iia * 32, 32, 32, "icon" + iia + jja, "3366FF", 0, iia, jja, iao);
				iao++;
			}
		}
		
		for(iia=0; iia<InterFace.playEQuitRender.Length; iia++){
			if(InterFace.playEQuitRender[iia].active){
				InterFace.playEQuitRender[iia].bgbg = lorvotro.createSimpleImageButton (equitttt.transform, InterFace.playEQuitRender[iia].xx, InterFace.playEQuitRender[iia].yy, InterFace.playEQuitRender[iia].ww, InterFace.playEQuitRender[iia].hh, "equit-" + InterFace.playEQuitRender[iia].xx + "/" + InterFace.playEQuitRender[iia].yy, "3366FF", 0, 0, 0, InterFace.playEQuitRender[iia].slot, 0, 1);
			}
		}
	}

	/// <summary>
	/// Fills labels from Config.sometex467 by fixed index and wires the close and inventory
	/// buttons. Index 26 is read only when the array has more than 26 entries; every lower index
	/// must exist.
	/// </summary>
	void setupCharacterInfo(){
		transform.Find ("characterinfo/contar/lv").GetComponent<Text> ().text = Config.sometex467 [0];
		transform.Find ("characterinfo/contar/point").GetComponent<Text> ().text = Config.sometex467 [1];
		transform.Find ("characterinfo/contar/exp").GetComponent<Text> ().text = Config.sometex467 [2];
		transform.Find ("characterinfo/contar/guild").GetComponent<Text> ().text = Config.sometex467 [3];
		transform.Find ("characterinfo/contar/dcoin").GetComponent<Text> ().text = Config.sometex467 [4];
		transform.Find ("characterinfo/contar/satthuong").GetComponent<Text> ().text = Config.sometex467 [5];
		transform.Find ("characterinfo/contar/Attack").GetComponent<Text> ().text = Config.sometex467 [6];
		transform.Find ("characterinfo/contar/thu").GetComponent<Text> ().text = Config.sometex467 [7];
		transform.Find ("characterinfo/contar/tocdo").GetComponent<Text> ().text = Config.sometex467 [8];
		transform.Find ("characterinfo/contar/mau").GetComponent<Text> ().text = Config.sometex467 [10];
		transform.Find ("characterinfo/contar/mana").GetComponent<Text> ().text = Config.sometex467 [LayerEffect];
		transform.Find ("characterinfo/contar/phepthuat").GetComponent<Text> ().text = Config.sometex467 [12];
		transform.Find ("characterinfo/contar/netranh").GetComponent<Text> ().text = Config.sometex467 [9];
		GameObject closeButton = UIOfCharacterInfo.transform.Find ("contar/closebutton").gameObject;
		Button closeBtn = closeButton.GetComponent<Button> ();
		closeBtn.onClick.AddListener (delegate() {
			buttonClick ("closecharacterinfo");
		});
		UIOfCharacterInfo.transform.Find ("contar/inventory").GetComponent<Button> ().onClick.AddListener (delegate() {
			clickOtherButton("Inventory");
		});
		transform.Find ("autowindow/configskill/danhquaitrongphamvi/Text").GetComponent<Text>().text = Config.sometex467 [13];
		transform.Find ("autowindow/configskill/biquaitancong/Text").GetComponent<Text>().text = Config.sometex467 [14];
		transform.Find ("autowindow/configskill/tudongbommau/Text").GetComponent<Text>().text = Config.sometex467 [15];
		transform.Find ("autowindow/configskill/tudongbommana/Text").GetComponent<Text>().text = Config.sometex467 [16];
		transform.Find ("autowindow/configskill/Text").GetComponent<Text>().text = Config.sometex467 [17];
		if(Config.sometex467.Length > 26){
			transform.Find ("autowindow/configskill/tudongphancong/Text").GetComponent<Text>().text = Config.sometex467 [26];
		}
		transform.Find ("autowindow/confignhatitem/tudongnhatzen/Text").GetComponent<Text>().text = Config.sometex467 [18];
		transform.Find ("autowindow/confignhatitem/tudongnhatdobinhthuong/Text").GetComponent<Text>().text = Config.sometex467 [19];
		transform.Find ("autowindow/confignhatitem/tudongnhatdoexl/Text").GetComponent<Text>().text = Config.sometex467 [20];
		transform.Find ("autowindow/confignhatitem/tudongnhatjewel/Text").GetComponent<Text>().text = Config.sometex467 [21];
		transform.Find ("autowindow/anhien/hiennguoichoi/Text").GetComponent<Text>().text = Config.sometex467 [22];
		transform.Find ("autowindow/anhien/showmonster/Text").GetComponent<Text>().text = Config.sometex467 [23];
		transform.Find ("autowindow/anhien/showskill/Text").GetComponent<Text>().text = Config.sometex467 [24];
		transform.Find ("autowindow/anhien/showitem/Text").GetComponent<Text>().text = Config.sometex467 [25];
	}
	/// <summary>
	/// Updates only the health and mana lines of the character panel, then the HUD bars.
	/// </summary>
	public static void loadDataForUIMauMana(){
		mte.transform.Find ("mau").gameObject.GetComponent<Text> ().text = myPlayerStruct._pObject.lm1 + "/" + myPlayerStruct._pObject.lm;	
		mte.transform.Find ("mana").gameObject.GetComponent<Text> ().text = myPlayerStruct._pObject.lmn1 + "/" + myPlayerStruct._pObject.lmn;	
		loadmaumanaother ();
	}
	/// <summary>
	/// Finds the HUD objects on first use. Bars are redrawn only while maximum health and mana are
	/// both positive, which keeps the division from running with a zero divisor. For lm1 300 and lm
	/// 1200 the fill is 25%, adad = 75 × 0.49 = 36.75, the mask height is 12.25 and its y is
	/// -465.25. The inner image is moved up by the same 36.75, so it does not slide down with the
	/// mask.
	/// </summary>
	public static void loadmaumanaother(){
		if (maumanaother == null) {
			maumanaother = otherUI.transform.Find ("maumana").gameObject;
		}
		if (newuimaumana == null) {
			newuimaumana = otherUI.transform.Find ("newmaumana").gameObject;
			recmau = newuimaumana.transform.Find ("maskmau").GetComponent<RectTransform>();
			recmana = newuimaumana.transform.Find ("maskmana").GetComponent<RectTransform>();
			recsd = newuimaumana.transform.Find ("masksd").GetComponent<RectTransform>();
			recag = newuimaumana.transform.Find ("maskag").GetComponent<RectTransform>();
		}
		if (myPlayerStruct._pObject.lm > 0 && myPlayerStruct._pObject.lmn > 0) {
			float stprmau = (float)myPlayerStruct._pObject.lm1 / (float)myPlayerStruct._pObject.lm * 100f;
			float stprmana = (float)myPlayerStruct._pObject.lmn1 / (float)myPlayerStruct._pObject.lmn * 100f;
			lorvotro.setTextSimple(maumanaother.transform.Find("textname").gameObject, myPlayerStruct._pObject.name + " lv." + myPlayerStruct._pObject.level +" rs."+ myPlayerStruct._pObject.reset +" rl."+ myPlayerStruct._pObject.relife);
			if(stprmau >100){
				stprmau = 100;
			}
			if(stprmana > 100){
				stprmana = 100;
			}
			ptramluongmaumau = stprmau;
			ptramluongmanamana = stprmana;
			
			float adad;
			adad = (100f - stprmau)*0.49f;
			recmau.anchoredPosition = new Vector2 (198f, -428.5f - adad);
			recmau.sizeDelta = new Vector2(56f, stprmau*0.49f);
			newuimaumana.transform.Find("maskmau/binhmau").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, adad);
			newuimaumana.transform.Find("textmau").GetComponent<Text>().text = myPlayerStruct._pObject.lm1 + string.Empty;
			adad = (100f - stprmana)*0.49f;
			recmana.anchoredPosition = new Vector2 (546.5f, -428.5f - adad);
			recmana.sizeDelta = new Vector2(56f, stprmana*0.49f);
			newuimaumana.transform.Find("maskmana/binhmana").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, adad);
			newuimaumana.transform.Find("textmana").GetComponent<Text>().text = myPlayerStruct._pObject.lmn1 + string.Empty;
		}
		// The SD bar uses the same scheme, 20 pixels wide at x 255. It is not capped at 100% and
		// is skipped while diemSD is 0.
		if (myPlayerStruct._pObject.diemSD > 0) {
			float adad = (float)myPlayerStruct._pObject.diemSDConlai / (float)myPlayerStruct._pObject.diemSD * 100f;
			float atad = (100f - adad)*0.49f;
			recsd.anchoredPosition = new Vector2 (255f, -428.5f - atad);
			recsd.sizeDelta = new Vector2(20f, adad*0.49f);
			newuimaumana.transform.Find("masksd/binhsd").GetComponent<RectTransform>().anchoredPosition = new Vector2(0, atad);
			newuimaumana.transform.Find("textsd").GetComponent<Text>().text = myPlayerStruct._pObject.diemSDConlai + string.Empty;
		}
	}
	/// <summary>
	/// Rewrites every line of the character panel from myPlayerStruct._pObject, then the HUD bars
	/// and the experience bar. The class name is appended only when the local player's World entry
	/// exists.
	/// </summary>
	public static void loadDataForUI(){
		if (mte == null) {
			mte = UIOfCharacterInfo.transform.Find ("text").gameObject;
		}
		string _aClassName = string.Empty;
		if (Config._aIndex >= 0 && Config._aIndex < Config.maxPlayer) {
			if(World.arr [Config._aIndex].obj != null){
				_aClassName = " - " + World.arr [Config._aIndex].obj.myClassName;
			}
		}
		mte.transform.Find ("tennv").gameObject.GetComponent<Text> ().text = myPlayerStruct._pObject.name + _aClassName + "\n" + Config.tensv;
		mte.transform.Find ("rsrllevel").gameObject.GetComponent<Text> ().text = myPlayerStruct._pObject.level + " / " + myPlayerStruct._pObject.reset + " / " + myPlayerStruct._pObject.relife;	
		mte.transform.Find ("point").gameObject.GetComponent<Text> ().text = myPlayerStruct._pObject.point + string.Empty;	
		mte.transform.Find ("cexp").gameObject.GetComponent<Text> ().text = myPlayerStruct._pObject.cexp.ToString("0,0") + " ~ " + myPlayerStruct._pObject.nextExp.ToString("0,0");	
		mte.transform.Find ("guild").gameObject.GetComponent<Text> ().text = myPlayerStruct._pObject.guild;	
		mte.transform.Find ("dcoins").gameObject.GetComponent<Text> ().text = myPlayerStruct._pObject.ddv + string.Empty;	
		mte.transform.Find ("gold").gameObject.GetComponent<Text> ().text = myPlayerStruct._pObject.gold + " G";	
		mte.transform.Find ("strength").gameObject.GetComponent<Text> ().text = myPlayerStruct._pObject.str + " + (" + myPlayerStruct._pObject.addstr + ")";	
		mte.transform.Find ("satthuong").gameObject.GetComponent<Text> ().text = myPlayerStruct._pObject._st + " ~ " + myPlayerStruct._pObject._st1;	
		mte.transform.Find ("tancong").gameObject.GetComponent<Text> ().text = myPlayerStruct._pObject._tc + string.Empty;	
		mte.transform.Find ("Agility").gameObject.GetComponent<Text> ().text = myPlayerStruct._pObject.agi + " + (" + myPlayerStruct._pObject.addagi + ")";	
		mte.transform.Find ("thu").gameObject.GetComponent<Text> ().text = myPlayerStruct._pObject._pt + string.Empty;	
		mte.transform.Find ("netranh").gameObject.GetComponent<Text> ().text = myPlayerStruct._pObject._knpt + "%";	
		mte.transform.Find ("tocdo").gameObject.GetComponent<Text> ().text = myPlayerStruct._pObject._td + string.Empty;	
		mte.transform.Find ("vitility").gameObject.GetComponent<Text> ().text = myPlayerStruct._pObject.vit + " + (" + myPlayerStruct._pObject.addvit + ")";	
		mte.transform.Find ("mau").gameObject.GetComponent<Text> ().text = myPlayerStruct._pObject.lm1 + "/" + myPlayerStruct._pObject.lm;	
		mte.transform.Find ("energy").gameObject.GetComponent<Text> ().text = myPlayerStruct._pObject.ene + " + (" + myPlayerStruct._pObject.addene + ")";	
		mte.transform.Find ("mana").gameObject.GetComponent<Text> ().text = myPlayerStruct._pObject.lmn1 + "/" + myPlayerStruct._pObject.lmn;	
		mte.transform.Find ("phepthuat").gameObject.GetComponent<Text> ().text = myPlayerStruct._pObject.phepmin + " ~ " + myPlayerStruct._pObject.phepmax;
		mte.transform.Find ("command").gameObject.GetComponent<Text> ().text = myPlayerStruct._pObject.cmd + " + (" + myPlayerStruct._pObject.addcmd + ")";	
		inventoryGO.transform.Find ("money").GetComponent<Text> ().text = myPlayerStruct._pObject.money.ToString("0,0");
		loadmaumanaother ();
		loadExpUI();
	}
	/// <summary>
	/// Only works in stage state 3. Refreshes the three currency labels.
	/// </summary>
	public static void loadMonneyAndOtherNew(){
		if (Config.stageState != 3) {
			return;
		}
		if (mte == null) {
			mte = UIOfCharacterInfo.transform.Find ("text").gameObject;
		}
		mte.transform.Find ("dcoins").gameObject.GetComponent<Text> ().text = myPlayerStruct._pObject.ddv + string.Empty;	
		mte.transform.Find ("gold").gameObject.GetComponent<Text> ().text = myPlayerStruct._pObject.gold + " G";	
		inventoryGO.transform.Find ("money").GetComponent<Text> ().text = myPlayerStruct._pObject.money.ToString("0,0");
	}

	/// <summary>
	/// Only works in stage state 3 and while nextExp is positive. The bar width is the percentage ×
	/// 2.14, capped at 214, so cexp 500 of 2000 gives 53.5. The text line is rewritten only when
	/// istextexp is set and the panel has been found.
	/// </summary>
	public static void loadExpUI(bool istextexp = false){
		if (Config.stageState != 3) {
			return;
		}
		if (myPlayerStruct._pObject.nextExp > 0) {
			if(istextexp && mte != null){
				mte.transform.Find ("cexp").gameObject.GetComponent<Text> ().text = myPlayerStruct._pObject.cexp + " ~ " + myPlayerStruct._pObject.nextExp;
			}
			float stprexe = (float)myPlayerStruct._pObject.cexp / (float)myPlayerStruct._pObject.nextExp * 100f;
			if (stprexe > 100) {
				stprexe = 100;
			}
			lorvotro.setsizeSimple (otherUI.transform.Find ("exp/bgexp00").gameObject, new Vector2 (stprexe * 2.14f, 4f));
		}
	}

	/// <summary>
	/// Builds the 120 shop cells as shopitem[8 × row + column], a 15 by 8 grid with 32-pixel
	/// spacing starting at the icon container's origin, then hides the shop.
	/// </summary>
	void setupShopUI(){
		int item = 0;
		GameObject icon = shopUIGO.transform.Find ("icon").gameObject;
		itemShoop = shopUIGO.transform.Find ("itemshow").gameObject;
		
		//icons
		int j, i;
		Vector2 vvv00 = new Vector2 (25, 25);
		for (i=0; i<15; i++) {
			for(j=0; j<8; j++){
				shopitem[item].x = j;
				shopitem[item].y = i;
				shopitem[item].pos = -1;
				shopitem [item].go = lorvotro.createSimpleImageButton (icon.transform, j * 32, i * 32, 32, 32, "icon" + i + j, "3366FF",0, i, j, item, 1);
				item ++;
			}
		}
		shopUIGO.SetActive (false);
	}
	
	
	/// <summary>
	/// Builds warehouse cells 250 to 361 with 8 cells per row: slot = 250 + 8 × row + column, so
	/// row 2, column 3 is slot 269. The same stride of 8 is what the footprint loops in setPosition
	/// and removebgcolor assume.
	/// </summary>
	void setupWarehouse(){
		int item = 250;
		GameObject icon = warehouseGO.transform.Find ("icon").gameObject;
		itemShowwarehouse = warehouseGO.transform.Find ("itemshow").gameObject;
		
		//icons
		int j, i;
		Vector2 vvv00 = new Vector2 (25, 25);
		for (i=0; i<14; i++) {
			for(j=0; j<8; j++){
				homcanhanpos[item].x = j;
				homcanhanpos[item].y = i;
				homcanhanpos[item].pos = -1;
				homcanhanpos [item].go = lorvotro.createSimpleImageButton (icon.transform, j * 32, i * 32, 32, 32, "icon" + i + j, "3366FF",0, i, j, item);
				item ++;
			}
		}
		warehouseGO.SetActive (false);
	}

	/// <summary>
	/// Builds the model for one of the player's own slots.
	/// </summary>
	public static void insertItem(int pos){
		buildIconItems (pos, 0);
	}
	/// <summary>
	/// Rebuilds models for every active warehouse slot. openGi(2) clears the old ones first with
	/// removeItemsWarehouse.
	/// </summary>
	public static void setupItemIconWareHouse(){
		for(int j = 250; j < 362; j++){
			if(ItemsClass.myArrayItem[j].active){
				buildIconItems (j, 0);
			}
		}
	}

	/// <summary>
	/// Closes any window except when nothing is open or the inventory (1) or character panel (4) is
	/// open. Then it closes smenu, the chaos panel and the person-shop event.
	/// </summary>
	public static void checkCloseUIWhenMove(){
		if (Config.opengi != -1 && Config.opengi != 1 && Config.opengi != 4) {
			openGi(-1);
		}
		smenu.checkcloseme();
		chaosGolbin.clickme(1);
		person.huyevent1();
	}
	/// <summary>
	/// Hides the trading and storage panels and restores the full camera width.
	/// </summary>
	public static void closeMoiThuKhac(){
		shopUIGO.SetActive(false);
		warehouseGO.SetActive(false);
		UIOfCharacterInfo.SetActive(false);
		trade.tradeGo.SetActive(false);
		lorvotro.updateCamera (1f, 1f);
	}
	/// <summary>
	/// Every call first hides the warehouse, chaos, shop and trade panels and records open in
	/// Config.opengi. 2 opens warehouse plus inventory, 3 shop plus inventory, 5 trade plus
	/// inventory, 4 the character panel, 1 the inventory, and 19 requests guild info unless the
	/// guild panel is already showing. Any other value keeps the inventory if it is open. The
	/// camera width shrinks to the share left free, for example 0.28 when two panels are open.
	/// </summary>
	public static void openGi(int open = -1){
		warehouseGO.SetActive (false);
		chaosGolbin.chaosGo.SetActive (false);
		shopUIGO.SetActive (false);
		trade.tradeGo.SetActive(false);
		Config.opengi = open;
		if (open == 2) {
			UIOfCharacterInfo.SetActive(false);
			removeItemsWarehouse ();
			warehouseGO.SetActive (true);
			inventoryGO.SetActive(true);
			setupItemIconWareHouse();
			lorvotro.updateCamera(0.28f, 1f);
			Config.dangmohomdo = 1;
		} else if (open == 1) {
			inventoryGO.SetActive (true);
			if(UIOfCharacterInfo.activeSelf){
				// When the character panel is also open, openGi(4) decides the layout, so
				// Config.opengi ends as 4.
				openGi(4);
			}else{
				lorvotro.updateCamera(0.65f, 1f);
			}
		} else if (open == 19) {
			if(guild.guildGo.activeSelf){
				inventoryGO.SetActive (false);
				lorvotro.updateCamera(1f, 1f);
			} else {
				Config.dProtocols.sendRequestGuildInfo (0);
			}
		} else if (open == 3) {
			removeItemsShop();
			removeAllBGSHOP ();
			UIOfCharacterInfo.SetActive(false);
			inventoryGO.SetActive (true);
			shopUIGO.SetActive (true);
			lorvotro.updateCamera(0.28f, 1f);
			setupItemShop ();
		} else if(open == 5){
			UIOfCharacterInfo.SetActive(false);
			inventoryGO.SetActive (true);
			shopUIGO.SetActive (false);
			trade.tradeGo.SetActive(true);
			lorvotro.updateCamera(0.28f, 1f);
			setupItemShop ();
		}else if (open == 4) {

			UIOfCharacterInfo.SetActive(true);
			if(inventoryGO.activeSelf){
				print("Co ne ne ");
				// With the inventory open, the character panel shifts to x 230 and the camera
				// narrows to 0.28. Alone, the panel sits at 514 with a camera width of 0.638.
				lorvotro.setpositionCavans(UIOfCharacterInfo, new Vector3(230, 0 ,100));
				lorvotro.updateCamera(0.28f, 1f);
			}else{
				lorvotro.setpositionCavans(UIOfCharacterInfo, new Vector3(514, 0 ,100));
				lorvotro.updateCamera(0.638f, 1f);
			}
		} else {
			if(inventoryGO.activeSelf)
			{
				// Keeps the inventory layout when the inventory is still open; otherwise the full
				// view returns.
				openGi(1);
			}else{
				lorvotro.updateCamera(1f, 1f);
			}
		}
	}
	
	/// <summary>
	/// Clears the highlight and owner of every shop cell before a new shop is built.
	/// </summary>
	public static void removeAllBGSHOP(){
		int iio;
		for (iio = 0; iio < shopitem.Length; iio++) {
			setactive(iio,-1, 1, -1);
			InterFace.dInventoryPosShop[iio].posgoc = -1;
		}
	}
	
	/// <summary>
	/// Builds models for each active entry among the 120 shop entries.
	/// </summary>
	public static void setupItemShop(){
		int i;
		for (i = 0; i < 120; i ++ ){
			if(ItemsClass.myShopInGame[i].active){
				buildIconItems(i, 1);
			}
		}
	}
	
	/// <summary>
	/// Destroy is deferred to the end of the frame, so removing children while iterating is
	/// allowed.
	/// </summary>
	public static void removeItemsWarehouse(){
		foreach(Transform child in itemShowwarehouse.transform) {
			Destroy(child.gameObject);
		}
	}
	public static void removeItemsShop(){
		foreach(Transform child in itemShoop.transform) {
			Destroy(child.gameObject);
		}
	}
	
	//Event Clicks
	
	public  void buttonClick(string type){
		// closeinventory clears the selection and tells the server the warehouse closed if it was
		// open. closecharacterinfo mirrors it for the character panel. In both, a panel still open
		// keeps its openGi layout. openShopPerson toggles the player's own shop next to the
		// inventory.
		if(type=="closeinventory") {
			lastclick = -1;
			print("Close inven");
			if(warehouseGO.activeSelf){
				Config.dProtocols.closewarehouse();
			}
			inventoryGO.SetActive(false);
			warehouseGO.SetActive(false);
			shopUIGO.SetActive(false);
			if(UIOfCharacterInfo.activeSelf){
				openGi(4);
			}else{
				Config.phantrammanhinh = 1f;
				lorvotro.updateCamera(1f, 1f);
			}
		}else if(type == "closecharacterinfo"){
			UIOfCharacterInfo.SetActive(false);
			if(inventoryGO.activeSelf){
				openGi(1);
			}else{
				Config.phantrammanhinh = 1f;
				lorvotro.updateCamera(1f, 1f);
			}
		}else if(type == "openShopPerson"){
			if(!person.personGo.activeSelf){
				person.personGo.SetActive(true);
				lorvotro.updateCamera(0.28f, 1f);
			}else{
				person.personGo.SetActive(false);
				lorvotro.updateCamera(0.65f, 1f);
			}
		}

	}

	/// <summary>
	/// Routes each active slot below 182 to the builder for its area: below 20 equipment, 20 to 83
	/// inventory, 84 to 115 personal shop, 116 to 147 chaos, and 150 to 181 own trade side. Slots
	/// 148 and 149 are not built here, and warehouse slots are built by setupItemIconWareHouse.
	/// </summary>
	public static void showInventory(){
		//Show Player items  first
		for (int idd=0; idd<182; idd++) {
			if(ItemsClass.myArrayItem[idd].active){
				if(idd < 20){
					buildItemPlayerEquit(idd);
				}else if(idd < 84){
					buildIconItems (idd, 0);
				}else if(idd >= 84 && idd < 116){
					buildIconPersonShop(idd);
				}
				else if(idd >= 116 && idd < 148){
					buildIconChaosGolbin(idd);
				}else if(idd >= 150 && idd < 182){
					buildIconTradeOfMe(idd);
				}
			}
		}
		if(itemShow == null){
			return;
		}
	}
	/// <summary>
	/// Builds an equipment model under itemShow. Groups 5 and 6 use scale 50 and a group-specific
	/// rotation, while the rest face 180 degrees. Groups 7 to 11 get a PlayerDetail. setPosition is
	/// then called with shop 0, which takes its equipment branch because pos is below 20.
	/// </summary>
	public static void buildItemPlayerEquit(int pos){
		Vector2 xyxy = new Vector2(530, 205);
		int id = ItemsClass.myArrayItem [pos].id;
		int gr = ItemsClass.myArrayItem [pos].gr;
		int level = ItemsClass.myArrayItem [pos].level;
		
		int x = InterFace.playEQuitRender [pos].ww;
		int y = InterFace.playEQuitRender [pos].hh;
		float xpos = InterFace.playEQuitRender [pos].xx;
		float ypos = InterFace.playEQuitRender [pos].yy;
		
		string fixpos = ItemsClass.itemAr [gr].itGr [id].fixpos;
		
		string tname = "TestCon" + gr + "-" + id;
		GameObject ctest = new GameObject (tname);
		ctest.transform.SetParent (itemShow.transform);
		ctest.transform.localRotation = Quaternion.identity;
		float mscale = 60f;
		if (gr == 6) {
			mscale = 50f;
			ctest.transform.localEulerAngles = new Vector3 (0, 270, 0);
		} else if (gr == 5) {
			mscale = 50f;
			ctest.transform.localEulerAngles = new Vector3 (290, 270, 180);
		} else {
			ctest.transform.localEulerAngles = new Vector3 (0, 180, 0);
		}
		GameObject myItem;
		myItem = lorvotro.loadModelFile (ctest, "items", ItemsClass.itemAr [gr].itGr [id].file, 11, gr, id);
		if (gr > 6 && gr < 12) {
			PlayerDetail playerDetailAsDefault = myItem.AddComponent<PlayerDetail> ();
			playerDetailAsDefault.Init (Config.itemPlayer);
		}
		ctest.transform.localScale = new Vector3 (1, 1, 1);
		Vector3 size;
		size = new Vector3 ();
		
		if (myItem != null) {
			myItem.transform.localScale = new Vector3 (mscale, mscale, mscale);
			myItem.transform.localPosition = new Vector3 (0, 0, 0);
			myItem.transform.localEulerAngles = new Vector3 (0, 0, 0);
			// This needs an SMDImport child with a Renderer on the loaded model; otherwise Find or
			// GetComponent fails.
			size = myItem.transform.Find("SMDImport").gameObject.GetComponent<Renderer>().bounds.size;
		} else {
			// When no model loads, a "Miss:" line with the file name goes to chat.
			chatclass.addTextChat("Miss:" + ItemsClass.itemAr [gr].itGr [id].file, 5, 1);
		}
		setPosition(pos, ctest, myItem, 1);
	}
	/// <summary>
	/// Builds a market item under Config.chotroi.itemsgroup. setPosition with shop 6699 places it
	/// at the fixed chotroixy point.
	/// </summary>
	public static void buildIconchotroi(int pos){
		int id = 0;
		int gr = 0;
		int level = 0;
		id = Config.chotroi.itemchotroi [pos].id;
		gr = Config.chotroi.itemchotroi [pos].gr;
		level = Config.chotroi.itemchotroi [pos].level;
		int x = ItemsClass.itemAr [gr].itGr [ id].x;
		int y = ItemsClass.itemAr [gr].itGr [id].y;
		string fixpos = ItemsClass.itemAr [gr].itGr [id].fixpos;
		int scale = 2;
		GameObject myItem;
		string tname = "TestCon" + gr + "-" + id + "pos:" + pos;
		GameObject ctest = new GameObject (tname);
		ctest.transform.SetParent (Config.chotroi.itemsgroup.transform);
		ctest.transform.localRotation = Quaternion.identity;
		if (gr == 6) {
			ctest.transform.localEulerAngles = new Vector3 (0, 270, 0);
		} else if (gr == 5) {
			ctest.transform.localEulerAngles = new Vector3 (290, 270, 180);
		} else {
			ctest.transform.localEulerAngles = new Vector3 (0, 180, 0);
		}
		ctest.transform.localScale = new Vector3 (1, 1, 1);
		myItem = lorvotro.loadModelFile (ctest, "items", ItemsClass.itemAr [gr].itGr [id].file, 11, gr, id);
		if (gr > 6 && gr < 12) {
			PlayerDetail playerDetailAsDefault = myItem.AddComponent<PlayerDetail> ();
			playerDetailAsDefault.Init (Config.itemPlayer);
		}
		
		setPosition (pos, ctest, myItem, 1, 6699);
	}

	/// <summary>
	/// Builds another player's shop item under person.itemViewGo1, using shop 888.
	/// </summary>
	public static void buildIconPersonOfOther(int pos){
		int id = 0;
		int gr = 0;
		int level = 0;
		id = person.itemOtherPerson [pos].id;
		gr = person.itemOtherPerson [pos].gr;
		level = person.itemOtherPerson [pos].level;
		int x = ItemsClass.itemAr [gr].itGr [ id].x;
		int y = ItemsClass.itemAr [gr].itGr [id].y;
		string fixpos = ItemsClass.itemAr [gr].itGr [id].fixpos;
		int scale = 2;
		GameObject myItem;
		string tname = "TestCon" + gr + "-" + id + "pos:" + pos;
		GameObject ctest = new GameObject (tname);
		ctest.transform.SetParent (person.itemViewGo1.transform);
		ctest.transform.localRotation = Quaternion.identity;
		if (gr == 6) {
			ctest.transform.localEulerAngles = new Vector3 (0, 270, 0);
		} else if (gr == 5) {
			ctest.transform.localEulerAngles = new Vector3 (290, 270, 180);
		} else {
			ctest.transform.localEulerAngles = new Vector3 (0, 180, 0);
		}
		ctest.transform.localScale = new Vector3 (1, 1, 1);
		myItem = lorvotro.loadModelFile (ctest, "items", ItemsClass.itemAr [gr].itGr [id].file, 11, gr, id);
		if (gr > 6 && gr < 12) {
			PlayerDetail playerDetailAsDefault = myItem.AddComponent<PlayerDetail> ();
			playerDetailAsDefault.Init (Config.itemPlayer);
		}
		
		setPosition (pos, ctest, myItem, 1, 888);
	}
	/// <summary>
	/// Builds the other trader's item under trade.itemstrade1, using shop 999.
	/// </summary>
	public static void buildIconTradeOfOther(int pos){
		int id = 0;
		int gr = 0;
		int level = 0;
		id = trade.itemsPlayerTrade1 [pos].id;
		gr = trade.itemsPlayerTrade1 [pos].gr;
		level = trade.itemsPlayerTrade1 [pos].level;
		int x = ItemsClass.itemAr [gr].itGr [ id].x;
		int y = ItemsClass.itemAr [gr].itGr [id].y;
		string fixpos = ItemsClass.itemAr [gr].itGr [id].fixpos;
		int scale = 2;
		GameObject myItem;
		string tname = "TestCon" + gr + "-" + id + "pos:" + pos;
		GameObject ctest = new GameObject (tname);
		ctest.transform.SetParent (trade.itemstrade1.transform);
		ctest.transform.localRotation = Quaternion.identity;
		if (gr == 6) {
			ctest.transform.localEulerAngles = new Vector3 (0, 270, 0);
		} else if (gr == 5) {
			ctest.transform.localEulerAngles = new Vector3 (290, 270, 180);
		} else {
			ctest.transform.localEulerAngles = new Vector3 (0, 180, 0);
		}
		ctest.transform.localScale = new Vector3 (1, 1, 1);
		myItem = lorvotro.loadModelFile (ctest, "items", ItemsClass.itemAr [gr].itGr [id].file, 11, gr, id);
		if (gr > 6 && gr < 12) {
			PlayerDetail playerDetailAsDefault = myItem.AddComponent<PlayerDetail> ();
			playerDetailAsDefault.Init (Config.itemPlayer);
		}
		
		setPosition (pos, ctest, myItem, 1, 999);
	}
	/// <summary>
	/// Builds the player's own trade-side item, slots 150 to 181, under trade.itemstrade2.
	/// </summary>
	public static void buildIconTradeOfMe(int pos){
		int id = 0;
		int gr = 0;
		int level = 0;
		id = ItemsClass.myArrayItem [pos].id;
		gr = ItemsClass.myArrayItem [pos].gr;
		level = ItemsClass.myArrayItem [pos].level;
		int x = ItemsClass.itemAr [gr].itGr [ id].x;
		int y = ItemsClass.itemAr [gr].itGr [id].y;
		string fixpos = ItemsClass.itemAr [gr].itGr [id].fixpos;
		int scale = 2;
		GameObject myItem;
		string tname = "TestCon" + gr + "-" + id + "pos:" + pos;
		GameObject ctest = new GameObject (tname);
		ctest.transform.SetParent (trade.itemstrade2.transform);
		ctest.transform.localRotation = Quaternion.identity;
		if (gr == 6) {
			ctest.transform.localEulerAngles = new Vector3 (0, 270, 0);
		} else if (gr == 5) {
			ctest.transform.localEulerAngles = new Vector3 (290, 270, 180);
		} else {
			ctest.transform.localEulerAngles = new Vector3 (0, 180, 0);
		}
		ctest.transform.localScale = new Vector3 (1, 1, 1);
		myItem = lorvotro.loadModelFile (ctest, "items", ItemsClass.itemAr [gr].itGr [id].file, 11, gr, id);
		if (gr > 6 && gr < 12) {
			PlayerDetail playerDetailAsDefault = myItem.AddComponent<PlayerDetail> ();
			playerDetailAsDefault.Init (Config.itemPlayer);
		}
		
		setPosition (pos, ctest, myItem, 1, 0);
	}
	/// <summary>
	/// Builds a chaos slot item, slots 116 to 147, under chaosGolbin.itemsChaos.
	/// </summary>
	public static void buildIconChaosGolbin(int pos){
		int id = 0;
		int gr = 0;
		int level = 0;
		id = ItemsClass.myArrayItem [pos].id;
		gr = ItemsClass.myArrayItem [pos].gr;
		level = ItemsClass.myArrayItem [pos].level;
		int x = ItemsClass.itemAr [gr].itGr [ id].x;
		int y = ItemsClass.itemAr [gr].itGr [id].y;
		string fixpos = ItemsClass.itemAr [gr].itGr [id].fixpos;
		int scale = 2;
		GameObject myItem;
		string tname = "TestCon" + gr + "-" + id + "pos:" + pos;
		GameObject ctest = new GameObject (tname);
		ctest.transform.SetParent (chaosGolbin.itemsChaos.transform);
		ctest.transform.localRotation = Quaternion.identity;
		if (gr == 6) {
			ctest.transform.localEulerAngles = new Vector3 (0, 270, 0);
		} else if (gr == 5) {
			ctest.transform.localEulerAngles = new Vector3 (290, 270, 180);
		} else {
			ctest.transform.localEulerAngles = new Vector3 (0, 180, 0);
		}
		ctest.transform.localScale = new Vector3 (1, 1, 1);
		myItem = lorvotro.loadModelFile (ctest, "items", ItemsClass.itemAr [gr].itGr [id].file, 11, gr, id);
		if (gr > 6 && gr < 12) {
			PlayerDetail playerDetailAsDefault = myItem.AddComponent<PlayerDetail> ();
			playerDetailAsDefault.Init (Config.itemPlayer);
		}
		
		setPosition (pos, ctest, myItem, 1, 0);
	}
	/// <summary>
	/// Builds a personal shop item, slots 84 to 115, under person.itemViewGo.
	/// </summary>
	public static void buildIconPersonShop(int pos){
		int id = 0;
		int gr = 0;
		int level = 0;
		id = ItemsClass.myArrayItem [pos].id;
		gr = ItemsClass.myArrayItem [pos].gr;
		level = ItemsClass.myArrayItem [pos].level;
		int x = ItemsClass.itemAr [gr].itGr [ id].x;
		int y = ItemsClass.itemAr [gr].itGr [id].y;
		string fixpos = ItemsClass.itemAr [gr].itGr [id].fixpos;
		int scale = 2;
		GameObject myItem;
		string tname = "TestCon" + gr + "-" + id + "pos:" + pos;
		GameObject ctest = new GameObject (tname);
		ctest.transform.SetParent (person.itemViewGo.transform);
		ctest.transform.localRotation = Quaternion.identity;
		if (gr == 6) {
			ctest.transform.localEulerAngles = new Vector3 (0, 270, 0);
		} else if (gr == 5) {
			ctest.transform.localEulerAngles = new Vector3 (290, 270, 180);
		} else {
			ctest.transform.localEulerAngles = new Vector3 (0, 180, 0);
		}
		ctest.transform.localScale = new Vector3 (1, 1, 1);
		myItem = lorvotro.loadModelFile (ctest, "items", ItemsClass.itemAr [gr].itGr [id].file, 11, gr, id);
		if (gr > 6 && gr < 12) {
			PlayerDetail playerDetailAsDefault = myItem.AddComponent<PlayerDetail> ();
			playerDetailAsDefault.Init (Config.itemPlayer);
		}
		
		setPosition (pos, ctest, myItem, 1, 0);
	}
	/// <summary>
	/// The source array is the shop list when shop is 1 and the player's items otherwise. The
	/// parent is chosen by shop and slot: shop, warehouse (250 and up), personal shop (84 to 115),
	/// chaos (116 to 147) or else itemShow. Groups 7 to 11 get PlayerDetail, and setPosition is
	/// called with shader 1 so materials are set up.
	/// </summary>
	public static void buildIconItems(int pos, int shop = 0){
		int id = 0;
		int gr = 0;
		int level = 0;
		if (shop != 1) {
			id = ItemsClass.myArrayItem [pos].id;
			gr = ItemsClass.myArrayItem [pos].gr;
			level = ItemsClass.myArrayItem [pos].level;
		} else {
			id = ItemsClass.myShopInGame [pos].id;
			gr = ItemsClass.myShopInGame [pos].gr;
			level = ItemsClass.myShopInGame [pos].level;
		}
		int x = ItemsClass.itemAr [gr].itGr [ id].x;
		int y = ItemsClass.itemAr [gr].itGr [id].y;
		string fixpos = ItemsClass.itemAr [gr].itGr [id].fixpos;
		int scale = 2;
		GameObject myItem;
		string tname = "TestCon" + gr + "-" + id + "pos:" + pos;
		GameObject ctest = new GameObject (tname);
		if (shop == 1) {
			ctest.transform.SetParent (itemShoop.transform);
		} else if (pos >= 250) {
			ctest.transform.SetParent (itemShowwarehouse.transform);
		} else if (pos >= 84 && pos < 116) {
			ctest.transform.SetParent (person.itemViewGo.transform);
		} else if (pos >= 116 && pos < 148) {
			ctest.transform.SetParent (chaosGolbin.itemsChaos.transform);
		} else {
			ctest.transform.SetParent (itemShow.transform);
		}
		ctest.transform.localRotation = Quaternion.identity;
		if (gr == 6) {
			ctest.transform.localEulerAngles = new Vector3 (0, 270, 0);
		} else if (gr == 5) {
			ctest.transform.localEulerAngles = new Vector3 (290, 270, 180);
		} else {
			ctest.transform.localEulerAngles = new Vector3 (0, 180, 0);
		}
		ctest.transform.localScale = new Vector3 (1, 1, 1);
		myItem = lorvotro.loadModelFile (ctest, "items", ItemsClass.itemAr [gr].itGr [id].file, 11, gr, id);
		if (gr > 6 && gr < 12) {
			PlayerDetail playerDetailAsDefault = myItem.AddComponent<PlayerDetail> ();
			playerDetailAsDefault.Init (Config.itemPlayer);
		}
		setPosition (pos, ctest, myItem, 1, shop);
	}
	/// <summary>
	/// Keeps the auto state in step, hides the tooltip background when nothing is selected, runs
	/// the chat and chaos updates, and spins the selected model at rotSpeed, 200 degrees per
	/// second, around world y. The array is chosen by the first set flag in the order shop, other
	/// trade, market, other person; otherwise the player's own items are used.
	/// </summary>
	private void Update () {
		if(autois && !Config.isAuto){
			huyAuto();
		}
		if (lastclick == -1) {
			if(bgitemtoptip.activeSelf){
				bgitemtoptip.SetActive (false);
			}
		}

		chatclass.showText ();
		chaosGolbin.updateMe ();
		if (lastclick != -1) {
			if (showInfoOfItemsShop) {
				if(ItemsClass.myShopInGame [lastclick].go != null){
					ItemsClass.myShopInGame [lastclick].go.transform.Rotate (0, rotSpeed * Time.deltaTime, 0, Space.World);
				}
			} else if (showinfotradeother){
				if (trade.itemsPlayerTrade1 [lastclick].go != null) {
					trade.itemsPlayerTrade1 [lastclick].go.transform.Rotate (0, rotSpeed * Time.deltaTime, 0, Space.World);
				}
			}else if (showInfoOfItemChoTroi){
				if (Config.chotroi.itemchotroi [lastclick].go != null) {
					Config.chotroi.itemchotroi [lastclick].go.transform.Rotate (0, rotSpeed * Time.deltaTime, 0, Space.World);
				}
			}else if (showinfopersonother){
				if (person.itemOtherPerson [lastclick].go != null) {
					person.itemOtherPerson [lastclick].go.transform.Rotate (0, rotSpeed * Time.deltaTime, 0, Space.World);
				}
			} else {
				if (ItemsClass.myArrayItem [lastclick].go != null) {
					ItemsClass.myArrayItem [lastclick].go.transform.Rotate (0, rotSpeed * Time.deltaTime, 0, Space.World);
				}
			}
			
		}
		
	}
	/// <summary>
	/// active -1 gives alpha 0. Otherwise the alpha is 0.3, with the colour from
	/// lorvotro.getColor(pos) when pos is not -1.
	/// </summary>
	public static void setactiveequit(GameObject go, int active, int pos){
		if (active == -1) {
			lorvotro.changeColor(go, "003399", 0f);
		}else{
			string mssss = "003399";
			if(pos != -1){
				mssss = lorvotro.getColor(pos);
			}
			lorvotro.changeColor(go, mssss, 0.3f);
		}
	}
	/// <summary>
	/// Colours a grid cell: alpha 0 when active is -1, otherwise 0.3. shop 1, 888 and 999 pick the
	/// shop, person and trade cell tables; any other value picks homcanhanpos, which alone uses
	/// lorvotro.getColor(posthat) when posthat is given. Any exception, such as an index outside
	/// the table, is caught and the position is printed.
	/// </summary>
	public static void setactive(int pos, int active, int shop = 0, int posthat = -1) {
		try{
			if (active == -1) {
				if(shop == 1){
					lorvotro.changeColor(shopitem [pos].go, "003399", 0f);
				}else if(shop == 888){
					lorvotro.changeColor(personitem [pos].go, "003399", 0f);
				}else if(shop == 999){
					lorvotro.changeColor(tradeitem [pos].go, "003399", 0f);
				}else{
					lorvotro.changeColor(homcanhanpos [pos].go, "003399", 0f);
				}
			} else {
				if(shop == 1){
					lorvotro.changeColor(shopitem [pos].go, "003399", 0.3f);
				}else if(shop == 888){
					lorvotro.changeColor(personitem [pos].go, "003399", 0.3f);
				}else if(shop == 999){
					lorvotro.changeColor(tradeitem [pos].go, "003399", 0.3f);
				}else{
					string mssss = "003399";
					if(posthat != -1){
						mssss = lorvotro.getColor(posthat);
					}
					lorvotro.changeColor(homcanhanpos [pos].go, mssss, 0.3f);
				}
			}
		}catch{
			print ("Loi o pos:" + pos);
		}
	}
	public static void battatmanhinh(){
		tatmanhinh.SetActive (!tatmanhinh.activeSelf);
	}
	public static void settext(string te){
		tatmanhinh.transform.Find ("Text").GetComponent<Text> ().text = te;
	}
	/*Cac ham tien ich khac*/
	public static void resetItemsPosAgle(int pos){
		// Puts the selected model back to its display rotation after Update spun it, working on
		// the item in lastclick. The array follows the same flag order as Update. A model with
		// rotateUIEnable takes rotateUI. Otherwise groups 6 and 5 have fixed angles, groups below
		// 5 use (0, 0, 195) for type 11 and (285, 270, 0) for other types, and the rest face 180
		// degrees. Without a model it only prints.
		if (showInfoOfItemsShop) {
			if(ItemsClass.myShopInGame[lastclick].go == null){
				print ("Loi ko tim thay :" + lastclick);
				return;
			}
			if (ItemsClass.itemAr [ItemsClass.myShopInGame [lastclick].gr].itGr [ItemsClass.myShopInGame [lastclick].id].rotateUIEnable) {
				ItemsClass.myShopInGame [lastclick].go.transform.localEulerAngles = ItemsClass.itemAr [ItemsClass.myShopInGame [lastclick].gr].itGr [ItemsClass.myShopInGame [lastclick].id].rotateUI;
			} else if (ItemsClass.myShopInGame [lastclick].gr == 6) {
				ItemsClass.myShopInGame [lastclick].go.transform.localEulerAngles = new Vector3 (0, 270, 0);
			} else if (ItemsClass.myShopInGame [lastclick].gr == 5) {
				ItemsClass.myShopInGame [lastclick].go.transform.localEulerAngles = new Vector3 (290, 270, 180);
			} else if (ItemsClass.myShopInGame [lastclick].gr < 5) {
				bool checker = false;
				if(ItemsClass.myShopInGame [lastclick].type == 11){
					ItemsClass.myShopInGame [lastclick].go.transform.localEulerAngles = new Vector3 (0, 0, 195);
					checker = true;
				}
				if(!checker){
					ItemsClass.myShopInGame [lastclick].go.transform.localEulerAngles = new Vector3 (285, 270, 0);
				}
			} else {
				ItemsClass.myShopInGame [lastclick].go.transform.localEulerAngles = new Vector3 (0, 180, 0);
			}
		}else if (showinfotradeother) {
			if(trade.itemsPlayerTrade1[lastclick].go == null){
				print ("Loi ko tim thay :" + lastclick);
				return;
			}
			if (ItemsClass.itemAr [trade.itemsPlayerTrade1 [lastclick].gr].itGr [trade.itemsPlayerTrade1 [lastclick].id].rotateUIEnable) {
				trade.itemsPlayerTrade1 [lastclick].go.transform.localEulerAngles = ItemsClass.itemAr [trade.itemsPlayerTrade1 [lastclick].gr].itGr [trade.itemsPlayerTrade1 [lastclick].id].rotateUI;
			} else if (trade.itemsPlayerTrade1 [lastclick].gr == 6) {
				trade.itemsPlayerTrade1 [lastclick].go.transform.localEulerAngles = new Vector3 (0, 270, 0);
			} else if (trade.itemsPlayerTrade1 [lastclick].gr == 5) {
				trade.itemsPlayerTrade1 [lastclick].go.transform.localEulerAngles = new Vector3 (290, 270, 180);
			} else if (trade.itemsPlayerTrade1 [lastclick].gr < 5) {
				bool checker = false;
				if(trade.itemsPlayerTrade1 [lastclick].type == 11){
					trade.itemsPlayerTrade1 [lastclick].go.transform.localEulerAngles = new Vector3 (0, 0, 195);
					checker = true;
				}
				if(!checker){
					trade.itemsPlayerTrade1 [lastclick].go.transform.localEulerAngles = new Vector3 (285, 270, 0);
				}
			} else {
				trade.itemsPlayerTrade1 [lastclick].go.transform.localEulerAngles = new Vector3 (0, 180, 0);
			}
		}else if (showInfoOfItemChoTroi) {
			if(Config.chotroi.itemchotroi [lastclick].go == null){
				print ("Loi ko tim thay :" + lastclick);
				return;
			}
			if (ItemsClass.itemAr [Config.chotroi.itemchotroi [lastclick].gr].itGr [Config.chotroi.itemchotroi [lastclick].id].rotateUIEnable) {
				Config.chotroi.itemchotroi [lastclick].go.transform.localEulerAngles = ItemsClass.itemAr [Config.chotroi.itemchotroi [lastclick].gr].itGr [Config.chotroi.itemchotroi [lastclick].id].rotateUI;
			} else if (Config.chotroi.itemchotroi [lastclick].gr == 6) {
				Config.chotroi.itemchotroi [lastclick].go.transform.localEulerAngles = new Vector3 (0, 270, 0);
			} else if (Config.chotroi.itemchotroi [lastclick].gr == 5) {
				Config.chotroi.itemchotroi [lastclick].go.transform.localEulerAngles = new Vector3 (290, 270, 180);
			} else if (Config.chotroi.itemchotroi [lastclick].gr < 5) {
				bool checker = false;
				if(Config.chotroi.itemchotroi [lastclick].type == 11){
					Config.chotroi.itemchotroi [lastclick].go.transform.localEulerAngles = new Vector3 (0, 0, 195);
					checker = true;
				}
				if(!checker){
					Config.chotroi.itemchotroi [lastclick].go.transform.localEulerAngles = new Vector3 (285, 270, 0);
				}
			} else {
				Config.chotroi.itemchotroi [lastclick].go.transform.localEulerAngles = new Vector3 (0, 180, 0);
			}
		}
		else if (showinfopersonother) {
			if(person.itemOtherPerson [lastclick].go == null){
				print ("Loi ko tim thay :" + lastclick);
				return;
			}
			if (ItemsClass.itemAr [person.itemOtherPerson [lastclick].gr].itGr [person.itemOtherPerson [lastclick].id].rotateUIEnable) {
				person.itemOtherPerson [lastclick].go.transform.localEulerAngles = ItemsClass.itemAr [person.itemOtherPerson [lastclick].gr].itGr [person.itemOtherPerson [lastclick].id].rotateUI;
			} else if (person.itemOtherPerson [lastclick].gr == 6) {
				person.itemOtherPerson [lastclick].go.transform.localEulerAngles = new Vector3 (0, 270, 0);
			} else if (person.itemOtherPerson [lastclick].gr == 5) {
				person.itemOtherPerson [lastclick].go.transform.localEulerAngles = new Vector3 (290, 270, 180);
			} else if (person.itemOtherPerson [lastclick].gr < 5) {
				bool checker = false;
				if(person.itemOtherPerson [lastclick].type == 11){
					person.itemOtherPerson [lastclick].go.transform.localEulerAngles = new Vector3 (0, 0, 195);
					checker = true;
				}
				if(!checker){
					person.itemOtherPerson [lastclick].go.transform.localEulerAngles = new Vector3 (285, 270, 0);
				}
			} else {
				person.itemOtherPerson [lastclick].go.transform.localEulerAngles = new Vector3 (0, 180, 0);
			}
		}else {
			if(ItemsClass.myArrayItem[lastclick].go == null){
				print ("Loi ko tim thay :" + lastclick);
				return;
			}
			if (ItemsClass.itemAr [ItemsClass.myArrayItem [lastclick].gr].itGr [ItemsClass.myArrayItem [lastclick].id].rotateUIEnable) {
				ItemsClass.myArrayItem [lastclick].go.transform.localEulerAngles = ItemsClass.itemAr [ItemsClass.myArrayItem [lastclick].gr].itGr [ItemsClass.myArrayItem [lastclick].id].rotateUI;
			} else if (ItemsClass.myArrayItem [lastclick].gr == 6) {
				ItemsClass.myArrayItem [lastclick].go.transform.localEulerAngles = new Vector3 (0, 270, 0);
			} else if (ItemsClass.myArrayItem [lastclick].gr == 5) {
				ItemsClass.myArrayItem [lastclick].go.transform.localEulerAngles = new Vector3 (285, 270, 0);
			} else if (ItemsClass.myArrayItem [lastclick].gr < 5) {
				bool checker = false;
				if(ItemsClass.myArrayItem [lastclick].type == 11){
					ItemsClass.myArrayItem [lastclick].go.transform.localEulerAngles = new Vector3 (0, 0, 195);
					checker = true;
				}
				if(!checker){
					ItemsClass.myArrayItem [lastclick].go.transform.localEulerAngles = new Vector3 (285, 270, 0);
				}
			} else {
				ItemsClass.myArrayItem [lastclick].go.transform.localEulerAngles = new Vector3 (0, 180, 0);
			}
		}
	}
	/// <summary>
	/// Records isshop. A click within 0.3 seconds of the previous one marks the tooltip for
	/// lastclick and returns true without moving lastClickTime. Otherwise it stores the time and
	/// returns false, so a third quick click is measured from the first.
	/// </summary>
	public static bool checkDoubleClick(int isshop = 0) {
		clickshop = isshop;
		if (Time.time - lastClickTime < 0.3) {
			print ("Double Click " + lastclick);
			itemClickTipTop = lastclick;
			showInfoOfItems = true;
			showTopTip ();
			if (isshop == 1) {
				showInfoOfItemsShop = true;
			} else {
				showInfoOfItemsShop = false;
			}
			return true;
		} else {
			lastClickTime = Time.time;
			return false;
		}
	}
	public static void showTopTip(){
	}
	public static void checkClickChotroifun(int gi){
		checkClickChotroi (gi);
	}
	/// <summary>
	/// The server reply carries d. When d is -1, the drop that checkClick held back is replayed
	/// with the saved arguments and the saved lastclick. statecheck is still 1 at that point, so
	/// the replay skips the double-click exit and the server request, then clears statecheck and
	/// completes the move.
	/// </summary>
	public static void checksudungvukhiclickdone(System.Xml.XmlAttributeCollection xxx){
		int d = int.Parse (xxx["d"].Value);
		if (d == -1) {
			lastclick = temp_lastclick;
			checkClick(temp_i, temp_j, temp_fro, temp_shop);
		}
	}
	/// <summary>
	/// Main click handler for item grids and equipment. Clicks on the shop, trade and person grids
	/// only select. For the player's own slots, the first click selects the item that owns the
	/// cell. A click on an equipment slot with an item held is first checked by the server. Any
	/// other click with an item held tries a jewel use or a move and then clears the selection. i
	/// and j are the clicked row and column, and fro is the slot index.
	/// </summary>
	public static void checkClick		(int i, int j, int fro, int shop) {
		temp_lastclick = lastclick;
		// Clicks within 0.1 seconds of closeTopTip are dropped.
		if (Time.time - timeCheck < 0.1) {
			return;
		}
		if (shop == 1) {
			checkClickShop(fro);
		} else if (shop == 999) {
			checkClickTradeOther(fro);
		} else if (shop == 888) {
			checkClickPersonOther(fro);
		} else {
			// A double click only opens the tooltip, unless this is a replayed equipment drop.
			if(checkDoubleClick(shop) && statecheck != 1){
				return;
			}
			// Dropping a held item on a different equipment slot is deferred. The arguments are
			// saved, the server is asked, and the selection is cleared until
			// checksudungvukhiclickdone replays the click.
			if (fro < 20 && statecheck != 1 && fro != lastclick && lastclick != -1) {
				temp_i = i;
				temp_j = j;
				temp_fro = fro;
				temp_shop = shop;
				statecheck = 1;
				resetItemsPosAgle (fro);
				Config.dProtocols.checkSuDungItems(fro, lastclick);
				lastclick = -1;
				return;
			}
			print ("Passsssss nao ");
			// From here on the click is handled locally, so the pending state and the foreign-list
			// flags are cleared.
			statecheck = 0;
			showinfotradeother = false;
			showInfoOfItemsShop = false;
			showinfopersonother = false;
			if (lastclick != -1) {
				resetItemsPosAgle(fro);
				print ("DKMMMM???");
				// A group-14 item with id 16, 17, 18 or 203 and up, dropped on an occupied
				// inventory cell, is sent as a jewel use on the item that owns that cell. Any
				// other group-14 item dropped on an occupied cell just drops the selection.
				if (lastclick >= 20 && lastclick < 84 && fro >= 20 && fro < 84) {
					int iditem = ItemsClass.myArrayItem[lastclick].id;
					int gritem = ItemsClass.myArrayItem[lastclick].gr;
					if(gritem == 14 && InterFace.dInventoryPos[fro].posgoc != -1){
						if(iditem == 16 || iditem == 17 || iditem == 18 || iditem >= 203){
							Config.dProtocols.sendDapJewel(lastclick, InterFace.dInventoryPos[fro].posgoc);
						}
						lastclick = -1;
						return;
					}
				}
				print("last click la :" + lastclick + "???" + InterFace.dInventoryPos[fro].posgoc + "???" +  fro);
				// Clicking the top-left cell of the held item again deselects it.
				if (lastclick == InterFace.dInventoryPos[fro].posgoc &&  fro == InterFace.dInventoryPos[fro].posgoc) {
					lastclick = -1;
					return;
				} else {
					if (lastclick != -1) {
						// Reached when the clicked cell is empty or is not the top-left cell of
						// its owner. An active item whose top-left is the clicked slot also ends
						// the move.
						if (InterFace.dInventoryPos [fro].posgoc == -1 || InterFace.dInventoryPos [fro].posgoc != fro) {
							
							if (ItemsClass.myArrayItem [fro].active) {
								lastclick = -1;
								return;
							}
							// Takes the held item's footprint of x columns by y rows from its
							// catalogue entry.
							if (InterFace.dInventoryPos [fro].posgoc != lastclick || fro != InterFace.dInventoryPos [fro].posgoc) {
								int id = ItemsClass.myArrayItem [lastclick].id;
								int gr = ItemsClass.myArrayItem [lastclick].gr;
								int x = ItemsClass.itemAr [gr].itGr [id].x;
								int y = ItemsClass.itemAr [gr].itGr [id].y;
								
								if(true){
									// Footprint end plus drop column/row is checked against the
									// grid size: 8x8 for the inventory, 8x4 for the personal shop
									// and 8x14 for the warehouse.
									// With x = 2 and j = 7, xx = 9 > 8, so the drop is refused.
									// Because the check uses > rather than >=, an end exactly on
									// the edge still passes to
									// checkXemDatDuocKhongForInventoryCharacter, which does the
									// cell-by-cell test.
									int xx = x + j;
									int yy = y + i;
									int scx = 8;
									int scy = 8;
									if(fro >= 250){
										scx = 8;
										scy = 14;
									}else if(fro >= 84 && fro < 116){
										scy = 4;
									}
									// Grid targets (20 and up) are checked for size and free
									// cells. Equipment targets (below 20) are checked for slot
									// fit, usability and weapon rules.
									if(fro >= 20){
										if(xx > scx || yy > scy){
											print("Khong dat duoc");
											lastclick = -1;
											return;
										}
										if(!Config.velvevelItemClass.checkXemDatDuocKhongForInventoryCharacter(fro, id, gr, 8, 14, 0, lastclick)){
											print ("ko dat dc");
											lastclick = -1;
											return;
										}
									}else{
										// The item must belong to this slot. Slot 11 also takes
										// slot-10 items, and slot 1 takes slot-0 items. Any other
										// mismatch ends the move.
										if(fro != ItemsClass.itemAr[gr].itGr[id].slot){
											print ("Check di nao nao ");
											if(fro == 11 && ItemsClass.itemAr[gr].itGr[id].slot == 10){
												
											}else if(fro == 1 && ItemsClass.itemAr[gr].itGr[id].slot == 0){
												print ("Su dung duoc vu khi 2 tay la kiem");
											}else{
												lastclick = -1;
												print ("Thoat");
												return;
											}
										}
										if(!lorvotro.checkSudungDuocItemsNayKhong(lastclick)){
											lastclick = -1;
											print ("Khong su dung duoc.");
											return;
										}
										// While tayrf or daumglogo is hidden (see updateRF and
										// updateMG), slots 5 and 2 refuse the drop and lastclick
										// stays set.
										if(fro == 5 && !tayrf.activeSelf){
											return;
										}else if(fro == 2 && !daumglogo.activeSelf){
											return;
										}
										print ("Kiem tra vu khi nao :" + ItemsClass.myArrayItem[0].active + "/" + ItemsClass.myArrayItem[1].active);
										if(fro == 0 || fro == 1){
											print ("Gi day :" + myPlayerStruct._pObject.cClass);
											bool isunlimited = false;
											// Character classes 16 to 19, 48 to 50, 80 to 89 and
											// 90 to 99 may put a weapon in either hand. For every
											// other class the item's own slot must match the hand.
											if(myPlayerStruct._pObject.cClass >=16 && myPlayerStruct._pObject.cClass < 20  || myPlayerStruct._pObject.cClass >= 48 && myPlayerStruct._pObject.cClass < 51 || myPlayerStruct._pObject.cClass >= 90 && myPlayerStruct._pObject.cClass < 100 || myPlayerStruct._pObject.cClass >= 80 && myPlayerStruct._pObject.cClass < 90){
												isunlimited = true;
											}
											bool dangsudungvukhihaydao = false;
											bool isvukhi2taydangsudung = false;
											bool volysudung = false;
											bool islefwinga = false;
											if(ItemsClass.myArrayItem[0].active){
												dangsudungvukhihaydao = true;
												if(ItemsClass.myArrayItem[0].gr == 4){
													volysudung = true;
												}
												if(ItemsClass.myArrayItem[0].hand == 2){
													isvukhi2taydangsudung = true;
												}
											}
											if(ItemsClass.myArrayItem[1].active){
												dangsudungvukhihaydao = true;
												if(ItemsClass.myArrayItem[1].gr == 4){
													islefwinga = true;
												}
												if(ItemsClass.myArrayItem[1].hand == 2){
													isvukhi2taydangsudung = true;
												}
											}
											// A two-handed item in either hand blocks both hands.
											// A two-handed item cannot be added while any weapon
											// is held.
											if(isvukhi2taydangsudung){
												print ("Player dang su dung vu khi 2 tay roi. Khong the cam them gi duoc nua.");
												lastclick = -1;
												return;
											}
											if(ItemsClass.myArrayItem[lastclick].hand == 2 && dangsudungvukhihaydao){
												lastclick = -1;
												print ("Ban dang co vu khi roi. Khong the mang theo vu khi 2 tay");
												return;
											}
											if(!isunlimited){
												if(fro == 0 || fro == 1){
													if(ItemsClass.myArrayItem[lastclick].slot != fro){
														print ("Ban khong duoc phep su dung nhu vay" + ItemsClass.myArrayItem[lastclick].slot + "/" + fro);
														lastclick = -1;
														return;
													}
												}
											}
											bool isNgat = false;
											bool islef = false;
											int xvf = -1;
											int nnb = -1;
											// Reads the item in the opposite hand. A group-4 item
											// with id 16 there allows the left-hand case, and one
											// with id 8 allows the right-hand case below.
											switch (fro) {
											case 0:
												xvf = ItemsClass.myArrayItem[1].id;
												nnb = ItemsClass.myArrayItem[1].gr;
												break;
											case 1:
												xvf = ItemsClass.myArrayItem[0].id;
												nnb = ItemsClass.myArrayItem[0].gr;
												break;
											}
											print("ID la " + xvf + "/" + nnb);
											if(nnb == 4 && xvf == 16){
												islef = true;
											}
											if(nnb == 4 && xvf == 8){
												isNgat = true;
											}
											// Hand 0 is refused while slot 0 already holds a
											// group-4 item, unless the other hand holds group 4 id
											// 8. Hand 1 is refused while slot 1 holds a group-4
											// item, unless the other hand holds group 4 id 16.
											switch (fro) {
											case 0:
												if(volysudung && !isNgat ){
													lastclick = -1;
													print ("Da su dung cung roi. Khong su dung duoc gi nua");
													return;
												}
												break;
											case 1:
												if(islefwinga && !islef){
													lastclick = -1;
													print ("Da su dung no roi. Khong su dung duoc cung nua.");
													return;
												}
												break;
											}			
										}
									}
									
									// Read before the move, while lastclick still names the source
									// record.
									bool chekcer = Config.velvevelItemClass.checkIsNumshow (lastclick);
									// The source cells are cleared while the record at lastclick
									// still holds the item's id and group, which give the
									// footprint.
									removebgcolor (lastclick);
									// Reparenting uses the model still stored at lastclick, before
									// changePosItems moves the record.
									changeGameObjectParent (lastclick, fro);
									Config.velvevelItemClass.changePosItems (lastclick, fro);
									// setPosition now finds the moved record and its model at fro
									// and marks the new footprint.
									changePosItemsTo (fro);
									fixTitleIconItem (lastclick, fro);
									// Potion totals change only when the item crosses between the
									// warehouse and the slots below 84.
									if(chekcer){
										if((lastclick >= 250 && fro < 84) || (lastclick < 84 && fro >= 250))
										{
											updateMauManaSD();
										}
									}
									print("check go:" + ItemsClass.myArrayItem[lastclick].go + "?" + ItemsClass.myArrayItem[fro].go);
									lastclick = -1;
								}
							} else {
								// The clicked cell is the top-left of another item, so that item
								// becomes the selection.
								lastclick = InterFace.dInventoryPos [fro].posgoc;		
							}
						} else {
							lastclick = InterFace.dInventoryPos [fro].posgoc;		
						}		
					} else {
						lastclick = InterFace.dInventoryPos [fro].posgoc;		
					}
				}
			} else  {
				// With nothing held, the cell's owner is selected, or -1 for an empty cell.
				lastclick = InterFace.dInventoryPos [fro].posgoc;		
			}
		}
	}

	/// <summary>
	/// Returns false when nothing is held or the tooltip background is showing. Otherwise it
	/// returns true whether or not the drop is allowed, after either sending the drop request or
	/// showing message 183. The selection is cleared in both cases.
	/// </summary>
	public static bool checkVutItems()
	{
		if (lastclick == -1 || bgitemtoptip.activeSelf) {
			return false;
		}
		if(checkvutdo()){
			Config.dProtocols.vutdorangoai(lastclick);
			lastclick = -1;
		}else{
			chatclass.addTextChat(textGame.arrThongBao[183].msg, 1, 5);
			lastclick = -1;
		}
		return true;
	}
	/// <summary>
	/// Refuses excellent items, items above level 10, items whose pos is below 20 and slots outside
	/// 20 to 84. For groups 12, 13 and 14, it also requires the catalogue's nem field to be "1". A
	/// refusal clears lastclick. An inactive slot returns false and leaves lastclick as it was.
	/// </summary>
	public static bool checkvutdo(){
		if (lastclick != -1) {
			if(ItemsClass.myArrayItem[lastclick].active){
				if(ItemsClass.myArrayItem[lastclick].exl == 1 || ItemsClass.myArrayItem[lastclick].level > 10 || ItemsClass.myArrayItem[lastclick].pos < 20){
					lastclick = -1;
					return false;
				}
				if(lastclick < 20 || lastclick > 84){
					lastclick = -1;
					return false;
				}
				if(ItemsClass.myArrayItem[lastclick].gr == 12 || ItemsClass.myArrayItem[lastclick].gr == 13  || ItemsClass.myArrayItem[lastclick].gr == 14){
					if(ItemsClass.itemAr[ItemsClass.myArrayItem[lastclick].gr].itGr[ItemsClass.myArrayItem[lastclick].id].nem != "1"){
						lastclick = -1;
						return false;
					}
				}
				return true;
			}
			return false;
		}
		return false;
	}
	/// <summary>
	/// Moves the model's transform to the container of the destination area, covering moves into
	/// and out of chaos, own trade (also updating trade.disBip), personal shop and warehouse. Moves
	/// inside one area keep their parent.
	/// </summary>
	public static void changeGameObjectParent(int from, int to){
		if (from < 116 && to >= 116 && to < 148) {
			ItemsClass.myArrayItem[from].go.transform.SetParent(chaosGolbin.itemsChaos.transform);
		} else if (from >= 116 && from < 148 && to >= 20 && to < 84) {
			ItemsClass.myArrayItem[from].go.transform.SetParent(itemShow.transform);
		} else if (from < 150 && to >= 150 && to < 182) {
			trade.disBip();
			ItemsClass.myArrayItem[from].go.transform.SetParent(trade.itemstrade2.transform);
		} else if (from >= 150 && from < 182 && to >= 20 && to < 84) {
			trade.disBip();
			ItemsClass.myArrayItem[from].go.transform.SetParent(itemShow.transform);
		} else if (from < 84 && to >= 84 && to < 116) {
			ItemsClass.myArrayItem[from].go.transform.SetParent(person.itemViewGo.transform);
		} else if (from >= 84 && from < 116 && to >= 20 && to < 84) {
			ItemsClass.myArrayItem[from].go.transform.SetParent(itemShow.transform);
		}else if(from < 84 && to >= 250){
			ItemsClass.myArrayItem[from].go.transform.SetParent(itemShowwarehouse.transform);
		}else if(from >= 250 && to < 84){
			ItemsClass.myArrayItem[from].go.transform.SetParent(itemShow.transform);
		}
	}
	/// <summary>
	/// Clears a footprint of x by y cells from pos with a row stride of 8. An item of 2 by 3 at
	/// slot 30 clears 30, 31, 38, 39, 46 and 47. Equipment slots below 20 only clear their
	/// background. opparent 999 and 888 clear the trade and person tables instead.
	/// </summary>
	public static void removebgcolor(int pos, int opparent = 0){
		if (opparent == 999) {
			
			int id = trade.itemsPlayerTrade1 [pos].id;
			int gr = trade.itemsPlayerTrade1 [pos].gr;
			int x = ItemsClass.itemAr [gr].itGr [ id].x;
			int y = ItemsClass.itemAr [gr].itGr [id].y;
			int poss = pos;
			for (int j=pos; j<pos+x; j++) {
				for( int k=0+0; k<0+y; k++) {
					poss = j + k * 8;
					InterFace.tradepos1 [poss].posgoc = -1;
					setactive(poss, -1, 999);
				}
			}
		}else if (opparent == 888) {
			int id = person.itemOtherPerson [pos].id;
			int gr = person.itemOtherPerson [pos].gr;
			int x = ItemsClass.itemAr [gr].itGr [ id].x;
			int y = ItemsClass.itemAr [gr].itGr [id].y;
			int poss = pos;
			for (int j=pos; j<pos+x; j++) {
				for( int k=0+0; k<0+y; k++) {
					poss = j + k * 8;
					InterFace.personpos[poss].posgoc = -1;
					setactive(poss, -1, 888);
				}
			}
		} else {
			if(pos < 20){
				setactiveequit(InterFace.playEQuitRender[pos].bgbg, -1 , 0);
				return;
			}
			int id = ItemsClass.myArrayItem [pos].id;
			int gr = ItemsClass.myArrayItem [pos].gr;
			int x = ItemsClass.itemAr [gr].itGr [ id].x;
			int y = ItemsClass.itemAr [gr].itGr [id].y;
			int poss = pos;
			for (int j=pos; j<pos+x; j++) {
				for( int k=0+0; k<0+y; k++) {
					poss = j + k * 8;
					InterFace.dInventoryPos [poss].posgoc = -1;
					setactive(poss, -1, 0);
				}
			}
		}
	}
	

		
	/// <summary>
	/// Places an item model inside its container, applies its materials, records the model in the
	/// item record and marks the cells it covers. shop selects the array: 0 own items, 1 shop, 999
	/// other trade, 6699 market, 888 other person. myItemxx is the loaded model. When it is null,
	/// an existing child named "items" under ctest is used, and without one the method returns
	/// before anything moves. shader 1 applies materials; moves pass 0.
	/// </summary>
	public static void setPosition(int pos, GameObject ctest, GameObject myItemxx = null, int shader = 0, int shop = 0){
		if(pos >= 150 && pos < 182){
			trade.disBip();
		}
		int id = 0;
		int gr = 0;
		int level = 0;
		
		if (shop == 1) {
			id = ItemsClass.myShopInGame [pos].id;
			gr = ItemsClass.myShopInGame [pos].gr;
			level = ItemsClass.myShopInGame [pos].level;
			// Records the slot in the item's pos field so later lookups match this placement. The
			// market branch does not set it.
			ItemsClass.myShopInGame [pos].pos = pos;
		} else if (shop == 999) {
			id = trade.itemsPlayerTrade1[pos].id;
			gr = trade.itemsPlayerTrade1[pos].gr;
			level = trade.itemsPlayerTrade1[pos].level;
			trade.itemsPlayerTrade1 [pos].pos = pos;
		}else if (shop == 6699) {
			id = Config.chotroi.itemchotroi [pos].id;
			gr = Config.chotroi.itemchotroi [pos].gr;
			level = Config.chotroi.itemchotroi [pos].level;
		}else if (shop == 888) {
			id = person.itemOtherPerson [pos].id;
			gr = person.itemOtherPerson [pos].gr;
			level = person.itemOtherPerson [pos].level;
			person.itemOtherPerson [pos].pos = pos;
		}
		else {
			id = ItemsClass.myArrayItem [pos].id;
			gr = ItemsClass.myArrayItem [pos].gr;
			level = ItemsClass.myArrayItem [pos].level;
			ItemsClass.myArrayItem [pos].pos = pos;
		}
		// x and y are the item's footprint in 32-pixel cells, so a 2 by 3 item gives tpos (64,
		// 96).
		int x = ItemsClass.itemAr [gr].itGr [ id].x;
		int y = ItemsClass.itemAr [gr].itGr [id].y;
		int type = ItemsClass.itemAr [gr].itGr [id].type;
		string fixpos = ItemsClass.itemAr [gr].itGr [id].fixpos;
		
		float xpos = 0;
		float ypos = 0;
		
		Vector2 tpos;
		tpos = new Vector2 (x * 32, y * 32);
		
		// Scale is chosen by layered rules: 60 by default, 50 for equipped groups 5 and 6, 80 for
		// groups 7 to 11, then 45 for group 5 and 55 for groups below 5. A nonzero scaleUI in the
		// catalogue overrides all of these.
		float mscale = 60f;
		if(shop == 0){
			if (pos < 20) {
				x = InterFace.playEQuitRender [pos].ww;
				y = InterFace.playEQuitRender [pos].hh;
				xpos = InterFace.playEQuitRender [pos].xx;
				ypos = InterFace.playEQuitRender [pos].yy;
				tpos.x = x;
				tpos.y = y;
				if (gr == 5 || gr == 6) {
					mscale = 50f;
				}
			} else if (gr > 6 && gr < 12) {
				mscale = 80f;
			}
		}else if(gr > 6 && gr < 12) {
			mscale = 80f;
		}
		
		if (gr == 5) {
			mscale = 45f;
			ctest.transform.localEulerAngles = new Vector3 (285, 270, 0);
		}
		if (gr < 5) {
			bool checker = false;
			mscale = 55f;
			// Group 4 items of type 11 use their own angle; all other groups below 5 lie at (285,
			// 270, 0).
			if(gr == 4 && type == 11){
				ctest.transform.localEulerAngles = new Vector3 (0, 0, 195);
				checker = true;
			}
			if(!checker){
			
				ctest.transform.localEulerAngles = new Vector3 (285, 270, 0);
			}
		}
		
		// A catalogue rotation, when enabled, replaces any angle set above.
		if(ItemsClass.itemAr [gr].itGr [id].rotateUIEnable){
			ctest.transform.localEulerAngles = ItemsClass.itemAr [gr].itGr [id].rotateUI;
		}
		if (ItemsClass.itemAr [gr].itGr [id].scaleUI != 0) {
			mscale = ItemsClass.itemAr [gr].itGr [id].scaleUI;
		}
		Vector3 size;
		size = new Vector3 ();
		Vector3 center;
		center = new Vector3 ();
		GameObject myItem;
		if (myItemxx != null) {
			myItem = myItemxx;
		} else {
			if (ctest.transform.Find ("items") == null) {
				return;
			}
			myItem = ctest.transform.Find("items").gameObject;
		}
		if (myItem != null) {
			myItem.transform.localScale = new Vector3 (mscale, mscale, mscale);
			myItem.transform.localPosition = new Vector3 (0, 0, 0);
			// This needs an SMDImport child with a Renderer; its bounds give the model size used
			// to centre it.
			Bounds replicatedBounds = myItem.transform.Find("SMDImport").gameObject.GetComponent<Renderer>().bounds;
			size = replicatedBounds.size;
			center = replicatedBounds.center;
		} else {
			Bounds replicatedBounds = new Bounds();
		}
		
		// ddc.x is half the footprint width. ddc.y is a quarter of whichever of footprint height
		// and model height is larger, and it stays 0 when they are equal. For example, a 96-pixel
		// footprint with a 60-pixel model gives 24.
		Vector2 tdtd = new Vector2(size.x * mscale, size.y * mscale);
		Vector2 ddc;
		ddc = new Vector2 ();
		Vector2 vvvac = tpos;
		ddc.x = vvvac.x / 2;
		if (vvvac.y > tdtd.y) {
			ddc.y = vvvac.y / 4;
		} else if (vvvac.y < tdtd.y) {
			ddc.y = tdtd.y / 4;
		}
		
		// Bottom-anchored items and groups 7 to 11 move down by half the model height.
		// Top-anchored items move up by the same amount.
		if (fixpos == "b" || (gr > 6 && gr < 12)) {
			ddc.y += tdtd.y / 2;
		}
		if (fixpos == "t") {
			ddc.y -= tdtd.y / 2;
		}
		Vector3 ctestpos;
		ctestpos = new Vector3 ();
		
		// Fixed downward offsets for groups 7 to 11 are applied to the model inside ctest.
		float volyy = 0;
		if (gr == 8) {
			volyy = 115f;
		} else if (gr == 10) {
			volyy = 76f;
		} else if (gr == 11) {
			volyy = 28f;
		} else if (gr == 9) {
			volyy = 62f;
		} else if (gr == 7) {
			volyy = 135f;
		}
		
		if (shop == 0) {
			if (pos < 20) {	
				if (gr > 6 && gr < 12) {
					// For equipment, the offset is scaled by mscale / 80 and given small extra
					// shifts for slots 2, 4 and 6.
					volyy = mscale / 80 * volyy;
					if (pos == 2) {
						volyy += 10;
					} else if (pos == 4) {
						volyy += 5;
					} else if (pos == 6) {
						volyy -= 2;
					}
				}
				myItem.transform.localPosition = new Vector3 (0, - volyy, 0);
				
				ctestpos.y = (xyxy.y + ((homcanhanpos[pos].y + 1) * 32)) * -1;
				ctestpos.x = xpos;
				// Equipment models take their final position straight from playEQuitRender's xx
				// and yy, with y negated.
				ctestpos.y = ypos * -1;
				setactiveequit(InterFace.playEQuitRender[pos].bgbg, 1, pos);
			} else if (pos >= 20 && pos < 84) {
				// For inventory slots, a 2 by 3 item in slot 30 (column 2, row 1) gets x = 530 + 2
				// × 32 + 32 = 626.
				ctestpos.x = xyxy.x + homcanhanpos[pos].x * 32 + ddc.x;
				ctestpos.z = 50;
				center.x = center.x * mscale;
				center.y = center.y * mscale;
				float add = ((center.y)) * mscale;
				if (gr > 6 && gr < 12) {
					myItem.transform.localPosition = new Vector3 (0, - volyy, 0);
					ctestpos.y = (xyxy.y + ((homcanhanpos[pos].y + 1) * 32)) * -1;
				} else {
					// In grid areas y grows downward, so the cell's pixel offset is negated.
					ctestpos.y = (xyxy.y + (homcanhanpos[pos].y * 32 + ddc.y + 16))*-1;
				}
			} else if (pos >= 84 && pos < 116) {
				ctestpos.x = homcanhanpos[pos].x * 32 + ddc.x;
				ctestpos.z = 0;
				center.x = center.x * mscale;
				center.y = center.y * mscale;
				float add = ((center.y)) * mscale;
				if (gr > 6 && gr < 12) {
					myItem.transform.localPosition = new Vector3 (0, - volyy, 0);
					ctestpos.y = (homcanhanpos[pos].y + 1) * 32 * -1;
				} else {
					ctestpos.y = (homcanhanpos[pos].y * 32 + ddc.y + 16)*-1;
				}
			} else if(pos >= 116 && pos < 148){
				ctestpos.x = homcanhanpos[pos].x * 32 + ddc.x;
				ctestpos.z = 0;
				center.x = center.x * mscale;
				center.y = center.y * mscale;
				float add = ((center.y)) * mscale;
				
				if (gr > 6 && gr < 12) {
					myItem.transform.localPosition = new Vector3 (0, - volyy, 0);
					ctestpos.y = (homcanhanpos[pos].y + 1) * 32 * -1;
				} else {
					ctestpos.y = (homcanhanpos[pos].y * 32 + ddc.y + 16)*-1;
				}
			}else if(pos >= 150 && pos < 182){
				ctestpos.x = homcanhanpos[pos].x * 32 + ddc.x;
				ctestpos.z = 0;
				center.x = center.x * mscale;
				center.y = center.y * mscale;
				float add = ((center.y)) * mscale;
				if (gr > 6 && gr < 12) {
					myItem.transform.localPosition = new Vector3 (0, - volyy, 0);
					ctestpos.y = (homcanhanpos[pos].y + 1) * 32 * -1;
				} else {
					ctestpos.y = (homcanhanpos[pos].y * 32 + ddc.y + 16)*-1;
				}
			}else if(pos >= 250){
				ctestpos.x = homcanhanpos[pos].x * 32 + ddc.x;
				ctestpos.z = 0;
				center.x = center.x * mscale;
				center.y = center.y * mscale;
				float add = ((center.y)) * mscale;
				if (gr > 6 && gr < 12) {
					myItem.transform.localPosition = new Vector3 (0, - volyy, 0);
					ctestpos.y = (homcanhanpos[pos].y + 1) * 32 * -1;
				} else {
					// The warehouse centres non-wearable models vertically on their footprint,
					// with no ddc offset.
					ctestpos.y = -(32 * homcanhanpos[pos].y + y * 32 / 2);
				}
			}
		} else if (shop == 1) {
			ctestpos.x = shopitem[pos].x * 32 + ddc.x;
			ctestpos.z = 0;
			center.x = center.x * mscale;
			center.y = center.y * mscale;
			float add = ((center.y)) * mscale;
			if (gr > 6 && gr < 12) {
				myItem.transform.localPosition = new Vector3 (0, - volyy, 0);
				ctestpos.y = (shopitem[pos].y + 1) * 32 * -1;
			} else {
				ctestpos.y = (shopitem[pos].y * 32 + ddc.y + 16)*-1;
			}
		}else if (shop == 999) {
			ctestpos.x = tradeitem[pos].x * 32 + ddc.x;
			ctestpos.z = 0;
			center.x = center.x * mscale;
			center.y = center.y * mscale;
			float add = ((center.y)) * mscale;
			if (gr > 6 && gr < 12) {
				myItem.transform.localPosition = new Vector3 (0, - volyy, 0);
				ctestpos.y = (tradeitem[pos].y + 1) * 32 * -1;
			} else {
				ctestpos.y = (tradeitem[pos].y * 32 + ddc.y + 16)*-1;
			}
		}else if (shop == 6699) {
			// Market items go straight to their fixed chotroixy point, lowered by the group
			// offset, and at z -100.
			ctestpos.x = chotroixy[pos].x;
			ctestpos.y = chotroixy[pos].y - volyy;
			ctestpos.z = -100;
		}else if (shop == 888) {
			ctestpos.x = personitem[pos].x * 32 + ddc.x;
			ctestpos.z = 0;
			center.x = center.x * mscale;
			center.y = center.y * mscale;
			float add = ((center.y)) * mscale;
			if (gr > 6 && gr < 12) {
				myItem.transform.localPosition = new Vector3 (0, - volyy, 0);
				ctestpos.y = (personitem[pos].y + 1) * 32 * -1;
			} else {
				ctestpos.y = (personitem[pos].y * 32 + ddc.y + 16)*-1;
			}
		}
		
		// Groups below 7 in slots 20 to 249 sit 16 pixels lower.
		if (gr < 7 && pos >= 20 && pos < 250) {
			ctestpos.y -= 16;
		}
		// For group 0 and for groups 4, 6, 13, 14 or slot-7 items, y is recomputed from the
		// footprint, which replaces the values above. Group 0 aligns to the bottom row, and the
		// others centre on the footprint or, when bottom-anchored, use y × 24 + 32 × row.
		if (shop == 0) {
			if (pos >= 20 && pos < 84) {
				if (gr == 0) {
					ctestpos.y = -xyxy.y - 32 * (homcanhanpos[pos].y + (y - 1)) - 16;
				} else if (gr == 4 || gr == 6 || ItemsClass.itemAr [gr].itGr [id].slot == 7 || gr == 14  || gr == 13) {
					if (fixpos != "b") {
						ctestpos.y = -(xyxy.y +(32 * homcanhanpos[pos].y + y * 32 / 2));
					} else {
						ctestpos.y = -(xyxy.y + (y * 8 + 16 * y + 32 * homcanhanpos[pos].y));
					}
				}
			} else  if (pos >= 84 && pos < 116) {
				if (gr == 0) {
					ctestpos.y = -32 * (homcanhanpos[pos].y + (y - 1)) - 16;
				} else if (gr == 4 || gr == 6 || ItemsClass.itemAr [gr].itGr [id].slot == 7 || gr == 14 || gr == 13) {
					if (fixpos != "b") {
						ctestpos.y = -(32 * homcanhanpos[pos].y + y * 32 / 2);
					} else {
						ctestpos.y = -(y * 8 + 16 * y + 32 * homcanhanpos[pos].y);
					}
				}
			} else if (pos >= 116 && pos < 148) {
				if (gr == 0) {
					ctestpos.y = -32 * (homcanhanpos[pos].y + (y - 1)) - 16;
				} else if (gr == 4 || gr == 6 || ItemsClass.itemAr [gr].itGr [id].slot == 7 || gr == 14 || gr == 13) {
					if (fixpos != "b") {
						ctestpos.y = -(32 * homcanhanpos[pos].y + y * 32 / 2);
					} else {
						ctestpos.y = -(y * 8 + 16 * y + 32 * homcanhanpos[pos].y);
					}
				}
			}else if (pos >= 150 && pos < 182) {
				if (gr == 0) {
					ctestpos.y = -32 * (homcanhanpos[pos].y + (y - 1)) - 16;
				} else if (gr == 4 || gr == 6 || ItemsClass.itemAr [gr].itGr [id].slot == 7 || gr == 14 || gr == 13) {
					if (fixpos != "b") {
						ctestpos.y = -(32 * homcanhanpos[pos].y + y * 32 / 2);
					} else {
						ctestpos.y = -(y * 8 + 16 * y + 32 * homcanhanpos[pos].y);
					}
				}
			}else if (pos >= 250 && pos < 350) {
				if (gr == 0) {
					ctestpos.y = -32 * (homcanhanpos[pos].y + (y - 1)) - 16;
				} else if (gr == 4 || gr == 6 || ItemsClass.itemAr [gr].itGr [id].slot == 7 || gr == 14 || gr == 13) {
					if (fixpos != "b") {
						ctestpos.y = -(32 * homcanhanpos[pos].y + y * 32 / 2);
					} else {
						ctestpos.y = -(y * 8 + 16 * y + 32 * homcanhanpos[pos].y);
					}
				}
			} else if (pos < 20 && gr == 0) {
				ctestpos.y -= 30;
			}
		} else if (shop == 1) {
			if (gr == 0) {
				ctestpos.y = -32 * (shopitem[pos].y + (y - 1)) - 16;
			} else if (gr == 4 || gr == 6 || ItemsClass.itemAr [gr].itGr [id].slot == 7 || gr == 14 || gr == 13) {
				if (fixpos != "b") {
					ctestpos.y = -(32 * shopitem[pos].y + y * 32 / 2);
				} else {
					ctestpos.y = -(y * 8 + 16 * y + 32 * shopitem[pos].y);
				}
			}
		}else if (shop == 999) {
			if (gr == 0) {
				ctestpos.y = -32 * (tradeitem[pos].y + (y - 1)) - 16;
			} else if (gr == 4 || gr == 6 || ItemsClass.itemAr [gr].itGr [id].slot == 7 || gr == 14 || gr == 13) {
				if (fixpos != "b") {
					ctestpos.y = -(32 * tradeitem[pos].y + y * 32 / 2);
				} else {
					ctestpos.y = -(y * 8 + 16 * y + 32 * tradeitem[pos].y);
				}
			}
		}else if (shop == 66991) {
			if (gr == 0) {
				ctestpos.y = chotroixy[pos].y + (y - 1) - 16;
			} else if (gr == 4 || gr == 6 || ItemsClass.itemAr [gr].itGr [id].slot == 7 || gr == 14 || gr == 13) {
				if (fixpos != "b") {
					ctestpos.y = chotroixy[pos].y + y * 32 / 2;
				} else {
					ctestpos.y = y * 8 + chotroixy[pos].y;
				}
			}
		}
		else if (shop == 888) {
			if (gr == 0) {
				ctestpos.y = -32 * (personitem[pos].y + (y - 1)) - 16;
			} else if (gr == 4 || gr == 6 || ItemsClass.itemAr [gr].itGr [id].slot == 7 || gr == 14 || gr == 13) {
				if (fixpos != "b") {
					ctestpos.y = -(32 * personitem[pos].y + y * 32 / 2);
				} else {
					ctestpos.y = -(y * 8 + 16 * y + 32 * personitem[pos].y);
				}
			}
		}
		// Per-item offsets from the catalogue are applied last.
		ctestpos.y -= ItemsClass.itemAr [gr].itGr [id].ydown;
		ctestpos.x += ItemsClass.itemAr [gr].itGr [id].xdown;
		ctest.transform.localPosition = ctestpos;
		bool datloi = false;
		// Materials are applied unless the group is 12 or 14, where the catalogue's needshader
		// must be 1. They are applied only when shader is 1, and excellent items also get
		// ScriptOfItems.
		if ((gr != 12 && gr != 14) || ItemsClass.itemAr[gr].itGr[id].needshader == 1) {
			datloi = true;
		}
		if (datloi) {
			if(shader==1){
		if (shop == 0) {
			Material[] myshader = lorvotro.setShaderItems (myItem, ItemsClass.myArrayItem [pos]);
			if (ItemsClass.myArrayItem [pos].exl == 1 && myshader != null) {
				myItem.AddComponent<ScriptOfItems> ().install (ItemsClass.myArrayItem [pos], myshader);
			}
		} else if (shop == 1) {
			Material[] myshader = lorvotro.setShaderItems (myItem, ItemsClass.myShopInGame [pos]);
			if (ItemsClass.myShopInGame [pos].exl == 1 && myshader != null) {
				myItem.AddComponent<ScriptOfItems> ().install (ItemsClass.myShopInGame [pos], myshader);
			}
		}else if (shop == 999) {
			Material[] myshader = lorvotro.setShaderItems (myItem, trade.itemsPlayerTrade1[pos]);
			if (trade.itemsPlayerTrade1 [pos].exl == 1 && myshader != null) {
				myItem.AddComponent<ScriptOfItems> ().install (trade.itemsPlayerTrade1  [pos], myshader);
			}
		}else if (shop == 6699) {
			Material[] myshader = lorvotro.setShaderItems (myItem, Config.chotroi.itemchotroi [pos]);
			if (Config.chotroi.itemchotroi [pos].exl == 1 && myshader != null) {
				myItem.AddComponent<ScriptOfItems> ().install (Config.chotroi.itemchotroi  [pos], myshader);
			}
		}else if (shop == 888) {
			Material[] myshader = lorvotro.setShaderItems (myItem, person.itemOtherPerson [pos]);
			if (person.itemOtherPerson [pos].exl == 1 && myshader != null) {
				myItem.AddComponent<ScriptOfItems> ().install (person.itemOtherPerson  [pos], myshader);
			}
		}
			}
		}
		// Stores the container object, not the loaded model, as the record's go. This is what
		// Update spins and resetItemsPosAgle rotates.
		if (shop == 0) {
			ItemsClass.myArrayItem [pos].go = ctest;
		} else if (shop == 1) {
			ItemsClass.myShopInGame [pos].go = ctest;
		}else if (shop == 999) {
			trade.itemsPlayerTrade1 [pos].go = ctest;
		}else if (shop == 6699) {
			Config.chotroi.itemchotroi [pos].go = ctest;
		}else if (shop == 888) {
			person.itemOtherPerson [pos].go = ctest;
		}
		
		// The model's Animation component is turned off so it stays still in the UI.
		if (myItem.GetComponent <Animation> ()) {
			myItem.GetComponent <Animation> ().enabled = false;
		}
		int poss = pos;
		// Every covered cell gets this slot as its posgoc and a highlight. checkClick uses posgoc
		// to map any cell back to the item. Equipment slots below 20 are skipped, and market items
		// mark no cells.
		if (shop == 0) {
			if (pos >= 20) {
				for (int j=pos; j<pos+x; j++) {
					for( int k=0+0; k<0+y; k++) {
						poss = j + k * 8;
						InterFace.dInventoryPos[poss].posgoc = pos;
						setactive(poss, 2, 0, pos);
					}
				}
			}
		} else if (shop == 1) {
			for (int j=pos; j<pos+x; j++) {
				for( int k=0+0; k<0+y; k++) {
					poss = j + k * 8;
					InterFace.dInventoryPosShop[poss].posgoc = pos;
					setactive(poss, 2, 1, -1);
				}
			}
		}else if (shop == 999) {
			for (int j=pos; j<pos+x; j++) {
				for( int k=0+0; k<0+y; k++) {
					poss = j + k * 8;
					InterFace.tradepos1 [poss].posgoc = pos;
					setactive(poss, 2, 999, -1);
				}
			}
		}else if (shop == 888) {
			for (int j=pos; j<pos+x; j++) {
				for( int k=0+0; k<0+y; k++) {
					poss = j + k * 8;
					InterFace.personpos [poss].posgoc = pos;
					setactive(poss, 2, 888, -1);
				}
			}
		}
	}
	/// <summary>
	/// Draws the item tooltip each GUI pass.
	/// </summary>
	private void OnGUI(){
		showInfoItemsFunction ();
	}
	/// <summary>
	/// Asks the item class for a free spot in slots 20 to 84 for the selected item's group and id,
	/// and sends both slots to the server.
	/// </summary>
	public static void BamChuotPhaiVaoItems(){
		int post = Config.velvevelItemClass.checkPos(ItemsClass.myArrayItem[lastclick].gr, ItemsClass.myArrayItem[lastclick].id,20, 84, 1);
		Config.dProtocols.sendDoubleThisItems(lastclick, post);
	}

	/// <summary>
	/// Selects the item that owns the clicked cell in the other player's trade grid. The selection
	/// becomes -1 for an empty cell.
	/// </summary>
	public static void checkClickTradeOther(int fro){
		showinfotradeother = true;
		showinfopersonother = false;
		showInfoOfItemsShop = false;
		itemClickTipTop = InterFace.tradepos1 [fro].posgoc;
		lastclick = InterFace.tradepos1 [fro].posgoc;
	}

	/// <summary>
	/// The same selection step for another player's shop grid.
	/// </summary>
	public static void checkClickPersonOther(int fro){
		showinfopersonother = true;
		showinfotradeother = false;
		showInfoOfItemsShop = false;
		itemClickTipTop = InterFace.personpos [fro].posgoc;
		lastclick = InterFace.personpos [fro].posgoc;
	}
	/// <summary>
	/// Market clicks use the index directly, with no cell table.
	/// </summary>
	public static void checkClickChotroi(int fro){
		showInfoOfItemChoTroi = true;
		showinfotradeother = false;
		showinfopersonother = false;
		showInfoOfItemsShop = false;
		itemClickTipTop = fro;
		lastclick = fro;
	}
	/// <summary>
	/// The same selection step for the NPC shop grid, through dInventoryPosShop.
	/// </summary>
	public static void checkClickShop(int fro){
		showInfoOfItemChoTroi = false;
		showinfotradeother = false;
		showinfopersonother =false;
		showInfoOfItemsShop = true;
		itemClickTipTop = InterFace.dInventoryPosShop [fro].posgoc;
		lastclick = InterFace.dInventoryPosShop [fro].posgoc;
	}
	/// <summary>
	/// With no flag set or nothing selected, all flags are cleared and nothing is drawn. Otherwise
	/// the tooltip background texture is loaded once and the tooltip is built.
	/// </summary>
	private void showInfoItemsFunction(){
		if ((!showInfoOfItemChoTroi && !showInfoOfItems && !showInfoOfItemsShop && !showinfotradeother && !showinfopersonother) || lastclick == -1) {
			showInfoOfItems = false;
			showInfoOfItemChoTroi = false;
			showInfoOfItemsShop = false;
			showinfotradeother = false;
			showinfopersonother = false;
			return;
		}
		
		if(Config.velvevelInter.texture_toptip_item_info == null){
			Config.velvevelInter.texture_toptip_item_info = Storage.LoadTextureFromResources(Util.File.LocalizationResourceInter("intercharacter/bg_toptip_item_info"));
		}
		
		createTopTipOfItems (lastclick, showInfoOfItemsShop, showinfotradeother, showinfopersonother, showInfoOfItemChoTroi);
	}
	private void createTopTipOfItems(int pos, bool isshop = false, bool trade = false, bool person = false, bool chotroi = false) {
		if(itemClickTipTop == -1){
			return;
		}

		// GUI.matrix scales IMGUI drawing by the screen size relative to Config.defaultResX and
		// defaultResY, plus Config.scaleUI on x.
		float fX = Screen.width / Config.defaultResX;
		float fY = Screen.height / Config.defaultResY;
		GUI.matrix = Matrix4x4.TRS (new Vector3(0, 0, 0), Quaternion.identity, new Vector3(fX + Config.scaleUI, fY, 1));
		Config.showTopTip.setupInfo (itemClickTipTop, isshop, trade, person, chotroi);
	}
	
	/// <summary>
	/// Stamps timeCheck so checkClick ignores clicks for the next 0.1 seconds, puts the model back
	/// to its resting angle, and clears the selection and tooltip flags.
	/// </summary>
	public static void closeTopTip() {
		timeCheck = Time.time;
		resetItemsPosAgle(lastclick);
		itemClickTipTop = -1;
		lastclick = -1;
		showInfoOfItems = false;
		showInfoOfItemsShop = false;
		showInfoOfItemChoTroi = false;
	}


	/// <summary>
	/// Adds up the level field of active group-14 items in slots 20 to 83: id 1 counts as health, 2
	/// as mana and 3 as SD. Each button shows its total and is hidden at 0, and the health and mana
	/// totals gate bommaumana.
	/// </summary>
	public static void updateMauManaSD(){

		int soluongmau = 0, soluongmana = 0, soluongsd = 0;

		for (int iyy =20; iyy < 84; iyy ++) {
			if (ItemsClass.myArrayItem[iyy].active) {
				if(ItemsClass.myArrayItem[iyy].id == 1 && ItemsClass.myArrayItem[iyy].gr == 14){
					soluongmau+=ItemsClass.myArrayItem[iyy].level;
				}else if(ItemsClass.myArrayItem[iyy].id == 2 && ItemsClass.myArrayItem[iyy].gr == 14){
					soluongmana += ItemsClass.myArrayItem[iyy].level;
				}else if(ItemsClass.myArrayItem[iyy].id == 3 && ItemsClass.myArrayItem[iyy].gr == 14){
					soluongsd += ItemsClass.myArrayItem[iyy].level;
				}
			}
		}
		soluongbinhmau = soluongmau;
		soluongbinhmana = soluongmana;
		skillUI.transform.Find ("bommau/count").gameObject.GetComponent<Text> ().text = soluongmau.ToString ();
		skillUI.transform.Find ("bommana/count").gameObject.GetComponent<Text> ().text = soluongmana.ToString ();
		skillUI.transform.Find ("bomsd/count").gameObject.GetComponent<Text> ().text = soluongsd.ToString ();
		if (soluongsd == 0) {
			skillUI.transform.Find ("bomsd").gameObject.SetActive (false);
		} else {
			skillUI.transform.Find ("bomsd").gameObject.SetActive (true);
		}
		if (soluongmau == 0) {
			skillUI.transform.Find ("bommau").gameObject.SetActive (false);
		} else {
			skillUI.transform.Find ("bommau").gameObject.SetActive (true);
		}
		if (soluongmana == 0) {
			skillUI.transform.Find ("bommana").gameObject.SetActive (false);
		} else {
			skillUI.transform.Find ("bommana").gameObject.SetActive (true);
		}
	}

	/// <summary>
	/// Re-places the moved item's existing model at its new slot. shader is 0, so materials are not
	/// applied again.
	/// </summary>
	public static void changePosItemsTo(int to){
		setPosition (to, ItemsClass.myArrayItem [to].go, null, 0, 0);
	}
	
	public static void loadMyItem(int post, int id, int gr){
	}

	void myfunctionclick(string name){
		print ("Click me");
	}
	/// <summary>
	/// Does nothing before bgitemtoptip has been found.
	/// </summary>
	public static void showBgTipTipItems(bool isshow = false){
		if (bgitemtoptip != null) {
			bgitemtoptip.SetActive(isshow);
		}
	}
}
