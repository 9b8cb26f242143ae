/*
 * Draws a Unity IMGUI game interface: a character detail sheet, an 8x8 bag with equipment slots, a
 * shop grid, a warehouse, a personal shop and a sell-price dialog, using textures and layouts read
 * from XML in Config.ductextasset. Start allocates the static cell tables, clears all items and
 * builds the layouts. Each setup...GUI method draws its panel during a GUI pass only while its
 * flag is set; openGi and the panels' close buttons change these flags. Items sit in
 * ItemsClass.myArrayItem by cell index, and dInventoryPos maps every grid cell to the origin index
 * of the item covering it, or -1 if the cell is empty. A click on an occupied cell puts that
 * item's origin into lastClick, and a later click on a free cell moves the item there through
 * Config.velvevelItemClass.changePosItems.
 */
using UnityEngine;

public class InterFace : WorldScene {
	/// <summary>
	/// One drawable interface piece loaded from the layout XML. When button is 1 it is drawn as a
	/// clickable toggle instead of a plain texture, and when render is false setupInventoryGUI
	/// skips it.
	/// </summary>
	public struct resource_character_01{
		public Texture texture;
		public Vector2 pos;
		public Vector2 hw;
		public bool active;
		public int button;
		public string tenaction;
		public bool render;

		/// <summary>
		/// A width or height of 0 means "use the texture's own size", but only if the texture
		/// loaded. For example, dai 0 with a 64x32 texture gives hw (64,32). If the texture is
		/// missing, hw stays at whatever was passed in.
		/// </summary>
		public void setup(string file,float xx=0,float yy=0,float dai=0,float cao=0,bool ren=true){
			texture = Util.Storage.LoadTextureFromResources(Util.File.LocalizationResourceInter(file));
			pos = new Vector2(xx,yy);
			if(texture){
				if(dai==0||cao==0){
					dai = texture.width;
					cao = texture.height;
				}
			}
			hw = new Vector2(dai,cao);
			active = true;
			render = ren;
		}
	}
	/// <summary>
	/// Grid coordinates of one cell: x is the column, y is the row. pos is reset to -1 each time a
	/// grid is drawn.
	/// </summary>
	public struct outxypos{
		public int x,y,pos;
	}
	/// <summary>
	/// posgoc is the index of the top-left cell of the item covering this cell, or -1 when the cell
	/// is free.
	/// </summary>
	public struct riengbietpos{
		public int posgoc;
	}
	/// <summary>
	/// Health and mana totals with their remaining amounts. Start fills in only the health pair.
	/// </summary>
	public struct thuoctinhinter{
		public float luongmau;
		public float luongmau_conlai;
		public float luongmana;
		public float luongmana_conlai;
	}
	/// <summary>
	/// Screen rectangle of an equipment slot and the slot index it stands for. Only slots listed in
	/// the character XML are active.
	/// </summary>
	public struct slotEQuit{
		public float xx,yy;
		public int ww,hh,slot;
		public bool active;
		public GameObject bgbg;
	}
	public static thuoctinhinter dThuocTinhInter;
	private Texture2D textHp;
	private Texture textureBgmaumana;
	public Texture textureMauContent;
	public Texture textureManaContent;
	private Texture texturetete;
	private Vector2 maupos = new Vector2(2f,40f);
	private Vector2 manapos = new Vector2(2f,50f);
	private Vector2 tennhanvatpos = new Vector2(2f,20f);
	private Vector2 bgcontenmapiconpos = new Vector2(0f,0f);
	/// <summary>
	/// Screen origin of the 8x8 bag grid. buildIconItems also uses it to place icons for cells
	/// below 84.
	/// </summary>
	private int xx = 530;
	private int yy = 187;
	private float motphantramcotmau=0.0f;
	private float motphantramcotmana=0.0f;
	/// <summary>
	/// Filled from the character XML. Entry 0's texture also serves as the full-size background of
	/// the shop, warehouse and personal-shop panels.
	/// </summary>
	public static resource_character_01 [] Inventory_character1;
	private resource_character_01 [] Inventory_Interface;
	public static Texture icon_inventory_texture;
	public static Texture icon_inventory_texture_xanh;
	public static Texture icon_inventory_texture_do;
	public static Texture icon_inventory_texture_black;
	
	public static slotEQuit [] playEQuitRender;
	private Texture bgcontentmapicon;
	private Texture2D textInter;
	/// <summary>
	/// Shared cell coordinate table. Bag cells use indices 20-83, the personal shop uses 84-115 and
	/// the warehouse uses 250-361. A grid writes its entries when it is drawn, so buildIconItems
	/// can only place icons for grids laid out earlier.
	/// </summary>
	public static outxypos [] homcanhanpos;
	/// <summary>
	/// Coordinates of the 14x8 shop grid, indices 0-111. They are filled by setupGUIFIST or by
	/// setupShopInventoryGUI.
	/// </summary>
	public static outxypos [] shopitem;
	public static riengbietpos [] dInventoryPos;
	public static riengbietpos [] dInventoryPosShop;
	public static riengbietpos [] tradepos1;
	public static riengbietpos [] personpos;
	private bool activeInventoryGui=false;
	private bool tinhtoan=false;
	private Texture textExpBg;
	private Texture textExpRun;
	private Texture textureBGGiaBanSHopcaNhan;
	public static bool closeWarehouse = true;
	private int chonloaitien=0;
	private int chonnoiban=0;
	public static bool openShop = false;
	private string sotienban = string.Empty;
	private Texture textureOfCloseButton;
	private Texture textureOfOkButton;
	private bool opencuahangcanhan=false;
	private Vector2 shopInventoryPos = new Vector2(15f,15f);
	private Vector2 shopCaNhanInventoryPos = new Vector2(15f,100f);
	private Texture inputOfShopPersion;
	private Texture openPersionShopTexture;
	private Texture closePersionShopTexture;
	private Texture2D fixCloseButton;
	private bool showDatGiaBanShopCaNhan=false;
	private bool showCharacterInfoDetail=true;
	private bool showInfoOfItemsShop=false;
	/// <summary>
	/// Origin index of the currently selected item, or -1 if none is selected. The click handlers
	/// use it as the source of a move.
	/// </summary>
	private int lastClick = -1;
	private float lastClickTime;
	private bool showInfoOfItems;
	public Texture texture_toptip_item_info;
	private bool   checkdouble;
	private string tenshop=string.Empty;
	/// <summary>
	/// Index whose tooltip is shown, or -1 for none. createTopTipOfItems returns early while it is
	/// -1.
	/// </summary>
	private int itemClickTipTop=-1;
	private Texture characterInfoDetail;
	
	void OnGUI(){
		GUIStyle ducqua;
		float xdiem,yc1,xc1,yc2,xc2;
		Vector2 oxy;
	}

