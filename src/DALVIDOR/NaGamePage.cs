/*
 * Buttons for the game page. Start and restart both call StartGame, and back and close both call
 * OnBack. Each first hides gameOverPanel if it is open. StartGame then plays NaManager's animation
 * and hides the start and back buttons. OnBack ends the game through NaManager.GameOver.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DALVIDOR
{
    /// <summary>
    /// 氯化钠测试页面
    /// </summary>
    public class NaGamePage : BaseView
    {

        public GameObject topciTxt;

        
        public Button startBtn;

        public Button backBtn;

        public Button restartBtn;

        public Button closeBtn;

        public GameObject gameOverPanel;

        // Start is called before the first frame update
        void Start()
        {
            startBtn.onClick.AddListener(StartGame);
            backBtn.onClick.AddListener(OnBack);

            restartBtn.onClick.AddListener(StartGame);
            closeBtn.onClick.AddListener(OnBack);
        }

        public void OnBack()
        {
            if (gameOverPanel.activeSelf)
            {
                gameOverPanel.SetActive(false);
            }
            NaManager.Instance.GameOver();
            
        }

        public void StartGame()
        {
            if (gameOverPanel.activeSelf)
            {
                gameOverPanel.SetActive(false);
            }
            NaManager.Instance.PlayAni();
            // Start and back stay hidden until OnOrOffButton(true) is called.
            OnOrOffButton(false);
        }

        public override void ShowPage()
        {
            base.ShowPage();
        }

        public override void HidePage()
        {
            base.HidePage();
        }

        public void OnOrOffButton(bool _flag)
        {
            startBtn.gameObject.SetActive(_flag);
            backBtn.gameObject.SetActive(_flag);
        }
    }
}
