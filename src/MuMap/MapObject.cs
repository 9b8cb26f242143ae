/*
 * Value record describing one placed map object's identity, transform and special flag.
 */
using UnityEngine;

namespace MuMap {
    public struct MapObject {

        public uint num;
        public int id;
        public Vector3 position;
        public Vector3 rotate;
        public float scale;
        public bool isSpecial;

    }
}
