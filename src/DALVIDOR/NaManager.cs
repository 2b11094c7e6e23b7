/*
 * Runs the sodium-in-chlorine experiment: the experiment model stays hidden until StartGame and
 * plays one burn animation on request. PlayAni restarts the clip from zero and starts a timer
 * coroutine that clears isPlaying and opens the game-over panel when the clip length has passed.
 * GameOver stops the timer and the clip, hides the model, shows the atom models again and returns
 * to the main page.
 */
using System.Collections;
using UnityEngine;

namespace DALVIDOR
{
    /// <summary>
    /// 氯化钠实验游戏：钠在氯气中燃烧的演示动画，结束后弹出结束面板，同 GameManager
    /// </summary>
    public class NaManager : MonoBehaviour
    {
        public static NaManager Instance;

        [SerializeField]
        private GameObject gameModel;//实验用的模型
        [SerializeField]
        private NaGamePage gamePage;
        [Header("实验动画名称：")]
        public string aniName = "Burn";
        private Animation gameAni;
        public bool isPlaying;

        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
        }

        private void Start()
        {
            // The Animation is fetched before the model is hidden, so later calls use this cached
            // reference.
            gameAni = gameModel.GetComponent<Animation>();
            gameModel.SetActive(false);
        }

        //进入实验
        public void StartGame()
        {
            gameModel.SetActive(true);
            isPlaying = false;
            gamePage.OnOrOffButton(true);
        }

        //播放实验动画
        public void PlayAni()
        {
            // Stopping the previous timer first means pressing play again restarts the clip
            // without an earlier timer opening the panel early.
            StopCoroutine("WaitAniEnd");
            gameAni.Stop(aniName);
            gameAni[aniName].time = 0;
            gameAni.Play(aniName);
            isPlaying = true;
            StartCoroutine("WaitAniEnd");
        }

        private IEnumerator WaitAniEnd()
        {
            // The wait uses the clip's length, so the game-over panel opens once one full play of
            // the clip has passed.
            yield return new WaitForSeconds(gameAni[aniName].length);
            isPlaying = false;
            gamePage.gameOverPanel.SetActive(true);
        }

        //退出实验，回到知识页面
        public void GameOver()
        {
            // Stopping the timer here keeps the game-over panel from opening after the player has
            // already left.
            StopCoroutine("WaitAniEnd");
            isPlaying = false;
            gameAni.Stop(aniName);
            gameModel.SetActive(false);
            NaModelManager.Instance.HideOrShowModel(true);
            PageUIManager.Instance.Show(UIType.MAIN_PAGE);
            PageUIManager.Instance.ShowOrHideCommonUI(true);
        }
    }
}
