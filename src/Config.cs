using UnityEngine;
using MuGlobal;

/// <summary>
/// Config.
/// </summary>
public static class Config{
	/// <summary>
	/// All members are static, so their values last for the whole app session, across scene loads.
	/// Fields without an initializer start as null, 0 or false.
	/// </summary>
	public static int ipv6support = 0; //try support ipv6
	public static int recvdecode = 1; //default
	public static int isHackSpeed = 0; //anti hack speed
	public static float SpeedTrungBang = 0.1f; //float chuyen dong
	public static int tocdodichuyentrungbang = 100; //bien dichuyen
	public static int isteleport = 0; //default = 0
	public static float timeteleport = 0f; //start teleport
	/// <summary>
	/// The defaut scale player.
	/// </summary>
	public static float defaultScalePlayer = 1f;
	public static string duonglinkgame = string.Empty;
	public static string titlegame = string.Empty;
	public static int testko = 0;
	public static string acctest = "2";
	public static string passtest = "2";
	public static string iptest = string.Empty;
	public static int chonnhanvattest = 0; //default =0
	public static int bandolenchotroi = 1;
	public static float speedKhiDiChuyen = 1.2f;
	public static int servernao = 0;
	public static int isDevicesOk = 1;
	public static int chophepchoipc = 0;
	public static bool isSwimMapBoi = false;
	public static int versionAssetsBundle = 1;
	/// <summary>
	/// Equals the 256 by 256 size of sitdown. The two are set separately, so changing one does not
	/// resize the other.
	/// </summary>
	public static int MapLength  = 256;
	/// <summary>
	/// TileSize and TileSizeForCoord are separate fields that both hold 100.
	/// </summary>
	public static int TileSize = 100;
	public static int TileSizeForCoord = 100;
	public static float TileHeight = 400.0f;
	public static float HoleHeight = 0.4f;
	public static float AnimationSpeedWorldObjects = 0.125f;
	/// <summary>
	/// Loop speed that AgentClass gives a weapon's "Take 001" clip.
	/// </summary>
	public static float AnimationSpeedWorldObjectsPlayer = 0.225f;
	public static float AnimationSpeedWorldObjectsMonster = 0.2f;
	public static float GrassWidth = 40.0f;
	public static float GrassSpeed = 0.5f;
	public static float GrassStrength = 0.1f;
	public static float GrassAmount = 0.4f;
	public static int GrassPerPatch = 0;
	public static Vector3 ScaleObject = new Vector3 (100f, 100f, 100f);
	public static float DefaultPlayerDirection = 90f;
	public static float HeightmapPixelError = 20.0f;
	/// <summary>
	/// Same value as dfcamerapos, but the two are separate fields.
	/// </summary>
	public static Vector3 CameraDistancePlayer = new Vector3 (750f,750f,-750f);
	public static float FixHeightObject = 43.0f;
	public static float WaitLogoMap = 5.0f;
	public static int MinRadiusViewTiles = 15;
	public static int MaxRadiusViewTiles  = 30;
	public static float FogLenght = 1100f;
	public static bool ErrorWorldObjectNotFound = false;
	public static float TerrainClickBetween = 0.5f;
	public static bool SmoothPlayerRotation = true;
	public static Vector3 PlayerCenter = new Vector3 (0, -100, 0);
	public static bool AccurateMoveTarget = true;
	public static bool playsound = true;
	public static float TimeWalk = 3.2f;
	public static float RatioMapSound = 0.8f;
	public static int SleepTimeout = -1;
	public static string RemoteLoggerURL = "http://192.168.1.254/dl/dl/log.php";
	public static bool muadochotroikieuweb = false;
	public static bool RemoteLoggerEnabled = false;
	public static int nhatzendi = -1;
	public static string xmlItemsUrl = "xml/items.dxml";
	/// <summary>
	/// This client's own slot in World.arr, where -1 means not yet known. It must be a valid index
	/// before auto play or follow mode run.
	/// </summary>
	public static int _aIndex = -1;
	public static float phantrammanhinh = 1;
	public static int opengi = 0;
	public static float myDir = 0f;
	public static int myMapId = 0;
	public static string BundleURL;
	public static AssetBundle bundleResource;
	public static AssetBundle bundleSound;
	public static AssetBundle bundleMusic;
	public static string loaddingstring1;
	public static string[] lastTitle;
	public static rongvangattack rongatt;
	public static int iddiebot = -1;
	public static int porttest;
	public static string idLogintest;
	public static string[] testios;
	public static bool dangLoadMap = false;
	/// <summary>
	/// Values below 3 make follow mode in AiProcess stop.
	/// </summary>
	public static int stageState = -1;
	/// <summary>
	/// Six entries, the same count as dSelect.
	/// </summary>
	public static MuPlayer.Character[] chonnhanvatar = new MuPlayer.Character[6]; //map c#
	public static int buildList = 0;
	public static int maloi = 0;
	public static string strloi = string.Empty;
	public static bool donePacket = true;
	public static GameObject wingswordrf;
	public static speedcheck ducspeed;
	public static chaosCastle chaosCastleClass;
	public static noticeclass noticecl;
	public static chonnhanvat chonnhanvatclass;
	public static int oldFont = 1;
	public static Texture[] textBlend;
	public static Vector2 HpBarMonster = new Vector2(60f, 4f);
	/// <summary>
	/// -1 means no player is locked. Follow mode needs a value from 0 to maxPlayer - 1.
	/// </summary>
	public static int lockPlayer = -1;
	/// <summary>
	/// -1 means no monster is locked. Auto play on being attacked sets it from idQuaiTanCong.
	/// </summary>
	public static int lockMonster = -1;
	/// <summary>
	/// AiProcess sets this to false when the player dies during auto play.
	/// </summary>
	public static bool isAuto = false;
	public static bool isReloadChonnhanvat = false;
	public static int camchuotskill = 0;
	public static bool onoff3D = false;
	public static int kieuclasscu = 1;
	public static int graphicsetting = 0;
	public static int MaxDistQuaTinh = 8;
	/// <summary>
	/// Fixed-size arrays, so indexes past 99, 199 or 255 throw.
	/// </summary>
	public static Material[] trailMaterial = new Material[100];
	public static GameObject[] effnew = new GameObject[200];
	public static sitdownstr[,] sitdown = new sitdownstr[256, 256];
	public static bloodevent myblood = new bloodevent();
	/// <summary>
	/// Upper bound, exclusive, for the follow target index.
	/// </summary>
	public static int maxPlayer = 100;
	/// <summary>
	/// -1 means no item is waiting to be picked up. AiProcess resets it to -1 once it sends the
	/// pickup.
	/// </summary>
	public static int myIdNhat = -1;
	public static bool autonhatzen = false;
	public static bool autonhatdobinhthuong = false;
	public static int fixkhong = 1;
	public static int fixzero = 0;
	/// <summary>
	/// Auto skill slots, where 0 means empty. Any other value is a skill shortcut index passed to
	/// dShotCutSkill and clickSkillSlot. The rotation in Tancongskill resets when its position
	/// passes 3.
	/// </summary>
	public static int[] bangskillauto = new int[4];
	public static string myversion = "3.6.17";
	public static int devicesos = 1;
	public static int ngonngu = 1;
	public static string linkprocessurl = string.Empty;
	public static bool hiennguoichoi = true;
	public static bool hientendo = true;
	public static int dangmohomdo = 0;
	public static int myzone = -1;
	public static int loadeffectnow = 0;
	public static string urliconzone = string.Empty;
	public static string titlezone = "Golbal";
	/// <summary>
	/// Each entry pairs a display name with a number after ';', and entries are separated by '*'.
	/// </summary>
	public static string configlanguage = "Tiếng Việt;0*English;1";
	public static string imgcurrent = string.Empty;
	public static string mydomainurl = string.Empty;
	public static int test1 = -1;
	public static int lastclickchonnhanvat = -1;
	public static string tensv = string.Empty;
	public static int sudungamthanh = 1;
	public static int connectlailanthumay = 0;
	public static bool sudungassetbundle = false;
	public static string linkcashshop = string.Empty;
	public static bool nhanthuongWeb = false;
	public static bool hienmonster = true;
	public static bool hienskill = true;
	public static bool hienskillme = true;
	public static float macdinhpmtdai = 8f;
	public static float macdinhpmtcao = 4.8f;
	public static float scaleUI = 0f;
	/// <summary>
	/// defaultResX/Y, daigoc/caogoc and dairet/caoret all start at 800 by 480, as separate fields.
	/// </summary>
	public static int defaultResX = 800;
	public static int defaultResY = 480;
	public static float ydownIn = 0f;
	public static float scaleY = 1f;
	public static int daigoc = 800;
	public static int caogoc = 480;
	public static int dairet = 800;
	public static int caoret = 480;
	public static int tylekinhnghiemnhanduoc = 0;
	public static float timeMap = 0f;
	public static bool effectOn = true;
	public static bool needFree = false;
	public static float timeForFreeM = 0f;
	public static int thoigianAddFreeMemory = 300;
	public static int luongmanaaaa = 0;
	public static int chisospeedgoc = 0;
	public static int fixagicheck = 1;
	public static int isgialap = 0;
	public static int dangchoigialap = 0;
	public static float tysotocdo = 100f;
	public struct effstru{
		public int loadchua;
		public string file;
		public bool active;
	}
	public struct itemofbotstr{
		public int level;
		public int exl;
		public int gr;
		public int id;
		public bool active;
	}
	public struct posdacbietstr{
		public float gocy;
		public int x;
		public int y;
		public int type;
		public int lockro;
	}
	/// <summary>
	/// Used both for the 256 by 256 grid sitdown and for the per-map array in renderSettingsStr.
	/// </summary>
	public struct sitdownstr{
		public float goc;
		public int objid;
		public int boneid;
		public int boneid1;
	}
	/// <summary>
	/// dSelect holds six of these.
	/// </summary>
	public struct arSelect{
		public string it;
		public int myIddddd;
		public int level;
		public int indexChonnhanvat;
		public int reset;
		public int relife;
		public string name;
		public int pk;
		public int aIndex;
		public int cid;
		public int guildlevel;
		public int cClass;
		public string guild;
		public bool active;
	}
	public struct texututumap{
		public bool active;
		public int xdai;
		public Texture2D myTexture;
		public int ydai;
		public int typeload;
		public int tx;
		public int ty;
	}
	public struct renderSettingsStr{
		public bool active;
		public bool fog;
		public string  mmap;
		public bool terrain;
		public string logo;
		public Texture texturelogo;
		public string name;
		public Color FogColor;
		public float Fog_Mode;
		public float Fog_Density;
		public float LinearFogStart;
		public int sound;
		public int music;
		public float LinearFogEnd;
		public Color AmbientLight;
		public sitdownstr[] sitdown;
		public posdacbietstr[] posdacbiet;
		public bool coloadcustom;
		public texututumap[] ductext;
		/// <summary>
		/// The defaulttx.
		/// </summary>
		public int defaulttx;
		/// <summary>
		/// The defaultty.
		/// </summary>
		public int defaultty;
		public float max1;
		public float max2;
	}
	/// <summary>
	/// Six entries, matching chonnhanvatar.
	/// </summary>
	public static arSelect[] dSelect = new arSelect[6];
	public static Vector3 poszen;
	public static effstru[] dataeff = new effstru[300];
	public static string[] posandscale;
	public static string[] posIn;
	public static string[] scaIn;
	/// <summary>
	/// The velvevel skill class.
	/// </summary>
	public static skillClass velvevelSkillClass;
	public static playBoneInfo bonePlayInfo;
	public static bool fisrtLoadingDone = false;
	public static Shader shaderItemsWithAdd;
	public static Shader shaderItemsWithAddZWrite;
	public static Shader glodenMonster;
	public static Shader shaderItems;
	public static Shader shaderDisffuColor;
	public static Shader addShaderMonster;
	public static Shader velvevelShaderScroll;
	public static Shader normalMobile;
	public static Shader shaderHide;
	public static Shader shaderItems1;
	/// <summary>
	/// velvevelItemClass and velvevelMonsterClass are read by AiProcess without null checks, so
	/// they must be set before auto play runs.
	/// </summary>
	public static ItemsClass velvevelItemClass;
	public static Monster velvevelMonsterClass;
	public static bool installanimationFrame = false;
	/// <summary>
	/// The velvevel inter.
	/// </summary>
	public static InterFace velvevelInter;
	/// <summary>
	/// The is hover gui.
	/// </summary>
	public static string is_hover_gui;
	/// <summary>
	/// The show top tip.
	/// </summary>
	public static toptipItems showTopTip;
	public static bool isShowTitleItems = true;
	/// <summary>
	/// The player class.
	/// </summary>
	public static int _playerClass = 0;
	/// <summary>
	/// The velvevel protocols.
	/// </summary>
	public static protocols dProtocols;
	/// <summary>
	/// The animations.
	/// </summary>
	public static RuntimeAnimatorController Animations;
	public static RuntimeAnimatorController itemPlayer;
	public static RuntimeAnimatorController animationmybot;
	/// <summary>
	/// The bipbip01.
	/// </summary>
	public static GameObject bipbip01;
	public static GameObject testMyBone;
	/// <summary>
	/// The is move by player.
	/// </summary>
	public static bool playerIsMove = false;
	/// <summary>
	/// The bg text name.
	/// </summary>
	public static Texture bgTextName;
	/// <summary>
	/// The bg text name store.
	/// </summary>
	public static Texture bgTextNameStore;
	/// <summary>
	/// The bg text title store.
	/// </summary>
	public static Texture bgTextTitleStore;
	/// <summary>
	/// The bg text chat.
	/// </summary>
	public static Texture bgTextChat;

