/*
 * Static controls for a player's own shop panel (personGo) and for the panel showing another
 * player's shop (personGo1). install must run once after personGo is assigned and before anything
 * else, because every other method uses the objects it looks up. It wires the buttons and builds
 * two 4x8 icon grids. Server XML handlers (requestBuy, updateShopPerson, showShopCaNhan) update
 * state and panels. User actions send requests through Config.dProtocols.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml;
public class person : MonoBehaviour        
{					
	public static GameObject personGo ;
	public static GameObject personGo1 ;
	public static GameObject iconPerson;
	public static GameObject itemViewGo;
	
	public static GameObject itemViewGo1;
	public static GameObject iconPerson1;
	/// <summary>
	/// Offset taken off server item positions to index itemOtherPerson; 84 is also the first
	/// homcanhanpos slot that install fills.
	/// </summary>
	public static int postFrom=84;
	public static GameObject chontien;
	/// <summary>
	/// -1 means no own item is waiting for a price.
	/// </summary>
	public static int posChontien=-1;
	/// <summary>
	/// Currency chosen for a price, cycled by clickchontien: 1 Zen, 2 Gold, 3 Dcoins.
	/// </summary>
	public static int kieutien=1;
	public static int chotroidatgia=1;
	public static ItemsClass.arrayMyItems[] itemOtherPerson;
	/// <summary>
	/// Player index of the shop shown in personGo1, used by updateShopPerson to close that panel
	/// when that shop closes.
	/// </summary>
	public static int shopai;
	public static void install()
	{
		newUIByVelvevel.personitem=new newUIByVelvevel.outxypos[32];
		personGo.transform.Find("huy").gameObject.GetComponent<Button>().onClick.AddListener(() => {huyevent();});
		personGo.transform.Find("open").gameObject.GetComponent<Button>().onClick.AddListener(() => {openclose(1);});
		personGo.transform.Find("close").gameObject.GetComponent<Button>().onClick.AddListener(() => {openclose(0);});
		iconPerson=personGo.transform.Find("icon").gameObject;
		itemViewGo=personGo.transform.Find("itemshow").gameObject;
		int i,j,t;
		chontien=personGo.transform.parent.Find("addzen").gameObject;
		
		personGo1=personGo.transform.parent.Find("person2").gameObject;
		iconPerson1=personGo1.transform.Find("icon").gameObject;
		itemViewGo1=personGo1.transform.Find("itemshow").gameObject;
		personGo1.transform.Find("huy").gameObject.GetComponent<Button>().onClick.AddListener(() => {huyevent1();});
		t=0;
		chontien.SetActive(false);
		// Own-shop slots run from 84 to 115 and other-shop slots from 0 to 31, filled row by row.
		// For example, row i=1, column j=2 gives index 94, t=10 and a button at (64,32).
		int index=84;
		for(i=0;i<4;i++)
		{
			for(j=0;j<8;j++)
			{
				newUIByVelvevel.homcanhanpos[index].x=j;
				newUIByVelvevel.homcanhanpos[index].y=i;
				newUIByVelvevel.homcanhanpos[index].pos=-1;
				newUIByVelvevel.homcanhanpos[index].go=lorvotro.createSimpleImageButton(iconPerson.transform,j*32,i*32,32,32,"icon"+i+j,"3366FF",0,i,j,index);
				
				newUIByVelvevel.personitem[t].x=j;
				newUIByVelvevel.personitem[t].y=i;
				newUIByVelvevel.personitem[t].pos=-1;
				// The trailing 888 tags other-shop buttons, the same tag passed to removebgcolor
				// and checkTitleIconItems.
				newUIByVelvevel.personitem[t].go=lorvotro.createSimpleImageButton(iconPerson1.transform,j*32,i*32,32,32,"icon"+i+j,"3366FF",0,i,j,t,888);
				index++;t++;
			}
		}
		chontien.transform.Find("nutoke1").GetComponent<Button>().onClick.AddListener(() => {clickSetMoney();});
		chontien.transform.Find("chontien").GetComponent<Button>().onClick.AddListener(() => {clickchontien();});
	}
	
	public static void openclose(int gi)
	{
		personGo.transform.Find("notice").GetComponent<Text> ().text=string.Empty;
		// gi 0 closes the shop and 1 opens it under the typed name. An empty name shows a notice
		// and returns before the camera changes.
		if(gi==0)
		{
			Config.dProtocols.closeShopCaNhan();
			
		}
		else if(gi==1)
		{
			string text=personGo.transform.Find("ten").GetComponent<InputField> ().text;
			if(text==string.Empty)
			{
				personGo.transform.Find("notice").GetComponent<Text> ().text=textGame.arrThongBao[407].msg;
				return ;
			}
			Config.dProtocols.openShopCaNhan(text);
			
		}
		lorvotro.updateCamera(0.65f,1.0f);
	}
	
	public static void requestBuy(XmlAttributeCollection xxx)
	{
		int dt=int.Parse(xxx["dt"].Value);
		// Skips player indexes outside World.arr's range instead of failing on them.
		if((dt>=0)&&(dt<Config.maxPlayer))
		{
			
			chatclass.addTextChat("["+World.arr[dt].obj.tennv+"]"+textGame.arrThongBao[70].msg,1,5);
		}
		
	}
	
	public static void clickchontien()
	{
		// Cycles 1, 2, 3, then back to 1: at 3 it resets to 0 and the increment makes it 1.
		if(kieutien>2)
		{
			kieutien=0;
		}
		kieutien++;
		if(kieutien==1)
		{
			chontien.transform.Find ("chontien/Text").GetComponent<Text> ().text="Zen";
		}
		else if(kieutien==2)
		{
			chontien.transform.Find ("chontien/Text").GetComponent<Text> ().text="Gold";
		}
		else if(kieutien==3)
		{
			chontien.transform.Find ("chontien/Text").GetComponent<Text> ().text="Dcoins";
		}
		
		print("Click chon tien :"+kieutien);
	}
	public static void showChongia(int pos,int chotroi)
	{
		chotroidatgia=chotroi;
		posChontien=pos;
		chontien.SetActive (true);
	}
	
	public static void clickSetMoney()
	{
		print (posChontien+"-Tien la :"+chontien.transform.Find ("tien").GetComponent<InputField> ().text);
		int giatien;
		// Text that cannot be parsed leaves giatien at 0, which the next check treats as a cancel.
		int.TryParse(chontien.transform.Find ("tien").GetComponent<InputField> ().text,out giatien);
		// Prices outside 1 to 99,999,999 just close the dialog and clear the pending slot.
		if((giatien<=0)||(giatien>99999999))
		{
			chontien.SetActive (false);
			posChontien=-1;
			return ;
		}
		Config.dProtocols.zenForItems(giatien,posChontien,kieutien,chotroidatgia);
		
		// The price and currency are also stored locally on the own item at posChontien.
		ItemsClass.myArrayItem[posChontien].giaban=giatien;
		ItemsClass.myArrayItem[posChontien].loaitien=kieutien; 
		chontien.SetActive (false);
		posChontien=-1;
		// A chotroi value of 2 shows a waiting notice after the request.
		if(chotroidatgia==2)
		{
			newUIByVelvevel.opennoticenew("Process....");
		}
	}
			
	
	public static void updateShopPerson(XmlAttributeCollection xxx)
	{
		personGo.SetActive (false);
		print("Cua hang :"+xxx["data"].Value);
		// Fields split on "||" are the player index, a value parsed into mocuahang and a string
		// stored in cuahang.
		string[] arrtg=xxx["data"].Value.Split(new string[]{"||"},System.StringSplitOptions.None);
		int dt=int.Parse(arrtg[0]);
		if((dt<0)||(dt>=Config.maxPlayer))
		return ;
		if(World.arr[dt].obj==null)
		return ;
		World.arr[dt].obj.myOp.mocuahang=int.Parse(arrtg[1]);
		World.arr[dt].obj.myOp.cuahang=arrtg[2];
		World.arr[dt].obj.updateCuaHang();
		print("ban hang :"+arrtg[1]+"/"+arrtg[2]);
		// If the shop being viewed reports "0", the viewing panel closes.
		if((shopai==dt)&&(arrtg[1]=="0"))
		huyevent1();
		
	}
	public static void huyevent()
	{
		personGo.SetActive (false);
		personGo.transform.Find("notice").GetComponent<Text> ().text=string.Empty;
		// The camera uses a narrower width while the inventory is open.
		if(newUIByVelvevel.inventoryGO.activeSelf)
		lorvotro.updateCamera(0.65f,1.0f);
	
		else
		lorvotro.updateCamera(1.0f,1.0f);
	}
	public static void huyevent1()
	{
		
		if(newUIByVelvevel.inventoryGO.activeSelf)
		lorvotro.updateCamera(0.65f,1.0f);
	
		else
		lorvotro.updateCamera(1.0f,1.0f);
			personGo1.SetActive (false);
	}
	public static void openOtherPerson()
	{
		newUIByVelvevel.closeMoiThuKhac();
		personGo.SetActive (false);
		personGo1.SetActive (true);
		newUIByVelvevel.inventoryGO.SetActive(true);

		lorvotro.updateCamera(0.28f,1.0f);

		
	}
	public static void muaItem(int pos)
	{
		// Looks for a free spot in the buyer's own inventory. -1 means it is full, so no purchase
		// is sent.
		int postemp=Config.velvevelItemClass.checkPos(itemOtherPerson[pos].gr,itemOtherPerson[pos].id,20,84,1);
		if(postemp==-1)
		{
			print("Khong the mua duoc vi hom do full");
			chatclass.addTextChat(textGame.arrThongBao[126].msg,1,5);	
			return ;
		}
		Config.dProtocols.muadotushopcanhan(pos,postemp);
		
	}
	public static void xoaitemnaydi(int pos)
	{
		
		
		newUIByVelvevel.removebgcolor(pos,888);
		Destroy(itemOtherPerson[pos].go);
		// A default struct marks the slot as empty.
		itemOtherPerson[pos]=new ItemsClass.arrayMyItems();
	}
	public static void showShopCaNhan(XmlAttributeCollection xxx)
	{
		if(itemOtherPerson==null)
		itemOtherPerson=new ItemsClass.arrayMyItems[32];
		
		// All 32 slots are cleared before the new listing so that items from a previous shop do
		// not stay.
		for(int i=0;i<32;i++)
		{
			newUIByVelvevel.removebgcolor(i,888);
			Destroy(itemOtherPerson[i].go);
			itemOtherPerson[i]=new ItemsClass.arrayMyItems();
		}
		
		int ai=int.Parse(xxx["ai"].Value);
		shopai=ai;
		string title=xxx["title"].Value;
		// The "it" attribute is optional; without it the panel opens empty.
		string itemss=(xxx["it"]!=null)?xxx["it"].Value:string.Empty;
		personGo1.transform.Find("tenshop").GetComponent<Text>().text=title;
		print("Ai :"+ai+"/"+title+"? items:"+itemss);
		if((xxx["it"]!=null))
		{
			print("data:"+xxx["it"].Value);
			// Entries are separated by a single '|', and empty entries are skipped.
			string[] arr=xxx["it"].Value.Split('|');
			if(arr.Length==0)
			return ;
			
			for(int i=0;i<arr.Length;i++)
			{
				if(arr[i]!=string.Empty)
				{
					print("Show items nay :"+arr[i]);
					ItemsClass.arrayMyItems dz1=Config.velvevelItemClass.buildStructItem(arr[i]);
					// For example, an item at position 90 goes to slot 6. Positions below 84 or
					// above 115 are ignored.
					if((dz1.pos-postFrom<0)||(dz1.pos-postFrom>=itemOtherPerson.Length))
					continue;
					itemOtherPerson[dz1.pos-postFrom]=dz1;
					newUIByVelvevel.buildIconPersonOfOther(dz1.pos-postFrom);
					newUIByVelvevel.checkTitleIconItems(dz1.pos-postFrom,888);
				}
			}
		}
		openOtherPerson();
		
	}
	
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
}
