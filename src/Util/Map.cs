using UnityEngine;

namespace Util
{
    /// <summary>
    /// Map ids and the attribute byte of a map tile. Bit 1 of the byte marks a safe zone, where the
    /// character can still walk; any other bit set blocks the tile.
    /// </summary>
    public static class Map
    {
        /// <summary>
        /// Cast from the map id. Blood castle ids 11 to 19 load map 12 and chaos castle ids 30 to
        /// 39 load map 19.
        /// </summary>
        public enum Location
        {
            Lorencia = 0,
            Dungeon = 1,
            Devias = 2,
            Atlans = 7,
            BloodCastle = 12,
            ChaosCastle = 19
        }

        public const byte ZONE_SAFE = 1;

        /// <summary>
        /// Maps under water, where characters swim outside the safe zone.
        /// </summary>
        public static bool isSwimZone(Location location)
        {
            return location == Location.Atlans;
        }

        public static bool isSafeZone(byte zone)
        {
            return (zone & ZONE_SAFE) != 0;
        }

        /// <summary>
        /// 0 and the safe zone 1 are walkable; 3, which chaos castle writes to close its rim, is
        /// not.
        /// </summary>
        public static bool isWalkZone(byte zone)
        {
            return (zone & ~ZONE_SAFE) == 0;
        }

        /// <summary>
        /// The grass list is indexed by ground texture id; a texture without grass has no entry.
        /// </summary>
        public static bool isGrass(MuMap.Grass[] grasses, byte id)
        {
            return id < grasses.Length && grasses[id] != null;
        }

        /// <summary>
        /// The facing, in degrees from 0 to 360, of a character on tile from looking at tile to.
        /// Tile x runs along world x and tile y along world z, so 0 faces +z and 90 faces +x.
        /// </summary>
        public static float GetDirectionFloat(MuCoord from, MuCoord to)
        {
            float angle = Mathf.Atan2(to.x - from.x, to.y - from.y) * Mathf.Rad2Deg;

            if (angle < 0f)
            {
                angle += 360f;
            }

            return angle;
        }

        /// <summary>
        /// Where to put a test character on the map: the local player's last known tile when the
        /// player is on that map, otherwise the middle of the map.
        /// </summary>
        public static MuCoord TestMyCoord(Location location)
        {
            MuCoord coord = new MuCoord();

            if (myPlayerStruct._pObject.mapNum == (int)location)
            {
                coord.x = myPlayerStruct._pObject.pX;
                coord.y = myPlayerStruct._pObject.pY;
            }
            else
            {
                coord.x = Config.MapLength / 2;
                coord.y = Config.MapLength / 2;
            }

            return coord;
        }
    }
}
