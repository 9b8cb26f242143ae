// Stand-in for Unity (UnityEngine): not the engine, a plain replacement that lets the game's scripts build and run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        int id;
        string m_name;
        internal bool destroyed;
        internal bool destroyQueued;

        public virtual string name { get { return m_name; } set { m_name = value; } }

        public int GetInstanceID()
        {
            if (id == 0) id = System.Threading.Interlocked.Increment(ref nextId);
            return id;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = (object)x == null || x.destroyed;
            bool yNull = (object)y == null || y.destroyed;
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y) { return !(x == y); }

        public static implicit operator bool(Object o) { return (object)o != null && !o.destroyed; }

        public override bool Equals(object other) { return (other == null || other is Object) && this == (other as Object); }

        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        internal Object RawCopy()
        {
            Object copy = (Object)MemberwiseClone();
            copy.id = 0;
            return copy;
        }

        public static Object Instantiate(Object original)
        {
            GameObject go = original as GameObject;
            Component comp = original as Component;
            if ((object)go == null && (object)comp == null)
            {
                // Objects that are neither GameObjects nor Components get a shallow memberwise
                // copy, so reference fields stay shared with the original, unlike Unity, which
                // copies their serialized data.
                Object copy = original.RawCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            GameObject src = (object)go != null ? go : comp.gameObject;
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject clone = CloneTree(src, null, map);
            clone.name = src.name + "(Clone)";
            if ((object)src.transform.m_parent != null)
            {
                clone.transform.localPosition = src.transform.position;
                clone.transform.localRotation = src.transform.rotation;
            }
            foreach (object copy in new List<object>(map.Values))
            {
                if (copy is Component && !(copy is Transform)) Repoint(copy, map);
            }
            clone.Register();
            return (object)go != null ? clone : (Object)map[comp];
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Instantiate((Object)original);
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            GameObject go = new GameObject(src.name, src.authored, false, src.transform is RectTransform);
            map[src] = go;
            go.m_activeSelf = src.m_activeSelf;
            go.layer = src.layer;
            go.tag = src.tag;
            go.isStatic = src.isStatic;
            Transform t = go.transform;
            src.transform.CopyTo(t);
            map[src.transform] = t;
            if ((object)parent != null) t.Attach(parent);
            for (int i = 1; i < src.components.Count; i++)
            {
                Component c = src.components[i];
                if (c.destroyed) continue;
                // The copy starts with every field of the source, private and non-serialized ones
                // included; Unity copies only serialized fields and leaves the rest at their
                // initial values.
                Component copy = (Component)c.RawCopy();
                copy.ResetCopy(go);
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform.children.ToArray())
            {
                if (!child.gameObject.destroyed) CloneTree(child.gameObject, t, map);
            }
            return go;
        }

        static void Repoint(object target, Dictionary<object, object> map)
        {
            for (Type type = target.GetType(); type != typeof(Object) && type != typeof(object); type = type.BaseType)
            {
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.FieldType.IsPrimitive || f.FieldType.IsEnum) continue;
                    object value = f.GetValue(target);
                    object mapped = RepointValue(value, map);
                    if (!ReferenceEquals(mapped, value)) f.SetValue(target, mapped);
                }
            }
        }

        static object RepointValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value is Delegate || value.GetType().IsValueType) return value;
            object copy;
            if (map.TryGetValue(value, out copy)) return copy;
            if (value is Object) return value;
            Type type = value.GetType();
            Array array = value as Array;
            if (array != null)
            {
                Array copied = (Array)array.Clone();
                map[value] = copied;
                if (array.Rank == 1 && !type.GetElementType().IsValueType)
                {
                    for (int i = 0; i < copied.Length; i++) copied.SetValue(RepointValue(copied.GetValue(i), map), i);
                }
                return copied;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                map[value] = list;
                foreach (object item in (IList)value) list.Add(RepointValue(item, map));
                return list;
            }
            bool ours = type.Assembly == typeof(Object).Assembly || (type.IsSerializable && type.Assembly != typeof(object).Assembly && !type.Assembly.GetName().Name.StartsWith("System"));
            if (!ours) return value;
            copy = memberwiseClone.Invoke(value, null);
            map[value] = copy;
            Repoint(copy, map);
            return copy;
        }

        static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if ((object)obj == null || obj.destroyed) return;
            PlayerLoop.QueueDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if ((object)obj != null && !obj.destroyed) obj.DestroyNow();
        }

        internal virtual void DestroyNow()
        {
            destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject;
            if ((object)go == null && target is Component) go = ((Component)target).gameObject;
            // A child object marks its whole root hierarchy to survive loads, unlike Unity, which
            // applies DontDestroyOnLoad only to root objects and warns for others.
            if ((object)go != null) go.transform.root.gameObject.keepOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static Object FindObjectOfType(Type type)
        {
            Object[] all = FindObjectsOfType(type);
            return all.Length > 0 ? all[0] : null;
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in PlayerLoop.objects)
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.components)
                {
                    Behaviour b = c as Behaviour;
                    if (!c.destroyed && type.IsInstanceOfType(c) && ((object)b == null || b.enabled)) found.Add(c);
                }
            }
            return found.ToArray();
        }
    }
}
