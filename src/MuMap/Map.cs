using UnityEngine;

namespace MuMap {
	public class Map : MonoBehaviour {
	}
}
