/*
 * Sets up each step of the main page. ChangedPage configures NaModelManager, TagManager and the
 * topic hint for steps 1 to 3 and records the step in GameData.curPageIndex; any other index runs
 * only the base logic. Step 2 turns on the AR camera check with a hint to move closer. Step 3
 * shows the Cl element with a drag hint. ShowPage restarts at step 1 once isInit is set, and
 * GameEvent hides the model.
 */
using DG.Tweening;
using UnityEngine;
using ZENNOTIA;

namespace DALVIDOR
{
    /// <summary>
    /// 氯化钠主页面
    /// </summary>
    public class NaMainPage : ElementViewBase
    {
        public HintUI hint;
        public override void ChangedPage(int _index)
        {
            base.ChangedPage(_index);
            switch (_index)
            {
                // Step 1 clears the hint and isHecheng and turns the AR camera check off before
                // resetting the model's scale.
                case 1:
                    ShowTopic("", false);
                    GameData.curPageIndex = 1;
                    TableOrGameButtonShow(false, true);
                    NaModelManager.Instance.isHecheng = false;
                    NaModelManager.Instance.MainModelFade(false, 0.5f);
                    NaModelManager.Instance.IsOnARCameraCheck(false, 0);
                    NaModelManager.Instance.IsModelZoomCheck(true, 100);
                    NaModelManager.Instance.HideClElement();
                    NaModelManager.Instance.MainModelScale(5f, 0.2f);
                    break;
                // Step 2 also clears isHecheng, so returning here drops any earlier combination
                // state.
                case 2:
                    GameData.curPageIndex = 2;
                    NaModelManager.Instance.isHecheng = false;
                    TagManager.Instance.HideTag();
                    TableOrGameButtonShow(false, true);
                    ShowTopic("提示：将摄像头靠近钠原子。", true);
                    NaModelManager.Instance.MainModelFade(true, 1.5f);
                    NaModelManager.Instance.IsOnARCameraCheck(true, 0);
                    NaModelManager.Instance.IsModelZoomCheck(true, 0);
                    NaModelManager.Instance.HideClElement();
                    NaModelManager.Instance.MainModelScale(5f, 0.2f);
                    break;
                case 3:
                    GameData.curPageIndex = 3;
                    TagManager.Instance.HideTag();
                    NaModelManager.Instance.MainModelScale(5f, 0.2f);
                    // The button is switched off only while no combination has happened yet; the
                    // ShowClElement callback switches it off again after showing the hand hint.
                    if (!NaModelManager.Instance.isHecheng)
                    {
                        ChangedButtonState(false);
                    }
                    
                    TableOrGameButtonShow(false, true);
                    ShowTopic("提示：拖动氯原子与钠原子结合。", true);
                    NaModelManager.Instance.MainModelFade(true, 1.5f);
                    // The hand hint and the button change wait until ShowClElement invokes this
                    // callback, while the calls below run straight away.
                    NaModelManager.Instance.ShowClElement(delegate
                    {
                        HandTopicUI.Instance.Show();
                        ChangedButtonState(false);
                    });
                    NaModelManager.Instance.IsOnARCameraCheck(false, 0);
                    NaModelManager.Instance.IsModelZoomCheck(true, 100);
                    break;
                default:
                    break;
            }
        }

        public override void GameEvent()
        {
            base.GameEvent();
            // The game page is shown before NaManager starts, and the 3D model is hidden for the
            // game.
            PageUIManager.Instance.Show(UIType.GAME_PAGE);
            TagManager.Instance.HideTag();
            NaManager.Instance.StartGame();
            NaModelManager.Instance.HideOrShowModel(false);
            NaModelManager.Instance.IsOnARCameraCheck(false, 100);
            NaModelManager.Instance.IsOnARCameraCheck(true, 100);
        }

        public override void HidePage()
        {
            base.HidePage();
        }

        public override void ShowPage()
        {
            base.ShowPage();
            if (isInit)
            {
                // curIndex counts from zero while ChangedPage's cases start at 1, so index 0 maps
                // to step 1.
                curIndex = 0;
                ChangedPage(curIndex + 1);
            }
        }

        public override void ShowTable()
        {
            base.ShowTable();
            TagManager.Instance.HideTag();
            // Tags are hidden before the element table is shown.
            NaModelManager.Instance.ShowElementTable();
        }
    }
}
