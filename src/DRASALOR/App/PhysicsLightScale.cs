/*
 * Keeps a light's range proportional to MainCharacter's x scale. Awake stores range divided by
 * that scale, and Update multiplies the current scale by it. For example, range 10 at scale 2
 * gives factor 5, so scale 3 gives range 15.
 */
using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.App
{
    [RequireComponent(typeof(Light))]
    public class PhysicsLightScale : ApplicationBase
    {
        private float _LightRangeFactor;

        private Light _Light;

        #region Mono

        void Awake()
        {
            _Light = this.GetT<Light>(true);
            if(_Light)
            {
                _LightRangeFactor = _Light.range / MainCharacter.localScale.x;
            }
        }

        // Update is called once per frame
        void Update()
        {
            if(_Light)
                _Light.range = MainCharacter.localScale.x * _LightRangeFactor;
        }

        #endregion
    }
}
