/*
 * Startup entry: shows the UI page, which fills the page data, and then initialises the guide
 * car's assembly models.
 */
namespace DALVIDOR
{
    public class ZNC_StartApp : AppStartBase
    {
        public ZNC_UIPage uiPage;

        public override void StartApp()
        {
            uiPage.Show();
            GuideCarController.Instance.InitModel();
        }
    }
}