	/// <summary>
	/// The taikhoangame.
	/// </summary>
	public static string taikhoangame;

	/// <summary>
	/// The matkhaugame.
	/// </summary>
	public static string matkhaugame;

	/// <summary>
	/// The FP scount.
	/// </summary>
	public static float FPSCount;
	/// <summary>
	/// The color item.
	/// </summary>
	public static Color32[] myColorItem;
	/// <summary>
	/// The velvevel quyetdau.
	/// </summary>
	public static quyetdau velvevelQuyetdau;
	public static resetongame rsongame;
	/// <summary>
	/// The world.
	/// </summary>
	public static World myWorld;
	
	/// <summary>
	/// The load info done.
	/// </summary>
	public static bool loadInfoDone = false;
	/// <summary>
	/// The is get char.
	/// </summary>
	public static bool isGetChar = false;
	/// <summary>
	/// The need send load map done.
	/// </summary>
	public static bool needSendLoadMapDone = false;
	/// <summary>
	/// The clvang1.
	/// </summary>
	public static Color clvang1;
	/// <summary>
	/// The my new I.
	/// </summary>
	public static GameObject myNewUI;
	/// <summary>
	/// The player UI.
	/// </summary>
	public static GameObject PlayerUI;
	/// <summary>
	/// The player UI stage2.
	/// </summary>
	public static GameObject PlayerUIStage2;
	/// <summary>
	/// The items drop containt.
	/// </summary>
	public static GameObject itemsDropContai;
	/// <summary>
	/// The items title.
	/// </summary>
	public static GameObject itemsTitle;
	/// <summary>
	/// The UI hp gameobject.
	/// </summary>
	public static GameObject uiHpGameobject;

