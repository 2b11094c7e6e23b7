/*
 * Runs the sulfur dioxide experiment page as a fixed button sequence: start, then the compound
 * step handled by ElementModelManager, then beaker, then lamp, then the end panel. Each button
 * hides itself when pressed. The next button appears only from the completion callback of the
 * matching GameManager call, so no step can be skipped or repeated. Ready returns every control to
 * the starting state and runs both in Awake and after closing.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DALVIDOR
{
    /// <summary>
    /// 二氧化硫实验页面：开始后两个氧原子飞到硫原子旁，拖到目标位置合成二氧化硫后游戏按钮才可用；
    /// 游戏中通入烧杯、点燃酒精灯，结束后弹出结束面板，关闭回到开始。同 NaMainPage、NaGamePage
    /// </summary>
    public class SO2GamePage : ElementViewBase
    {
        public Button startBtn;

        public Button beakerBtn;//通入烧杯

        public Button lampBtn;//点燃酒精灯

        public Button closeBtn;

        public GameObject gameOverPanel;

        private void Awake()
        {
            startBtn.onClick.AddListener(OnStart);
            beakerBtn.onClick.AddListener(OnBeaker);
            lampBtn.onClick.AddListener(OnLamp);
            closeBtn.onClick.AddListener(OnClose);
            Ready();
        }

        // The game button stays off until the compound is made: ElementModelManager turns this
        // page's buttons back on (PageUIManager.mainView).
        private void Ready()
        {
            TableOrGameButtonShow(false, true);
            ChangedButtonState(false);
            startBtn.gameObject.SetActive(true);
            beakerBtn.gameObject.SetActive(false);
            lampBtn.gameObject.SetActive(false);
            gameOverPanel.SetActive(false);
        }

        //开始：氧原子飞到硫原子旁，等待拖拽
        public void OnStart()
        {
            startBtn.gameObject.SetActive(false);
            // The callback calls ChangedButtonState(false) again once the atoms have moved, so the
            // buttons stay off during the flight.
            ElementModelManager.Instance.ShowOElement(() => ChangedButtonState(false));
        }

        //合成之后进入实验
        public override void GameEvent()
        {
            base.GameEvent();
            // The beaker button is shown only here, after the base handling and StartGame have
            // run, so the beaker step cannot begin before the game is running.
            GameManager.Instance.StartGame();
            beakerBtn.gameObject.SetActive(true);
        }

        //通入烧杯
        private void OnBeaker()
        {
            beakerBtn.gameObject.SetActive(false);
            GameManager.Instance.InSO2(() => lampBtn.gameObject.SetActive(true));
        }

        //点燃酒精灯加热
        private void OnLamp()
        {
            lampBtn.gameObject.SetActive(false);
            GameManager.Instance.OnFire(() => gameOverPanel.SetActive(true));
        }

        //结束实验，氧原子收回，回到开始
        private void OnClose()
        {
            GameManager.Instance.GameOver();
            ElementModelManager.Instance.HideOElement();
            // isHecheng is reset before Ready, so a new round starts from the same flag state as
            // the first.
            ElementModelManager.Instance.isHecheng = false;
            Ready();
        }
    }
}
