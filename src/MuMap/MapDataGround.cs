using UnityEngine;

namespace MuMap {
	public class MapDataGround {
		public struct Tile {
		}
	}
}
