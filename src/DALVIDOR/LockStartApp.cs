/*
 * StartApp overrides the AppStartBase hook and only shows the lock UI panel.
 */
using UnityEngine;

namespace DALVIDOR
{
    /// <summary>
    /// 鲁班锁的开始场景
    /// </summary>
    public class LockStartApp : AppStartBase
    {
        public LockUIPnael lockPanel;
        public override void StartApp()
        {
            lockPanel.Show();
        }
    }
}
