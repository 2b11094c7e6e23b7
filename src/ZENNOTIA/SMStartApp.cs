/*
 * Overrides OnStart to show the assigned SMMainUI page and does nothing else.
 */
using UnityEngine;

namespace ZENNOTIA
{
    /// <summary>
    /// 水年
    /// </summary>
    public class SMStartApp : StartApp
    {

        public SMMainUI MainUI;

        public override void OnStart()
        {
            MainUI.ShowPage();
        }
    }
}
