/*
 * Starting the app shows the lock's UI panel and puts the lock model into its idle spinning state.
 */
using UnityEngine;

namespace DALVIDOR
{
    /// <summary>
    /// 安防关闭锁的开始方法
    /// </summary>
    public class ClosedSelfStartApp : AppStartBase
    {
        public ClosedSelfLock blockade;
        public ClosedLockUIPanel uiPanel;

        public override void StartApp()
        {
            uiPanel.Show();
            blockade.InitModel();
        }
    }
}
