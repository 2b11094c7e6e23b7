// Stand-in for the Liquid Volume asset's LiquidVolumeFX.LiquidVolume (plugin stand-in): holds the
// liquid's level, colours, turbulence and alpha, clamped as the asset does; nothing is rendered.
using UnityEngine;

namespace LiquidVolumeFX
{
    public class LiquidVolume : MonoBehaviour
    {
        float _level = 0.5f;
        float _alpha = 1f;
        float _turbulence1 = 0.5f;
        Color _liquidColor1 = new Color(0, 1, 0, 0.1f);
        Color _liquidColor2 = new Color(1, 0, 0, 0.3f);

        public float level
        {
            get { return _level; }
            set { _level = Mathf.Clamp01(value); }
        }

        public float alpha
        {
            get { return _alpha; }
            set { _alpha = Mathf.Clamp01(value); }
        }

        public float turbulence1
        {
            get { return _turbulence1; }
            set { _turbulence1 = Mathf.Clamp01(value); }
        }

        public Color liquidColor1
        {
            get { return _liquidColor1; }
            set { _liquidColor1 = value; }
        }

        public Color liquidColor2
        {
            get { return _liquidColor2; }
            set { _liquidColor2 = value; }
        }
    }
}