	/// <summary>
	/// Draws the experience bar from the player's exp ratio. The percentage is multiplied by 8, so
	/// the fill runs from 0 to 800 px wide. For example, cexp 250 with nextExp 1000 gives 25, which
	/// becomes 200 px.
	/// </summary>
	void showMeExp(){
		if(textExpBg==null){
			textExpBg = Util.Storage.LoadTextureFromResources(Util.File.LocalizationResourceInter("intercharacter/expbgbar"));
		}
		if(textExpRun==null){
			// A 1x1 green texture at 70% alpha, stretched to the bar's rectangle.
			textExpRun = MakeTex(1, 1, Color.green,0.7f);
		}
		float aa = ((float)myPlayerStruct._pObject.cexp/(float)myPlayerStruct._pObject.nextExp) * 100;
		GUI.DrawTexture(new Rect(0,473,aa*8,7),textExpRun);
		GUI.DrawTexture(new Rect(0,473,512,16),textExpBg);
		GUI.DrawTexture(new Rect(400,473,512,16),textExpBg);
	}
	void showSomeTipTexture(){
		if(showDatGiaBanShopCaNhan){
			showDatGiaBanItemsShopCaNhan();
		}
	}
	 /// <summary>
	 /// Draws the character sheet and the player's stats while showCharacterInfoDetail is set. The
	 /// close button flips that flag, so the sheet disappears from the next pass onward.
	 /// </summary>
	 void setupCharacterDetailGUI(){
		if(!showCharacterInfoDetail){
			return;
		}
		if(characterInfoDetail==null){
			characterInfoDetail = Util.Storage.LoadTextureFromResources(Util.File.LocalizationResourceInter("intercharacter/characterInfo"));
		}
		GUI.DrawTexture(new Rect(0,0,512,512),characterInfoDetail);
		if(textureOfCloseButton==null){
			textureOfCloseButton = Util.Storage.LoadTextureFromResources(Util.File.LocalizationResourceInter("intercharacter/closebutton"));
		}
		if(GUI.Button(new Rect(14,434,64,64),textureOfCloseButton,GUIStyle.none)){
			showCharacterInfoDetail = !showCharacterInfoDetail;
		}
		// GetStyle returns the skin's shared Label style object. Changes to its alignment, size
		// and colour carry over to any later label drawn with that style in the same skin.
		GUIStyle ducqua = GUI.skin.GetStyle("Label");
		ducqua.alignment = TextAnchor.UpperCenter ;
		ducqua.fontSize = 12;
		ducqua.normal.textColor = Color.white;
		ducqua.fontStyle = FontStyle.Normal;
		// Stat labels are drawn only after Config.loadInfoDone is set. Before that, only the
		// background and the close button appear.
		if(Config.loadInfoDone){
			GUI.Label(new Rect(48,6,200,20),myPlayerStruct._pObject.name,ducqua);
			ducqua.alignment = TextAnchor.UpperLeft ;
			GUI.Label(new Rect(64,56,100,20),myPlayerStruct._pObject.level+"/"+myPlayerStruct._pObject.reset+"/"+myPlayerStruct._pObject.reset,ducqua);
			GUI.Label(new Rect(210,56,56,20),myPlayerStruct._pObject.point.ToString(),ducqua);
			GUI.Label(new Rect(53,81,185,20),myPlayerStruct._pObject.cexp.ToString()+"~"+myPlayerStruct._pObject.nextExp,ducqua);
			GUI.Label(new Rect(65,101,185,20),myPlayerStruct._pObject.guild.ToString(),ducqua);
			GUI.Label(new Rect(67,120,185,20),myPlayerStruct._pObject.ddv.ToString(),ducqua);
			
			GUI.Label(new Rect(110,152,104,20),myPlayerStruct._pObject.str+"(+"+myPlayerStruct._pObject.addstr+")",ducqua);
			GUI.Label(new Rect(110,210,104,20),myPlayerStruct._pObject.agi+"(+"+myPlayerStruct._pObject.addagi+")",ducqua);
			GUI.Label(new Rect(110,271,104,20),myPlayerStruct._pObject.vit+"(+"+myPlayerStruct._pObject.addvit+")",ducqua);
			GUI.Label(new Rect(110,326,104,20),myPlayerStruct._pObject.ene+"(+"+myPlayerStruct._pObject.addene+")",ducqua);
			GUI.Label(new Rect(110,386,104,20),myPlayerStruct._pObject.cmd+"(+"+myPlayerStruct._pObject.addcmd+")",ducqua);
			
			GUI.Label(new Rect(90,171,185,20),myPlayerStruct._pObject._st+"~"+myPlayerStruct._pObject._st1,ducqua);
			GUI.Label(new Rect(90,190,185,20),myPlayerStruct._pObject._tc.ToString(),ducqua);
			GUI.Label(new Rect(61,231,185,20),myPlayerStruct._pObject._pt.ToString(),ducqua);
			GUI.Label(new Rect(166,231,185,20),myPlayerStruct._pObject._knpt+"%",ducqua);
			GUI.Label(new Rect(71,249,185,20),myPlayerStruct._pObject._td.ToString(),ducqua);
			GUI.Label(new Rect(66,300,185,20),myPlayerStruct._pObject.lm+"/"+myPlayerStruct._pObject.lm1,ducqua);
			GUI.Label(new Rect(66,346,185,20),myPlayerStruct._pObject.lmn+"/"+myPlayerStruct._pObject.lmn1,ducqua);
			GUI.Label(new Rect(93,366,185,20),myPlayerStruct._pObject.phepmin+"~"+myPlayerStruct._pObject.phepmax,ducqua);
			
		}
	}
	 /// <summary>
	 /// Sell-price dialog. The text field holds up to 12 characters. OK prints the entered price
	 /// with the chosen currency and sale place, then closes the dialog; the close button just
	 /// closes it.
	 /// </summary>
	 void showDatGiaBanItemsShopCaNhan(){
		if(textureBGGiaBanSHopcaNhan==null){
			textureBGGiaBanSHopcaNhan = Util.Storage.LoadTextureFromResources(Util.File.LocalizationResourceInter("intercharacter/datgiatien"));
		}
		
		GUIStyle ducqua = GUI.skin.GetStyle("Label");
	  ducqua.alignment = TextAnchor.UpperRight ;
	  ducqua.fontSize = 12;
	  ducqua.normal.textColor = Color.green;
	  ducqua.fontStyle = FontStyle.Normal;
	    GUI.DrawTexture(new Rect(10,250,512,512),textureBGGiaBanSHopcaNhan); 
		sotienban = GUI.TextField(new Rect(55,282,100,20),sotienban,12,ducqua) ;
		if(GUI.Button(new Rect(25,310,64,64),textureOfOkButton,GUIStyle.none)){
			print("OK gia ban:"+sotienban+" loai tien:"+chonloaitien+" ban o dau:"+chonnoiban);
			showDatGiaBanShopCaNhan = false;
		}
		if(GUI.Button(new Rect(90,310,64,64),textureOfCloseButton,GUIStyle.none)){
			showDatGiaBanShopCaNhan = false;
		}
		// chonloaitien 1 shows a "Dcoins" button and 0 shows "Zen". Clicking the button switches
		// to the other value, which changes the label on the next pass.
		if(chonloaitien==1){
			ducqua.normal.textColor = Color.green;
			if(GUI.Button (new Rect(175,282,50,20),"Dcoins") ) {
				print("Show chon loai tien");
				chonloaitien = 0;
			}
			ducqua.normal.textColor = Color.white;
		}else{
			if(GUI.Button (new Rect(175,282,50,20),"Zen") ) {
				print("Show chon loai tien");
				chonloaitien = 1;
			}
		}
		// chonnoiban toggles the same way: 1 shows "Cho troi" and 0 shows "Shop ca nhan".
		if(chonnoiban==1){
			ducqua.normal.textColor = Color.yellow;
			if(GUI.Button (new Rect(175,310,100,20),"Cho troi") ) {
				print("Chon noi ban");
				chonnoiban = 0;
			}
		}else{
			ducqua.normal.textColor = Color.white;
			if(GUI.Button (new Rect(175,310,100,20),"Shop ca nhan") ) {
				print("Chon noi ban");
				chonnoiban = 1;
			}
		}
	}
	/// <summary>
	/// Closes the character sheet and every panel first, then opens a single one. 2 opens the
	/// warehouse with the inventory, 1 opens the shop with the inventory, and any other value
	/// leaves everything closed.
	/// </summary>
	public void openGi(int openloai){
		showCharacterInfoDetail = false;
		closeWarehouse = true;
		opencuahangcanhan = false;
		openShop = false;
		activeInventoryGui = false;
		if(openloai == 2){
			closeWarehouse = false;
			activeInventoryGui = true;
			//mở rương đồ
		}else if(openloai==1){
			openShop = true;
			activeInventoryGui = true;
			//mở shop
		}
	}
	/// <summary>
	/// Opens the price dialog for the item at pos and passes pos and chotroi on to
	/// person.showChongia.
	/// </summary>
	public void datgiabanchoitem(int pos,int chotroi=0){
		print("Dat gia ban cho items nay :"+pos);
		showDatGiaBanShopCaNhan = true;
		person.showChongia(pos,chotroi);
	}
	/// <summary>
	/// Personal shop panel: a 4-row by 8-column grid drawn at shopCaNhanInventoryPos, using
	/// homcanhanpos entries 84-115. The shop-name field holds up to 25 characters. The open and
	/// close shop buttons only print messages.
	/// </summary>
	void setupCuaHangCaNhanGUI(){
		if(!opencuahangcanhan){
			return ;
		}
		if(inputOfShopPersion==null){
			inputOfShopPersion = Util.Storage.LoadTextureFromResources(Util.File.LocalizationResourceInter("intercharacter/inputOfShopCaNhan"));
		}
		if(textureOfCloseButton==null){
			textureOfCloseButton = Util.Storage.LoadTextureFromResources(Util.File.LocalizationResourceInter("intercharacter/closebutton"));
		}
		if(openPersionShopTexture==null){
			openPersionShopTexture = Util.Storage.LoadTextureFromResources(Util.File.LocalizationResourceInter("intercharacter/openpersionshop"));
		}
		if(closePersionShopTexture==null){
			closePersionShopTexture = Util.Storage.LoadTextureFromResources(Util.File.LocalizationResourceInter("intercharacter/closepersionshop"));
		}
		// Cell numbering starts at 84, so row i, column j maps to index 84 + i*8 + j. For example,
		// row 1, column 2 is 94.
		int pos=84;
		if(Inventory_character1[0].texture!=null){
				GUIStyle ducqua = GUI.skin.GetStyle("Label");
			  ducqua.alignment = TextAnchor.UpperCenter ;
			  ducqua.fontSize = 12;
			  ducqua.normal.textColor = Color.green;
			  ducqua.fontStyle = FontStyle.Normal;
				GUI.DrawTexture(new Rect(0,0,512,512),Inventory_character1[0].texture);
				GUI.DrawTexture(new Rect(40,30,256,32),inputOfShopPersion);
				tenshop = GUI.TextField(new Rect(70,35,180,20),tenshop,25,ducqua) ;
				ducqua.fontStyle = FontStyle.Bold;
				ducqua.normal.textColor = Color.white;
				// Allocated here too, so the panel still works when drawn before Start.
				if(homcanhanpos==null){
					homcanhanpos = new outxypos[500];
				}
				for (int i = 0; i < 4; i++) {
					for (int j = 0; j < 8; j++) {
						homcanhanpos[pos].x =j;
						homcanhanpos[pos].y =i;
						homcanhanpos[pos].pos =-1;
						if(GUI.Button (new Rect(shopCaNhanInventoryPos.x+j*32,shopCaNhanInventoryPos.y+i*32, 32,32), icon_inventory_texture,GUIStyle.none) ) {					  			
							clickShowDetailFromWareHouse(pos,i,j);
						}
						pos++;
					}
				}
			if(GUI.Button(new Rect(80,428,64,64),openPersionShopTexture,GUIStyle.none)){
				print("Open persion shop:"+tenshop);
			}
			if(GUI.Button(new Rect(144,428,64,64),closePersionShopTexture,GUIStyle.none)){
				print("Close persion shop");
			}
			if(GUI.Button(new Rect(18,428,64,64),textureOfCloseButton,GUIStyle.none)){
				opencuahangcanhan = !opencuahangcanhan;
			}
			GUI.Label(new Rect(0,0,280,20),"Cửa hàng cá nhân",ducqua);
			// Item icons are drawn after the empty cell buttons so they appear on top of them.
			openPersionItems();
		}
		
	}
	
