/*
 * Runs the ShuiDui detail page, where two buttons move IndexJia up and down and pass each step to
 * ModelManagerShuiDui.WaterOperationStep. The page-mode overrides set up or reset the model for
 * the back, experiment, principle and structure views. While experiment mode has IsPlay set, each
 * left mouse press tells the model through GameRotation whether the pointer was over UI.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ShuiDui
{
    public class MainUIShuidui : jixie.UIBaseMachine
    {
        /// <summary>
        /// The buttons are switched so the counter stays within 1 to 4, once OnPrincipleEvent has
        /// disabled Btn_Jian at the start.
        /// </summary>
        public int IndexJia = 1;
        public Button Btn_Jia;
        public Button Btn_Jian;
        bool IsPlay;

        /// <summary>
        /// ShowPage runs on every entry, so without RemoveAllListeners each visit would add another
        /// handler and one click would step several times.
        /// </summary>
        void AddEvent()
        {
            Btn_Jia.onClick.RemoveAllListeners();
            Btn_Jia.onClick.AddListener(JiashuiOnClick);
            Btn_Jian.onClick.RemoveAllListeners();
            Btn_Jian.onClick.AddListener(JianshuiOnClick);
        }

        void JiashuiOnClick()
        {
            // The counter goes up before the switch: from 1 the first click runs step 2 and
            // re-enables Btn_Jian, and reaching 4 runs step 4 and disables Btn_Jia.
            IndexJia++;

            switch (IndexJia)
            {
                case 1:
                    ModelManagerShuiDui.Instance.WaterOperationStep(1);
                    break;
                case 2:
                    Btn_Jian.interactable = true;  
                    ModelManagerShuiDui.Instance.WaterOperationStep(2);
                    break;
                case 3:
                    ModelManagerShuiDui.Instance.WaterOperationStep(3);
                    break;
                case 4:
                    ModelManagerShuiDui.Instance.WaterOperationStep(4);
                    Btn_Jia.interactable = false;
                    break;
            }
        }
        void JianshuiOnClick()
        {
            // The counter goes down before the switch: from 4 a click runs step 3 and re-enables
            // Btn_Jia, and reaching 1 runs step 1 and disables Btn_Jian.
            IndexJia--;
            switch (IndexJia)
            {
                case 1:
                    Btn_Jian.interactable = false;
                    ModelManagerShuiDui.Instance.WaterOperationStep(1);
                    break;
                case 2:
                    ModelManagerShuiDui.Instance.WaterOperationStep(2);
                    break;
                case 3:
                    ModelManagerShuiDui.Instance.WaterOperationStep(3);
                    Btn_Jia.interactable = true;
                    break;
                case 4:
                    ModelManagerShuiDui.Instance.WaterOperationStep(4);
                    break;
            }
        }

        //详情界面隐藏
        public override void HidePage()
        {
            base.HidePage();
        }

        //进入详情界面
        public override void ShowPage()
        {
            base.ShowPage();
            AddEvent();
        }

        //返回
        public override void OnBackEvent()
        {
            base.OnBackEvent();

            // Back restores the starting state: both counters are reset, structure and rotation
            // are turned off, Btn_Jia is re-enabled, and the model is reinitialised.
            curIndex = 0;
            IndexJia = 1;
            ModelManagerShuiDui.Instance.RotationJudge(false);
            ModelManagerShuiDui.Instance.Jiegou(false);
            Btn_Jia.interactable = true;
            ModelManagerShuiDui.Instance.ModelInitialize();
            ModelManagerShuiDui.Instance.YunzuoInitial( true);
            IsPlay = false;
        }
        //进入实验
        public override void OnExperimentEvent()
        {
            base.OnExperimentEvent();
            // The model's two index counters are cleared before the experiment begins.
            ModelManagerShuiDui.Instance.index = 0;
            ModelManagerShuiDui.Instance.index1 = 0;
            ModelManagerShuiDui.Instance.YunzuoInitial( false );
            IsPlay = true;

        }
        //体验原理
        public override void OnPrincipleEvent()
        {
            base.OnPrincipleEvent();
            // Disabling Btn_Jian here is what keeps the counter from dropping below its starting
            // value of 1.
            Btn_Jian.interactable = false;
            ModelManagerShuiDui.Instance.WaterOperation();
            IsPlay = false;

        }
        //体验结构
        public override void OnStructEvent()
        {
            base.OnStructEvent();
            ModelManagerShuiDui.Instance.Jiegou( true);
            ModelManagerShuiDui.Instance.RotationJudge(true);
            IsPlay = false;
        }
        void Update()
        {
            // Presses are checked only while IsPlay is set, and only OnExperimentEvent sets it to
            // true.
            if (IsPlay)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    EventSystem eventSystem = EventSystem.current;
                    //判断鼠标是否是UI  处理不用代码判断TOUCH能否在UI上点击的问题

                    if (eventSystem.IsPointerOverGameObject())
                    {
                        //点击UI部分
                        ModelManagerShuiDui.Instance.GameRotation(false);
                    }
                    else
                    {
                        //没有点击UI部分
                        ModelManagerShuiDui.Instance.GameRotation(true);
                    }
                }
            }
        }
    }
}
