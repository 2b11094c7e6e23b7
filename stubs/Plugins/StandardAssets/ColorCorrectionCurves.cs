// Stand-in for Unity Standard Assets' UnityStandardAssets.ImageEffects.ColorCorrectionCurves
// (plugin stand-in): holds the saturation setting; nothing is rendered.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
    public class ColorCorrectionCurves : MonoBehaviour
    {
        public float saturation = 1.0f;
    }
}
