using UnityEngine;

namespace MuMap {
	public class WorldController : MonoBehaviour {
	}
}
