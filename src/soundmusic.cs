/*
 * Loads a table of sound entries from XML and plays them either as one-shot effects or as the
 * ambient sound and music of the current map. install must run first. Each effect id gets its own
 * AudioSource on Config.myWorld the first time it is played or checked. The map path uses the
 * shared soundMap and musicmap sources, which must be assigned before checkSoundForIntoMap runs,
 * and remembers the last clip ids to avoid reloading.
 */
using System;
using UnityEngine;
using System.Xml;


public class soundmusic : MonoBehaviour
{
    public struct strmusic
    {
        public string title;
        public string datafile;
        public int type;
        public bool active;
        public AudioSource sound;
    }
    /// <summary>
    /// Indexed directly by entry id, so ids in the XML must lie in 0 to 999; ids not listed keep a
    /// null datafile.
    /// </summary>
    public static strmusic[] dbmusic;
    public static AudioSource soundMap;
    public static AudioSource musicmap;

    /// <summary>
    /// Id of the clip loaded in soundMap, or -1. It is set only after a successful load, so a
    /// failed load is tried again on the next map entry.
    /// </summary>
    public static int lastsoundmap = -1;
    public static int lastmusicmap = -1;

    public static void install()
    {
        dbmusic = new strmusic[1000];
        XmlDocument xDoc = new XmlDocument();
        xDoc.LoadXml(Config.ductextasset[11]);

        for (int i = 0; i < xDoc.DocumentElement.ChildNodes.Count; i++)
        {
            // Nodes without attributes, such as comments or text, and elements without an id are
            // skipped; title and data must be present on the rest.
            if (xDoc.DocumentElement.ChildNodes[i] == null) continue;
            if (xDoc.DocumentElement.ChildNodes[i].Attributes == null) continue;
            if (xDoc.DocumentElement.ChildNodes[i].Attributes["id"] == null) continue;
            int idd = int.Parse(xDoc.DocumentElement.ChildNodes[i].Attributes["id"].Value);

            dbmusic[idd].active = true;
            dbmusic[idd].title = xDoc.DocumentElement.ChildNodes[i].Attributes["title"].Value;
            dbmusic[idd].datafile = xDoc.DocumentElement.ChildNodes[i].Attributes["data"].Value;
        }

    }

    public static void playSoundWhenAttack(int loaivk = 0)
    {
        if (Config.playsound == false)
            return;
        // Types other than 0, 2, 3, 5 and 999 play nothing.
        if (loaivk == 0)
        {
            // Range with int bounds excludes the maximum, so the ids are 139 to 142. The loop
            // stops at the first pick playSound accepts and tries again when the picked id is
            // already playing.
            for (int i = 0; i < 3; i++)
            {
                int idss = UnityEngine.Random.Range(139, 143);
                if (playSound(idss))
                    return;
            }
        }
        else if (loaivk == 2)
        {
            playSound(42);
        }
        else if (loaivk == 3)
        {
            playSound(41);
        }
        else if (loaivk == 5)
        {
            for (int i = 0; i < 3; i++)
            {
                int idss = UnityEngine.Random.Range(191, 195);
                if (playSound(idss))
                    return;
            }
        }
        else if(loaivk==999)
        {
            playSound(196);
        }
    }

    public static bool checkIsPlay(int id)
    {
        if (Config.playsound == false)
            return false;
        // The first call creates the source and loads the clip, returning false when the clip is
        // ready and true when it is not; later calls report whether it is playing.
        if (dbmusic[id].sound==null)
        {
            dbmusic[id].sound = Config.myWorld.gameObject.AddComponent<AudioSource>();
            AudioClip source = Util.Audio.GetFile(dbmusic[id].datafile);
            if (source != null && source.isReadyToPlay)
            {
                dbmusic[id].sound.clip = source;
                dbmusic[id].sound.playOnAwake = false;
                dbmusic[id].sound.loop = false;
                return false;
            }
            return true;
        }
        else
        {
            return dbmusic[id].sound.isPlaying;
        }
    }

    /// <summary>
    /// Returns false only when sound is off or this id's source is already playing; every other
    /// path returns true, including a clip that failed to load.
    /// </summary>
    public static bool playSound(int id)
    {
        if (Config.playsound == false)
            return false;
        if (dbmusic[id].sound == null)
        {
            dbmusic[id].sound = Config.myWorld.gameObject.AddComponent<AudioSource>();
            AudioClip source = Util.Audio.GetFile(dbmusic[id].datafile);
            if (source != null && source.isReadyToPlay)
            {
                dbmusic[id].sound.clip = source;
                dbmusic[id].sound.playOnAwake = false;
                dbmusic[id].sound.loop = false;
                // play
                dbmusic[id].sound.Play();
                return true;
            }            
        }
        else
        {
            if (dbmusic[id].sound.isPlaying)
                return false;
            dbmusic[id].sound.Play();
        }
        return true;
    }

    public static void checkSoundForIntoMap()
    {
        if (Config.playsound == false)
            return;
        // Both sources are stopped first, so a map whose sound or music is -1 stays silent on that
        // channel.
        soundMap.Stop();
        musicmap.Stop();
        int idmap = Config.myMapId;
        // Map ids 11 to 19 share the settings of 12, and 30 to 39 those of 30, so 15 becomes 12.
        // The collapsed id is written back to Config.myMapId.
        if (idmap > 10 && idmap < 20)
            idmap = 12;
        if (idmap >= 30 && idmap < 40)
            idmap = 30;

        Config.myMapId = idmap;

        if (Config.ducmapsettings[idmap].sound!=-1)
        {
            // Same clip as last time: Play restarts it without reloading.
            if (lastsoundmap == Config.ducmapsettings[idmap].sound)
            {
                if (!soundMap.isPlaying)
                    soundMap.Play();
            }
            else
            {
                //  build
                AudioClip source = Util.Audio.GetFile(getsound(Config.ducmapsettings[idmap].sound));
                if (source != null && source.isReadyToPlay)
                {
                    soundMap.clip = source;
                    soundMap.playOnAwake = false;
                    soundMap.loop = true;
                    // play
                    soundMap.Play();
                    lastsoundmap = Config.ducmapsettings[idmap].sound;
                }
            }
        }

        if (Config.ducmapsettings[Config.myMapId].music != -1)
        {
            if (lastmusicmap != Config.ducmapsettings[Config.myMapId].music)
            {
                AudioClip source = Util.Audio.GetFile(getsound(Config.ducmapsettings[Config.myMapId].music));
                if (source != null && source.isReadyToPlay)
                {
                    musicmap.clip = source;
                    musicmap.playOnAwake = false;
                    // Unlike the ambient sound, music plays once without looping.
                    musicmap.loop = false;
                    // play
                    musicmap.Play();
                    lastmusicmap = Config.ducmapsettings[Config.myMapId].music;
                }
            }
            else
            {
                if (!musicmap.isPlaying)
                    musicmap.Play();
            }
        }
    }

    public static string getsound(int id)
    {
        return dbmusic[id].datafile;
    }





    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
