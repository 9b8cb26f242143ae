// Stand-in for Unity (UnityEngine): not the engine, a plain replacement that lets the game's scripts build and run.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        internal static Vector3 mouse;
        internal static readonly HashSet<int> buttons = new HashSet<int>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static readonly List<Touch> touchList = new List<Touch>();

        public static Vector3 mousePosition { get { return mouse; } }
        public static bool GetMouseButton(int button) { return buttons.Contains(button); }

        public static float GetAxis(string axisName)
        {
            float v;
            // An axis name never set gives 0 in this stub, while Unity throws an ArgumentException
            // for an axis not set up.
            return axes.TryGetValue(axisName, out v) ? v : 0f;
        }

        public static int touchCount { get { return touchList.Count; } }
        public static Touch GetTouch(int index) { return touchList[index]; }
    }
}

namespace UnityEngine.StandIn
{
    public static class InputState
    {
        public static Vector3 MousePosition { get { return Input.mouse; } set { Input.mouse = value; } }

        public static void SetMouseButton(int button, bool down)
        {
            if (down) Input.buttons.Add(button);
            else Input.buttons.Remove(button);
        }

        public static void SetAxis(string axisName, float value) { Input.axes[axisName] = value; }

        public static void SetTouches(params Touch[] touches)
        {
            Input.touchList.Clear();
            Input.touchList.AddRange(touches);
        }

        public static void Reset()
        {
            Input.mouse = Vector3.zero;
            Input.buttons.Clear();
            Input.axes.Clear();
            Input.touchList.Clear();
        }
    }
}
