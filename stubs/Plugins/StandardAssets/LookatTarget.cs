// Stand-in for Unity Standard Assets' UnityStandardAssets.Cameras.LookatTarget (plugin stand-in):
// a camera rig script; src only switches it on and off, so it does nothing.
using UnityEngine;

namespace UnityStandardAssets.Cameras
{
    public class LookatTarget : MonoBehaviour
    {
    }
}
