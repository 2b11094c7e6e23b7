/*
 * On app start, loads the page texts before showing the UI, which reads them, then sets the
 * initial pot model.
 */
using DALVIDOR;
using UnityEngine;


public class DGH_StartApp : AppStartBase
{
    public DGH_UIPage uiPage;

    public override void StartApp()
    {
        DGH_InfoData.InitData();
        uiPage.Show();
        DGH_Controller.Instance.InitModel();
    }
}
