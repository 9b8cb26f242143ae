// Stand-in for Unity (UnityEngine): the host's part of the Unity player (load the first scene, run frames); not Unity's API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;

namespace UnityEngine.StandIn
{
    public static class PlayerLoop
    {
        public static string ScenesFolder = Path.Combine(AppContext.BaseDirectory, "scenes");
        public static bool Paced = true;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static bool quit;

        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        static readonly Dictionary<string, Type> scriptTypes = new Dictionary<string, Type>();
        internal static readonly Stopwatch clock = Stopwatch.StartNew();
        static string pendingScene;
        static AsyncOperation pendingLoad;
        static double lastFrame = -1;
        static double fixedTime;

        public static void LoadFirstScene(string name)
        {
            LoadScene(name);
        }

        public static void Frame()
        {
            double now = clock.Elapsed.TotalSeconds;
            float delta = lastFrame < 0 ? Time.fixedDeltaTime : (float)Math.Min(now - lastFrame, 1.0 / 3.0);
            lastFrame = now;
            Time.frameCount++;
            Time.deltaTime = delta;
            Time.time += delta;
            objects.RemoveAll(go => go.destroyed);
            behaviours.RemoveAll(b => b.destroyed);

            MonoBehaviour[] all = behaviours.ToArray();
            foreach (MonoBehaviour b in all)
            {
                if (!b.live || b.started) continue;
                b.started = true;
                IEnumerator routine = Send(b, "Start") as IEnumerator;
                if (routine != null) StartCoroutine(b, routine);
            }
            while (fixedTime + Time.fixedDeltaTime <= Time.time)
            {
                fixedTime += Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast(all, "FixedUpdate");
                Time.deltaTime = delta;
            }
            Broadcast(all, "Update");
            StepCoroutines(false);
            Broadcast(all, "LateUpdate");
            // OnGUI is sent once per frame here, while Unity may call it several times per frame,
            // once for each GUI event such as layout, repaint and input.
            Broadcast(all, "OnGUI");
            GuiClicks.EndFrame();
            StepCoroutines(true);
            RunDestroys();
            if (pendingScene != null)
            {
                string name = pendingScene;
                AsyncOperation op = pendingLoad;
                pendingScene = null;
                pendingLoad = null;
                LoadScene(name);
                op.done = true;
            }
            if (Paced && Application.targetFrameRate > 0)
            {
                double wait = now + 1.0 / Application.targetFrameRate - clock.Elapsed.TotalSeconds;
                if (wait > 0) Thread.Sleep(TimeSpan.FromSeconds(wait));
            }
        }

        public static bool RunUntil(Func<bool> done, double timeoutSeconds)
        {
            double end = clock.Elapsed.TotalSeconds + timeoutSeconds;
            while (!done())
            {
                if (quit || clock.Elapsed.TotalSeconds > end) return false;
                Frame();
            }
            return true;
        }

        public static void Run()
        {
            while (!quit) Frame();
        }