	/// <summary>
	/// Fills shopitem 0-111 with column and row for a 14x8 grid without drawing anything.
	/// buildIconItemsOfShop can then place icons before the shop panel has been drawn.
	/// </summary>
	public void setupGUIFIST(){
		int pos=0;
		for (int i = 0; i < 14; i++) {
			for (int j = 0; j < 8; j++) {
				shopitem[pos].x =j;
				shopitem[pos].y =i;
				shopitem[pos].pos =-1;
				pos++;
			}
		}
	}
	/// <summary>
	/// Shop panel: a 14x8 grid at shopInventoryPos. Clicking a cell selects the item whose origin
	/// dInventoryPosShop records for that cell, then the shop's items from ItemsClass.myShopInGame
	/// are drawn over the grid.
	/// </summary>
	void setupShopInventoryGUI(){
		if(!openShop){
			return ;
		}
		if(textureOfCloseButton==null){
			textureOfCloseButton = Util.Storage.LoadTextureFromResources(Util.File.LocalizationResourceInter("intercharacter/closebutton"));
		}
		int pos=0;
		if(Inventory_character1[0].texture!=null){
			GUI.DrawTexture(new Rect(0,0,512,512),Inventory_character1[0].texture);
			for (int i = 0; i < 14; i++) {
				for (int j = 0; j < 8; j++) {
					shopitem[pos].x =j;
					shopitem[pos].y =i;
					shopitem[pos].pos =-1;
					if(GUI.Button (new Rect(shopInventoryPos.x+j*32,shopInventoryPos.y+i*32, 32,32), icon_inventory_texture,GUIStyle.none) ) {					  			
						showTopTipItemsShop(dInventoryPosShop[pos].posgoc);
					}
					pos++;
				}
			}
			if(GUI.Button(new Rect(286,1,64,64),textureOfCloseButton,GUIStyle.none)){
				openShop = !openShop;
			}
		}
		setupItemsShopAhahaAhaha();
		GUIStyle ducqua = GUI.skin.GetStyle("Label");
	  ducqua.alignment = TextAnchor.UpperCenter ;
	  ducqua.fontSize = 12;
	  ducqua.normal.textColor = Color.white;
	  ducqua.fontStyle = FontStyle.Bold;
	  GUI.Label(new Rect(0,0,280,20),"Cửa hàng",ducqua);
	}
	/// <summary>
	/// Stores the shop item's origin index as both the selection and the tooltip target, and
	/// switches the tooltip to shop mode instead of inventory mode.
	/// </summary>
	void showTopTipItemsShop(int posto){
		lastClick = posto;
		itemClickTipTop = lastClick;
		showInfoOfItemsShop = true;
		showInfoOfItems = false;
	}
	/// <summary>
	/// Warehouse panel: a 14x8 grid at shopInventoryPos using homcanhanpos entries 250-361. An open
	/// shop forces it closed, since both share the same screen position.
	/// </summary>
	void setupWareHouseInventoryGUI(){
		if(openShop){
			closeWarehouse = true;
		}
		if(closeWarehouse){
			return ;
		}
		int pos=250;
		if(textureOfCloseButton==null){
			textureOfCloseButton = Util.Storage.LoadTextureFromResources(Util.File.LocalizationResourceInter("intercharacter/closebutton"));
		}
		if(Inventory_character1[0].texture!=null){
			if(homcanhanpos==null){
					homcanhanpos = new outxypos[500];
				}
			GUI.DrawTexture(new Rect(0,0,512,512),Inventory_character1[0].texture);
			for (int i = 0; i < 14; i++) {
				for (int j = 0; j < 8; j++) {
					homcanhanpos[pos].x =j;
					homcanhanpos[pos].y =i;
					homcanhanpos[pos].pos =-1;
					if(GUI.Button (new Rect(shopInventoryPos.x+j*32,shopInventoryPos.y+i*32, 32,32), icon_inventory_texture,GUIStyle.none) ) {					  			
						print("Clickxx :"+i+"/"+j+" pos nao :"+pos);
						// Row i and column j are passed in that order;
						// clickShowDetailFromWareHouse receives them as cao (row) and dai
						// (column).
						clickShowDetailFromWareHouse(pos,i,j);
					}
					pos++;
				}
			}
			if(GUI.Button(new Rect(286,1,64,64),textureOfCloseButton,GUIStyle.none)){
				closeWarehouse = !closeWarehouse;
			}
		}
		setupItemIconWareHouse();
		GUIStyle ducqua = GUI.skin.GetStyle("Label");
	  ducqua.alignment = TextAnchor.UpperCenter ;
	  ducqua.fontSize = 12;
	  ducqua.normal.textColor = Color.white;
	  ducqua.fontStyle = FontStyle.Bold;
	  GUI.Label(new Rect(0,0,280,20),"Hòm Đồ",ducqua);
	}
	/// <summary>
	/// Draws the icons stored in the personal-shop cells 84-115.
	/// </summary>
	void openPersionItems(){
		for (int i = 84; i < 116; i++) {
			if(ItemsClass.myArrayItem[i].active){
				buildIconItems(i);
			}
		}
	}
	/// <summary>
	/// Draws the icons stored in the warehouse cells 250-361.
	/// </summary>
	void setupItemIconWareHouse(){
		for (int i = 250; i < 362; i++) {
			if(ItemsClass.myArrayItem[i].active){
				buildIconItems(i);
			}
		}
	}
	 /// <summary>
	 /// Sets the shared Label style before the shop loop, so the level labels drawn by
	 /// checkTitleLevelItems pick it up.
	 /// </summary>
	 void setupItemsShopAhahaAhaha(){
		 GUIStyle ducqua = GUI.skin.GetStyle("Label");
	   ducqua.alignment = TextAnchor.LowerLeft ;
	  ducqua.fontSize = 12;
	  ducqua.normal.textColor = Color.white;
	  ducqua.fontStyle = FontStyle.Bold;
		for (int i = 0; i < 112; i++) {
			if(ItemsClass.myShopInGame[i].active){
				buildIconItemsOfShop(i);
			}
		}
	}
	/// <summary>
	/// Draws the bag while activeInventoryGui is set. It draws the XML background pieces, then a
	/// black clickable cell for each active equipment slot, then the 8x8 bag cells 20-83 at
	/// (xx,yy), and finally the items.
	/// </summary>
	void setupInventoryGUI(){
		if(!activeInventoryGui){
			return ;
		}
		foreach (resource_character_01 v in Inventory_character1) {
			if(v.active&&v.render){
				if(v.button==1){
					if(GUI.Button (new Rect(v.pos.x, v.pos.y, v.hw.x, v.hw.y), v.texture,GUIStyle.none) ) {
						activeInventoryGui = !activeInventoryGui;
					}
				}else{
					GUI.DrawTexture(new Rect(v.pos.x, v.pos.y, v.hw.x, v.hw.y), v.texture);
				}
				// Copies the current IMGUI tooltip into Config.is_hover_gui after each piece is
				// drawn.
				Config.is_hover_gui = GUI.tooltip;
			}
			
		}
		foreach (slotEQuit v in playEQuitRender) {
			if(v.active){
				if(GUI.Button (new Rect(v.xx, v.yy, v.ww, v.hh), icon_inventory_texture_black,GUIStyle.none) ) {
					clickShowDetailEquit(v.slot);
				}
			}
		}
		if(icon_inventory_texture!=null){

			bool foto=false;
			if(homcanhanpos==null){
				homcanhanpos = new outxypos[500];
				foto = true;
			}
			// Bag cells are numbered from 20 because indices 0-19 are equipment slots. For
			// example, row 0, column 0 is 20 and row 7, column 7 is 83.
			int pos=20;
			for (int i = 0; i < 8; i++) {
				for (int j = 0; j < 8; j++) {
					homcanhanpos[pos].x =j;
					homcanhanpos[pos].y =i;
					homcanhanpos[pos].pos =-1;
					if(GUI.Button (new Rect(xx+j*32,yy+i*32, 32,32), icon_inventory_texture,GUIStyle.none) ) {					  			
						  print ("Click :"+i+"/"+j+" pos nao :"+pos+"??"+homcanhanpos[24].pos);
						  clickShowDetailFromWareHouse(pos,i,j);
					}
					pos ++;
				}
			}
		}
		
		setupItemBag();
	}
	/// <summary>
	/// Draws the always-present interface pieces from the second layout XML. A button piece toggles
	/// the bag and uses its file name as tooltip text, which is then copied into
	/// Config.is_hover_gui.
	/// </summary>
	void setupInterFaceGUI(){
		foreach (resource_character_01 v in Inventory_Interface) {
			if(v.active){
				if(v.button==1){
					GUIContent label111 = new GUIContent(v.texture, v.tenaction); 
					if(GUI.Button (new Rect(v.pos.x, v.pos.y, v.hw.x, v.hw.y), label111,GUIStyle.none) ) {
						activeInventoryGui = !activeInventoryGui;
					}
				}else{
					GUI.DrawTexture(new Rect(v.pos.x, v.pos.y, v.hw.x, v.hw.y), v.texture);
				}
				Config.is_hover_gui = GUI.tooltip;
			}
			
		}
	}
	/// <summary>
	/// Walks item indices 0-127. Indices below 20 are drawn into equipment slots and the rest go
	/// through buildIconItems, which decides whether and where each one shows.
	/// </summary>
	void setupItemBag(){
		for (int i = 0; i < 128; i++) {
			if(ItemsClass.myArrayItem[i].active){
				if(i<20){
					buildItemPlayerEquit(i);
				}else{
					buildIconItems(i);
				}
			}
		}
	}
	
