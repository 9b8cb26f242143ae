/*
 * Fills static tables in Config before login: effect prefab paths from Config.ductextasset[2],
 * per-map settings from entry 6 and trail materials from entry 7. Each XML source has root
 * children that carry an id attribute. A few fixed prefab arrays then come from Resources. Start
 * runs every loader in turn and only then starts NextScene toward loginToGame, so each table is
 * filled before that scene is requested.
 */
using UnityEngine;
using System.Xml;
using UnityEngine.UI;

public class Loading : Scene {
	// Use this for initialization
	void Start () {
		transform.Find ("Text").GetComponent<Text> ().text = Config.loaddingstring1;
		textGame.Start ();
		loadeffnew ();
		loadmapsettings ();
		loadmaterial ();
		Config.combo1 = (GameObject)Resources.Load ("skill/combo1", typeof(GameObject));
		Config.cobanghoi = (GameObject)Resources.Load ("cobanghoi", typeof(GameObject));
		Config.ridergo = new GameObject[7];
		for (int i = 0; i < Config.ridergo.Length; i++) {
			Config.ridergo [i] = (GameObject)Resources.Load ("rider/rider" + i, typeof(GameObject));
		}
		Config.arclass15go = new GameObject[9];
		Config.duceff15 = new Config.eff15str[9];
		for (int i = 0; i < Config.arclass15go.Length; i++) {
			Config.arclass15go [i] = (GameObject)Resources.Load ("eff15/piece" + i, typeof(GameObject));
			Config.duceff15 [i].active = true;
			Config.duceff15 [i].bonestr = "Bip01";
		}
		StartCoroutine (NextScene ("loginToGame", "LoadingUI", 0));
	}

	void loadeffnew(){
		// Every slot is reset first, so an id absent from the XML stays inactive with an empty
		// file.
		for (int i = 0; i < Config.dataeff.Length; i++) {
			Config.dataeff [i].active = false;
			Config.dataeff [i].loadchua = 0;
			Config.dataeff [i].file = string.Empty;
		}
		XmlDocument xmlDoc = new XmlDocument ();
		xmlDoc.LoadXml (Config.ductextasset [2]);
		foreach (XmlNode node in xmlDoc.DocumentElement.ChildNodes) {
			if (node.Attributes == null || node.Attributes ["id"] == null) {
				continue;
			}
			// The id indexes Config.dataeff and Config.effnew directly, so it must be below both
			// lengths, and the node must also carry a file attribute.
			int id = int.Parse (node.Attributes ["id"].Value);
			Config.dataeff [id].active = true;
			Config.dataeff [id].file = node.Attributes ["file"].Value;
			// When Config.loadeffectnow is 1, the prefab is loaded here and loadchua becomes 2;
			// otherwise only the path is kept and loadchua stays 0.
			if (Config.loadeffectnow == 1) {
				Config.dataeff [id].loadchua = 2;
				Config.effnew [id] = (GameObject)Resources.Load (Config.dataeff [id].file, typeof(GameObject));
			}
		}
	}

	void loadmapsettings(){
		Config.ducmapsettings = new Config.renderSettingsStr[256];
		for (int i = 0; i < Config.ducmapsettings.Length; i++) {
			// -1 leaves sound and music unset for maps that have no entry or lack the attribute.
			Config.ducmapsettings [i].sound = -1;
			Config.ducmapsettings [i].music = -1;
		}
		XmlDocument xmlDoc = new XmlDocument ();
		xmlDoc.LoadXml (Config.ductextasset [6]);
		foreach (XmlNode node in xmlDoc.DocumentElement.ChildNodes) {
			if (node.Attributes == null || node.Attributes ["id"] == null) {
				continue;
			}
			int id = int.Parse (node.Attributes ["id"].Value);
			Config.ducmapsettings [id].active = true;
			Config.ducmapsettings [id].name = node.Attributes ["name"].Value;
			if (node.Attributes ["mmap"] != null) {
				Config.ducmapsettings [id].mmap = node.Attributes ["mmap"].Value;
			}
			if (node.Attributes ["logo"] != null) {
				Config.ducmapsettings [id].logo = node.Attributes ["logo"].Value;
				// The logo texture is looked up under the current language's Localization folder.
				Config.ducmapsettings [id].texturelogo = Util.Storage.LoadTextureFromResources (Util.File.LocalizationResource (Config.ducmapsettings [id].logo));
			}
			if (node.Attributes ["sound"] != null) {
				Config.ducmapsettings [id].sound = int.Parse (node.Attributes ["sound"].Value);
			}
			if (node.Attributes ["music"] != null) {
				Config.ducmapsettings [id].music = int.Parse (node.Attributes ["music"].Value);
			}
		}
	}

	void loadmaterial(){
		XmlDocument xmlDoc = new XmlDocument ();
		xmlDoc.LoadXml (Config.ductextasset [7]);
		foreach (XmlNode node in xmlDoc.DocumentElement.ChildNodes) {
			if (node.Attributes == null || node.Attributes ["id"] == null) {
				continue;
			}
			int id = int.Parse (node.Attributes ["id"].Value);
			Config.trailMaterial [id] = (Material)Resources.Load (node.Attributes ["file"].Value, typeof(Material));
		}
	}
}
