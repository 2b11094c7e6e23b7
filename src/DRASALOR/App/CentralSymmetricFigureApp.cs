/*
 * Colours and highlights one cyan figure. Init must run first to find the MeshRenderer and
 * HighlightEffect; after that, the other methods do nothing when the component is absent.
 */
using UnityEngine;
using HighlightPlus;

namespace DRASALOR.App
{
    public class CentralSymmetricFigureApp:MonoBehaviour
    {
        public int num;
        private Color _C= Color.cyan;
        private MeshRenderer _Mesh;
        private HighlightEffect _HE;
        public void EnableHighlight(bool isEnable = true)
        {
            if (_HE)
            {
                _HE.highlighted = isEnable;
            }
        }

        /// <summary>
        /// Alpha is on a 0 to 255 scale, e.g. 128 gives 0.502.
        /// </summary>
        public void SetColor(float alpha = 255)
        {
            if (_Mesh)
            {
                _Mesh.sharedMaterial.color = new Color(_C.r,_C.g,_C.b,alpha/255);
            }
        }

        public void Init()
        {
            _Mesh = GetComponent<MeshRenderer>();
            _HE = GetComponent<HighlightEffect>();
            if (_Mesh)
            {
                // Reading material gives this renderer its own material copy, so SetColor's
                // sharedMaterial changes apply to that copy afterwards.
                _Mesh.material.color = new Color(_C.r, _C.g, _C.b, 1);
            }
        }
    }
}