	/// <summary>
	/// The mu blood font.
	/// </summary>
	public static Font MuBloodFont;
	/// <summary>
	/// The muducfont.
	/// </summary>
	public static Font muducfont;
	/// <summary>
	/// The ducfonxxxx.
	/// </summary>
	public static Font ducfonxxxx;
	/// <summary>
	/// The mu font.
	/// </summary>
	public static Font MuFont;
	/// <summary>
	/// The doinhanvat.
	/// </summary>
	public static bool doinhanvat;
	/// <summary>
	/// The xbonex.
	/// </summary>
	public static Animator xbonex;
	/// <summary>
	/// The matedamgio.
	/// </summary>
	public static Material matedamgio;
	/// <summary>
	/// The matengayrong.
	/// </summary>
	public static Material matengayrong;
	public static Material matelight;
	/// <summary>
	/// The popgo.
	/// </summary>
	public static GameObject popgo;
	/// <summary>
	/// The lastmovetime.
	/// </summary>
	public static float lastmovetime = 0;

	/// <summary>
	/// The dangcanmove.
	/// </summary>
	public static bool dangcanmove = false;
	/// <summary>
	/// The myself x.
	/// </summary>
	public static int myPosX = 0;
	/// <summary>
	/// The myself y.
	/// </summary>
	public static int myPosY = 0;
	/// <summary>
	/// The color exp.
	/// </summary>
	public static Color colorExp;
	/// <summary>
	/// The diachango.
	/// </summary>
	public static GameObject[] diachango;
	/// <summary>
	/// The diachanlagi.
	/// </summary>
	public static GameObject diachanlagi;
	/// <summary>
	/// The temp gong mau.
	/// </summary>
	public static GameObject tempGongMau;
	/// <summary>
	/// The trail manashield.
	/// </summary>
	public static Material trailManashield;
	/// <summary>
	/// The eff mc.
	/// </summary>
	public static GameObject effMc;
	/// <summary>
	/// The combo1.
	/// </summary>
	public static GameObject combo1;
	/// <summary>
	/// The bgcolorfullitem.
	/// </summary>
	public static Color bgcolorfullitem;
	/// <summary>
	/// The time ping.
	/// </summary>
	public static float timePing;
	/// <summary>
	/// The ping time.
	/// </summary>
	public static float pingTime = 0;
	/// <summary>
	/// The arclass15go.
	/// </summary>
	
