/*
 * App entry: shows the main page, then starts the experiment model's intro.
 */
using UnityEngine;

namespace DALVIDOR
{
    public class Sy_StartApp : AppStartBase {
        public override void StartApp()
        {
            PageUIManager.Instance.Show(UIType.MAIN_PAGE );
            Sy_ModelController.Instance.InitModel();
        }

    }
}
