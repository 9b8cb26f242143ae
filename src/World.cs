/*
 * Builds and switches the playable map in a Unity scene. Start resets shared Config and event
 * flags and creates the audio sources and UI hooks. It then adds the map, players, effects,
 * controller and AI components, forwards map tile and zone data to players, and awaits each
 * component's Init in turn before telling the protocols component that loading is done. LoadMapNew
 * reuses those components for a later map and runs xLoadStartNew. The static arr, indexed by
 * player index, holds every created character, and Config.dangLoadMap stays false while a map is
 * loading.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System;


using MuMap;
using MuPlayer;




/// <summary>
/// Applies Config.SleepTimeout to the screen when the component starts.
/// </summary>
public class SystemSettings : MonoBehaviour {
				private void Start () {
								Screen.sleepTimeout = Config.SleepTimeout;
				}
}

public class World : WorldScene {
    public MuMap.Map map = null;
    public Players players = null;
    public MapEffects effects = null;
    public MuMap.WorldController controller = null;
    public static int isloadnv = 1;

    
    public static GameObject goMonster ;

    /// <summary>
    /// One slot of arr: the character object, its player index, and the player data it was built
    /// from.
    /// </summary>
    public struct velvevel{
        public MuPlayer.Character obj;
        public int aIndex;
        public myPlayerStruct.pObj myOp;
    }
    /// <summary>
    /// Static, so it keeps its characters across scene loads; sized to Config.maxPlayer only before
    /// the first load completes.
    /// </summary>
    public static velvevel[] arr;

    private float xx;

    public static float _lastStopPlayer;

    public AiProcess myAIProcess;

    public Texture aTexture;
    
		/// <summary>
		/// Runs as a coroutine, so each awaited Init finishes before the next starts;
		/// Config.dangLoadMap turns true only after every step.
		/// </summary>
		private IEnumerator Start() {
        Config.nhatzendi= -1;

        guild.resetguilddoidich();

        Config.doinhanvat = false;
        Config.dangLoadMap = false;

				bloodevent.startBlood = false;

        gamerClass.resetPKAr();

        // Both sources sit on the World object and are named so the sound and music channels can
        // be told apart.
        soundmusic.soundMap = gameObject.AddComponent<AudioSource>();
        soundmusic.musicmap = gameObject.AddComponent<AudioSource>();
        soundmusic.soundMap.name = "SoundMap";
        soundmusic.musicmap.name = "MusicMap";
        soundmusic.install();
        soundmusic.lastsoundmap = soundmusic.lastmusicmap = -1;

        // The map id stored in Config is read as a Location so the swim-zone check and global.map
        // use the same value.
        Util.Map.Location nmap = (Util.Map.Location)Config.myMapId;

        Config.isSwimMapBoi = Util.Map.isSwimZone(nmap);

        Config.myNewUI = GameObject.Find("newUIByVelvevel");
        Config.PlayerUI = GameObject.Find("newUIByVelvevel/PlayerUI");
        Config.petmcgo = GameObject.Find("World/petmc");
        Config.noticecl = Config.myNewUI.AddComponent<noticeclass>();
        Config.velvevelQuyetdau = Config.myNewUI.AddComponent<quyetdau>();
        Config.ProcessWeb = gameObject.AddComponent<xulyweb>();

        chatclass.buildChat();

        useGUILayout = false;
        Config.needSendLoadMapDone = true;
        Config.stageState = eStageState.LoadMap; ;

        aTexture = Util.Storage.LoadTextureFromResources(Util.File.LocalizationResource("choarms_06"));

        // Later loads skip this allocation, so characters already in arr survive a reload.
        if(!Config.fisrtLoadingDone)
            arr = new velvevel[Config.maxPlayer];
       

        InitGlobal();
        InitWorld();
        global.map = nmap;

        Config.velvevelInter = scene.AddComponent<InterFace>();

        // The protocols component is added once and reused on every later load.
        if(!Config.fisrtLoadingDone&&Config.dProtocols==null)
        Config.dProtocols = scene.AddComponent<protocols>();


        map = scene.AddComponent<Map>();
        players = scene.AddComponent<Players>();
        effects = scene.AddComponent<MapEffects>();
        controller = scene.AddComponent<WorldController>();
        myAIProcess = scene.AddComponent<AiProcess>();

        // Subscribing before map.Init runs lets players receive tile and zone data raised during
        // that init.
        map.EventDataTiles += delegate(MapDataGround.Tile[,] data) {
            players.tiles = data;
        };

        map.EventDataZones += delegate(byte[,] data) {
            players.zones = data;
        };
        
        goMonster = new GameObject("Monster");
        goMonster.transform.parent = scene.transform;

        // Players, effects and controller are initialised only after the map, in this fixed order.
        yield return StartCoroutine(map.Init());    

        yield return StartCoroutine(players.Init());
        yield return StartCoroutine(effects.Init());
        yield return StartCoroutine(controller.Init());

        // The scene's Monster and skillClass are new on every load, so each load starts them.
        yield return StartCoroutine(Config.velvevelMonsterClass.Init());
        yield return StartCoroutine(Config.velvevelSkillClass.Init());

        // Set only after every Init has finished, which stops the allocations above from running
        // again.
        Config.fisrtLoadingDone = true;
        Config.myWorld = this;

        Config.stageState = eStageState.LoadMap;


        Config.itemsDropContai = GameObject.Find("World/ItemsCon").gameObject;
        Config.effMc = GameObject.Find("World/effmc").gameObject;

        addsettingLoadMap();
        // Runs after addsettingLoadMap so the controller settings for this map are in place before
        // load completion is reported.
        Config.dProtocols.loadMapDone();
        Config.dangLoadMap = true;
        newUIByVelvevel.loadForNewMap();
        soundmusic.checkSoundForIntoMap();
        lorvotro.freeMemory();
        Config.timeMap=Time.time;
        Config.duclogomap.setupLogoMap();
        yield break;
    }

    /// <summary>
    /// Destroys every child of World/Objects and of the dropped-items container; Unity removes them
    /// at the end of the frame.
    /// </summary>
    private void removeObjectOld() {
        var p = GameObject.Find("World/Objects").gameObject;
        if (p) {
            foreach (Transform child in p.transform) {
                Destroy(child.gameObject);
            }
        }
        foreach (Transform child in Config.itemsDropContai.transform) {
            Destroy(child.gameObject);
        }
    }
    public GameObject retGO() {
        return gameObject;
    }
    /// <summary>
    /// Switches to another map without reloading the scene. Loading is flagged as not done, the
    /// target id is remapped, the previous map's objects and drops are cleared, and xLoadStartNew
    /// finishes the load asynchronously.
    /// </summary>
    public void LoadMapNew(int idmap) {
        gamerClass.resetPKAr();
        Config.nhatzendi= -1;

        Config.dangLoadMap = false;
        Config.camchuotskill = -1;
        
				bloodevent.startBlood = false;

        // Ids 11 to 19 all load map 12. Ids 30 to 39 add the chaosCastle component if missing,
        // install it, and load map 19, so idmap 35 becomes 19.
        if (idmap >= 11 && idmap < 20) {
            idmap = 12;
        }
        else if (idmap >= 30 && idmap < 40) {
            var ahihi = GameObject.Find("World");
            if (!ahihi.GetComponent<chaosCastle>()) {
                Config.chaosCastleClass = ahihi.AddComponent<chaosCastle>();
            }
            Config.chaosCastleClass.installMe();
            idmap = 19;
        }
        
        removeObjectOld();

        Util.Map.Location nmap = (Util.Map.Location)idmap;

        Config.isSwimMapBoi = Util.Map.isSwimZone(nmap);

        global.map = nmap;
        addsettingLoadMap();
        map.terrain.setActiveTerrain(true);
        Config.dProtocols.sendLoadMapDone();
        // Started by name, so it can also be stopped by name; the method returns before the new
        // map has loaded.
        StartCoroutine("xLoadStartNew");

        soundmusic.checkSoundForIntoMap();
        lorvotro.freeMemory();
        Config.duclogomap.setupLogoMap();
    }

    public void addsettingLoadMap() {
        controller.changeSettings();
    }

    /// <summary>
    /// Awaits the new map's init, marks loading done, refreshes the map objects, then waits one
    /// second before reloading the UI.
    /// </summary>
    IEnumerator xLoadStartNew() {
        yield return StartCoroutine(map.InitNewMap());
        Config.dangLoadMap = true;
        map.objects.checkNewObjectNewMap();
        yield return new WaitForSeconds(1f);
        newUIByVelvevel.loadForNewMap();
    }

    public void CreateMonster() {
        Config.velvevelMonsterClass.createTestMonster(0);
    }

    /// <summary>
    /// Builds two test characters: slot 1 at the map's test coordinate and slot 0 at the fixed tile
    /// (134, 127).
    /// </summary>
    public void CreateMe() {
        MuCoord abc = new MuCoord();
        abc.x = 134;
        abc.y = 127;
        arr[1].obj = players.CreateCharacter(Util.Map.TestMyCoord(global.map), 1, string.Empty,-1,false,0);
        arr[0].obj = players.CreateCharacter(abc, 0, string.Empty, -1,false,0);
        Config.velvevelItemClass.buildTestItemsInventory(string.Empty,-1);
    }
    /// <summary>
    /// Replaces whatever character occupies slot oth.aIndex. The old one is deleted first, then the
    /// new one is built at the truncated pX and pY; oth.aIndex must lie inside arr.
    /// </summary>
    public void createOther(myPlayerStruct.pObj oth) {
        MuCoord abc = new MuCoord();
        
        abc.x = (int)oth.pX;
        abc.y = (int)oth.pY;

        if (arr[oth.aIndex].obj != null)
            arr[oth.aIndex].obj.deleteMeMe();

        arr[oth.aIndex].myOp = oth;
        arr[oth.aIndex].obj = players.CreateCharacter(abc, oth.aIndex, oth.name,oth.cClass,oth.isMe,0);
        // A trungbangice value of exactly 1 sets the new character's trungbang state.
        if (oth.trungbangice == 1) {
            arr[oth.aIndex].obj.State.trungbang = true;
        }
    }

    /// <summary>
    /// Builds the local player's character in slot Config._aIndex from the shared player object.
    /// </summary>
    public void createIsMe() {
        MuCoord abc = new MuCoord();
        abc.x = (int)myPlayerStruct._pObject.pX;
        abc.y = (int)myPlayerStruct._pObject.pY;

        arr[Config._aIndex].myOp = myPlayerStruct._pObject;
        arr[Config._aIndex].obj = players.CreateCharacter(abc, Config._aIndex, myPlayerStruct._pObject.name, myPlayerStruct._pObject.cClass,myPlayerStruct._pObject.isMe,0);
    }

    void SetLogo() {

    }

    void Update() {
        bloodevent.updateme();

        // Any exception from the monster update is swallowed, so Update still runs on the next
        // frame.
        try {
            Config.velvevelMonsterClass.Update();
        }
        catch {

        }
       
    }
    /// <summary>
    /// Camera shake state: the saved camera position, the current direction, and the number of
    /// steps left.
    /// </summary>
    UnityEngine.Vector3 poscameraold ;
    private bool lenxuong ;
    int maylan;
    bool isrungmanhinh;

    /// <summary>
    /// Drifts the camera 10 units per second up or down, depending on lenxuong, and restores the
    /// saved position once the step count reaches zero.
    /// </summary>
    void checkRungmanhinh() {
        if (!lenxuong) {
            arr[Config._aIndex].obj.CurrentCamera.transform.localPosition = new Vector3(poscameraold.x, arr[Config._aIndex].obj.CurrentCamera.transform.localPosition.y  + 10 * Time.deltaTime, poscameraold.z);
        }
        else {
            arr[Config._aIndex].obj.CurrentCamera.transform.localPosition = new Vector3(poscameraold.x, arr[Config._aIndex].obj.CurrentCamera.transform.localPosition.y - 10 * Time.deltaTime, poscameraold.z);
        }
        maylan--;
        if (maylan <= 0) {
            isrungmanhinh = false;
            arr[Config._aIndex].obj.CurrentCamera.transform.localPosition = poscameraold;
        }
    }

    /// <summary>
    /// Ignores the call while a shake is running, so the saved position is always the resting one.
    /// </summary>
    public void RungManHinh() {
        if (isrungmanhinh) {
            return;
        }
        isrungmanhinh = true;
        maylan = 6;
        poscameraold = arr[Config._aIndex].obj.CurrentCamera.transform.localPosition;
        StartCoroutine("RungManHinhxxx");
    }

    /// <summary>
    /// Each call offsets the camera by a random 10 to 19 units, alternating up and down, and counts
    /// one step. With maylan at 6, the sixth call reaches 0 and restores the saved position, so
    /// five offsets stay visible.
    /// </summary>
    IEnumerator RungManHinhxxx() {
        if (!lenxuong) {
            arr[Config._aIndex].obj.CurrentCamera.transform.localPosition = new Vector3(poscameraold.x, poscameraold.y + UnityEngine.Random.Range(10, 20), poscameraold.z);
            lenxuong = true;
        }
        else
        {
            arr[Config._aIndex].obj.CurrentCamera.transform.localPosition = new Vector3(poscameraold.x, poscameraold.y - UnityEngine.Random.Range(10, 20), poscameraold.z);
            lenxuong = false;
        }
        maylan--;
        if (maylan <= 0) {
            isrungmanhinh = false;
            arr[Config._aIndex].obj.CurrentCamera.transform.localPosition = poscameraold;
            yield break;
        }
        // Waits at least one frame, then starts a fresh copy of itself instead of looping.
        yield return new WaitForSeconds(0.001f);

        StartCoroutine("RungManHinhxxx");
    }

    private float m_refreshTime = 0.5f;
    private int m_frameCounter;
    private float m_timeCounter;

    /// <summary>
    /// Matching is exact and case-sensitive; any unknown name, such as "Red", returns white.
    /// </summary>
    public Color getColorByString(string stri) {
        switch (stri) {
            case "white":
                return Color.white;
            case "blue":
                return Color.blue;
            case "clear":
                return Color.clear;
            case "cyan":
                return Color.cyan;
            case "gray":
                return Color.gray;
            case "green":
                return Color.green;
            case "magenta":
                return Color.magenta;
            case "red":
                return Color.red;
            case "yellow":
                return Color.yellow;
        }
        return Color.white;
    }

    /// <summary>
    /// Moves the map objects and the map's test coordinate to the character's new coordinate.
    /// </summary>
    public void CharacterMove(PlayerData data, PlayerState state) {
        map.objects.ChangeCoord(data.Coord);
        map.test.coord = data.Coord;
    }
}
