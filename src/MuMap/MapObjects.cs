using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace MuMap {
	/// <summary>
	/// The models standing on a map (trees, houses, ...), under World/Objects. Only those near the
	/// local character exist: a model is made when it comes within MinRadiusViewTiles tiles and
	/// removed when it is farther than MaxRadiusViewTiles.
	/// </summary>
	public class MapObjects : MonoBehaviour {
		public Transform parent;

		private Util.Map.Location location;
		private MapObject[] list = new MapObject[0];
		private Dictionary<uint, GameObject> shown = new Dictionary<uint, GameObject>();

		/// <summary>
		/// One object per line: "id;x;y;z;rotate x;rotate y;rotate z;scale", position in world
		/// units, rotation in degrees. The models of the old map are gone (World destroys the
		/// children of World/Objects), so none is counted as shown.
		/// </summary>
		public void Load(Util.Map.Location map, string text) {
			location = map;
			shown.Clear();

			List<MapObject> objects = new List<MapObject>();
			string[] lines = text.Split('\n');
			for(int i = 0; i < lines.Length; i++) {
				string[] f = lines[i].Trim().Split(';');
				if(f.Length < 8) {
					continue;
				}
				MapObject o = new MapObject();
				o.num = (uint)objects.Count;
				o.id = int.Parse(f[0]);
				o.position = new Vector3(ParseFloat(f[1]), ParseFloat(f[2]), ParseFloat(f[3]));
				o.rotate = new Vector3(ParseFloat(f[4]), ParseFloat(f[5]), ParseFloat(f[6]));
				o.scale = ParseFloat(f[7]);
				objects.Add(o);
			}
			list = objects.ToArray();
		}

		private static float ParseFloat(string s) {
			return float.Parse(s, CultureInfo.InvariantCulture);
		}

		public void ChangeCoord(MuCoord coord) {
			for(int i = 0; i < list.Length; i++) {
				float dx = list[i].position.x / Config.TileSizeForCoord - coord.x;
				float dz = list[i].position.z / Config.TileSizeForCoord - coord.y;
				float distance = Mathf.Sqrt(dx * dx + dz * dz);

				GameObject go;
				bool isShown = shown.TryGetValue(list[i].num, out go) && go != null;

				if(!isShown && distance <= Config.MinRadiusViewTiles) {
					Show(list[i]);
				}
				else if(isShown && distance > Config.MaxRadiusViewTiles) {
					Destroy(go);
					shown.Remove(list[i].num);
				}
			}
		}

		/// <summary>
		/// After a new map is loaded: shows its objects around the local character.
		/// </summary>
		public void checkNewObjectNewMap() {
			if(World.arr[Config._aIndex].obj == null) {
				return;
			}
			ChangeCoord(World.arr[Config._aIndex].obj.Coord);
		}

		private void Show(MapObject o) {
			GameObject prefab = Util.Storage.LoadPrefab(Util.File.MapResource(location, "Object" + o.id));
			if(prefab == null) {
				if(Config.ErrorWorldObjectNotFound) {
					Debug.LogWarning("World object not found: " + o.id);
				}
				return;
			}

			GameObject go = (GameObject)Instantiate(prefab);
			Util.GO.SetParent(go.transform, parent);
			go.name = "Object" + o.id + "_" + o.num;
			go.transform.localPosition = o.position;
			go.transform.localEulerAngles = o.rotate;
			go.transform.localScale = Config.ScaleObject * o.scale;
			shown[o.num] = go;
		}
	}
}
