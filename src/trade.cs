/*
 * Two static UI controllers for a Unity client. toptipitemfull fills a panel with the option lines
 * of up to two item sets that the player has. trade runs a two-party trade window. ConfigInstall
 * wires the buttons and builds two 32-cell grids. Server messages arrive as XmlAttributeCollection
 * and are handled by showtrade, recvItemsTrade, removeItemTrade, bipTrade, zendTrade and
 * doneTrade; they update the other party's items in itemsPlayerTrade1 and its panel, while the
 * button handlers send money, confirm and cancel requests through Config.dProtocols. All state is
 * static, so go and tradeGo must be assigned before install or ConfigInstall runs, and showtrade
 * must create itemsPlayerTrade1 before the other handlers index it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml;

public class toptipitemfull : MonoBehaviour {
	public static GameObject go;
	static UnityEngine.Events.UnityAction yc = null;
	/// <summary>
	/// Needs go to be assigned first, because the close button is looked up under it.
	/// </summary>
	public static void install()
	{
		go.transform.Find("close").GetComponent<Button>().onClick.AddListener(() => {
			closethis();
		});
	}
	public static  void closethis()
	{
		go.SetActive(false);
	}
	public static  void show()
	{
		go.SetActive(true);		
		buildToptip();
	}
	/// <summary>
	/// For each set, lines whose index is below the set's level count (slseti1 or slseti2) are
	/// drawn in #3399CC, and every later line in #666666. Once dem reaches setlvop the colour never
	/// switches back. Example: slseti1 = 2 with four options gives two blue lines and then two gray
	/// ones.
	/// </summary>
	public static void buildToptip()
	{
		string sets1 = string.Empty; string sets2 = string.Empty; 
		if(myPlayerStruct._pObject.seti1>0){			
			int tid = myPlayerStruct._pObject.seti1; int dem=0; int setlvop=0;
			string mausac="#3399CC";
			if(myPlayerStruct._pObject.seti1==tid)setlvop=myPlayerStruct._pObject.slseti1;
			if(tid>0 && ItemsClass._setitems[tid].active){
				for(int i=0;i<ItemsClass._setitems[tid].mytextOp.Length;i++){
					if(dem>=setlvop)mausac="#666666";
					sets1 = sets1  +"<color='"+mausac+"'>"+ItemsClass._setitems[tid].mytextOp[i]+"</color>\n";dem++;
				}
			}
		}
		if(myPlayerStruct._pObject.seti2>0){		
			int tid2 = myPlayerStruct._pObject.seti2; int dem=0; int setlvop=0;
			string mausac="#3399CC";
			if(myPlayerStruct._pObject.seti2==tid2)setlvop=myPlayerStruct._pObject.slseti2;
			if(tid2>0 && ItemsClass._setitems[tid2].active){
				for(int i=0;i<ItemsClass._setitems[tid2].mytextOp.Length;i++){
					if(dem>=setlvop)mausac="#666666";
					sets2 = sets2+"<color='"+mausac+"'>"+ItemsClass._setitems[tid2].mytextOp[i]+"</color>\n";dem++;
				}
			}
		}
		string u = string.Empty;
		// A heading is added only for a set that produced text. If only set 2 did, u starts with
		// two blank lines.
		if(sets1!=string.Empty)u = "<color='#FFCC00'><b>Set Items opition info</b></color>\n\n"+sets1;
		if(sets2!=string.Empty){u = u+"\n\n<color='#FFCC00'><b>Set Items opition info</b></color>\n\n"+sets2;}
		print("Day roi :"+u);
		// When neither set is active, u stays empty, which clears the info text.
		go.transform.Find ("info").GetComponent<Text>().text = u;
	}
	void Start () {
		
	}
	
	void Update () {
	
	}
}

public class trade : MonoBehaviour {
	public static GameObject tradeGo;
	public static GameObject trade1;
	public static GameObject trade2;
	public static GameObject itemstrade1;
	public static GameObject itemstrade2;
	/// <summary>
	/// Offset between inventory positions 150 to 181 and trade slot indices 0 to 31. It is
	/// subtracted in every handler.
	/// </summary>
	public static int postFrom = 150;
	/// <summary>
	/// The other party's offered items, indexed by trade slot 0 to 31. showtrade allocates it
	/// lazily.
	/// </summary>
	public static ItemsClass.arrayMyItems[] itemsPlayerTrade1;
	string test = string.Empty;
	static UnityEngine.Events.UnityAction ye = null;
	static UnityEngine.Events.UnityAction yf = null;
	static UnityEngine.Events.UnityAction yg = null;
	static UnityEngine.Events.UnityAction yh = null;
	/// <summary>
	/// Lays out 4 rows of 8 cells each, 32 pixels apart. ter (0 to 31) fills tradeitem for the
	/// other party's grid under trade1. ter1 (150 to 181) fills homcanhanpos for this player's grid
	/// under trade2, so homcanhanpos needs at least 182 entries. Example: i = 1, i1 = 3 gives ter
	/// 11, ter1 161 and offset (96, 32).
	/// </summary>
	public static void setupTradeUIItems(){
		newUIByVelvevel.tradeitem = new newUIByVelvevel.outxypos[32];
		GameObject gmt = trade2.transform.Find ("icon").gameObject;
		itemstrade2 = trade2.transform.Find ("itemshow").gameObject;

		GameObject gmt1 = trade1.transform.Find ("icon").gameObject;
		itemstrade1 = trade1.transform.Find ("itemshow").gameObject;

		Vector2 siseici = new Vector2 (25,25);
		int fsize = 20;
		int ter = 0;
		int ter1 =  postFrom;
		for(int i = 0; i<4;i++ ){
			for(int i1 = 0; i1<8;i1++ ){
				newUIByVelvevel.tradeitem[ter].x = i1;
				newUIByVelvevel.tradeitem[ter].y = i;
				newUIByVelvevel.tradeitem[ter].pos = -1;
				newUIByVelvevel.tradeitem[ter].go = lorvotro.createSimpleImageButton(gmt1.transform,  i1*32,i*32, 32, 32, "icon"+i+i1, "3366FF",0,i,i1,ter,999,0);
				newUIByVelvevel.homcanhanpos[ter1].x = i1;
				newUIByVelvevel.homcanhanpos[ter1].y = i;
				newUIByVelvevel.homcanhanpos[ter1].pos = -1;
				newUIByVelvevel.homcanhanpos[ter1].go = lorvotro.createSimpleImageButton(gmt.transform,  i1*32,i*32, 32, 32, "icon"+i+i1, "3366FF",0,i,i1,ter1,0,0);
				ter1++;
				ter++;
			}
		}	
	}
	/// <summary>
	/// trade1 and trade2 are found before setupTradeUIItems, which reads both of them. The second
	/// confirm button starts hidden.
	/// </summary>
	public static void ConfigInstall()
	{
		
		trade1 = tradeGo.transform.Find ("trade1").gameObject;
		trade2 = tradeGo.transform.Find ("trade2").gameObject;
		tradeGo.transform.Find("trade2/huy").GetComponent<Button>().onClick.AddListener(() => {
			closeTrade();
		});
		tradeGo.SetActive(false);
		setupTradeUIItems();
		tradeGo.transform.Find("trade2/nuttien").GetComponent<Button>().onClick.AddListener(() => {
			nuttien();
		});
		tradeGo.transform.Find("trade2/nutoke1").GetComponent<Button>().onClick.AddListener(() => {
			nutoke(1);
		});
		tradeGo.transform.Find("trade2/nutoke2").GetComponent<Button>().onClick.AddListener(() => {
			nutoke(2);
		});
		tradeGo.transform.Find("trade2/nutoke2").gameObject.SetActive(false);
	}
	/// <summary>
	/// Sends the amount typed in trade2/tien. int.Parse throws on any non-numeric text.
	/// </summary>
	public static void nuttien()
	{
		print ("Send gui tien :"+tradeGo.transform.Find("trade2/tien/Text").gameObject.GetComponent<Text>().text);
		if(tradeGo.transform.Find("trade2/tien/Text").gameObject.GetComponent<Text>().text == string.Empty)
		{
			tradeGo.transform.Find("trade2/tien").gameObject.GetComponent<InputField>().text ="0";
		}
		int StrFromInt = int.Parse(tradeGo.transform.Find("trade2/tien/Text").gameObject.GetComponent<Text>().text);
		// Clamps the amount to the range 0 to 99999999. Example: -5 is sent as 0, and 123456789 is
		// sent as 99999999.
		if(StrFromInt <0)
		{
			StrFromInt = 0;
		}
		else if(StrFromInt > 99999999)
		{
			StrFromInt = 99999999;
		}
		Config.dProtocols.addZendTrade (StrFromInt);
	}
	public static void nutoke(int gi)
	{
		print("Nut oke gi :"+gi);
		Config.dProtocols.okeTrade();
	}
	/// <summary>
	/// If the partner panel is hidden, no session is shown, so the code only hides the window and
	/// resets the camera. Otherwise it clears the session UI and tells the server the trade is
	/// cancelled, leaving tradeGo visible.
	/// </summary>
	public static void closeTrade()
	{
		if (!trade1.activeSelf)
		{
			tradeGo.SetActive(false);
			lorvotro.updateCamera(0.65f,1);	
		}
		else
		{
			ExitTrade();
			Config.dProtocols.sendHuyTrade();
		}
	}
	/// <summary>
	/// Returns the confirm buttons to their first state: own nutoke1 shown, and both nutoke2
	/// buttons hidden. It is called after every change to the other party's offer.
	/// </summary>
	public static void disBip()
	{
		trade2.transform.Find("nutoke2").gameObject.SetActive(false);
		trade2.transform.Find("nutoke1").gameObject.SetActive(true);
		trade1.transform.Find("nutoke2").gameObject.SetActive(false);
		
	}
	/// <summary>
	/// Hides the partner panel and this player's action buttons, but leaves tradeGo itself active.
	/// </summary>
	public static void ExitTrade()
	{
		trade1.SetActive(false);
		trade2.transform.Find("nutoke1").gameObject.SetActive(false);
		trade2.transform.Find("nutoke2").gameObject.SetActive(false);
		trade2.transform.Find("nuttien").gameObject.SetActive(false);
		lorvotro.updateCamera(0.65f,1);		
	}
	/// <summary>
	/// The first space-separated token of data is an inventory position. Example: 153 maps to slot
	/// 3. Positions outside 150 to 181 are ignored. Otherwise the icon is destroyed, the slot is
	/// reset to an empty struct, and its level label is cleared.
	/// </summary>
	public static void removeItemTrade(XmlAttributeCollection xxx)
	{
		string[] dts = xxx["data"].Value.Split(new char[]{' '});
		int old = int.Parse(dts[0]);
		if(!isTradeSlot(old-postFrom))return;
		newUIByVelvevel.removebgcolor(old-postFrom,999);
		Destroy(itemsPlayerTrade1[old-postFrom].go);
		itemsPlayerTrade1[old-postFrom] = new ItemsClass.arrayMyItems();
		newUIByVelvevel.tradeitem[old-postFrom].go.transform.Find("text").gameObject.GetComponent<Text>().text = string.Empty;
		disBip ();
		
	}
	/// <summary>
	/// First removes this player's own offered positions 150 to 181 from the inventory. Then every
	/// active received item moves to inventory position slot plus postFrom (slot 4 goes to 154), is
	/// reparented under this player's grid, registered, and its trade slot is emptied. The
	/// attributes are not read.
	/// </summary>
	public static void doneTrade(XmlAttributeCollection xxx)
	{
		ExitTrade();
		for(int i=150;i<182;i++)
		{
			Config.velvevelItemClass.removeItems(i);
		}
		int newpos = 0;
		for(int i=0;i<32;i++)
		{
			if(itemsPlayerTrade1[i].active)
			{
				newpos = i + postFrom;
				ItemsClass.myArrayItem[newpos] = itemsPlayerTrade1[i];
				ItemsClass.myArrayItem[newpos].go.transform.SetParent(itemstrade2.transform);
				newUIByVelvevel.setPosition (newpos, ItemsClass.myArrayItem[newpos].go, null, 0, 0);
				Config.velvevelInter.insertItem(newpos,ItemsClass.myArrayItem[newpos].id,ItemsClass.myArrayItem[newpos].gr,false,0);
				newUIByVelvevel.checkTitleIconItems(newpos,0);
				InterFace.tradepos1[i].posgoc = -1;
				newUIByVelvevel.setactive(i,-1,999,-1);
				itemsPlayerTrade1[i] = new ItemsClass.arrayMyItems();
			}
		}

		
	}
	/// <summary>
	/// data is "status;party". A party equal to Config._aIndex toggles this player's second confirm
	/// button, and any other party toggles the partner's. Status 0 hides the button and any other
	/// value shows it.
	/// </summary>
	public static void bipTrade(XmlAttributeCollection xxx)
	{
		string[] dts = xxx["data"].Value.Split(new char[]{';'});
		int party = int.Parse(dts[1]);
		int status = int.Parse(dts[0]);
		if(party == Config._aIndex)
		{
			if(status == 0)
			{
				trade2.transform.Find("nutoke2").gameObject.SetActive(false);
			}
			else
			{
				trade2.transform.Find("nutoke2").gameObject.SetActive(true);
			}
		}
		else
		{
			if(status == 0)
			{
				trade1.transform.Find("nutoke2").gameObject.SetActive(false);
			}
			else
			{
				trade1.transform.Find("nutoke2").gameObject.SetActive(true);
			}
		}
		

	}
	public static void zendTrade(XmlAttributeCollection xxx)
	{
		// Shows the partner's money as the raw string received.
		tradeGo.transform.Find ("trade1/tien").GetComponent<Text>().text = xxx ["data"].Value;
	}
	/// <summary>
	/// Handles two cases. If both from and pos lie in 150 to 181, an item is moving inside the
	/// partner grid. Otherwise a new item is built from data and placed at its own pos.
	/// </summary>
	public static void recvItemsTrade(XmlAttributeCollection xxx)
	{

		int oldpos = int.Parse(xxx["from"].Value);
		int newpos = int.Parse(xxx["pos"].Value);
		print("Old pos va new pos :"+oldpos+"/"+newpos);
		// Example: from 152 and pos 160 move slot 2 to slot 8, empty slot 2, and show the item's
		// level on slot 8.
		if (oldpos >= 150 && oldpos < 182 &&  newpos >= 150 && newpos < 182 )
		{
			newUIByVelvevel.removebgcolor(oldpos-postFrom,999);
			itemsPlayerTrade1[newpos-postFrom] = itemsPlayerTrade1[oldpos-postFrom];
			itemsPlayerTrade1[oldpos-postFrom] = new ItemsClass.arrayMyItems();
			itemsPlayerTrade1[newpos-postFrom].pos = newpos-postFrom;
			// The literal 150 here equals postFrom.
			newUIByVelvevel.setPosition(newpos-150, itemsPlayerTrade1[newpos-150].go, null,1,999);
			newUIByVelvevel.tradeitem[oldpos-postFrom].go.transform.Find("text").gameObject.GetComponent<Text>().text = string.Empty;
			newUIByVelvevel.tradeitem[newpos-postFrom].go.transform.Find("text").gameObject.GetComponent<Text>().text = itemsPlayerTrade1[newpos-postFrom].level.ToString();
			disBip();
		}
		else
		{
			string[] dtanha = xxx["data"].Value.Split(new char[]{','});
			print("Phai instert item nay vao :" + xxx ["data"].Value);
			ItemsClass.arrayMyItems relay = Config.velvevelItemClass.buildStructItem(xxx ["data"].Value);
			// An item whose position falls outside the 32 slots is dropped, and the grid is left
			// unchanged.
			if(!isTradeSlot(relay.pos - postFrom))return;

			itemsPlayerTrade1[relay.pos - postFrom] = relay;
			newUIByVelvevel.buildIconTradeOfOther(relay.pos - postFrom);
			
			Config.velvevelInter.insertItem (relay.pos - postFrom, relay.id, relay.gr,false,999);
			newUIByVelvevel.checkTitleIconItems (relay.pos-postFrom,999);
			disBip();
		}
		

	}
	/// <summary>
	/// Opens a new session. It destroys any icons left from the previous trade, resets all 32 slots
	/// and the confirm buttons, and sets both money fields to 0.
	/// </summary>
	public static void showtrade(XmlAttributeCollection xxx)
	{
		if(itemsPlayerTrade1 == null)
		{
			itemsPlayerTrade1 = new ItemsClass.arrayMyItems[32];
			
		}
		for(int i =0;i<32;i++)
		{
			newUIByVelvevel.removebgcolor(i,999);
			Destroy(itemsPlayerTrade1[i].go);
			itemsPlayerTrade1[i] = new ItemsClass.arrayMyItems();
		}
			trade1.SetActive(true);
		trade2.transform.Find("nutoke2").gameObject.SetActive(false);
		trade2.transform.Find("nutoke1").gameObject.SetActive(true);
		trade1.transform.Find("nutoke2").gameObject.SetActive(false);
		trade2.transform.Find("nuttien").gameObject.SetActive(true);
		// data is "name;level" for the partner, for example "Bob;12", which shows Level.12.
		string[] dtas = xxx["data"].Value.Split(new char[]{';'});
		tradeGo.transform.Find ("trade1/ten").GetComponent<Text>().text = dtas[0];
		tradeGo.transform.Find ("trade1/level").GetComponent<Text>().text = "Level."+dtas[1];
		tradeGo.transform.Find ("trade2/ten").GetComponent<Text>().text = myPlayerStruct._pObject.name;
		tradeGo.transform.Find ("trade1/tien").GetComponent<Text>().text = "0";
		trade2.transform.Find ("tien").gameObject.GetComponent<InputField>().text = "0";
		newUIByVelvevel.openGi(5);
		
		// The optional it attribute lists the partner's items already offered, separated by '|'.
		// Empty entries are skipped, and so are entries whose position is outside the trade slots.
		if(xxx["it"]!=null)
		{
			print("data:"+xxx["it"].Value);
			string[] xitem = xxx ["it"].Value.Split(new char[]{'|'});
			if(xitem.Length == 0)return;
			for (int i =0;i< xitem.Length;i++)
			{
				if(xitem[i]!=string.Empty)
				{
					print("Show items nay :"+xitem[i]);
					ItemsClass.arrayMyItems dt = Config.velvevelItemClass.buildStructItem(xitem[i]);
					if(!isTradeSlot(dt.pos - postFrom))continue;
					itemsPlayerTrade1[dt.pos - postFrom] = dt;
					newUIByVelvevel.buildIconTradeOfOther(dt.pos-postFrom);
					Config.velvevelInter.insertItem(dt.pos-postFrom,dt.id,dt.gr,false,999);
					newUIByVelvevel.checkTitleIconItems(dt.pos-postFrom,999);
				}
			}
		}

	}
	/// <summary>
	/// dt is a player index. Indexes outside 0 to Config.maxPlayer - 1, and players with no world
	/// object, are ignored before the popup component is added.
	/// </summary>
	public static void requestTrade(XmlAttributeCollection xxx)
	{
		print ("party:" + xxx ["dt"].Value);
		int tradeID = int.Parse (xxx ["dt"].Value);
		if (tradeID < 0 || tradeID >= Config.maxPlayer) {
			return;				
		}
		if(World.arr[tradeID].obj == null)return;
		
		GameObject.Find("newUIByVelvevel").AddComponent<clPop>().install(2,tradeID,"0");
	}
	/// <summary>
	/// Guards indexing into the 32-entry trade arrays. Example: position 185 minus 150 gives 35,
	/// which is rejected.
	/// </summary>
	private static bool isTradeSlot(int slot)
	{
		return slot >= 0 && slot < 32;
	}
	void Start () {
	
	}
	
	void Update () {
	
	}
}