	public static GameObject[] arclass15go;
	/// <summary>
	/// The ridergo.
	/// </summary>
	public static GameObject[] ridergo;
	
	/// <summary>
	/// Element type of duceff15.
	/// </summary>
	public struct eff15str{
		public bool active;
		public Vector3 pos;
		public Vector3 ro;
		public string bonestr;
		public int type;
	}
	/// <summary>
	/// The ducmapsettings.
	/// </summary>
	public static renderSettingsStr[] ducmapsettings;
	/// <summary>
	/// The quatinhgo.
	/// </summary>
	public static GameObject quatinhgo;
	/// <summary>
	/// The skillngua.
	/// </summary>
	public static GameObject[] skillngua;

	/// <summary>
	/// The dfcamerapos.
	/// </summary>
	public static Vector3 dfcamerapos = new Vector3(750, 750, -750);
	/// <summary>
	/// The dfcameraro.
	/// </summary>
	public static Vector3 dfcameraro = new Vector3(35.3f, 315f,0f);
	/// <summary>
	/// The dfview.
	/// </summary>
	public static float dfview = 35f;
	/// <summary>
	/// The lastcamerapos.
	/// </summary>
	public static float lastcamerapos = 1f;

	/// <summary>
	/// The ductextasset.
	/// </summary>
	public static string[] ductextasset;
	/// <summary>
	/// The _textgame.
	/// </summary>
	public static string _textgame;
	public static eff15str[] duceff15;
	
	
	/// <summary>
	/// The tudongsuado.
	/// </summary>
	//newui
	public static bool tudongsuado = false;
	/// <summary>
	/// The autonhatjewel.
	/// </summary>
	public static bool autonhatjewel = false;
	/// <summary>
	/// The autonhatitemexl.
	/// </summary>
	public static bool autonhatitemexl = false;
	/// <summary>
	/// The levelnhatitem.
	/// </summary>
	public static int levelnhatitem = 0;
	/// <summary>
	/// The skillthatsu.
	/// </summary>
	public static int skillthatsu = 0;
	
