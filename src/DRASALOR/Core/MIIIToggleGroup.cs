using UnityEngine;

namespace DRASALOR.Core
{
    /// <summary>
    /// 单选组：the MIIIToggle of the group that is on, or null
    /// </summary>
    public class MIIIToggleGroup : MonoBehaviour
    {
        public MIIIToggle toggle;
    }
}