	/// <summary>
	/// Draws an equipped item centred in its slot at 24 px per grid unit. For example, a 64x96 slot
	/// with a 2x3 item gives a 48x72 icon offset by (8,12).
	/// </summary>
	void buildItemPlayerEquit(int pos){
		int _id = ItemsClass.myArrayItem[pos].id;
		int _gr = ItemsClass.myArrayItem[pos].gr;
		int _x = ItemsClass.itemAr[_gr].itGr[_id].x;
		int _y = ItemsClass.itemAr[_gr].itGr[_id].y;
		int w = playEQuitRender[pos].ww,h=playEQuitRender[pos].hh;
		float xx = playEQuitRender[pos].xx,yy=playEQuitRender[pos].yy;
		int Signal = 2;
		if(Signal==1){
			
			//bg 
			GUI.DrawTexture(new Rect(xx, yy, w, h), icon_inventory_texture_do);
		}else{
		}
		// The icon is loaded once and cached on the item definition. Its resource name is the
		// group and id joined as text.
		if(ItemsClass.itemAr[_gr].itGr[_id].IconText==null){
			ItemsClass.itemAr[_gr].itGr[_id].IconText = Util.Storage.LoadTextureFromResources(Util.File.LocalizationResourceIconItems(_gr+""+_id));
		}
		int ww = _x*24;
		int hh = _y*24;
		int ttz=0, ttz1=0;
		ttz = w/2 - ww/2;
		ttz1 = h/2 - hh/2;
		GUI.DrawTexture(new Rect(xx+ttz, yy+ttz1, ww,hh), ItemsClass.itemAr[_gr].itGr[_id].IconText);
	}
	/// <summary>
	/// Draws a shop item at its shopitem cell. The icon covers _x by _y cells of 32 px, then the
	/// cell backgrounds and the level label are drawn.
	/// </summary>
	void buildIconItemsOfShop(int pos){
		int _id = ItemsClass.myShopInGame[pos].id;
		int _gr = ItemsClass.myShopInGame[pos].gr;
		int _level = ItemsClass.myShopInGame[pos].level;
		int _x = ItemsClass.itemAr[_gr].itGr[_id].x;
		int _y = ItemsClass.itemAr[_gr].itGr[_id].y;
		int Signal = 2;
		
		if(ItemsClass.itemAr[_gr].itGr[_id].IconText==null){
			ItemsClass.itemAr[_gr].itGr[_id].IconText = Util.Storage.LoadTextureFromResources(Util.File.LocalizationResourceIconItems(_gr+""+_id));
		}
		GUI.DrawTexture(new Rect(shopInventoryPos.x+(shopitem[pos].x*32), shopInventoryPos.y+(shopitem[pos].y*32), _x*32,_y*32), ItemsClass.itemAr[_gr].itGr[_id].IconText);
		buildBgItemsPos(pos,_x,_y,Signal,shopInventoryPos.x,shopInventoryPos.y,true);
		checkTitleLevelItems(_id,_gr,_level,shopInventoryPos.x+(shopitem[pos].x*32), shopInventoryPos.y+(shopitem[pos].y*32));
	}
	/// <summary>
	/// Shows the level just above the icon's top-left corner, but only for items whose definition
	/// has pack 1 and only when the level is above 0.
	/// </summary>
	void checkTitleLevelItems(int id,int gr,int level,float xx,float yy){
		if(ItemsClass.itemAr[gr].itGr[id].pack==1 && level>0){
			GUI.Label(new Rect(xx, yy-4, 50,20), level.ToString());
		}
	}
	/// <summary>
	/// Chooses the grid by index. Below 84 the item is drawn in the bag at (xx,yy). From 84 to 115
	/// it is drawn in the personal shop, only while that panel is open. From 116 up it is drawn at
	/// the warehouse position, only while the warehouse is open.
	/// </summary>
	void buildIconItems(int pos){
		int _id = ItemsClass.myArrayItem[pos].id;
		int _gr = ItemsClass.myArrayItem[pos].gr;
		int _x = ItemsClass.itemAr[_gr].itGr[_id].x;
		int _y = ItemsClass.itemAr[_gr].itGr[_id].y;
		int _level = ItemsClass.myArrayItem[pos].level;
		int Signal = 2;
		
		if(ItemsClass.itemAr[_gr].itGr[_id].IconText==null){
			ItemsClass.itemAr[_gr].itGr[_id].IconText = Util.Storage.LoadTextureFromResources(Util.File.LocalizationResourceIconItems(_gr+""+_id));
		}
		if(pos<84){
			GUI.DrawTexture(new Rect(xx+(homcanhanpos[pos].x*32), yy+(homcanhanpos[pos].y*32), _x*32,_y*32), ItemsClass.itemAr[_gr].itGr[_id].IconText);
			buildBgItemsPos(pos,_x,_y,Signal,xx,yy);
			checkTitleLevelItems(_id,_gr,_level,xx+(homcanhanpos[pos].x*32), yy+(homcanhanpos[pos].y*32));
		}else if(pos>=84 && pos<116 && opencuahangcanhan){
			GUI.DrawTexture(new Rect(shopCaNhanInventoryPos.x+(homcanhanpos[pos].x*32), shopCaNhanInventoryPos.y+(homcanhanpos[pos].y*32), _x*32,_y*32), ItemsClass.itemAr[_gr].itGr[_id].IconText);
			
			buildBgItemsPos(pos,_x,_y,Signal,shopCaNhanInventoryPos.x,shopCaNhanInventoryPos.y);
			checkTitleLevelItems(_id,_gr,_level,shopCaNhanInventoryPos.x+(homcanhanpos[pos].x*32), shopCaNhanInventoryPos.y+(homcanhanpos[pos].y*32));
		}else if(pos>=116 && !closeWarehouse){
			GUI.DrawTexture(new Rect(shopInventoryPos.x+(homcanhanpos[pos].x*32), shopInventoryPos.y+(homcanhanpos[pos].y*32), _x*32,_y*32), ItemsClass.itemAr[_gr].itGr[_id].IconText);
			buildBgItemsPos(pos,_x,_y,Signal,shopInventoryPos.x,shopInventoryPos.y);
			checkTitleLevelItems(_id,_gr,_level,shopInventoryPos.x+(homcanhanpos[pos].x*32), shopInventoryPos.y+(homcanhanpos[pos].y*32));
		}
	}
	/// <summary>
	/// Draws a coloured background square under every cell an item covers, starting at its origin
	/// cell in homcanhanpos, or in shopitem when isshop is true. tinhieu 1 picks the red texture
	/// and any other value picks the green one. For example, a 2x2 item at column 3, row 1 fills
	/// the cells at columns 3-4 and rows 1-2.
	/// </summary>
	void buildBgItemsPos(int pos,int xdai,int ydai,int tinhieu,float xadd,float yadd,bool isshop=false){
		if(!isshop){
			for (int i = homcanhanpos[pos].x; i <  homcanhanpos[pos].x+xdai; i++) {
				for (int j = homcanhanpos[pos].y; j <  homcanhanpos[pos].y+ydai; j++) {
					if(tinhieu==1){
						GUI.DrawTexture(new Rect(i*32+xadd, j*32+yadd, 32,32), icon_inventory_texture_do);
					}else{
						GUI.DrawTexture(new Rect(i*32+xadd, j*32+yadd, 32,32), icon_inventory_texture_xanh);
					}
				}
			}
		}else{
			for (int i = shopitem[pos].x; i <  shopitem[pos].x+xdai; i++) {
				for (int j = shopitem[pos].y; j <  shopitem[pos].y+ydai; j++) {
					if(tinhieu==1){
						GUI.DrawTexture(new Rect(i*32+xadd, j*32+yadd, 32,32), icon_inventory_texture_do);
					}else{
						GUI.DrawTexture(new Rect(i*32+xadd, j*32+yadd, 32,32), icon_inventory_texture_xanh);
					}
				}
			}
		}
	}
	/// <summary>
	/// Counts a click as a double click when it comes within 0.3 s of the stored click time.
	/// lastClickTime is updated only on single clicks, so every click within 0.3 s of the last
	/// single click counts as a double. A double click opens the tooltip for lastClick.
	/// </summary>
	bool checkDoubleClick(bool isshop=false){
		if (Time.time - lastClickTime < 0.3) {
			print ("Double Click "+lastClick);
			itemClickTipTop = lastClick;
			showInfoOfItems = true;
			if(isshop){
				showInfoOfItemsShop = true;
			}else{
				showInfoOfItemsShop = false;
			}
			return true;
		}else {
			lastClickTime = Time.time;
		}
		return false;
	}
	/// <summary>
	/// Equipment slot click. An occupied slot becomes the selection. If nothing was selected, the
	/// slot is selected when it holds an active item. If the slot is empty, the selected item moves
	/// there only if its definition's slot equals this slot; otherwise the selection is dropped.
	/// </summary>
	void clickShowDetailEquit(int pos){
		checkDoubleClick();
		
		print("Click slot :"+pos+"??"+ItemsClass.myArrayItem[pos].active);
		if(dInventoryPos[pos].posgoc!=-1){
			lastClick = dInventoryPos[pos].posgoc;
		}
		if(lastClick==-1){
			if(ItemsClass.myArrayItem[pos].active){
				lastClick = pos;
			}
		}else{
			if(!ItemsClass.myArrayItem[pos].active){
				int _id = ItemsClass.myArrayItem[lastClick].id;
				int _gr = ItemsClass.myArrayItem[lastClick].gr;
				int _x = ItemsClass.itemAr[_gr].itGr[_id].x;
				int _y = ItemsClass.itemAr[_gr].itGr[_id].y;
				
				if(pos!=ItemsClass.itemAr[_gr].itGr[_id].slot){
				print ("Khong the dat duoc ");
				lastClick = -1;
				return ;
				}
				Config.velvevelItemClass.changePosItems(lastClick,pos);
				lastClick = -1;
			}
		}
	}
	/// <summary>
	/// Clears both tooltip flags and stops when no tooltip was requested or nothing is selected.
	/// Otherwise it loads the tooltip background once and asks for the tooltip.
	/// </summary>
	void showInfoItemsFunction(){
		if(!showInfoOfItems && !showInfoOfItemsShop){
			showInfoOfItems = false;
			showInfoOfItemsShop = false;
			return;
		}
		if(lastClick==-1){
			showInfoOfItems = false;
			showInfoOfItemsShop = false;
			return;
		}
		if(texture_toptip_item_info==null){
			texture_toptip_item_info = Util.Storage.LoadTextureFromResources(Util.File.LocalizationResourceInter("intercharacter/bg_toptip_item_info"));
		}
		createTopTipOfItems(lastClick,showInfoOfItemsShop);
	}
	
