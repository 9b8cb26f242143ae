/*
 * Plain data record for a grass type: file, two colours and a height range.
 */
using MuMap;
using UnityEngine;

namespace MuMap {
	public class Grass {
		public string file;
		public Color healthy;
		public Color dry;
		public int minHeight;
		public int maxHeight;
	}
}
