/*
 * Gives scene-wide access to the view switcher, which shows the view pages whose UI type matches
 * and hides the rest. It also toggles the common and game UI objects on their own.
 */
using UnityEngine;


namespace DALVIDOR
{
    public class PageUIManager : MonoBehaviour
    {
        public static PageUIManager Instance;
        public BaseView[] viewPages;
        public GameObject comUIPanel;
        public GameObject gameUI;
        public ElementViewBase mainView;

        private void Awake()
        {
            // The first instance to wake becomes Instance. Later instances keep running but are
            // not reachable through it.
            if (Instance == null)
            {
                Instance = this;
            }
        }

        /// <summary>
        /// 显示视图
        /// </summary>
        /// <param name="_uiType"></param>
        public void Show(UIType _uiType)
        {
            // Every view whose _uiName matches is shown, so two views of the same type can be
            // visible at once.
            for (int i = 0; i < viewPages.Length; i++)
            {
                if (viewPages[i]._uiName == _uiType)
                {
                    viewPages[i].ShowPage();
                }
                else
                {
                    viewPages[i].HidePage();
                }
            }
        }

        /// <summary>
        /// 显示或隐藏公共面板
        /// </summary>
        /// <param name="_isShow"></param>
        public void ShowOrHideCommonUI(bool _isShow)
        {
            // Not touched by Show, so the common panel keeps its state across view changes.
            comUIPanel.SetActive(_isShow);
        }


        /// <summary>
        /// 游戏界面的显示或隐藏
        /// </summary>
        /// <param name="_isShow"></param>
        public void ShowOrHideGameUI(bool _isShow)
        {
            gameUI.SetActive(_isShow);
        }
    }
}
