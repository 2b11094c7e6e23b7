/*
 * Shows the SLP start page when the StartApp base calls OnStart.
 */
using UnityEngine;

namespace ZENNOTIA
{
    public class SLPStartApp : StartApp
    {
        public SLPMainUI MainUI;
        public override void OnStart()
        {
            MainUI.Show();
        }
    }
}
