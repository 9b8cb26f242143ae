/*
 * Base classes for scenes: Scene creates the shared Global object when needed, loads levels
 * asynchronously and routes Unity log output to Util.Debug.LogCallback while enabled. WorldScene
 * adds lookup of the main camera's World component and the world-tagged object.
 */
using System;
using MuMap;
using MuGlobal;
using UnityEngine;

public class Scene : MonoBehaviour {
	protected Global global;

	protected void InitGlobal() {
		global = Global.instance;
		// When instance is null but a "Global" object already exists, nothing is created and
		// global stays null.
		if(global == null && GameObject.Find("Global") == null) {
			GameObject go = new GameObject("Global");
			go.AddComponent<Global>();
			go.isStatic = true;
			global = Global.instance;
        	global.Init();	
		}
	}


	protected System.Collections.IEnumerator NextScene(String name, string loaderUI = null, int tomap = 0) {	
		AsyncOperation async = Application.LoadLevelAsync(name);
		while(!async.isDone) { 
			if(name == "MuWorld") {
			}
			yield return null;
		}
	}
	
	protected void OnEnable() {
        Application.RegisterLogCallback(new Application.LogCallback(Util.Debug.LogCallback));
    }

    protected void OnDisable() {
        Application.RegisterLogCallback(null);
    }
}

public class WorldScene : Scene {
	protected GameObject scene;
	public int aaaaaaaaaaaa;
	protected World world;
	protected Camera cam;
	
	protected void InitWorld() {
		cam = Camera.main;
		if(cam == null) {
			return;
		}
		if(cam.GetComponent<World>() == null) {
			return;
		}
		scene = Util.GO.GetTag(Util.GO.Tag.World);
		world = cam.GetComponent<World>();
		Config.myWorld = cam.GetComponent<World>();
	}
}
