// Stand-in for the Lean Touch asset's Lean.Touch.LeanTouch and LeanFinger (plugin stand-in): while
// an enabled LeanTouch is in the scene, each frame it rebuilds the static Fingers list from the
// engine's Input touches (or from the left mouse button when there are none).
using System.Collections.Generic;
using UnityEngine;

namespace Lean.Touch
{
    public class LeanFinger
    {
        public int Index;
        public Vector2 ScreenPosition;
        public Vector2 LastScreenPosition;
    }

    public class LeanTouch : MonoBehaviour
    {
        public static List<LeanFinger> Fingers = new List<LeanFinger>();

        void OnDisable()
        {
            Fingers.Clear();
        }

        void Update()
        {
            var old = new Dictionary<int, LeanFinger>();
            foreach (LeanFinger f in Fingers)
            {
                old[f.Index] = f;
            }
            Fingers.Clear();
            if (Input.touchCount > 0)
            {
                for (int i = 0; i < Input.touchCount; i++)
                {
                    UnityEngine.Touch t = Input.GetTouch(i);
                    if (t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
                    {
                        AddFinger(old, t.fingerId, t.position);
                    }
                }
            }
            else if (Input.GetMouseButton(0))
            {
                AddFinger(old, -1, Input.mousePosition);
            }
        }

        static void AddFinger(Dictionary<int, LeanFinger> old, int index, Vector2 position)
        {
            LeanFinger f;
            if (old.TryGetValue(index, out f))
            {
                f.LastScreenPosition = f.ScreenPosition;
            }
            else
            {
                f = new LeanFinger { Index = index, LastScreenPosition = position };
            }
            f.ScreenPosition = position;
            Fingers.Add(f);
        }
    }
}
