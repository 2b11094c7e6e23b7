// Stand-in for the EasyTouch asset's HedgehogTeam.EasyTouch.Gesture (plugin stand-in): the data a
// gesture event carries to its listeners.
using UnityEngine;

namespace HedgehogTeam.EasyTouch
{
    public class Gesture
    {
        public Vector2 deltaPosition;
        public float deltaPinch;
    }
}
