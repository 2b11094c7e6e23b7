/*
 * Starts the app by showing the main page, then initializing the model through the
 * Stl_ModelController singleton.
 */
using DG.Tweening;
using UnityEngine;
namespace DALVIDOR {
    public class Stl_AppStart : AppStartBase {
        /// <summary>
        /// 首页
        /// </summary>
        public Stl_MainPage mainPage;

        public override void StartApp() {
            mainPage.ShowPage();
            Stl_ModelController.Instance.InitModel();
        }
    }
}
