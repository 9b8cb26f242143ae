using System.Collections;
using UnityEngine;

namespace MuMap {
	/// <summary>
	/// Loads the map named by global.map from Resources (Map/ID/Height, Ground, Attribute, Objects)
	/// and hands its ground tiles and zone grid to whoever listens. A map whose files are missing
	/// is flat, plain and walkable everywhere.
	/// </summary>
	public class Map : WorldScene {
		public delegate void DelegateDataTiles(MapDataGround.Tile[,] data);
		public delegate void DelegateDataZones(byte[,] data);

		public event DelegateDataTiles EventDataTiles;
		public event DelegateDataZones EventDataZones;

		public MapTerrain terrain;
		public MapObjects objects;
		public MapTest test;

		public IEnumerator Init() {
			InitGlobal();
			InitWorld();

			terrain = Util.GO.Create("Terrain", transform).AddComponent<MapTerrain>();
			objects = gameObject.AddComponent<MapObjects>();
			objects.parent = transform.Find("Objects");
			test = gameObject.AddComponent<MapTest>();

			yield return StartCoroutine(InitNewMap());
		}

		public IEnumerator InitNewMap() {
			terrain.Load(LoadBytes("Height"));

			MapDataGround ground = new MapDataGround(LoadBytes("Ground"));
			if(EventDataTiles != null) {
				EventDataTiles(ground.tiles);
			}

			byte[,] zones = LoadZones(LoadBytes("Attribute"));
			if(EventDataZones != null) {
				EventDataZones(zones);
			}

			TextAsset asset = Resources.Load<TextAsset>(Util.File.MapResource(global.map, "Objects"));
			objects.Load(global.map, asset != null ? asset.text : string.Empty);

			yield break;
		}

		private byte[] LoadBytes(string file) {
			TextAsset asset = Resources.Load<TextAsset>(Util.File.MapResource(global.map, file));
			if(asset == null) {
				return new byte[0];
			}
			return asset.bytes;
		}

		/// <summary>
		/// One attribute byte per tile, row by row (x runs fastest); see Util.Map. Data of any other
		/// length leaves every tile 0, walkable.
		/// </summary>
		private byte[,] LoadZones(byte[] data) {
			int length = Config.MapLength;
			byte[,] zones = new byte[length, length];

			if(data.Length != length * length) {
				return zones;
			}

			for(int y = 0; y < length; y++) {
				for(int x = 0; x < length; x++) {
					zones[x, y] = data[y * length + x];
				}
			}
			return zones;
		}
	}
}
