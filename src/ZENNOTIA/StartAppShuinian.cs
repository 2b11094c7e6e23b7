/*
 * Overrides OnStart to show MainUISuinian, which registers its button handlers, and then reset the
 * Suinian model.
 */
using UnityEngine;

namespace ZENNOTIA
{
    public class StartAppShuinian : StartApp
    {
        public MainUISuinian MainUI;

        public override void OnStart()
        {
            MainUI.ShowPage();
            Suinian_ModelManager.Instance.ModelInitialize();
        }
    }
}