	/// <summary>
	/// Grid cell click. An occupied cell selects its item's origin. A free cell with an item
	/// already selected tries to move that item so its top-left lands on this cell.
	/// </summary>
	void clickShowDetailFromWareHouse(int pos,int cao=0,int dai=0){
		checkdouble = checkDoubleClick();
		
		if(dInventoryPos[pos].posgoc!=-1){
			lastClick = dInventoryPos[pos].posgoc;
		}
		if(	(lastClick!=-1) && 
			(dInventoryPos[pos].posgoc==-1) && 
			(dInventoryPos[pos].posgoc!=lastClick)
			)
		{
			int _id = ItemsClass.myArrayItem[lastClick].id;
			int _gr = ItemsClass.myArrayItem[lastClick].gr;
			int _x = ItemsClass.itemAr[_gr].itGr[_id].x;
			int _y = ItemsClass.itemAr[_gr].itGr[_id].y;
			// The item must fit inside the grid. dai is the column and cao is the row, so width +
			// column and height + row may not exceed the grid size. For example, a 2-wide item at
			// column 6 gives 8 and fits, while at column 7 it gives 9 and is rejected.
			int newX = _x+dai;
			int newY = _y+cao;
			int maxX = 8;
			int maxY = 8;
			// The warehouse block (250 and up) is 14 rows tall; the personal shop (84-115) is 4;
			// the other grids are 8.
			if(pos>=250){
				maxX = 8;
				maxY = 14;
			}else if(pos>=84 && pos<116){
				maxY = 4;
			}
			if(newX>maxX || newY>maxY){
				lastClick = -1;
				return ;
			}
			// The move is delegated to changePosItems with the source and target indices. The
			// selection is cleared whether the move succeeded or was rejected.
			Config.velvevelItemClass.changePosItems(lastClick,pos);
			lastClick = -1;
		}
	}
	/// <summary>
	/// Same move logic as clickShowDetailFromWareHouse, but the incoming pos is one higher than the
	/// cell index, and the bounds are always 8x8.
	/// </summary>
	void clickShowDetail(int pos,int cao=0,int dai=0){
		
		print("Last click:"+lastClick+"???"+dInventoryPos[pos-1].posgoc+" du:"+pos);
		if(dInventoryPos[pos-1].posgoc!=-1){
			lastClick = dInventoryPos[pos-1].posgoc;
		}
		if(	(lastClick!=-1) && 
			(dInventoryPos[pos-1].posgoc==-1) && 
			(dInventoryPos[pos-1].posgoc!=lastClick)
			)
		{
			int _id = ItemsClass.myArrayItem[lastClick].id;
			int _gr = ItemsClass.myArrayItem[lastClick].gr;
			int _x = ItemsClass.itemAr[_gr].itGr[_id].x;
			int _y = ItemsClass.itemAr[_gr].itGr[_id].y;
			int newX = _x+dai;
			int newY = _y+cao;
			if(newX>8 || newY>8){
				lastClick = -1;
				return ;
			}
			Config.velvevelItemClass.changePosItems(lastClick,pos-1);
			lastClick = -1;
		}
	}
	Vector2 getXYFromPos(int pos){
		Vector2 ccd = new Vector2(0,0);
		return ccd;
	}
	
