/*
 * Holds the private drag state of EffectofforceCubeMove: screen-space and world-space positions, a
 * pointer offset, the press point, and the starting position and rotation.
 */
using UnityEngine;

namespace DRASALOR.App.Effectofforce
{
    public partial class EffectofforceCubeMove
    {
        private Vector3 _vec3TargetScreenSpace;
        private Vector3 _vec3MouseScreenSpace;
        private Vector3 _vec3Offset;
        private Vector3 _vec3TargetWorldSpace;
        private Vector3 clickDownPosition;
        private Vector3 orginPosition;
        private Quaternion orginRotation;
    }
}
