/*
 * Starting the app shows the blockade UI panel first, then has the Blockade initialise its model.
 */
namespace DALVIDOR
{
    public class BlockadeStartApp : AppStartBase
    {
        public Blockade blockade;
        public UIBlockadePanel uiPanel;

        public override void StartApp()
        {
            uiPanel.Show();
            blockade.InitModel();
        }
    }
}
