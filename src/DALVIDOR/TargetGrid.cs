using UnityEngine;

namespace DALVIDOR
{
    /// <summary>
    /// 合成目标位置，同 SiTargetGrid
    /// </summary>
    public class TargetGrid : MonoBehaviour
    {
        /// <summary>
        /// Set once an atom is let go into this slot; cleared when the atoms are shown again.
        /// </summary>
        public bool isOccupy;
    }
}
