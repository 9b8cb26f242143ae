// Stand-in for Unity (UnityEngine): not the engine, a plain replacement that lets the game's scripts build and run.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject { get { return m_gameObject; } }
        public Transform transform { get { return m_gameObject.m_transform; } }

        public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }

        public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }

        public Renderer renderer { get { return GetComponent<Renderer>(); } }
        public Animation animation { get { return GetComponent<Animation>(); } }

        internal virtual void ResetCopy(GameObject go)
        {
            m_gameObject = go;
            destroyed = false;
            destroyQueued = false;
        }

        /// <summary>
        /// A Transform is skipped here without any message, where Unity refuses to destroy it and
        /// logs an error.
        /// </summary>
        internal override void DestroyNow()
        {
            if (destroyed || this is Transform) return;
            MonoBehaviour b = this as MonoBehaviour;
            if ((object)b != null)
            {
                PlayerLoop.Deactivate(b);
                if (b.awoken) PlayerLoop.Send(b, "OnDestroy");
            }
            m_gameObject.components.Remove(this);
            destroyed = true;
        }
    }

    public class Behaviour : Component
    {
        internal bool m_disabled;

        public bool enabled
        {
            get { return !m_disabled; }
            set
            {
                if (m_disabled != value) return;
                m_disabled = !value;
                MonoBehaviour b = this as MonoBehaviour;
                if ((object)b == null || m_gameObject.asset) return;
                if (value && m_gameObject.activeInHierarchy) PlayerLoop.Activate(b);
                else if (!value) PlayerLoop.Deactivate(b);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool live;
        internal bool started;

        public bool useGUILayout { get; set; }

        internal override void ResetCopy(GameObject go)
        {
            base.ResetCopy(go);
            awoken = false;
            live = false;
            started = false;
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!m_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            return PlayerLoop.StartCoroutine(this, routine);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return StartCoroutine(methodName, null);
        }

        public Coroutine StartCoroutine(string methodName, object value)
        {
            for (Type type = GetType(); type != null; type = type.BaseType)
            {
                foreach (MethodInfo m in type.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != methodName || m.GetParameters().Length != (value == null ? 0 : 1)) continue;
                    object routine = m.Invoke(this, value == null ? null : new object[] { value });
                    return StartCoroutine((IEnumerator)routine);
                }
            }
            Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
            return null;
        }

        public static void print(object message)
        {
            Debug.Log(message);
        }
    }
}
