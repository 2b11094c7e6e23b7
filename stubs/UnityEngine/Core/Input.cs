// Stand-in for Unity's UnityEngine.Input (engine stand-in): mouse, touches, keys and axes. There is no device:
// the host or a test sets the state with the public setters (SetMouseButton, SetKey, SetTouches, SetAxis,
// mousePosition, mouseScrollDelta); EngineLoop ends each frame so that *Down/*Up last one frame.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly bool[] buttons = new bool[7];
        static readonly bool[] prevButtons = new bool[7];
        static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> prevKeys = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static List<Touch> touchList = new List<Touch>();
        static Vector3 prevMouse;

        public static Vector3 mousePosition { get; set; }

        public static Vector2 mouseScrollDelta { get; set; }

        public static bool multiTouchEnabled { get; set; } = true;

        public static void SetMouseButton(int button, bool pressed)
        {
            buttons[button] = pressed;
        }

        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed)
                keys.Add(key);
            else
                keys.Remove(key);
        }

        // Touches stay until changed; after a frame Began and Moved become Stationary, Ended and Canceled go.
        public static void SetTouches(params Touch[] touches)
        {
            touchList = new List<Touch>(touches ?? new Touch[0]);
        }

        // An axis set here overrides the derived value; null clears it.
        public static void SetAxis(string axisName, float? value)
        {
            if (value.HasValue)
                axes[axisName] = value.Value;
            else
                axes.Remove(axisName);
        }

        public static bool GetMouseButton(int button)
        {
            return buttons[button];
        }

        public static bool GetMouseButtonDown(int button)
        {
            return buttons[button] && !prevButtons[button];
        }

        public static bool GetMouseButtonUp(int button)
        {
            return !buttons[button] && prevButtons[button];
        }

        public static bool GetKey(KeyCode key)
        {
            return keys.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keys.Contains(key) && !prevKeys.Contains(key);
        }

        public static float GetAxis(string axisName)
        {
            if (axes.TryGetValue(axisName, out float v))
                return v;
            switch (axisName)
            {
                case "Mouse X":
                    return (mousePosition.x - prevMouse.x) * 0.1f;
                case "Mouse Y":
                    return (mousePosition.y - prevMouse.y) * 0.1f;
                case "Mouse ScrollWheel":
                    return mouseScrollDelta.y;
                case "Horizontal":
                    // The value jumps straight to -1, 0 or 1, and opposite keys held together give
                    // 0. Unity's default Horizontal and Vertical axes ramp up and down with
                    // gravity and sensitivity, so only GetAxisRaw jumps like this.
                    return (GetKey(KeyCode.RightArrow) || GetKey(KeyCode.D) ? 1f : 0f) - (GetKey(KeyCode.LeftArrow) || GetKey(KeyCode.A) ? 1f : 0f);
                case "Vertical":
                    return (GetKey(KeyCode.UpArrow) || GetKey(KeyCode.W) ? 1f : 0f) - (GetKey(KeyCode.DownArrow) || GetKey(KeyCode.S) ? 1f : 0f);
                default:
                    // An axis name that is not set and not listed above returns 0 here. Unity
                    // throws an ArgumentException saying the input axis is not set up.
                    return 0f;
            }
        }

        public static int touchCount
        {
            get { return touchList.Count; }
        }

        public static Touch[] touches
        {
            get { return touchList.ToArray(); }
        }

        public static Touch GetTouch(int index)
        {
            if (index < 0 || index >= touchList.Count)
                throw new UnityException("Index out of bounds.");
            return touchList[index];
        }

        internal static void EndFrame()
        {
            System.Array.Copy(buttons, prevButtons, buttons.Length);
            prevKeys.Clear();
            prevKeys.UnionWith(keys);
            prevMouse = mousePosition;
            mouseScrollDelta = Vector2.zero;
            var next = new List<Touch>();
            foreach (Touch t in touchList)
            {
                if (t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled)
                    continue;
                Touch n = t;
                n.phase = TouchPhase.Stationary;
                n.deltaPosition = Vector2.zero;
                next.Add(n);
            }
            touchList = next;
        }

        internal static void ResetState()
        {
            System.Array.Clear(buttons, 0, buttons.Length);
            System.Array.Clear(prevButtons, 0, prevButtons.Length);
            keys.Clear();
            prevKeys.Clear();
            axes.Clear();
            touchList = new List<Touch>();
            mousePosition = Vector3.zero;
            prevMouse = Vector3.zero;
            mouseScrollDelta = Vector2.zero;
        }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48,
        Alpha1 = 49,
        Alpha2 = 50,
        Alpha3 = 51,
        Alpha4 = 52,
        Alpha5 = 53,
        Alpha6 = 54,
        Alpha7 = 55,
        Alpha8 = 56,
        Alpha9 = 57,
        A = 97,
        B = 98,
        C = 99,
        D = 100,
        E = 101,
        F = 102,
        G = 103,
        H = 104,
        I = 105,
        J = 106,
        K = 107,
        L = 108,
        M = 109,
        N = 110,
        O = 111,
        P = 112,
        Q = 113,
        R = 114,
        S = 115,
        T = 116,
        U = 117,
        V = 118,
        W = 119,
        X = 120,
        Y = 121,
        Z = 122,
        Delete = 127,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        LeftShift = 304,
        RightShift = 303,
        LeftControl = 306,
        RightControl = 305,
        LeftAlt = 308,
        RightAlt = 307,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325
    }
}
