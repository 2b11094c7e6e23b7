/*
 * Public show and close methods switch the GameObject under transform a on and off.
 */
using UnityEngine;

namespace DRASALOR.EVVETO
{
    public class AnimaEvetnVolt : MonoBehaviour
    {
        public Transform a;

        public void show()
        {
            a.gameObject.SetActive(true);
        }

        public void close()
        {
            a.gameObject.SetActive(false);
        }
    }
}
