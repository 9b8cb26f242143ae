// Stand-in for Unity (UnityEngine): not the engine, a plain replacement that lets the game's scripts build and run.
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public enum PrimitiveType { Sphere, Capsule, Cylinder, Cube, Plane, Quad }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform m_transform;
        internal bool m_activeSelf = true;
        internal bool authored;
        internal bool asset;
        internal bool keepOnLoad;

        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted as a tag in this stub, unlike Unity, which throws when the tag is
        /// not defined in the project.
        /// </summary>
        public string tag { get; set; }
        public bool isStatic { get; set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name) : this(name, false, false, false)
        {
            Register();
        }

        internal GameObject(string name, bool authored, bool asset, bool rect)
        {
            this.name = name;
            this.authored = authored;
            this.asset = asset;
            tag = "Untagged";
            m_transform = rect ? new RectTransform() : new Transform();
            m_transform.m_gameObject = this;
            components.Add(m_transform);
        }

        public Transform transform { get { return m_transform; } }
        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return m_activeSelf; } }

        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = m_transform; (object)t != null; t = t.m_parent)
                {
                    if (!t.m_gameObject.m_activeSelf) return false;
                }
                return true;
            }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf == value) return;
            bool was = activeInHierarchy;
            m_activeSelf = value;
            if (!asset && was != activeInHierarchy) PlayerLoop.ActiveChanged(this, !was);
        }

        internal void Register()
        {
            List<GameObject> all = new List<GameObject>();
            Collect(all, true);
            foreach (GameObject go in all)
            {
                go.asset = false;
                PlayerLoop.objects.Add(go);
                foreach (Component c in go.components)
                {
                    if (c is MonoBehaviour) PlayerLoop.behaviours.Add((MonoBehaviour)c);
                }
            }
            foreach (GameObject go in all)
            {
                if (go.activeInHierarchy) PlayerLoop.Awaken(go);
            }
        }

        internal void Collect(List<GameObject> into, bool includeInactive)
        {
            if (destroyed || (!includeInactive && !m_activeSelf)) return;
            into.Add(this);
            foreach (Transform child in m_transform.children) child.m_gameObject.Collect(into, includeInactive);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform)) return MakeRect();
            if (typeof(Transform).IsAssignableFrom(type)) return null;
            // A UI graphic needs a RectTransform: adding one turns the Transform into one.
            if (typeof(UI.Graphic).IsAssignableFrom(type)) MakeRect();
            Component c = (Component)PlayerLoop.Create(type);
            c.m_gameObject = this;
            components.Add(c);
            MonoBehaviour b = c as MonoBehaviour;
            if (!asset && (object)b != null)
            {
                PlayerLoop.behaviours.Add(b);
                if (activeInHierarchy) PlayerLoop.Activate(b);
            }
            return c;
        }

        RectTransform MakeRect()
        {
            RectTransform rect = m_transform as RectTransform;
            if ((object)rect != null) return null;
            rect = new RectTransform();
            rect.m_gameObject = this;
            m_transform.CopyTo(rect);
            Transform parent = m_transform.m_parent;
            if ((object)parent != null) parent.children[parent.children.IndexOf(m_transform)] = rect;
            rect.m_parent = parent;
            foreach (Transform child in m_transform.children)
            {
                child.m_parent = rect;
                rect.children.Add(child);
            }
            m_transform.destroyed = true;
            m_transform = rect;
            components[0] = rect;
            return rect;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            Component found = Existing(type);
            if ((object)found != null) return found;
            // On an authored object (one built from a scene file), asking for a missing concrete
            // component type adds one and returns it, unlike Unity, whose GetComponent returns
            // null and adds nothing.
            if (authored && !destroyed && typeof(Component).IsAssignableFrom(type) && !type.IsAbstract) return AddComponent(type);
            return null;
        }

        internal Component Existing(Type type)
        {
            foreach (Component c in components)
            {
                if (!c.destroyed && type.IsInstanceOfType(c)) return c;
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<GameObject> all = new List<GameObject>();
            Collect(all, false);
            List<T> found = new List<T>();
            foreach (GameObject go in all)
            {
                foreach (Component c in go.components)
                {
                    if (!c.destroyed && c is T) found.Add((T)(object)c);
                }
            }
            return found.ToArray();
        }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }
        public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

        public static GameObject Find(string name)
        {
            string[] parts = name.Trim('/').Split('/');
            List<GameObject> live = PlayerLoop.objects;
            if (parts.Length == 1)
            {
                for (int pass = 0; pass < 2; pass++)
                {
                    foreach (GameObject go in live)
                    {
                        bool root = (object)go.m_transform.m_parent == null;
                        if (!go.destroyed && root == (pass == 0) && go.name == name && go.activeInHierarchy) return go;
                    }
                }
                return null;
            }
            string rest = string.Join("/", parts, 1, parts.Length - 1);
            foreach (GameObject go in live.ToArray())
            {
                if (go.destroyed || (object)go.m_transform.m_parent != null || go.name != parts[0] || !go.m_activeSelf) continue;
                Transform t = go.m_transform.Find(rest);
                if ((object)t != null && t.m_gameObject.activeInHierarchy) return t.m_gameObject;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag)
        {
            foreach (GameObject go in PlayerLoop.objects)
            {
                if (!go.destroyed && go.tag == tag && go.activeInHierarchy) return go;
            }
            return null;
        }

        public static GameObject CreatePrimitive(PrimitiveType type)
        {
            GameObject go = new GameObject(type.ToString());
            // Only a Renderer is added here, where Unity's CreatePrimitive gives the object a mesh
            // filter, a mesh renderer and a collider, so code that looks for a collider on a
            // primitive gets none.
            go.AddComponent<Renderer>();
            return go;
        }

        internal override void DestroyNow()
        {
            if (destroyed) return;
            if (!asset && activeInHierarchy) PlayerLoop.ActiveChanged(this, false);
            foreach (Transform child in m_transform.children.ToArray()) child.m_gameObject.DestroyNow();
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if ((object)b != null && b.awoken) PlayerLoop.Send(b, "OnDestroy");
                c.destroyed = true;
            }
            m_transform.Detach();
            destroyed = true;
        }
    }
}