	/// <summary>
	/// Builds the bag layout from Config.ductextasset[3]. Only child nodes with an id attribute
	/// count. file, x and y are required, while w, h, button and slot are optional. Both arrays
	/// hold 20 entries, so at most 20 such nodes fit.
	/// </summary>
	public static void setupInvntoryCharacter01(){
		playEQuitRender = new slotEQuit[20];
		icon_inventory_texture = Util.Storage.LoadTextureFromResources(Util.File.LocalizationResourceInter("intercharacter/icon_item_bg"));
		icon_inventory_texture_xanh = Util.Storage.LoadTextureFromResources(Util.File.LocalizationResourceInter("intercharacter/icon_item_bg_xanh"));
		icon_inventory_texture_do = Util.Storage.LoadTextureFromResources(Util.File.LocalizationResourceInter("intercharacter/icon_item_bg_do"));
		icon_inventory_texture_black = Util.Storage.LoadTextureFromResources(Util.File.LocalizationResourceInter("intercharacter/icon_item_bg_black"));
		Inventory_character1 = new resource_character_01[20];
		System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
		xmlDoc.LoadXml (Config.ductextasset[3]);
		int pos=0;
		for (int j = 0; j < xmlDoc.DocumentElement.ChildNodes.Count; j++) {
			if(xmlDoc.DocumentElement.ChildNodes [j].Attributes ["id"]!=null){
				string file = xmlDoc.DocumentElement.ChildNodes [j].Attributes ["file"].Value;
				float xx = float.Parse(xmlDoc.DocumentElement.ChildNodes [j].Attributes ["x"].Value);	
				float yy = float.Parse(xmlDoc.DocumentElement.ChildNodes [j].Attributes ["y"].Value);	
				int w=0,h=0;
				if(xmlDoc.DocumentElement.ChildNodes [j].Attributes ["w"]!=null){
					w = int.Parse(xmlDoc.DocumentElement.ChildNodes [j].Attributes ["w"].Value);	
				}
				if(xmlDoc.DocumentElement.ChildNodes [j].Attributes ["button"]!=null){
					Inventory_character1[pos].button =  int.Parse(xmlDoc.DocumentElement.ChildNodes [j].Attributes ["button"].Value);
					Inventory_character1[pos].tenaction = file;
				}
				if(xmlDoc.DocumentElement.ChildNodes [j].Attributes ["h"]!=null){
					 h = int.Parse(xmlDoc.DocumentElement.ChildNodes [j].Attributes ["h"].Value);	
				}
				bool ren = true;
				// A node with a slot attribute also registers an equipment slot at that index. Its
				// render flag is turned off because setupInventoryGUI draws slots as buttons from
				// playEQuitRender instead.
				if(xmlDoc.DocumentElement.ChildNodes [j].Attributes ["slot"]!=null){
					int aslot = int.Parse(xmlDoc.DocumentElement.ChildNodes [j].Attributes ["slot"].Value);	
					playEQuitRender[aslot].xx = xx;
					playEQuitRender[aslot].yy = yy;
					playEQuitRender[aslot].ww = w;
					playEQuitRender[aslot].hh = h;
					playEQuitRender[aslot].slot = aslot;
					playEQuitRender[aslot].active = true;
					ren = false;
				}
				Inventory_character1[pos].setup(file,xx,yy,w,h,ren);
				pos++;
			}
		}
	}
	/// <summary>
	/// Builds the permanent interface pieces from Config.ductextasset[4] in the same node format,
	/// with up to 20 entries and no slot handling. Positions are parsed as integers here.
	/// </summary>
	protected void setupGraphicInterFace(){
		int pos=0;
		Inventory_Interface = new resource_character_01[20];
		System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
		xmlDoc.LoadXml (Config.ductextasset[4]);
		int cid=0;
		for (int j = 0; j < xmlDoc.DocumentElement.ChildNodes.Count; j++) {
			if(xmlDoc.DocumentElement.ChildNodes [j].Attributes ["id"]!=null){
				string file = xmlDoc.DocumentElement.ChildNodes [j].Attributes ["file"].Value;
				int xx = int.Parse(xmlDoc.DocumentElement.ChildNodes [j].Attributes ["x"].Value);	
				int yy = int.Parse(xmlDoc.DocumentElement.ChildNodes [j].Attributes ["y"].Value);	
				int w=0,h=0;
				if(xmlDoc.DocumentElement.ChildNodes [j].Attributes ["w"]!=null){
					w = int.Parse(xmlDoc.DocumentElement.ChildNodes [j].Attributes ["w"].Value);	
				}
				if(xmlDoc.DocumentElement.ChildNodes [j].Attributes ["button"]!=null){
					Inventory_Interface[pos].button =  int.Parse(xmlDoc.DocumentElement.ChildNodes [j].Attributes ["button"].Value);
					Inventory_Interface[pos].tenaction = file;
				}
				if(xmlDoc.DocumentElement.ChildNodes [j].Attributes ["h"]!=null){
					h = int.Parse(xmlDoc.DocumentElement.ChildNodes [j].Attributes ["h"].Value);	
				}
				Inventory_Interface[pos].setup(file,xx,yy,w,h);
				pos++;
			}
		}
	}
	/// <summary>
	/// Frees every cell of one table: 1 is the bag, 2 is the shop and 3 is the trade table. Any
	/// other value does nothing.
	/// </summary>
	public static void resetShopOrInventory(int loainao){
		if(loainao==1){
			for (int i = 0; i < dInventoryPos.Length; i++) {
				dInventoryPos[i].posgoc = -1;
			}
		}else if(loainao==2){
			for (int i = 0; i < dInventoryPosShop.Length; i++) {
				dInventoryPosShop[i].posgoc = -1;
			}
		}else if(loainao==3){
			for (int i = 0; i < tradepos1.Length; i++) {
				tradepos1[i].posgoc = -1;
			}
		}
	}
	/// <summary>
	/// Marks the cells an item covers with its origin index, or with -1 when clear is true.
	/// Equipment indices below 20 in the bag mark only their own cell. shop picks the table: 0 is
	/// the bag, 1 is the shop and 999 is trade.
	/// </summary>
	public void insertItem(int pos,int id,int gr,bool clear=false,int shop=0){
		if(shop==0 && pos<20){
			if(clear){ dInventoryPos[pos].posgoc=-1; }else{
				dInventoryPos[pos].posgoc=pos;
			}
		}else{
			int _x = ItemsClass.itemAr[gr].itGr[id].x;
			int _y = ItemsClass.itemAr[gr].itGr[id].y;
			int psd=0;
			int haph=0;
			int osc = pos;
			if(shop==0){
			// The outer loop walks the item's columns and the inner loop walks its rows, stepping
			// 8 cells per row. psd then restarts at the next column offset. For example, a 2x3
			// item at 20 marks cells 20, 28, 36, 21, 29 and 37.
			for (int ii = 0; ii < _x; ii++) {
				haph++;
				for (int j = 0; j < _y; j++) {
					osc = pos+psd;
					if(clear){ dInventoryPos[osc].posgoc=-1; }else{
					dInventoryPos[osc].posgoc=pos;
					}
					psd+=8;
				}
				psd=haph;
			}
			}else if(shop==1){
				for (int ii = 0; ii < _x; ii++) {
				haph++;
				for (int j = 0; j < _y; j++) {
					osc = pos+psd;
					if(clear){ dInventoryPosShop[osc].posgoc=-1; }else{
					dInventoryPosShop[osc].posgoc=pos;
					}
					psd+=8;
				}
				psd=haph;
				}
			}
			else if(shop==999){
				for (int ii = 0; ii < _x; ii++) {
				haph++;
				for (int j = 0; j < _y; j++) {
					osc = pos+psd;
					if(clear){ tradepos1[osc].posgoc=-1; }else{
					tradepos1[osc].posgoc=pos;
					}
					psd+=8;
				}
				psd=haph;
				}
			}
		}
	}
	/// <summary>
	/// Frees all bag cells, then destroys the GameObject of each active item and marks every item
	/// slot inactive.
	/// </summary>
	public void resetInventoryPos(){
		for (int i = 0; i < dInventoryPos.Length; i++) {
			dInventoryPos[i].posgoc=-1;
		}
		for (int i = 0; i < ItemsClass.myArrayItem.Length; i++) {
			if(ItemsClass.myArrayItem[i].active){
				Destroy(ItemsClass.myArrayItem[i].go);
			}
			ItemsClass.myArrayItem[i].active = false;
		}
	}
	public void resetInventoryPosShop(){
		for (int i = 0; i < dInventoryPosShop.Length; i++) {
			dInventoryPosShop[i].posgoc=-1;
		}
	}
	
