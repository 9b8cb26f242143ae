using UnityEngine;

namespace Util
{
    /// <summary>
    /// Loads assets from Resources by path, and sends plain requests to the web.
    /// </summary>
    public static class Storage
    {
        /// <summary>
        /// The prefab at the path, or null when the path holds no game object.
        /// </summary>
        public static GameObject LoadPrefab(string path)
        {
            return Resources.Load(path, typeof(GameObject)) as GameObject;
        }

        public static Texture2D LoadTextureFromResources(string path)
        {
            return Resources.Load(path, typeof(Texture2D)) as Texture2D;
        }

        public static AudioClip LoadAudioFromResources(string path)
        {
            return Resources.Load(path, typeof(AudioClip)) as AudioClip;
        }

        public static string UrlEncode(string text)
        {
            return WWW.EscapeURL(text);
        }

        /// <summary>
        /// Starts the request and does not wait for the answer.
        /// </summary>
        public static void WWWSend(string url)
        {
            new WWW(url);
        }
    }
}
