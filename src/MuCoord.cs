/*
 * Holds an integer grid coordinate that compares by value: equal x and y mean equal objects, and
 * the hash XORs them, so (3,5) hashes to 6.
 */
using UnityEngine;

public class MuCoord : Object {
	public int x, y;

	public Vector2 ToVector() {
		return new Vector2((float)x, (float)y);
	}

	public override bool Equals(object obj) {
		if(obj == null)
			return false;
		MuCoord name = obj as MuCoord;
		if(ReferenceEquals(name, null))
			return false;
		return (x == name.x) && (y == name.y);
	}

	public override int GetHashCode() {
		return x ^ y;
	}

	public override string ToString() {
		string[] args = { x.ToString(), y.ToString() };
		return string.Format("[MuCoord] x: {0}, y: {1}", args);
	}
}
