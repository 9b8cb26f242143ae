// Stand-in for Unity (UnityEngine): not the engine, a plain replacement that lets the game's scripts build and run.
namespace UnityEngine
{
    public sealed class RectTransform : Transform
    {
        Vector2 m_anchorMin = new Vector2(0.5f, 0.5f);
        Vector2 m_anchorMax = new Vector2(0.5f, 0.5f);
        Vector2 m_pivot = new Vector2(0.5f, 0.5f);
        Vector2 m_sizeDelta = new Vector2(100f, 100f);

        public Vector2 anchorMin { get { return m_anchorMin; } set { m_anchorMin = value; } }
        public Vector2 anchorMax { get { return m_anchorMax; } set { m_anchorMax = value; } }
        public Vector2 pivot { get { return m_pivot; } set { m_pivot = value; } }
        public Vector2 sizeDelta { get { return m_sizeDelta; } set { m_sizeDelta = value; } }

        public Vector3 anchoredPosition3D { get { return m_localPosition; } set { m_localPosition = value; } }

        public Vector2 anchoredPosition
        {
            get { return m_localPosition; }
            set { m_localPosition = new Vector3(value.x, value.y, m_localPosition.z); }
        }

        public override Vector3 localPosition
        {
            get { return m_localPosition + (Vector3)AnchorReference(); }
            set { m_localPosition = value - (Vector3)AnchorReference(); }
        }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - Vector2.Scale(m_sizeDelta, m_pivot); }
            set
            {
                Vector2 offset = value - offsetMin;
                m_sizeDelta -= offset;
                anchoredPosition += Vector2.Scale(offset, Vector2.one - m_pivot);
            }
        }

        public Vector2 offsetMax
        {
            get { return anchoredPosition + Vector2.Scale(m_sizeDelta, Vector2.one - m_pivot); }
            set
            {
                Vector2 offset = value - offsetMax;
                m_sizeDelta += offset;
                anchoredPosition += Vector2.Scale(offset, m_pivot);
            }
        }

        public Rect rect
        {
            get
            {
                Vector2 size = m_sizeDelta;
                RectTransform parentRect = m_parent as RectTransform;
                if ((object)parentRect != null) size += Vector2.Scale(parentRect.rect.size, m_anchorMax - m_anchorMin);
                else if ((object)m_gameObject.Existing(typeof(Canvas)) != null) size = new Vector2(Screen.width, Screen.height);
                return new Rect(-m_pivot.x * size.x, -m_pivot.y * size.y, size.x, size.y);
            }
        }

        Vector2 AnchorReference()
        {
            RectTransform parentRect = m_parent as RectTransform;
            if ((object)parentRect == null) return Vector2.zero;
            Rect r = parentRect.rect;
            Vector2 a = m_anchorMin + Vector2.Scale(m_anchorMax - m_anchorMin, m_pivot);
            return new Vector2(r.x + r.width * a.x, r.y + r.height * a.y);
        }

        internal override void CopyTo(Transform t)
        {
            base.CopyTo(t);
            RectTransform r = t as RectTransform;
            if ((object)r == null) return;
            r.m_anchorMin = m_anchorMin;
            r.m_anchorMax = m_anchorMax;
            r.m_pivot = m_pivot;
            r.m_sizeDelta = m_sizeDelta;
        }
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// The cam argument is ignored and the result is always true, whereas Unity casts a ray
        /// through cam for camera-space canvases and returns false when it misses the rectangle's
        /// plane.
        /// </summary>
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Transform root = rect.root;
            Vector3 world = screenPoint;
            if ((object)root.m_gameObject.Existing(typeof(Canvas)) != null) world = root.TransformPoint(world - new Vector3(Screen.width / 2f, Screen.height / 2f, 0f));
            localPoint = rect.InverseTransformPoint(world);
            return true;
        }
    }
}
