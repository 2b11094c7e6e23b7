/*
 * Update deactivates _tip1 and _tip2 every frame, undoing any activation by the next Update.
 */
using UnityEngine;

namespace DRASALOR.EVVETO
{
    public class resTip : MonoBehaviour
    {
        public Transform _tip1, _tip2;
        void Update()
        {
            _tip1.gameObject.SetActive(false);
            _tip2.gameObject.SetActive(false);

        }
    }
}