	/// <summary>
	/// The tables are allocated before resetInventoryPos, which writes to dInventoryPos. The static
	/// bag layout is built only while playEQuitRender is still null, so a later instance reuses it.
	/// </summary>
	void Start () { 
		if(homcanhanpos==null){
			homcanhanpos = new outxypos[500];
		}
		if(shopitem==null){
			shopitem = new outxypos[500];
		}
		personpos = new riengbietpos[100];
		tradepos1 = new riengbietpos[100];
		dInventoryPos = new riengbietpos[1000];
		dInventoryPosShop = new riengbietpos[1000];
		resetInventoryPos();
		setupGraphicInterFace();
		if(playEQuitRender==null){
			setupInvntoryCharacter01();
		}
		if(textureOfCloseButton==null){
			textureOfCloseButton = Util.Storage.LoadTextureFromResources(Util.File.LocalizationResourceInter("intercharacter/closebutton"));
		}
		dThuocTinhInter.luongmau = 100f;
		dThuocTinhInter.luongmau_conlai = 90f;
		textureOfOkButton = Util.Storage.LoadTextureFromResources(Util.File.LocalizationResourceInter("intercharacter/okbutton"));
		textureBgmaumana = Util.Storage.LoadTextureFromResources(Util.File.LocalizationResourceInter("intercharacter/bgmaumanafix"));
		textureMauContent = Util.Storage.LoadTextureFromResources(Util.File.LocalizationResourceInter("intercharacter/bgmaucontent"));
		textureManaContent = Util.Storage.LoadTextureFromResources(Util.File.LocalizationResourceInter("intercharacter/bgmanacontent"));
		bgcontentmapicon = Util.Storage.LoadTextureFromResources(Util.File.LocalizationResourceInter("bgcontentmapicon"));
		texturetete = Util.Storage.LoadTextureFromResources(Util.File.LocalizationResourceInter("inter_mu_inventory"));

		// Sets both per-cent factors to 1 only when the health and mana background loaded;
		// otherwise they stay 0.
		if(textureBgmaumana!=null){
		motphantramcotmau = 1f;
		motphantramcotmana = 1f;
		}
	}
	/// <summary>
	/// Shows the tooltip for itemClickTipTop rather than pos. isshop tells Config.showTopTip
	/// whether the index refers to the shop.
	/// </summary>
	void createTopTipOfItems(int pos,bool isshop=false){
		if(itemClickTipTop==-1){
			return ;
		}
		Config.showTopTip.setupInfo(itemClickTipTop,isshop);
	}
	
	/// <summary>
	/// Resetting itemClickTipTop makes createTopTipOfItems return early until a new item is
	/// clicked.
	/// </summary>
	public void closeTopTip(){
		itemClickTipTop = -1;
		newUIByVelvevel.showBgTipTipItems(false);
	}
	/// <summary>
	/// Creates a solid-colour texture of the given size. The colour's alpha is replaced by the
	/// alpha argument, and Apply uploads the pixels.
	/// </summary>
	public static Texture2D MakeTex(int width, int height, Color col, float alpha=1.0f)
	{
		Color[] pix = new Color[width * height];
		col.a = alpha;
		for(int i = 0; i < pix.Length; ++i)
		{
			pix[i] = col;
		}

		Texture2D result = new Texture2D(width, height);
		result.SetPixels(pix);
		result.Apply();

		return result;
	}
}
