/*
 * Overrides StartApp's OnStart to show the home panel and to hide Game_Fangxiang through
 * SNModelManager.
 */
using UnityEngine;

namespace ZENNOTIA
{
    public class SNStartApp : StartApp
    {
        public SNMainUI MainUI;
        public override void OnStart()
        {
            MainUI.Show();
            SNModelManager.Instance.ModelStart();
        }
    }
}
