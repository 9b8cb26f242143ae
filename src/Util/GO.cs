using UnityEngine;

namespace Util
{
    /// <summary>
    /// Builds and files game objects: children keep their local position, rotation and scale
    /// when they are put under a parent.
    /// </summary>
    public static class GO
    {
        public enum Layer
        {
            Players = 9,
            Monster = 10
        }

        public enum Tag
        {
            World,
            Character
        }

        public static GameObject Create(string name, Transform parent)
        {
            GameObject go = new GameObject(name);

            SetParent(go.transform, parent);

            return go;
        }

        public static GameObject Create(string name, Transform parent, Layer layer)
        {
            GameObject go = Create(name, parent);

            SetLayer(go, layer);

            return go;
        }

        public static void SetParent(Transform child, Transform parent)
        {
            child.SetParent(parent, false);
        }

        public static void SetLayer(GameObject go, Layer layer)
        {
            go.layer = (int)layer;
        }

        public static void SetTag(GameObject go, Tag tag)
        {
            go.tag = tag.ToString();
        }

        /// <summary>
        /// The live object carrying the tag, or null when there is none.
        /// </summary>
        public static GameObject GetTag(Tag tag)
        {
            return GameObject.FindWithTag(tag.ToString());
        }
    }
}
