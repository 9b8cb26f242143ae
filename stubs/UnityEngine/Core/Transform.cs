// Stand-in for Unity (UnityEngine): not the engine, a plain replacement that lets the game's scripts build and run.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 m_localPosition;
        Quaternion m_localRotation = Quaternion.identity;
        Vector3 m_localScale = Vector3.one;
        bool hasEulerHint;
        Vector3 eulerHint;

        internal Transform() { }

        public virtual Vector3 localPosition { get { return m_localPosition; } set { m_localPosition = value; } }

        public Quaternion localRotation
        {
            get { return m_localRotation; }
            set { m_localRotation = value; hasEulerHint = false; }
        }

        public Vector3 localScale { get { return m_localScale; } set { m_localScale = value; } }

        public Vector3 localEulerAngles
        {
            get { return hasEulerHint ? eulerHint : m_localRotation.eulerAngles; }
            set
            {
                m_localRotation = Quaternion.Euler(value);
                eulerHint = new Vector3(Mathf.Repeat(value.x, 360f), Mathf.Repeat(value.y, 360f), Mathf.Repeat(value.z, 360f));
                hasEulerHint = true;
            }
        }

        public Vector3 position
        {
            get { return (object)m_parent == null ? localPosition : m_parent.TransformPoint(localPosition); }
            set { localPosition = (object)m_parent == null ? value : m_parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return (object)m_parent == null ? m_localRotation : m_parent.rotation * m_localRotation; }
            set { localRotation = (object)m_parent == null ? value : Quaternion.Inverse(m_parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 up { get { return rotation * Vector3.up; } }

        public Vector3 TransformPoint(Vector3 point)
        {
            point = localPosition + m_localRotation * Vector3.Scale(m_localScale, point);
            return (object)m_parent == null ? point : m_parent.TransformPoint(point);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            if ((object)m_parent != null) point = m_parent.InverseTransformPoint(point);
            Vector3 p = Quaternion.Inverse(m_localRotation) * (point - localPosition);
            return Divide(p, m_localScale);
        }

        static float Divide(float a, float b) { return b == 0f ? 0f : a / b; }

        static Vector3 Divide(Vector3 a, Vector3 b) { return new Vector3(Divide(a.x, b.x), Divide(a.y, b.y), Divide(a.z, b.z)); }

        public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }

        public void Translate(Vector3 translation) { Translate(translation, Space.Self); }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            position += relativeTo == Space.World ? translation : TransformDirection(translation);
        }

        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
        public void Translate(float x, float y, float z, Space relativeTo) { Translate(new Vector3(x, y, z), relativeTo); }

        public void Rotate(Vector3 eulerAngles) { Rotate(eulerAngles, Space.Self); }

        public void Rotate(Vector3 eulerAngles, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulerAngles);
            if (relativeTo == Space.Self) localRotation = m_localRotation * q;
            else rotation = q * rotation;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) { Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self); }
        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo) { Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo); }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void LookAt(Transform target) { LookAt(target.position); }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 direction = worldPosition - position;
            if (direction.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(direction, Vector3.up);
        }

        public Transform parent
        {
            get { return m_parent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while ((object)t.m_parent != null) t = t.m_parent;
                return t;
            }
        }

        public void SetParent(Transform parent) { SetParent(parent, true); }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(parent, m_parent)) return;
            for (Transform t = parent; (object)t != null; t = t.m_parent)
            {
                if (ReferenceEquals(t, this)) return;
            }
            bool wasActive = m_gameObject.activeInHierarchy;
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = LossyScale();
            Vector3 localPos = localPosition;
            Detach();
            if ((object)parent != null) Attach(parent);
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                Vector3 parentScale = (object)m_parent == null ? Vector3.one : m_parent.LossyScale();
                m_localScale = Divide(worldScale, parentScale);
            }
            else localPosition = localPos;
            bool nowActive = m_gameObject.activeInHierarchy;
            if (!m_gameObject.asset && wasActive != nowActive) StandIn.PlayerLoop.ActiveChanged(m_gameObject, nowActive);
        }

        Vector3 LossyScale()
        {
            Vector3 s = m_localScale;
            for (Transform t = m_parent; (object)t != null; t = t.m_parent) s = Vector3.Scale(s, t.m_localScale);
            return s;
        }

        internal void Attach(Transform parent)
        {
            m_parent = parent;
            parent.children.Add(this);
        }

        internal void Detach()
        {
            if ((object)m_parent != null) m_parent.children.Remove(this);
            m_parent = null;
        }

        internal virtual void CopyTo(Transform t)
        {
            t.m_localPosition = m_localPosition;
            t.m_localRotation = m_localRotation;
            t.m_localScale = m_localScale;
            t.hasEulerHint = hasEulerHint;
            t.eulerHint = eulerHint;
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform child in t.children)
                {
                    if (child.m_gameObject.name == part && !child.destroyed) { next = child; break; }
                }
                if ((object)next == null)
                {
                    // When no child matches and the current object is authored, this stub builds a
                    // new child of that name, attaches it and returns it, where Unity creates
                    // nothing and returns null.
                    if (!t.m_gameObject.authored) return null;
                    GameObject go = new GameObject(part, true, t.m_gameObject.asset, true);
                    go.m_transform.Attach(t);
                    if (!go.asset) go.Register();
                    next = go.m_transform;
                }
                t = next;
            }
            return t;
        }

        public Transform FindChild(string name) { return Find(name); }
    }
}