        public static void Reset()
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && (object)go.transform.m_parent == null) go.DestroyNow();
            }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            destroys.Clear();
            pendingScene = null;
            pendingLoad = null;
            quit = false;
            lastFrame = -1;
            Time.deltaTime = 0f;
            Time.levelLoadTime = Time.time;
            Application.Reset();
            InputState.Reset();
            GuiClicks.EndFrame();
            Resources.cache.Clear();
        }

        internal static AsyncOperation RequestLoad(string name)
        {
            if (pendingLoad == null) pendingLoad = new AsyncOperation();
            pendingScene = name;
            return pendingLoad;
        }

        static void LoadScene(string name)
        {
            foreach (GameObject go in objects.ToArray())
            {
                if (!go.destroyed && (object)go.transform.m_parent == null && !go.keepOnLoad) go.DestroyNow();
            }
            Application.loadedLevelName = name;
            Time.levelLoadTime = Time.time;
            string file = Path.Combine(ScenesFolder, name + ".txt");
            if (!File.Exists(file))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded: no " + file);
                return;
            }
            Dictionary<string, GameObject> roots = new Dictionary<string, GameObject>();
            foreach (string raw in File.ReadAllLines(file))
            {
                string line = raw.Trim();
                if (line.Length == 0 || line.StartsWith("//")) continue;
                string left = line, right = "";
                int eq = line.IndexOf('=');
                if (eq >= 0) { left = line.Substring(0, eq); right = line.Substring(eq + 1); }
                string tag = null;
                int hash = left.IndexOf('#');
                if (hash >= 0) { tag = left.Substring(hash + 1).Trim(); left = left.Substring(0, hash); }
                string[] path = left.Trim().Trim('/').Split(new[] { '/' }, 2);
                GameObject root;
                if (!roots.TryGetValue(path[0], out root))
                {
                    root = new GameObject(path[0], true, false, true);
                    root.Register();
                    roots[path[0]] = root;
                }
                GameObject go = path.Length > 1 ? root.transform.Find(path[1]).gameObject : root;
                if (tag != null) go.tag = tag;
                foreach (string script in right.Split(','))
                {
                    if (script.Trim().Length == 0) continue;
                    Type type = ScriptType(script.Trim());
                    if (type == null) Debug.LogError("Scene '" + name + "': no script " + script.Trim());
                    else go.AddComponent(type);
                }
            }
        }

        static Type ScriptType(string name)
        {
            Type type;
            if (scriptTypes.TryGetValue(name, out type)) return type;
            for (int pass = 0; pass < 2 && type == null; pass++)
            {
                if (pass == 1)
                {
                    try { Assembly.Load("Assembly-CSharp"); } catch (Exception) { }
                }
                foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
                {
                    foreach (Type t in assembly.GetTypes())
                    {
                        if ((t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t)) type = t;
                    }
                }
            }
            if (type != null) scriptTypes[name] = type;
            return type;
        }

        internal static object Create(Type type)
        {
            ConstructorInfo ctor = type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(type);
        }

        static void Broadcast(MonoBehaviour[] all, string message)
        {
            foreach (MonoBehaviour b in all)
            {
                if (b.live && b.started) Send(b, message);
            }
        }

        internal static object Send(MonoBehaviour b, string message)
        {
            Dictionary<string, MethodInfo> table;
            Type type = b.GetType();
            if (!messages.TryGetValue(type, out table)) messages[type] = table = new Dictionary<string, MethodInfo>();
            MethodInfo method;
            if (!table.TryGetValue(message, out method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                table[message] = method;
            }
            if (method == null) return null;
            try
            {
                return method.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        internal static void Awaken(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                MonoBehaviour b = c as MonoBehaviour;
                if ((object)b != null && !b.destroyed) Activate(b);
            }
        }

        internal static void Activate(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (!b.live && !b.m_disabled && !b.destroyed && b.m_gameObject.activeInHierarchy)
            {
                b.live = true;
                Send(b, "OnEnable");
            }
        }

        internal static void Deactivate(MonoBehaviour b)
        {
            if (b.live)
            {
                b.live = false;
                Send(b, "OnDisable");
            }
            if (!b.m_gameObject.activeInHierarchy)
            {
                foreach (Coroutine co in coroutines)
                {
                    if (ReferenceEquals(co.owner, b)) co.done = true;
                }
            }
        }

        internal static void ActiveChanged(GameObject go, bool active)
        {
            if (active) Awaken(go);
            else
            {
                foreach (Component c in go.components.ToArray())
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if ((object)b != null && !b.destroyed) Deactivate(b);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.m_gameObject.m_activeSelf) ActiveChanged(child.m_gameObject, active);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine co = new Coroutine(owner, routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        static void Step(Coroutine co)
        {
            while (true)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.done = true;
                    return;
                }
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0)
                    {
                        co.done = true;
                        return;
                    }
                    continue;
                }
                object wait = top.Current;
                IEnumerator nested = wait as IEnumerator;
                if (nested != null && !(wait is CustomYieldInstruction))
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.wait = wait;
                co.resumeFrame = Time.frameCount + 1;
                WaitForSeconds seconds = wait as WaitForSeconds;
                if (seconds != null) co.resumeTime = Time.time + seconds.seconds;
                return;
            }
        }

        static bool Ready(Coroutine co)
        {
            if (Time.frameCount < co.resumeFrame) return false;
            if (co.wait is WaitForSeconds) return Time.time >= co.resumeTime;
            if (co.wait is AsyncOperation) return ((AsyncOperation)co.wait).isDone;
            if (co.wait is Coroutine) return ((Coroutine)co.wait).done;
            if (co.wait is CustomYieldInstruction) return !((CustomYieldInstruction)co.wait).keepWaiting;
            // Yield values not matched above, including WaitForFixedUpdate and null, resume on the
            // next frame's coroutine step after Update; Unity resumes WaitForFixedUpdate right
            // after the physics step.
            return true;
        }

        static void StepCoroutines(bool endOfFrame)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.m_gameObject.activeInHierarchy)
                {
                    co.done = true;
                    continue;
                }
                bool atEnd = co.wait is WaitForEndOfFrame;
                if (atEnd == endOfFrame && (atEnd || Ready(co))) Step(co);
            }
            if (endOfFrame) coroutines.RemoveAll(co => co.done);
        }

        internal static void QueueDestroy(Object obj, float delay)
        {
            if (delay <= 0f && obj.destroyQueued) return;
            if (delay <= 0f) obj.destroyQueued = true;
            destroys.Add(new KeyValuePair<Object, double>(obj, Time.time + delay));
        }

        static void RunDestroys()
        {
            List<KeyValuePair<Object, double>> due = destroys.FindAll(d => d.Value <= Time.time);
            destroys.RemoveAll(d => d.Value <= Time.time);
            foreach (KeyValuePair<Object, double> d in due)
            {
                if (!d.Key.destroyed) d.Key.DestroyNow();
            }
        }
    }
}
