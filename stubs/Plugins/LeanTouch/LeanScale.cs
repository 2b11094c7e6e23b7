// Stand-in for the Lean Touch asset's Lean.Touch.LeanScale (plugin stand-in): with two or more
// fingers down, scales the transform by the ratio of the fingers' spread now to the last frame.
using UnityEngine;

namespace Lean.Touch
{
    public class LeanScale : MonoBehaviour
    {
        void Update()
        {
            var fingers = LeanTouch.Fingers;
            if (fingers.Count < 2)
            {
                return;
            }
            Vector2 center = Vector2.zero, lastCenter = Vector2.zero;
            foreach (LeanFinger f in fingers)
            {
                center += f.ScreenPosition;
                lastCenter += f.LastScreenPosition;
            }
            center /= fingers.Count;
            lastCenter /= fingers.Count;
            float spread = 0, lastSpread = 0;
            foreach (LeanFinger f in fingers)
            {
                spread += Vector2.Distance(f.ScreenPosition, center);
                lastSpread += Vector2.Distance(f.LastScreenPosition, lastCenter);
            }
            if (spread > 0 && lastSpread > 0)
            {
                transform.localScale *= spread / lastSpread;
            }
        }
    }
}