	/// <summary>
	/// The pos item autonhat.
	/// </summary>
	public static Vector3 posItemAutonhat; //pos nhat item
	/// <summary>
	/// The autobommau.
	/// </summary>
	public static bool autobommau = false;
	/// <summary>
	/// The autobommana.
	/// </summary>
	public static bool autobommana = false;
	/// <summary>
	/// The auto danh quai.
	/// </summary>
	public static bool autoDanhQuai = false;
	/// <summary>
	/// The autodanhkhibituanco.
	/// </summary>
	public static bool autoDanhQuaiKhiBiTanCong = false;
	//newui
	/// <summary>
	/// The tudongphancong.
	/// </summary>
	public static bool tudongphancong = false;
	/// <summary>
	/// The id quai tan cong.
	/// </summary>
	public static int idQuaiTanCong;
	/// <summary>
	/// The cobanghoi.
	/// </summary>
	public static GameObject cobanghoi = null;

	/// <summary>
	/// The tennhanvatdangchoi.
	/// </summary>
	public static string tennhanvatdangchoi;
	public static string linkreset;
	
	public static logomap duclogomap;

	public static loginToGame duclogintogame;

	public static autoreconnect ducreconnect;

	public static string urlRanking;

	public static cashshop chotroi;
	public static nhanthuong nthuongclass;
	public static int needreconnect = 0;
	public static string[] sometextbutton450;
	public static string[] sometex456;
	public static string[] sometex457;
	public static string[] sometex467;
	public static string[] sometext465;
	public static int numberfreehp = 0;
	/// <summary>
	/// The arcothepk.
	/// </summary>
	public static int[] arcothepk = new int[20];
	/// <summary>
	/// The accuid.
	/// </summary>
	public static int accuid = 0;
	public static int cid = 0;
	public static xulyweb ProcessWeb;
	/// <summary>
	/// The host IP.
	/// </summary>
	public static string hostIP;
	/// <summary>
	/// The port IP.
	/// </summary>
	public static int portIP;
	public static GameObject petmcgo;
	public static GameObject uiHpClass = null;
	public static Camera secondcam;
	public static uichonnhanvat uichonnhanvatclass;
	public static banks mybanks;
}
