using System.Collections;
using UnityEngine;

/// <summary>
/// The ambient loop of the map area (wind outdoors, water under water, the dungeon's own),
/// swapped when the map changes, at Config.RatioMapSound of full volume.
/// </summary>
public class MapEffects : WorldScene
{
    private AudioSource areaSound;
    private Util.Map.Location areaMap;

    public IEnumerator Init()
    {
        InitGlobal();
        InitWorld();

        areaMap = global.map;
        if (Config.playsound)
        {
            areaSound = Util.Audio.GetLoopSource(gameObject, GetArea(areaMap));
            areaSound.volume = Config.RatioMapSound;
        }

        yield break;
    }

    private void Update()
    {
        if (areaSound == null || areaMap == global.map)
        {
            return;
        }

        Destroy(areaSound);
        areaMap = global.map;
        areaSound = Util.Audio.GetLoopSourceAgain(gameObject, GetArea(areaMap));
        areaSound.volume = Config.RatioMapSound;
    }

    private static Sounds.Area GetArea(Util.Map.Location location)
    {
        if (Util.Map.isSwimZone(location))
        {
            return Sounds.Area.Water;
        }
        if (location == Util.Map.Location.Dungeon)
        {
            return Sounds.Area.Dungeon;
        }
        return Sounds.Area.Wind;
    }
}
