using UnityEngine;

namespace Util
{
    public static class Map
    {
        public enum Location { Lorencia, Dungeon, Devias }
    }
}
