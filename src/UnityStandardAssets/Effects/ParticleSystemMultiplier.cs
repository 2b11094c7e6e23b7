using UnityEngine;

namespace UnityStandardAssets.Effects
{
    public class ParticleSystemMultiplier : MonoBehaviour
    {
        // a simple script to scale the size, speed and lifetime of a particle system

        public float multiplier = 1;
        // Start is called before the first frame update
        private void Start()
        {
            var systems = GetComponentsInChildren<ParticleSystem>();
            foreach (var system in systems)
            {
                var main = system.main;
                main.startSizeMultiplier *= multiplier;
                main.startSpeedMultiplier *= multiplier;
                // Lifetime gets half the effect: lerp halfway to 1. Example: a multiplier of 3
                // scales lifetime by 2.
                main.startLifetimeMultiplier *= Mathf.Lerp(multiplier, 1, 0.5f);
                // update the system so the scale is refreshed
                system.Clear();
                system.Play();
            }
        }
    }
}
