namespace ZENNOTIA {
    using UnityEngine;
    using UnityEngine.UI;
    using jixie;

    // 龙骨水车主界面: the two pedal buttons take turns (Showhidden), the page events drive
    // LGSCModeManager and the assembly page (LGSCZuzhuang).
    public class LGSCMainUIManager : UIBaseMachine
    {
        public static LGSCMainUIManager Instance;
        public LGSCZuzhuang Zhuzhuang;
        [Header("左踏板按钮，右踏板按钮")]
        public Button Btn_Zuo;
        public Button Btn_You;
        void Awake()
        {
            if (Instance == null) Instance = this;
        }
        void Event()
        {
            Btn_Zuo.onClick.RemoveAllListeners();
            Btn_Zuo.onClick.AddListener(() => LGSCModeManager.Instance.Yunzuo_Water("运行动画", 0));
            Btn_You.onClick.RemoveAllListeners();
            Btn_You.onClick.AddListener(() => LGSCModeManager.Instance.Yunzuo_Water("运行动画", 1));
        }
        /// <summary>
        /// 按钮互斥: true after the left pedal, false after the right one
        /// </summary>
        public void Showhidden(bool isPlay)
        {
            Btn_Zuo.interactable = !isPlay;
            Btn_You.interactable = isPlay;
        }
        public override void ShowPage()
        {
            base.ShowPage();
            Event();
        }
        /// <summary>
        /// 返回
        /// </summary>
        public override void OnBackEvent()
        {
            base.OnBackEvent();
            Zhuzhuang.ZhuzhuangInitialize();
            LGSCModeManager.Instance.Initialize(2);
            LGSCModeManager.Instance.Initialize(1);
        }
        /// <summary>
        /// 结构
        /// </summary>
        public override void OnStructEvent()
        {
            base.OnStructEvent();
            LGSCModeManager.Instance.Jiegou(true);
        }
        /// <summary>
        /// 实验: 踩踏板车水
        /// </summary>
        public override void OnExperimentEvent()
        {
            base.OnExperimentEvent();
            LGSCModeManager.Instance.Jiegou(false);
            LGSCModeManager.Instance.Yunzuo();
            LGSCModeManager.Instance.Initialize(1);
        }
        /// <summary>
        /// 组装
        /// </summary>
        public override void OnPrincipleEvent()
        {
            base.OnPrincipleEvent();
            LGSCModeManager.Instance.Zuzhuang();
            Zhuzhuang.PlayInvoke("组装动画", 1, Zhuzhuang.Assembly);
        }
    }
}
