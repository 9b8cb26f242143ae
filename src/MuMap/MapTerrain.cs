using UnityEngine;

namespace MuMap {
	/// <summary>
	/// The ground of a map: one height per tile corner. Tile x, y lies at world x * TileSize,
	/// z = y * TileSize.
	/// </summary>
	public class MapTerrain : MonoBehaviour {
		private float[,] heights;

		/// <summary>
		/// One byte per tile, row by row (x runs fastest), 255 being Config.TileHeight. Data of any
		/// other length gives flat ground at height 0.
		/// </summary>
		public void Load(byte[] data) {
			int length = Config.MapLength;
			heights = new float[length, length];

			if(data.Length != length * length) {
				return;
			}

			for(int y = 0; y < length; y++) {
				for(int x = 0; x < length; x++) {
					heights[x, y] = data[y * length + x] * Config.TileHeight / 255f;
				}
			}
		}

		public Vector3 GetHeight(MuCoord coord) {
			return new Vector3(coord.x * Config.TileSizeForCoord, heights[coord.x, coord.y], coord.y * Config.TileSizeForCoord);
		}

		/// <summary>
		/// The point on the ground under or above pos, blending the heights of the four nearest
		/// corners. Points off the map take the height of its edge.
		/// </summary>
		public Vector3 GetHeight(Vector3 pos) {
			int last = Config.MapLength - 1;
			float fx = Mathf.Clamp(pos.x / Config.TileSize, 0f, last);
			float fz = Mathf.Clamp(pos.z / Config.TileSize, 0f, last);
			int x0 = (int)fx;
			int z0 = (int)fz;
			int x1 = Mathf.Min(x0 + 1, last);
			int z1 = Mathf.Min(z0 + 1, last);
			float tx = fx - x0;
			float tz = fz - z0;

			float near = Mathf.Lerp(heights[x0, z0], heights[x1, z0], tx);
			float far = Mathf.Lerp(heights[x0, z1], heights[x1, z1], tx);

			return new Vector3(pos.x, Mathf.Lerp(near, far, tz), pos.z);
		}

		public void setActiveTerrain(bool active) {
			gameObject.SetActive(active);
		}
	}
}
