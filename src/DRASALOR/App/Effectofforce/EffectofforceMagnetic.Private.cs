/*
 * Adds to EffectofforceMagnetic a public Vector3 position that other code can read and set.
 */
using UnityEngine;

namespace DRASALOR.App.Effectofforce
{
    public partial class EffectofforceMagnetic
    {
        public Vector3 m_Position;
    }
}
