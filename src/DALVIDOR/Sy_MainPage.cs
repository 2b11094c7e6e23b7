/*
 * Page that routes page events to the shared Sy_ModelController. Its single button steps through
 * three principle stages, 0 to 2, each setting the button text, page info, the "Bule" clip and
 * which blue light brightens; curYLIndex wraps to 0 after stage 2. The experiment, back, principle
 * and struct events each reset lights, scale or animation before showing their own state.
 */
using UnityEngine;
using UnityEngine.UI;

namespace DALVIDOR
{
    public class Sy_MainPage : UIBaseMachine
    {
        public Button ylBtn;
        public Text yltxtStr;
        public int curYLIndex = 0;

        public override void ShowPage()
        {
            base.ShowPage();
            // Listeners are cleared before adding, so showing the page repeatedly still leaves
            // exactly one handler.
            AddEvent();
        }

        public override void HidePage()
        {
            base.HidePage();
        }

        private void AddEvent()
        {
            ylBtn.onClick.RemoveAllListeners();
            ylBtn.onClick.AddListener(OnPrincipleOperationEvent);
        }

        private void OnPrincipleOperationEvent()
        {
            switch (curYLIndex)
            {
                case 0:
                    yltxtStr.text = ("开始");
                    Sy_ModelController.Instance.RestAllLight();
                    SetPageInfo(UIPageType.原理, 0);
                    break;
                case 1:
                    yltxtStr.text = ("下一步");
                    SetPageInfo(UIPageType.原理, 1);
                    Sy_ModelController.Instance.PlayAni("Bule", 0.2f, false);
                    // Light 0 brightens to 3 over five times the clip length; at speed 0.2 the
                    // clip takes length/0.2 to play, so the ramp spans one pass of the clip.
                    Sy_ModelController.Instance.LightBulbTween(0, 3f, Sy_ModelController.Instance.modelAni["Bule"].length * 5);
                    break;
                case 2:
                    yltxtStr.text = ("再来一次");
                    Sy_ModelController.Instance.PlayAni("Bule", 0.2f, false);
                    // Same as the previous stage, but light 1 brightens instead of light 0.
                    Sy_ModelController.Instance.LightBulbTween(1, 3f, Sy_ModelController.Instance.modelAni["Bule"].length * 5);
                    SetPageInfo(UIPageType.原理, 2);
                    break;
                default:

                    break;
            }

            // E.g. at index 2, stage 2 runs, the index becomes 3, and then it wraps to 0, so the
            // next click shows stage 0 again.
            if (curYLIndex <= 2)
            {
                curYLIndex++;
            }

            if (curYLIndex == 3)
            {
                curYLIndex = 0;
            }
        }

        public override void OnExperimentEvent()
        {
            base.OnExperimentEvent();

            Sy_ModelController.Instance.ResetExpData();
            Sy_ModelController.Instance.StopAni();
            Sy_ModelController.Instance.OnOffDengPao(true, false);
        }

        public override void OnBackEvent()
        {
            base.OnBackEvent();
            Sy_ModelController.Instance.LightOnOff();
            Sy_ModelController.Instance.aniState = AniState.正常;
            Sy_ModelController.Instance.InitModelScale();
            Sy_ModelController.Instance.PlayAni("Run", 10, true);
            Sy_ModelController.Instance.OnOffDengPao(false, true);
        }

        public override void OnPrincipleEvent()
        {
            base.OnPrincipleEvent();
            Sy_ModelController.Instance.LightOnOff();
            Sy_ModelController.Instance.InitModelScale();
            Sy_ModelController.Instance.StopAni();
            Sy_ModelController.Instance.PlayAni("Bule", 5, false);
            // The index is reset and stage 0 runs at once, so the first button click after
            // entering this page runs stage 1.
            curYLIndex = 0;
            OnPrincipleOperationEvent();
        }

        public override void OnStructEvent()
        {
            base.OnStructEvent();
            Sy_ModelController.Instance.LightOnOff();
            Sy_ModelController.Instance.InitModelScale();
            Sy_ModelController.Instance.StopAni();
            Sy_ModelController.Instance.OnOffDengPao(true, true);
        }
    }
}
