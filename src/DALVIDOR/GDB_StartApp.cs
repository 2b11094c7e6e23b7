/*
 * Starts the cup lesson by showing its UI page, then showing the full cup model with the liquids
 * hidden.
 */
using UnityEngine;

namespace DALVIDOR {
    public class GDB_StartApp : AppStartBase {
        public GDB_UIPage uiPage;
        public override void StartApp() {
            uiPage.Show();
            GDB_ModdelController.Instance.InitModel();
        }
    }
}
