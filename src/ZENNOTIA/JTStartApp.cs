/*
 * Start hook that shows the main UI page, then starts the model manager.
 */
using UnityEngine;

namespace ZENNOTIA
{
    public class JTStartApp : StartApp
    {
        public JTMinUI MianUI;

        public override void OnStart()
        {
           
            MianUI.ShowPage();
            JTMondelManager.Instance.ModelStart();
        }
    }
}
