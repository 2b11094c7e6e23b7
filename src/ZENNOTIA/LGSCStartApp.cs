/*
 * On start, shows the main UI page and then initializes the model through LGSCModeManager's
 * singleton.
 */
namespace ZENNOTIA {
    using UnityEngine;

    public class LGSCStartApp : StartApp
    {
        public LGSCMainUIManager MainUI;
        public override void OnStart()
        {
            MainUI.ShowPage();
            LGSCModeManager.Instance.ModelInitialize();
        }
    }
}
