/*
 * Turns this object each frame so its forward axis points at the scene manager's current camera,
 * when both exist.
 */
using UnityEngine;

namespace DRASALOR.Legacy
{
    public class LegacyLookAtCamera : LegacyApplicationBase
    {
        private void Update()
        {
            if (LegacySceneMgr.Instance && LegacySceneMgr.Instance.CurrentCam)
            {
                transform.LookAt(LegacySceneMgr.Instance.CurrentCam.transform);
            }
        }
    }
}
