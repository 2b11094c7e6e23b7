/*
 * Scrolls the renderer's main texture offset along x or y by Time.time times speed, starting from
 * zero in Awake. Since it edits the shared material, every renderer using that material scrolls
 * together.
 */
using UnityEngine;

namespace DRASALOR.Core
{
    public class UVOffset : ApplicationBase
    {
        public float speed = 0.1f;
        [Foldout("UVOffset Params", true)]
        public bool isX;

        private Material _Material;

        private void Awake()
        {
            _Material = GetComponent<Renderer>().sharedMaterial;
            SetOffset();
        }

        private void Update()
        {
            SetOffset(isX ? new Vector2(Time.time * speed, 0) : new Vector2(0, Time.time * speed));
        }

        void SetOffset(Vector2? offset = null)
        {
            if (_Material)
            {
                _Material.SetTextureOffset("_MainTex", offset == null ? Vector2.zero : offset.Value);
            }
        }
    }
}
