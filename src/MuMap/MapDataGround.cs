using UnityEngine;

namespace MuMap {
	/// <summary>
	/// The ground textures of a map: per tile two texture ids and how much of the first shows.
	/// </summary>
	public class MapDataGround {
		public struct Tile {
			public float alpha;
			public byte id1;
			public byte id2;
		}

		public Tile[,] tiles;

		/// <summary>
		/// Three bytes per tile, row by row (x runs fastest): id1, id2 and alpha (0 to 255). Data
		/// of any other length leaves every tile on texture 0.
		/// </summary>
		public MapDataGround(byte[] data) {
			int length = Config.MapLength;
			tiles = new Tile[length, length];

			if(data.Length != length * length * 3) {
				return;
			}

			for(int y = 0; y < length; y++) {
				for(int x = 0; x < length; x++) {
					int i = (y * length + x) * 3;
					tiles[x, y].id1 = data[i];
					tiles[x, y].id2 = data[i + 1];
					tiles[x, y].alpha = data[i + 2] / 255f;
				}
			}
		}
	}
}
