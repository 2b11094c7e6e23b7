/*
 * Starts the elevator lesson: it shows the main page, then rewinds the elevator animation through
 * Init.
 */
using UnityEngine;


namespace DALVIDOR{
    public class DiantiStartApp : AppStartBase{
        public DiantiMainPage diantiPage;
        public override void StartApp(){
            diantiPage.Show();
            ElevatorController.Instance.Init();
        }
    }
}
