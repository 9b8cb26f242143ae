using System.Collections;
using System.Xml;
using UnityEngine;

namespace MuGlobal
{
    /// <summary>
    /// The one object that lives through every scene: the current map, the player's settings and
    /// the game's strings by key.
    /// </summary>
    public class Global : MonoBehaviour
    {
        public static Global instance;

        public class Settings
        {
            public bool RenderGrass;
            public bool AnimatedGrass;
        }

        public Util.Map.Location map;
        public Settings settings = new Settings();
        public Hashtable strings = new Hashtable();

        void Awake()
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }

        /// <summary>
        /// Reads strings.xml (downloaded by the launcher): each child of the root is one string,
        /// its key in "id" and its text in "msg".
        /// </summary>
        public void Init()
        {
            strings.Clear();

            if (Config.ductextasset == null || string.IsNullOrEmpty(Config.ductextasset[14]))
            {
                return;
            }

            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(Config.ductextasset[14]);

            foreach (XmlNode node in xmlDocument.DocumentElement.ChildNodes)
            {
                if (node.Attributes == null || node.Attributes["id"] == null || node.Attributes["msg"] == null)
                {
                    continue;
                }

                strings[node.Attributes["id"].Value] = node.Attributes["msg"].Value;
            }
        }
    }
}
