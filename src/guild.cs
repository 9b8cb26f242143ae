/*
 * A Unity guild panel whose state is all static fields and whose logic is all static methods.
 * install() runs once after guildGo and createguildGo are assigned; it finds the child panels,
 * wires the buttons, lays out the member and alliance rows, and builds the palette and the logo
 * editor. Server replies arrive as XmlAttributeCollection and carry delimited strings. They fill
 * guilddatatemp, duclienminh and guilddoidich, then redraw through loadGuildNew, xulyLienMinh and
 * recheckDoidich. Button handlers send requests through Config.dProtocols. Logo pixels chosen in
 * the editor are kept in myColorGuild until EventClick serialises them into stringurl.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Xml;

public class guild : MonoBehaviour
{

  

	/// <summary>
	/// Root of the guild window. It must be assigned, together with createguildGo, before install
	/// runs, because every lookup in install starts from one of these two objects.
	/// </summary>
	public static GameObject guildGo;
	public static GameObject memberManin;
	public static GameObject mainthongtin;
	public static GameObject nutbamthongtin;
	public static GameObject nutbammember;
	public static GameObject nutbamlienminh;
	public static GameObject createguildGo;
	/// <summary>
	/// Palette of 16 entries. Index 0 keeps the default Color and is treated as "no colour" by
	/// clickmau1 and clickmau; indices 1 to 15 come from the hex list in install.
	/// </summary>
	public static Color[] colorGuildPixel;
	public static GameObject lienminhmain;
	/// <summary>
	/// Position labels indexed by a member status. install or loadGuild fill only slots 0 to 3 of
	/// the 10.
	/// </summary>
	public static string[] arpostion;
	public static GameObject xtggo;
	public static bool isMaster;
	/// <summary>
	/// Enemy guild ids as strings, split from a semicolon list by importGuildDoiDich. It is null
	/// after resetguilddoidich; checkDoiDich then reports no enemy.
	/// </summary>
	public static string[] guilddoidich;
	public static GameObject focus;
	public static GameObject focuslm;
	public static GameObject chonchucvuGo;
	public static GameObject thongtinguildGo;
    public static GameObject iconColorChon;
    
	/// <summary>
	/// One slot in the alliance tab. Allies fill the slots first, and the single enemy guild, if
	/// any, takes the next free slot.
	/// </summary>
	public struct datalm{
		public GameObject go;
		public bool active;
		public string tenguild;
		public int level;
		public int type;
		public int idguild;
	}
	public static datalm[] duclienminh=new datalm[6];
	/// <summary>
	/// A member record parsed by loadGuild from "name,status,server,sid". active marks whether the
	/// slot currently holds a member.
	/// </summary>
	public struct datatemp{
		public string cname;
		public int status;
		public int svcode;
		public int sid;
		public bool active;
	}
	/// <summary>
	/// One on-screen member row. sid is copied from the matching record so that row actions such as
	/// kick or position change can refer to the member.
	/// </summary>
	public struct dataguild{
		public GameObject go;
		public string name;
		public int chucvu;
		public int sv;
		public int sid;
		public int status;
		public bool active;
	}


	/// <summary>
	/// One pixel cell of the logo editor. color holds a palette index into colorGuildPixel, where 0
	/// means empty.
	/// </summary>
	public struct colorstr{
		public GameObject go;
		public int color;
	}

	/// <summary>
	/// Holds 200 slots, but loadGuild stores at most 12 per load and loadGuildNew reads only slots
	/// 0 to 11.
	/// </summary>
	public static datatemp[] guilddatatemp=new datatemp[200];
	/// <summary>
	/// Twelve visible member rows, bound to the prefab children items1 to items12 by install.
	/// </summary>
	public static dataguild[] datag=new dataguild[12];
	
	public static int stt=0;
	/// <summary>
	/// Member total taken from the guild header. loadGuildNew derives the page count from it.
	/// </summary>
	public static int tongsoluongmem=0;
	public static int pagehientai=0;
	/// <summary>
	/// Index of the selected member row, or -1 when none is selected. Kick and position change do
	/// nothing while it is -1.
	/// </summary>
	public static int lastclick=-1;
	public static int lastclicklm=-1;
	/// <summary>
	/// Position index shown in the position chooser. clickchonchucvu(1) sends it for the selected
	/// member.
	/// </summary>
	public static int chuchientai=0;

	/// <summary>
	/// 64 cells of an 8x8 logo grid. setupGuildCreate clones the cells, and EventClick reads them
	/// in index order.
	/// </summary>
	public static colorstr[] myColorGuild=new colorstr[64];
	public static string stringurl=string.Empty;
	/// <summary>
	/// Palette index currently chosen in the logo editor. clickmau copies it into whichever cell is
	/// clicked.
	/// </summary>
	public static int dangchonmaugi=0;
	void Start(){

	}
	void Update(){

	}
	

	/// <summary>
	/// Must run once before any other method, since later code uses the objects found here. Calling
	/// it twice would clone the logo grid again and add duplicate listeners.
	/// </summary>
	public static void install(){

		lienminhmain=guildGo.transform.Find("lienminhmain").gameObject;
		memberManin=guildGo.transform.Find("membermain").gameObject;
		mainthongtin=guildGo.transform.Find("mainthongtinguild").gameObject;

		thongtinguildGo=createguildGo.transform.Find("thongtinguild").gameObject;
		xtggo=createguildGo.transform.Find("taoguild").gameObject;

		chonchucvuGo=guildGo.transform.Find("chucvu").gameObject;

		// configbutton looks up children of memberManin, so it has to come after memberManin is
		// assigned above.
		configbutton();

		for(int i=0;i<duclienminh.Length;i++){
			duclienminh[i].go=lienminhmain.transform.Find("items"+(i+1)).gameObject;
			duclienminh[i].active=false;
			// The loop index is copied into a fresh local so that each listener keeps its own row
			// number instead of sharing the final value of i.
			int g=i;
			duclienminh[i].go.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(() => clickitemlienminh(g));
			RectTransform rectTransform;
			rectTransform = duclienminh[i].go.GetComponent<RectTransform>();
			// Rows are stacked 20.8 units apart from y=90. For example, row 5 lands at 90 - 104 =
			// -14.
			rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x , 90-20.8f*i);
			duclienminh[i].go.SetActive(false);
		}

		for(int i=0;i<datag.Length;i++){
			datag[i].go=memberManin.transform.Find("items"+(i+1)).gameObject;
			datag[i].active=false;
			int gg=i;
			datag[i].go.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(() => clickMemberFun(gg));
			RectTransform rectTransform;
	
			rectTransform = datag[i].go.GetComponent<RectTransform>();
			rectTransform.anchoredPosition = new Vector2(rectTransform.anchoredPosition.x , 90-20.8f*i);

		}
		// Opens the info tab and highlights its button, so the window starts on a known tab.
		clickbutton(1);

		if(focus==null){
		focus=memberManin.transform.Find("focus").gameObject;
		focus.SetActive(false);
		}

		if(focuslm==null){
		focuslm=lienminhmain.transform.Find("focus").gameObject;
		focuslm.SetActive(false);
		}
		

		guildGo.SetActive(false);
		string colorGuildPixel_str="000000;999999;FFFFFF;FF0000;FF9900;FFFF00;66FF00;33FF00;00FF66;00FFFF;00CCFF;0000FF;9900FF;FF00FF;FF3366";

		string[] gc=colorGuildPixel_str.Split(';');
		// 16 slots but only 15 hex strings. Slot i takes string i-1, which leaves slot 0 as the
		// default colour.
		colorGuildPixel=new Color[16];
		for(int i=1;i<colorGuildPixel.Length;i++){
			colorGuildPixel[i]=lorvotro.HexToRGB(gc[i-1]);
		}


		
		thongtinguildGo.SetActive(false);
		// Must follow the palette build, because the chooser swatches created there read
		// colorGuildPixel.
		setupGuildCreate();
		createguildGo.SetActive(false);



		mainthongtin.transform.Find("thongbaonut").gameObject.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => setThongbaoGuild());

		chonchucvuGo.transform.Find("nutoke1").GetComponent<Button>().onClick.AddListener(() => clickchonchucvu(1));
		chonchucvuGo.transform.Find("huy").GetComponent<Button>().onClick.AddListener(() => clickchonchucvu(3));
		chonchucvuGo.transform.Find("chucvu").GetComponent<Button>().onClick.AddListener(() => clickchonchucvu(2));

		lienminhmain.transform.Find("huydoidich").gameObject.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => huydoidich());
		lienminhmain.transform.Find("bolienminh").gameObject.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => huylienminh());

		chonchucvuGo.SetActive(false);


		lienminhmain.transform.Find("huydoidich/Text").GetComponent<Text>().text=Config.sometext465[9];
		lienminhmain.transform.Find("bolienminh/Text").GetComponent<Text>().text=Config.sometext465[10];

		// The same lazy fill as in loadGuild, so whichever of the two runs first sets up the
		// labels.
		if(arpostion==null){
			arpostion=new string[10];
			arpostion[0]=textGame.arrThongBao[211].msg;
			arpostion[1]=textGame.arrThongBao[209].msg;
			arpostion[2]=textGame.arrThongBao[210].msg;
			arpostion[3]=textGame.arrThongBao[213].msg;

		}
	}

	/// <summary>
	/// Replies to an alliance request with code 1. dongydoidich below sends code 2 to the same call
	/// for the enemy case.
	/// </summary>
	public static void dongylienminh(int ai){
		print("Dong y lien minh voi :"+ai);
		Config.dProtocols.Xacnhanlienminhdoidich(ai,1);
	}
	public static void dongydoidich(int ai){
		print("Dong y doi dich voi :"+ai);
		Config.dProtocols.Xacnhanlienminhdoidich(ai,2);
	}

	/// <summary>
	/// Attribute d is a player index. Out-of-range indices and players not present in World.arr are
	/// ignored, and otherwise a confirmation popup of type 56 is shown with the requester's name
	/// and guild.
	/// </summary>
	public static void xacnhanlienminh(XmlAttributeCollection xxx){
		int i=int.Parse(xxx["d"].Value);
		if(i<0 || i>= Config.maxPlayer){
			return;
		}
		if(World.arr[i].obj!=null){
			string str=textGame.arrThongBao[499].msg +World.arr[i].obj.tennv+" Guild:"+World.arr[i].obj.myOp.guild;

			GameObject.Find("newUIByVelvevel").AddComponent<clPop>().install(56,i,str);
			
		}
	}


	/// <summary>
	/// Same as xacnhanlienminh but for an enemy declaration, with message 500 and popup type 57.
	/// </summary>
	public static void xacnhandoidich(XmlAttributeCollection xxx){
		int i=int.Parse(xxx["d"].Value);
		if(i<0 || i>= Config.maxPlayer){
			return;
		}
		if(World.arr[i].obj!=null){
			string str=textGame.arrThongBao[500].msg +World.arr[i].obj.tennv+" Guild:"+World.arr[i].obj.myOp.guild;
			GameObject.Find("newUIByVelvevel").AddComponent<clPop>().install(57,i,str);
		}
	}

	public static void resetGuildMember(){
		for(int i=0;i < guilddatatemp.Length;i++){
			 guilddatatemp[i].active=false;
		}
	}

	public static void showNotice(XmlAttributeCollection xxx){
		thongbaodongxanhgiuamanhinh(xxx["dt"].Value);
	}

	/// <summary>
	/// Attribute d is split on ';'. Part 1 is the guild name shown in bold, and part 2 is the index
	/// handed to the popup; part 0 is not read.
	/// </summary>
	public static void showRequestWarGuild(XmlAttributeCollection xxx){
		
		string []gi=xxx["d"].Value.Split(';');
		string msg=textGame.arrThongBao[494].msg + "["+"<b>"+gi[1]+"</b>]";
		int ai=int.Parse(gi[2]);
		GameObject.Find("newUIByVelvevel").AddComponent<clPop>().install(7,ai,msg);
	}

	/// <summary>
	/// Only the guild leader (guildlevel 1) of a real guild, with a non-empty enemy list, may send
	/// this. It closes the window and sends code 1.
	/// </summary>
	public static void huydoidich(){
		print("Huy doi dich");
		if(myPlayerStruct._pObject.guildlevel==1 && myPlayerStruct._pObject.guildId > 0 && guilddoidich!=null && guilddoidich.Length > 0){
			guildGo.SetActive(false);
			Config.dProtocols.sendHuyLienMinhDoiDich(1);
		}
	}

	/// <summary>
	/// Same leader check as huydoidich but without the enemy-list condition. It sends code 0.
	/// </summary>
	public static void huylienminh(){
		print("Huy lien minh"+myPlayerStruct._pObject.guildlevel +"//"+myPlayerStruct._pObject.guildId);

		if(myPlayerStruct._pObject.guildlevel==1 && myPlayerStruct._pObject.guildId > 0){
			guildGo.SetActive(false);
			Config.dProtocols.sendHuyLienMinhDoiDich(0);
		}
	}

	/// <summary>
	/// Clears the guild name, id, level and alliance text of player ai, then refreshes that
	/// player's name label.
	/// </summary>
	public static void removeGuild(XmlAttributeCollection xxx){
		int i=int.Parse(xxx["ai"].Value);
		if(i<0 || i>= Config.maxPlayer){
			return;
		}
		if(World.arr[i].obj==null){
			return;
		}
		World.arr[i].obj.myOp.guild=string.Empty;
		World.arr[i].obj.myOp.guildId=-1;
		World.arr[i].obj.myOp.guildlevel=-1;
		World.arr[i].obj.myOp.lienminhguild=string.Empty;
		World.arr[i].obj.showTextNormal();

	}

	/// <summary>
	/// Applies a guild update for player ai. ifg, when present, is "name;level;id". rlm, for the
	/// local player only, may show notice 501. dd replaces the enemy list, and lm lists allied
	/// guild names.
	/// </summary>
	public static void updatedoidichlienminh(XmlAttributeCollection xxx){

		int i=int.Parse(xxx["ai"].Value);

		string updateguild=string.Empty;
		int upgradelevel=-1;
		int upgraedid=-1;


		if(xxx["ifg"]!=null){
			string[]gh=xxx["ifg"].Value.Split(';');
			updateguild=gh[0];
			upgradelevel=int.Parse(gh[1]);
			upgraedid=int.Parse(gh[2]);
		}
		// This notice is handled before the index range check below, so it appears even if ai is
		// later rejected.
		if(xxx["rlm"]!=null){

			if(i==Config._aIndex){
				string[]gggy=xxx["rlm"].Value.Split(';');
				if(gggy[0]=="1"){
					string ssd= textGame.arrThongBao[501].msg +" "+gggy[1];
					thongbaodongxanhgiuamanhinh(ssd);
				}
			}
		}
		if(i<0 || i>= Config.maxPlayer){
			return;
		}



		if(World.arr[i].obj==null){
			return;
		}

		// Guild fields change only when ifg was supplied; an empty name leaves the player's guild
		// unchanged.
		if(updateguild!=string.Empty){
			
			World.arr[i].obj.myOp.guild=updateguild;
			World.arr[i].obj.myOp.guildlevel=upgradelevel;
			World.arr[i].obj.myOp.guildId=upgraedid;
		}

		importGuildDoiDich(xxx["dd"].Value);

	
			
			// Builds one "<name>" line per allied guild, skipping empty parts and the local
			// player's own guild name. For example, "A;;Mine;B" with own guild Mine gives
			// "<A>\n<B>\n".
			string lm=string.Empty;

			if(xxx["lm"]!=null){
				print("Lien minh la :"+xxx["lm"].Value);
				string[]hh=xxx["lm"].Value.Split(';');
				for(int k=0;k < hh.Length;k++){
					if(hh[k]!=string.Empty && myPlayerStruct._pObject.guild!=hh[k] ){
						lm=lm+"<"+hh[k]+">\n";
					}
				}
			}

			World.arr[i].obj.myOp.lienminhguild=lm;

			// Both branches recheck every player against the new enemy list and refresh player
			// ai's label. The first branch also stores the alliance text on the local player
			// struct.
			if(i==Config._aIndex){
				myPlayerStruct._pObject.lienminhguild=lm;

				recheckDoidich();
				World.arr[Config._aIndex].obj.showTextNormal();
			}else{
				recheckDoidich();
				World.arr[i].obj.showTextNormal();
			}


	}
	/// <summary>
	/// Attribute d is "guildName;flag". Flag 0 uses message 497, flag 1 uses message 496, and any
	/// other flag leaves the notice empty. gdd replaces the enemy list before all players are
	/// rechecked.
	/// </summary>
	public static void showdoidichnotice(XmlAttributeCollection xxx){
		string []d=xxx["d"].Value.Split(';');//0 : ten guild/0:huy lien minh/1:doi dich is ok

		string str=string.Empty;
		if(d[1]=="0"){
			str=textGame.arrThongBao[497].msg + d[0];
		}else if(d[1]=="1"){
			str=textGame.arrThongBao[496].msg + d[0];
		}
		print("???:"+str);
		print("doi dich:"+xxx["gdd"].Value);
		importGuildDoiDich(xxx["gdd"].Value);
		recheckDoidich();
		thongbaodongxanhgiuamanhinh(str);

	}
	/// <summary>
	/// Runs over every player slot and recomputes the enemy flag only for players whose guildId is
	/// above 0, so guildless players keep their previous flag. Enemies are also passed to
	/// gamerClass.installPK.
	/// </summary>
	public static void recheckDoidich(){
		for(int i=0;i < Config.maxPlayer;i++){
			if(World.arr[i].obj!=null){
				int gg_id=World.arr[i].obj.myOp.guildId;
				if(gg_id > 0){

					World.arr[i].obj.myOp.doidich=checkDoiDich(i,gg_id);
					World.arr[i].obj.showTextNormal();
					if(World.arr[i].obj.myOp.doidich){
						gamerClass.installPK(i,true);
					}
				}
			}
		}
	}

	public static void dongywarguild(int aiai){
		Config.dProtocols.sendWarguildOke(aiai);
	}
	/// <summary>
	/// Attribute d has four parts. They are laid out as "Score:d0(d2) - d1(d3)", so "3;5;A;B" shows
	/// "Score:3(A) - 5(B)".
	/// </summary>
	public static void scoreGuildWar(XmlAttributeCollection xxx){
		string []d=xxx["d"].Value.Split(';');
		string gg="Score:"+d[0]+"("+d[2]+") - "+d[1]+"("+d[3]+")";
		myPlayerStruct.chatStr cls;
			cls=new myPlayerStruct.chatStr();
			cls.str=gg;
			cls.type=1;
			cls.color=0;
			cls.aIndex=-1;
			cls.callFrom=string.Empty;
			gamerClass._showNotice(cls);

		}
	/// <summary>
	/// Wraps the text in a cyan colour tag and shows it through chatclass.setNotice.
	/// </summary>
	public static void thongbaodongxanhgiuamanhinh(string str){

		string temp="<color='#00CCCC'>"+ str+"</color>";
		chatclass.setNotice(temp);

	}

	/// <summary>
	/// Attribute dt is ';'-separated. Part 0 is a ".@"-separated header: name, member total, two
	/// values shown in the info text, notice text, then optional alliance and enemy strings. Each
	/// later part is "name,status,server,sid".
	/// </summary>
	public static void loadGuild(XmlAttributeCollection xxx){

		if(arpostion==null){
			arpostion=new string[10];
			arpostion[0]=textGame.arrThongBao[211].msg;
			arpostion[1]=textGame.arrThongBao[209].msg;
			arpostion[2]=textGame.arrThongBao[210].msg;
			arpostion[3]=textGame.arrThongBao[213].msg;

		}
		// Only the leader (guildlevel 1) sees the position, kick and notice buttons, and isMaster
		// mirrors that choice.
		if(myPlayerStruct._pObject.guildlevel != 1){
			isMaster=false;
			memberManin.transform.Find("chucvu").gameObject.SetActive(false);
			memberManin.transform.Find("kich").gameObject.SetActive(false);
			mainthongtin.transform.Find("thongbaonut").gameObject.SetActive(false);
		}else{
			
			memberManin.transform.Find("chucvu").gameObject.SetActive(true);
			memberManin.transform.Find("kich").gameObject.SetActive(true);
			mainthongtin.transform.Find("thongbaonut").gameObject.SetActive(true);
			isMaster=true;
		}
		print("str:"+xxx["dt"].Value);
		string []a=xxx["dt"].Value.Split(';');
		stt=0;



		string []s00=a[0].Split(new string[]{".@"},System.StringSplitOptions.None);
		tongsoluongmem=int.Parse(s00[1]);
		guildGo.transform.Find("thongtin").GetComponent<Text>().text=s00[0]+" ("+textGame.arrThongBao[200].msg +":"+ s00[2]+")";


		string ghgh=  textGame.arrThongBao[204].msg+" " +s00[3]+"\n"+textGame.arrThongBao[205].msg+" "+s00[2]+"\n"+ 
					textGame.arrThongBao[206].msg+" "+s00[1]+"\n"+ textGame.arrThongBao[207].msg+": NONE";


		mainthongtin.transform.Find("thongtin").GetComponent<Text>().text=ghgh;
		mainthongtin.transform.Find("thongbao").GetComponent<InputField>().text=s00[4];
	
		// Old records are deactivated before the new ones are written, because loadGuildNew shows
		// every active slot.
		resetGuildMember();

		for(int i=1;i < a.Length;i++){//members

			if(a[i]!=string.Empty){
				string []sdf=a[i].Split(',');


				// At most 12 members are stored per load. An empty part or one without a comma is
				// skipped.
				if(sdf.Length >1 && stt < 12){
					guilddatatemp[stt].active=true;
					guilddatatemp[stt].cname=sdf[0];
					guilddatatemp[stt].status=int.Parse(sdf[1]);
					guilddatatemp[stt].svcode=int.Parse(sdf[2]);
					guilddatatemp[stt].sid=int.Parse(sdf[3]);
					stt++;
				}
			}
		
		}
		


			// The page is clamped inside loadGuildNew, so a stale pagehientai falls back to page
			// 0.
			loadGuildNew(pagehientai);
		guildGo.SetActive(true);
		// The leave-alliance and cancel-enemy buttons and all alliance rows are hidden here.
		// xulyLienMinh turns back on only what the new data contains.
		lienminhmain.transform.Find("huydoidich").gameObject.SetActive(false);
		lienminhmain.transform.Find("bolienminh").gameObject.SetActive(false);
		settextchonchucvu();


		for(int i=0;i < duclienminh.Length;i++){
			if(duclienminh[i].go!=null){
				duclienminh[i].go.SetActive(false);
			}
			duclienminh[i].active=false;
		}
	
		if(s00.Length >5){
			xulyLienMinh(s00[5],s00[6]);
		}

	
		Config.dProtocols.loadMyGuild();
	}

	public static bool guildMaster(){
		if(myPlayerStruct._pObject.guildlevel ==1){
			return true;
		}else{
			return false;
		}
	}

	/// <summary>
	/// Returns true only when the game is in stageState 3, the player is not the local one, and the
	/// id matches an entry in guilddoidich as text. For example, the list "12;40" with aiai 40
	/// gives true.
	/// </summary>
	public static bool checkDoiDich(int aIndex,int aiai){
		if(aIndex==Config._aIndex || Config.stageState!=3){
			return false;
		}
		if(guilddoidich==null){
			return false;
		}
		if(guilddoidich.Length <1){
			return false;
		}
		for(int i=0;i < guilddoidich.Length;i++){

			if(guilddoidich[i]!=null && guilddoidich[i]==aiai.ToString()){
				return true;
			}
		}
		return false;
	}
	public static void resetguilddoidich(){
		guilddoidich=null;
	}
	public static void importGuildDoiDich(string gi){
		guilddoidich=gi.Split(';');
	}
	/// <summary>
	/// gi holds "++"-separated ally entries, each "name+-id+-level", and is read only when longer
	/// than 5 characters. doidich is a single "name+-id" entry, read only when longer than 3.
	/// Allies are shown in yellow and the enemy in red in the next slot.
	/// </summary>
	public static void xulyLienMinh(string gi,string doidich){

		int counLM=0;
		if(gi.Length >5){
			string[]guidl=gi.Split(new string[]{"++"},System.StringSplitOptions.None);

			if(guildMaster()){
				lienminhmain.transform.Find("bolienminh").gameObject.SetActive(true);
			}
			for(int i=0;i < guidl.Length;i++){
				if(guidl[i]!=string.Empty){
					string[]itofdata=guidl[i].Split(new string[]{"+-"},System.StringSplitOptions.None);
					print("Lien minh:"+itofdata[0]);
					duclienminh[counLM].go.SetActive(true);
					duclienminh[counLM].active=true;
					duclienminh[counLM].idguild=int.Parse(itofdata[1]);
					duclienminh[counLM].level=int.Parse(itofdata[2]);
					duclienminh[counLM].go.transform.Find("ten").GetComponent<Text>().text="<color=#FFFF00>"+itofdata[0]+"</color>";

					counLM++;
				}
			}
		}

		if(doidich.Length >3){
			if(guildMaster()){
				lienminhmain.transform.Find("huydoidich").gameObject.SetActive(true);
			}
			string[]getkkk=doidich.Split(new string[]{"+-"},System.StringSplitOptions.None);
			duclienminh[counLM].go.SetActive(true);
			duclienminh[counLM].active=true;
			duclienminh[counLM].idguild=int.Parse(getkkk[1]);
			duclienminh[counLM].go.transform.Find("ten").GetComponent<Text>().text="<color=#FF0000>"+getkkk[0]+"</color>";

		}
	}

	/// <summary>
	/// Attribute d starts with an action. "kd;sid;x" removes the member with that sid and redraws
	/// page 0. "cv;sid;status" sets the member's new status and updates only its visible label.
	/// </summary>
	public static void xulyKickMemDone(XmlAttributeCollection xxx){
		
		string []d=xxx["d"].Value.Split(';');
		int tsid=int.Parse(d[1]);
		if(d[0]=="kd"){
			for(int i=0; i < guilddatatemp.Length; i++){
				if(guilddatatemp[i].active && guilddatatemp[i].sid==tsid){
					guilddatatemp[i].active=false;
					loadGuildNew(0);
					return;
				}
			}
			// Reached only when no stored member matched the sid. A third part of "2" then closes
			// the window.
			if(d[2]=="2"){
				guildGo.SetActive(false);
			}

		}else if(d[0]=="cv"){
			for(int i=0; i < guilddatatemp.Length; i++){
				if(guilddatatemp[i].active && guilddatatemp[i].sid==tsid){
				
					guilddatatemp[i].status=int.Parse(d[2]);

					int po=guilddatatemp[i].status;
					// Statuses outside 0 to 5 display as position 0.
					if(po > 5 || po <0){
						po=0;
					}
					// The visible row equals the number of active slots before i, because
					// loadGuildNew packs active slots into rows in order. For example, active
					// slots 0, 2 and 3 with a target at slot 3 give row 2.
					int row=0;
					for(int k=0; k < i; k++){
						if(guilddatatemp[k].active){
							row++;
						}
					}
					datag[row].go.transform.Find("vitri").GetComponent<Text>().text=arpostion[po];
					return;
				}
			}
		}
	}
	/// <summary>
	/// The notice must be 1 to 30 characters; otherwise an error line goes to chat. A valid notice
	/// is sent as chat type 2.
	/// </summary>
	public static void setThongbaoGuild(){
		string temp=mainthongtin.transform.Find("thongbao").GetComponent<InputField>().text;
		if(temp.Length < 1 || temp.Length > 30){
			chatclass.addTextChat(textGame.arrThongBao[419].msg,5,1);
			return;
		}
		Config.dProtocols.sendChat(temp,2,string.Empty);
		
	}
	public static void setImageToLogoGuild(Texture2D xtext){
		guildGo.transform.Find("mainthongtinguild/anhguild").GetComponent<RawImage>().texture=xtext;
	}

	/// <summary>
	/// Attribute data is "index;guildName". The index is only range-checked, and the name is
	/// written to the local player's guild.
	/// </summary>
	public static void updateGuildInfo(XmlAttributeCollection xxx){
		string []d=xxx["data"].Value.Split(';');
		int i=int.Parse(d[0]);
		if(i <0 || i > Config.maxPlayer-1){
			return;
		}

		myPlayerStruct._pObject.guild=d[1];
		chatclass.addTextChat("Need update rebuild textname",1,1);

	}

	/// <summary>
	/// Hides all rows, derives the page count, shows the paging controls when there is more than
	/// one page, then fills rows from active slots 0 to 11 in order. The page value affects only
	/// the page label and pagehientai.
	/// </summary>
	public static void loadGuildNew(int page=0){


		for(int i=0;i < datag.Length;i++){
			datag[i].go.SetActive(false);
			datag[i].active=false;
		}

		// Integer division plus one. For example, 25 members give 25/12+1 = 3 pages, 24 also give
		// 3, and 11 give 1.
		int sotrang=tongsoluongmem/12+1;
		// A page past the last wraps to 0, and a negative page is raised to 0.
		if(page > sotrang-1){
			page=0;
		}
		if(page <0){
			page=0;
		}
		pagehientai=page;

		if(sotrang==1){
			memberManin.transform.Find("sotrang").gameObject.SetActive(false);
			memberManin.transform.Find("tienlen").gameObject.SetActive(false);
			memberManin.transform.Find("luilai").gameObject.SetActive(false);
		}else if(sotrang >1 ){

			memberManin.transform.Find("sotrang").gameObject.SetActive(true);
			memberManin.transform.Find("tienlen").gameObject.SetActive(true);
			memberManin.transform.Find("luilai").gameObject.SetActive(true);
			memberManin.transform.Find("sotrang").GetComponent<Text>().text=(page+1)+"/"+sotrang;
		}

		int ss_ok=0;
		int phantu=0;
		for(int i=0;i<12;i++){
			
			ss_ok++;
			if(guilddatatemp[i].active){

				
				datag[phantu].sid=guilddatatemp[i].sid;

				datag[phantu].name=guilddatatemp[i].cname;

				string strsv=guilddatatemp[i].svcode.ToString();
				// A server code of -1 is shown as a red Offline; any other code is shown in
				// yellow.
				if(strsv=="-1"){
					strsv="<color='#FF0000'>Offline</color>";
				}else{
					strsv="<color='#FFFF00'>"+guilddatatemp[i].svcode+"</color>";
				}

				int liok=guilddatatemp[i].status;
				if(liok >5 || liok < 0){
					liok=0;
				}
				datag[phantu].go.transform.Find("ten").GetComponent<Text>().text=guilddatatemp[i].cname;
				datag[phantu].go.transform.Find("vitri").GetComponent<Text>().text=arpostion[liok];
				datag[phantu].go.transform.Find("server").GetComponent<Text>().text=strsv;

				datag[phantu].go.SetActive(true);
				phantu++;

			}else{
				
				ss_ok--;
			}
		}
	}

	/// <summary>
	/// Moves the shared highlight onto the clicked alliance row by copying that row's anchored
	/// position, and records the row in lastclicklm.
	/// </summary>
	public static void clickitemlienminh(int gi){
		if(focuslm==null){
		focuslm=lienminhmain.transform.Find("focus").gameObject;
		}
		
		if(lastclicklm==gi){
			focuslm.SetActive(false);
			lastclicklm=-1;
		}

		lastclicklm=gi;

		RectTransform rectTransform;
		rectTransform = duclienminh[gi].go.GetComponent<RectTransform>();
		focuslm.transform.GetComponent<RectTransform>().anchoredPosition=new Vector2(rectTransform.anchoredPosition.x , rectTransform.anchoredPosition.y);

		focuslm.SetActive(true);

	}



	/// <summary>
	/// Moves the member highlight onto row gi and records gi in lastclick, which the position and
	/// kick actions read.
	/// </summary>
	public static void clickMemberFun(int gi){
		if(focus==null){
		focus=memberManin.transform.Find("focus").gameObject;
		}

		if(lastclick==gi){
			focus.SetActive(false);
			lastclick=-1;
		}

		lastclick=gi;


		RectTransform rectTransform;
		rectTransform = datag[gi].go.GetComponent<RectTransform>();
		focus.transform.GetComponent<RectTransform>().anchoredPosition=new Vector2(rectTransform.anchoredPosition.x , rectTransform.anchoredPosition.y);

		focus.SetActive(true);

	}

	/// <summary>
	/// Tabs use codes 1 to 3. Member actions use 10 (position), 11 (leave popup) and 12 (kick
	/// popup). Paging uses 100 (next) and 101 (previous), all routed through clickbutton.
	/// </summary>
	public static void configbutton(){
		nutbamthongtin=guildGo.transform.Find("thongtinguild").gameObject;
		nutbammember=guildGo.transform.Find("member").gameObject;
		nutbamlienminh=guildGo.transform.Find("lienminh").gameObject;
		nutbamthongtin.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => clickbutton(1));
		nutbammember.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => clickbutton(2));
		nutbamlienminh.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => clickbutton(3));

		guildGo.transform.Find("huy").GetComponent<Button>().onClick.AddListener(() => clickButtonOther("exit"));

		memberManin.transform.Find("chucvu").GetComponent<Button>().onClick.AddListener(() => clickbutton(10));
		memberManin.transform.Find("giaitan").GetComponent<Button>().onClick.AddListener(() => clickbutton(11));
		memberManin.transform.Find("kich").GetComponent<Button>().onClick.AddListener(() => clickbutton(12));
		memberManin.transform.Find("tienlen").GetComponent<Button>().onClick.AddListener(() => clickbutton(100));
		memberManin.transform.Find("luilai").GetComponent<Button>().onClick.AddListener(() => clickbutton(101));

	}

	public static void clickButtonOther(string gi){
		if(gi=="exit"){
			guildGo.SetActive(false);

			lorvotro.updateCamera(1.0f,1.0f);
		}
	}

	/// <summary>
	/// Hides all three tab panels first, so at most one is visible afterwards; any other gi leaves
	/// them all hidden.
	/// </summary>
	public static void mogi(int gi){
		memberManin.SetActive(false);
		mainthongtin.SetActive(false);
		lienminhmain.SetActive(false);


		if(gi==1){
			mainthongtin.SetActive(true);
		}else	if(gi==2){
			memberManin.SetActive(true);
		}else if(gi==3){
			lienminhmain.SetActive(true);
		}
	}
	/// <summary>
	/// 1 sends the chosen position for the selected member's sid and closes the chooser. 2 cycles
	/// the position. 3 closes the chooser without sending.
	/// </summary>
	public static void clickchonchucvu(int gi){
		if(gi==1){

			Config.dProtocols.updateChucVuGuild(chuchientai,datag[lastclick].sid);
			chonchucvuGo.SetActive(false);

		}else if(gi==2){
			// The cycle skips 1. Starting from 0 the steps are 0, 2, 3, 0, because 1 is bumped to
			// 2 and 4 wraps to 0.
			chuchientai++;
			if(chuchientai > 3){
				chuchientai=0;
			}
			if(chuchientai==1){
				chuchientai=2;
			}
			settextchonchucvu();
		}else if(gi==3){
			chonchucvuGo.SetActive(false);
		}
	}
	public static void settextchonchucvu(){
		chonchucvuGo.transform.Find("chucvu/Text").GetComponent<UnityEngine.UI.Text>().text=arpostion[chuchientai];
	}

	public static void chophepvaoguild(int ai){
		Config.dProtocols.chophepvaoguildxxx(ai);
	}

	public static void requestEnterGuild(XmlAttributeCollection xxx){
		int i=int.Parse(xxx["dt"].Value);
		if(i<0 || i>= Config.maxPlayer){
			return;
		}
		if(World.arr[i].obj!=null){
            GameObject.Find("newUIByVelvevel").AddComponent<clPop>().install(5,i,"vaoguild");	
		}
	}

	/// <summary>
	/// Maps a visible row to its stored record by matching sid, and falls back to using the row
	/// number as the slot index when nothing matches. Members with status 1 open no chooser.
	/// </summary>
	public static void showChonChucVu(int lastid){

		int idx=lastid;
		for(int k=0;k < guilddatatemp.Length;k++){
			if(guilddatatemp[k].active && guilddatatemp[k].sid==datag[lastid].sid){
				idx=k;
				break;
			}
		}

		if(guilddatatemp[idx].status==1){
			return;
		}

		chonchucvuGo.SetActive(true);
		chuchientai=guilddatatemp[idx].status;

		settextchonchucvu();
	}

	public static void clickbutton(int gi){


		// Codes above 9 are actions and never touch the tab highlights.
		if(gi > 9 ){
			if(gi==10){
				if(lastclick==-1){
					return;
				}
				showChonChucVu(lastclick);
			}else if(gi==11){
				GameObject.Find("newUIByVelvevel").AddComponent<clPop>().install(3,-1,"thoatguild");	
			}else if(gi==12){
				if(lastclick==-1){
					return;
				}
				GameObject.Find("newUIByVelvevel").AddComponent<clPop>().install(4,datag[lastclick].sid,"kickMember");

			}else if(gi==100){
						// The upper bound is not checked here; when loadGuildNew next runs with
						// this page, a page past the last wraps to 0.
						pagehientai++;
						
						Config.dProtocols.sendRequestGuildInfo(pagehientai);

			}else if(gi==101){
						pagehientai--;
						if(pagehientai < 0){
							pagehientai=0;
						}
						
						Config.dProtocols.sendRequestGuildInfo(pagehientai);
			}

		
			return;
		}
		// Every tab is reset to its button0 look first, and only the selected tab then gets
		// button1, so exactly one tab is highlighted for codes 1 to 3.
		nutbamthongtin.transform.Find("button0").gameObject.SetActive(true);
		nutbammember.transform.Find("button0").gameObject.SetActive(true);
		nutbamlienminh.transform.Find("button0").gameObject.SetActive(true);
		nutbamthongtin.transform.Find("button1").gameObject.SetActive(false);
		nutbammember.transform.Find("button1").gameObject.SetActive(false);
		nutbamlienminh.transform.Find("button1").gameObject.SetActive(false);
		mogi(gi);
		if(gi==1){
			nutbamthongtin.transform.Find("button0").gameObject.SetActive(false);
			nutbamthongtin.transform.Find("button1").gameObject.SetActive(true);
		}else	if(gi==2){
			nutbammember.transform.Find("button0").gameObject.SetActive(false);
			nutbammember.transform.Find("button1").gameObject.SetActive(true);
		}else if(gi==3){
			nutbamlienminh.transform.Find("button0").gameObject.SetActive(false);
			nutbamlienminh.transform.Find("button1").gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// A player who already has a guild sees message 418 instead of the creation form. Otherwise
	/// the form is shown and its old error and message text is cleared.
	/// </summary>
	public static void openCreateGuild(){
		createguildGo.SetActive(true);
		if(myPlayerStruct._pObject.guild!=string.Empty){
			xtggo.SetActive(false);
			thongtinguildGo.SetActive(true);
			thongtinguildGo.transform.Find("msg").GetComponent<Text>().text=textGame.arrThongBao[418].msg;
		}else{
			xtggo.SetActive(true);
			thongtinguildGo.SetActive(false);
			
			createguildGo.transform.Find("taoguild/next").gameObject.SetActive(true);
			createguildGo.transform.Find("taoguild/huy").gameObject.SetActive(true);

			thongtinguildGo.transform.Find("huy").gameObject.SetActive(true);
			
			thongtinguildGo.transform.Find("msg").GetComponent<Text>().text=string.Empty;
			createguildGo.transform.Find("taoguild/error").GetComponent<Text>().text=string.Empty;
		}
	}

	/// <summary>
	/// Attribute dt is split on '_'. "messguild_N" reports a creation result, where 1 marks the
	/// local player as leader under the typed name, requests the logo and reloads the UI.
	/// "deleteguild_-1" and any other deleteguild value post different chat messages, and only the
	/// non -1 case clears the guild.
	/// </summary>
	public static void showMess(XmlAttributeCollection xxx){
		string []data=xxx["dt"].Value.Split('_');
		if(data[0]=="messguild"){
			if(data[1]=="0"){
				xtggo.SetActive(false);
				thongtinguildGo.SetActive(true);
				thongtinguildGo.transform.Find("msg").GetComponent<Text>().text=textGame.arrThongBao[135].msg;
			}else if(data[1]=="1"){
				xtggo.SetActive(false);
				thongtinguildGo.SetActive(true);

				myPlayerStruct._pObject.guildlevel=1;
				myPlayerStruct._pObject.guild=createguildGo.transform.Find("taoguild/tenguild").GetComponent<InputField>().text;
				thongtinguildGo.transform.Find("msg").GetComponent<Text>().text=textGame.arrThongBao[137].msg;
		
				Config.dProtocols.createLogoGuild();
				newUIByVelvevel.loadDataForUI();
			}else if(data[1]=="2"){
				xtggo.SetActive(false);
				thongtinguildGo.SetActive(true);
				thongtinguildGo.transform.Find("msg").GetComponent<Text>().text=textGame.arrThongBao[138].msg;
			}else{
				xtggo.SetActive(false);
				thongtinguildGo.SetActive(true);
				thongtinguildGo.transform.Find("msg").GetComponent<Text>().text=textGame.arrThongBao[139].msg;
				
			}
		}else if(data[0]=="deleteguild"){
			if(data[1]=="-1"){
				chatclass.addTextChat(textGame.arrThongBao[144].msg,1,5);
				
			}else{
				
				chatclass.addTextChat(textGame.arrThongBao[145].msg,1,5);
				guildGo.SetActive(false);
				myPlayerStruct._pObject.guild=string.Empty;
				newUIByVelvevel.loadDataForUI();
		
			}
		}
	}

	public static void kickMemberNow(int duoiai){
		Config.dProtocols.removePlayerInGuild(duoiai);
	}

	/// <summary>
	/// Clones the iconcolor0 template into the 8x8 logo grid and into 16 palette swatches, then
	/// selects palette 0 and wires the create and cancel buttons.
	/// </summary>
	public static void setupGuildCreate(){

		GameObject ff=createguildGo.transform.Find("taoguild/colorguild").gameObject;
		GameObject gg=createguildGo.transform.Find("taoguild/colorguild/iconcolor0").gameObject;
		int gi=0;
		for(int i=0;i<8;i++){
			for(int k=0;k<8;k++){
				myColorGuild[gi].go =Instantiate(gg) as GameObject;
				myColorGuild[gi].go.transform.SetParent(	ff.transform);
				RectTransform rectTransform;
				rectTransform = myColorGuild[gi].go.GetComponent<RectTransform>();				
				rectTransform.anchoredPosition3D=Vector3.zero;
				rectTransform.localScale = new Vector3(1,1,1);
				// Cell index gi equals i*8+k, with i as the column and k as the row, spaced 25.5
				// units from (-53, 53). For example, gi=9 sits at (-27.5, 27.5).
				rectTransform.anchoredPosition = new Vector2(-53+i*25.5f, 53-k*25.5f);

				int rr=gi;
				myColorGuild[gi].go.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => clickmau(rr));


				myColorGuild[gi].go.transform.Find("color1").gameObject.SetActive(false);

				gi++;
			}
		}

		gi=0;


		Transform lkmain=createguildGo.transform.Find("taoguild/colorchon");
		for(int i=0;i<2;i++){
			for(int k=0;k<8;k++){
				
				GameObject gkmain =Instantiate(gg) as GameObject;
				gkmain.transform.SetParent(lkmain);
				RectTransform rectTransform;
				rectTransform = gkmain.GetComponent<RectTransform>();				
				rectTransform.anchoredPosition3D=Vector3.zero;
				rectTransform.localScale = new Vector3(1.2f,1.2f,1.2f);
				// Swatches form 2 rows of 8 spaced 32 units apart. Swatch gi shows
				// colorGuildPixel[gi], so swatch 0 shows the default colour.
				rectTransform.anchoredPosition = new Vector2(k*32, -i*32+12);
				int tt=gi;
				gkmain.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => clickmau1(tt));

				gkmain.GetComponent<UnityEngine.UI.Button>().transform.Find("color1").GetComponent<UnityEngine.UI.Image>().color=colorGuildPixel[gi];

				gi++;
			}
		}
		iconColorChon=createguildGo.transform.Find("taoguild/colorchon/iconcolor0").gameObject;

		
		// Starts with palette 0, so clicks on grid cells leave them empty until a colour is
		// picked.
		clickmau1(0);
		createguildGo.transform.Find("taoguild/tenguild").GetComponent<UnityEngine.UI.InputField>().text=string.Empty;
		createguildGo.transform.Find("taoguild/msg").GetComponent<Text>().text=textGame.arrThongBao[134].msg;

		createguildGo.transform.Find("taoguild/next").gameObject.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => EventClick(1));
		createguildGo.transform.Find("taoguild/huy").gameObject.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => EventClick(0));


		createguildGo.transform.Find("thongtinguild/huy").gameObject.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => EventClick(0));
		



		// The template is hidden only after all cloning, so the clones are created active.
		gg.SetActive(false);
	}

	public static void EventClick1(int gi){
		print("Open gi :"+gi);
	}

	/// <summary>
	/// 0 closes the creation window and resets the camera. 1 validates the name, serialises the
	/// logo grid and sends the create request.
	/// </summary>
	public static void EventClick(int gi){
		createguildGo.transform.Find("taoguild/error").GetComponent<Text>().text=string.Empty;
		if(gi==0){
			createguildGo.SetActive(false);
			
			lorvotro.updateCamera(1.0f,1.0f);
		}else if(gi==1){

			string createguildSTR;
			createguildSTR=createguildGo.transform.Find("taoguild/tenguild").GetComponent<InputField>().text;
			// Names must be 4 to 12 characters long; otherwise message 417 is shown and nothing is
			// sent.
			if(createguildSTR.Length < 4 || createguildSTR.Length > 12 ){
				createguildGo.transform.Find("taoguild/error").GetComponent<Text>().text=textGame.arrThongBao[417].msg;
				return;
			}

			string data1="";
			// Each cell's palette index plus one is followed by a comma, covering all 64 cells.
			// For example, cells holding 0 and 3 start "1,4,".
			for(int i=0;i<myColorGuild.Length;i++){
				data1=data1+(myColorGuild[i].color+1)+",";
			}

			stringurl=Config.linkprocessurl+ "/createpng.php?gid="+createguildSTR+"&&data="+data1;
			Config.dProtocols.sendCreateGuild(createguildSTR);


		}
	}

	public static void setColorChoise(int id){
		iconColorChon.GetComponent<UnityEngine.UI.Image>().color=colorGuildPixel[id];
	}

	public static void loadImageGuildForGuildPanel(){

	}


	/// <summary>
	/// Records the chosen palette index and previews it. Index 0 hides the preview overlay instead
	/// of tinting it.
	/// </summary>
	public static void clickmau1(int gi){
		dangchonmaugi=gi;
		if(gi==0){
			iconColorChon.transform.Find("color1").gameObject.SetActive(false);
		}else{
			iconColorChon.transform.Find("color1").gameObject.SetActive(true);
			iconColorChon.transform.Find("color1").GetComponent<UnityEngine.UI.Image>().color=colorGuildPixel[gi];
		}
	}
	/// <summary>
	/// Paints cell gi with the current palette choice, or clears its overlay when the choice is 0,
	/// and stores the index that EventClick later serialises.
	/// </summary>
	public static void clickmau(int gi){

		if(dangchonmaugi==0){
			myColorGuild[gi].go.transform.Find("color1").gameObject.SetActive(false);
		}else{
			myColorGuild[gi].go.transform.Find("color1").gameObject.SetActive(true);
			myColorGuild[gi].go.transform.Find("color1").GetComponent<UnityEngine.UI.Image>().color=colorGuildPixel[dangchonmaugi];
		}
		myColorGuild[gi].color=dangchonmaugi;
	}
}
