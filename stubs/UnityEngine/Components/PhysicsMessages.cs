// Stand-in for Unity's mouse and contact messages (engine stand-in), run by EngineLoop: each frame before Update,
// OnMouseEnter/Over/Exit/Down/Drag/Up/UpAsButton from Input.mousePosition and button 0, raycast from Camera.main
// against the colliders; at each fixed step, OnTriggerEnter/Stay/Exit and OnCollisionEnter/Stay/Exit for pairs of
// live colliders whose world bounds overlap (a trigger pair needs a Rigidbody, a collision pair a non-kinematic one).
using System.Collections.Generic;

namespace UnityEngine
{
    static class PhysicsMessages
    {
        static Collider over, pressed;
        static Dictionary<(int, int), (Collider, Collider, bool)> touching = new Dictionary<(int, int), (Collider, Collider, bool)>();

        static void Send(Collider c, string message, object arg = null)
        {
            if (c != null)
                Messages.Send(c.gameObject, message, arg);
        }

        internal static void Mouse()
        {
            Collider hit = null;
            Camera cam = Camera.main;
            if (cam != null && Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out RaycastHit h, cam.farClipPlane))
                hit = h.collider;
            if (Input.GetMouseButtonDown(0))
            {
                pressed = hit;
                Send(pressed, "OnMouseDown");
            }
            else if (!Input.GetMouseButton(0))
            {
                if (pressed != null)
                {
                    Collider p = pressed;
                    pressed = null;
                    if (p == hit)
                        Send(p, "OnMouseUpAsButton");
                    Send(p, "OnMouseUp");
                }
            }
            else if (pressed != null)
                Send(pressed, "OnMouseDrag");
            if (hit != over)
            {
                Send(over, "OnMouseExit");
                over = hit;
                Send(over, "OnMouseEnter");
            }
            Send(over, "OnMouseOver");
        }

        /// <summary>
        /// Contact is tested between world axis-aligned bounds, not between collider shapes as
        /// Unity's physics does, so two spheres whose boxes meet at a corner already count as
        /// touching.
        /// </summary>
        internal static bool Overlap(Bounds a, Bounds b)
        {
            Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
            return amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y && amin.z <= bmax.z && bmin.z <= amax.z;
        }

        static Collision About(Collider self, Collider other)
        {
            // Unity fills contacts from its physics solver; here one point is built, the point on
            // the other collider closest to this one's bounds centre, with a normal pointing from
            // it back to that centre.
            Vector3 p = other.ClosestPoint(self.bounds.center);
            var cp = new ContactPoint { point = p, normal = (self.bounds.center - p).normalized };
            return new Collision { collider = other, contacts = new[] { cp } };
        }

        static void Notify(Collider a, Collider b, bool trigger, string phase)
        {
            if (trigger)
            {
                Send(a, "OnTrigger" + phase, b);
                Send(b, "OnTrigger" + phase, a);
            }
            else
            {
                Send(a, "OnCollision" + phase, About(a, b));
                Send(b, "OnCollision" + phase, About(b, a));
            }
        }

        internal static void Contacts()
        {
            List<Collider> live = Collider.Live();
            var bounds = live.ConvertAll(c => c.bounds);
            var bodies = live.ConvertAll(c => c.attachedRigidbody);
            var now = new Dictionary<(int, int), (Collider, Collider, bool)>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    Rigidbody ra = bodies[i], rb = bodies[j];
                    if (a.gameObject == b.gameObject || ra != null && ra == rb)
                        continue;
                    bool trigger = a.isTrigger || b.isTrigger;
                    if (trigger ? ra == null && rb == null : !(ra != null && !ra.isKinematic || rb != null && !rb.isKinematic))
                        continue;
                    if (Overlap(bounds[i], bounds[j]))
                        now[(a.GetInstanceID(), b.GetInstanceID())] = (a, b, trigger);
                }
            }
            var before = touching;
            touching = now;
            // As in Unity, a collider that is disabled, deactivated or destroyed inside another sends no Exit.
            var alive = new HashSet<Collider>(live);
            foreach (var pair in before)
            {
                if (!now.ContainsKey(pair.Key) && !now.ContainsKey((pair.Key.Item2, pair.Key.Item1))
                    && alive.Contains(pair.Value.Item1) && alive.Contains(pair.Value.Item2))
                    Notify(pair.Value.Item1, pair.Value.Item2, pair.Value.Item3, "Exit");
            }
            foreach (var pair in now)
            {
                bool stay = before.ContainsKey(pair.Key) || before.ContainsKey((pair.Key.Item2, pair.Key.Item1));
                Notify(pair.Value.Item1, pair.Value.Item2, pair.Value.Item3, stay ? "Stay" : "Enter");
            }
        }

        internal static void ResetState()
        {
            over = null;
            pressed = null;
            touching.Clear();
        }
    }
}
