/*
 * A UI page for a model animation driven by a long press. While the button is held and play is
 * armed, Update advances LastTime and drains Btn_Zhuandong's fill. When it is empty it pauses
 * "运行动画", swaps in Imag_Dianji and starts a second phase that reuses LastTime to turn MianPian
 * parts off up to 10 s. GuwuOnCick and Showhidden re-arm or disarm the press. The overridden page
 * events call their base first and then adjust SMModelManager and the Zhuzhuang manager.
 */
namespace ZENNOTIA {
    using DG.Tweening;
    using UnityEngine;
    using UnityEngine.UI;
    using jixie;

    public class SMMainUI : UIBaseMachine
    {
        public static SMMainUI Instance;
        public SM.SMZhuzhuangManager Zhuzhuang;
        public Animation Anim_Model;
        public Button Btn_Chushi;
        public Button Btn_GUwu;
        public Button Btn_Zhuandong;
        /// <summary>
        /// True while the button is held, as reported by LongPress.
        /// </summary>
        [SerializeField] private bool IsStart;
        /// <summary>
        /// Seconds of held playback, reused as the clock of the shutdown phase. It returns to 0 at
        /// 10 s and in OnBackEvent.
        /// </summary>
        [SerializeField] private float LastTime;
        /// <summary>
        /// Armed when a press starts on an interactable button. Cleared by GuwuOnCick and by
        /// Showhidden(false), which stops the countdown.
        /// </summary>
        [SerializeField] private bool IsPlay;
        /// <summary>
        /// Set when the fill empties. It runs the timed MianPian shutdown in Update.
        /// </summary>
        private bool IsTime;
        public Button Imag_Dianji;
        void Awake()
        {
            if (Instance == null) Instance = this;
        }
        public void Event()
        {
            // Clearing first keeps repeated ShowPage calls from stacking duplicate handlers.
            Btn_Chushi.onClick.RemoveAllListeners();
            Btn_Chushi.onClick.AddListener(OnBackEvent);
            Btn_GUwu.onClick.RemoveAllListeners();
            Btn_GUwu.onClick.AddListener(GuwuOnCick);
        }
        private void GuwuOnCick()
        {
            SMModelManager.Instance.PiaoDonghua();
            Btn_Zhuandong.gameObject.SetActive(true);
            Imag_Dianji.gameObject.SetActive(false);
            IsPlay = false;
            // Refills the countdown bar to full for the next hold.
            Btn_Zhuandong.image.fillAmount = 1;
        }
        /// <summary>
        /// 按钮互斥
        /// </summary>
        /// <param name="isPlay"></param>
        public void Showhidden(bool isPlay)
        {
            // The two buttons are kept mutually exclusive. Disabling Btn_Zhuandong also disarms
            // IsPlay.
            if (isPlay)
            {
                Btn_GUwu.interactable = false;
                Btn_Zhuandong.interactable = true;
            }
            else
            {
                Btn_GUwu.interactable = true;
                Btn_Zhuandong.interactable = false;
                IsPlay = false;

            }
        }
        /// <summary>
        /// 动画长按播放
        /// </summary>
        /// <param name="bStart"></param>
        public void LongPress(bool bStart)
        {
            IsStart = bStart;
            // If the button is not interactable, only IsStart is recorded.
            if (Btn_Zhuandong.interactable)
            {
                if (IsStart)
                {
                    Anim_Model.Play("运行动画");
                    Anim_Model["运行动画"].speed = 1;
                    SMModelManager.Instance.MianPian(1, true);
                    SMModelManager.Instance.MianPian(3, true);
                    SMModelManager.Instance.MianPian(4, true);
                    IsPlay = true;
                }
                else
                {
                    // Releasing the press pauses the clip only after some held time has built up.
                    // With LastTime at 0 the release does nothing.
                    if (LastTime != 0)
                    {
                        Anim_Model["运行动画"].speed = 0;
                    }
                }
            }
        }
        private void Update()
        {
            if (IsTime)
            {
                // The shutdown phase starts from the LastTime left over (just over 8.45). Part 1
                // turns off about 0.55 s later, part 2 at 9.5 s, and parts 3 and 4 at 10 s, when
                // the clock is reset.
                LastTime += Time.deltaTime;
                if (LastTime >= 9)
                {
                    SMModelManager.Instance.MianPian(1, false);
                }
                if(LastTime >= 9.5f)
                {
                    SMModelManager.Instance.MianPian(2, false);
                }
                if(LastTime>=10)
                {
                    SMModelManager.Instance.MianPian(3, false);
                    SMModelManager.Instance.MianPian(4, false);
                    LastTime = 0;
                    IsTime = false;
                }
            }
            if (IsPlay == true && IsStart == true) {
                LastTime += Time.deltaTime;
                // Image.fillAmount is clamped to 0–1, so a full bar empties after 8.45 s of held
                // time. Time not holding the button neither drains it nor advances LastTime.
                Btn_Zhuandong.image.fillAmount -= Time.deltaTime / 8.45f;
                if(LastTime >= 4)
                {
                    // Called on every held frame once 4 s have accumulated.
                    SMModelManager.Instance.MianPian(2, true);
                }
                if(LastTime > 8.45f && Btn_Zhuandong.image.fillAmount == 0) {
                    Btn_Zhuandong.gameObject.SetActive(false);
                    Imag_Dianji.gameObject.SetActive(true);
                    // Showhidden(false) clears IsPlay, so this block runs once. From the next
                    // frame only the IsTime phase advances LastTime.
                    Showhidden(false);
                    Anim_Model["运行动画"].speed = 0;
                    IsTime = true;
                }
            }
        }
        /// <summary>
        /// 返回
        /// </summary>
        public override void OnBackEvent()
        {
            base.OnBackEvent();
            SMModelManager.Instance.DunAppear(false);
            SMModelManager.Instance.PanUp(false);
            Anim_Model.Stop("运行动画");
            Zhuzhuang.ZhuzhuangInitialize();
            SMModelManager.Instance.Xiaoyouxi(false);
            Btn_Zhuandong.image.fillAmount = 1;
            Btn_Zhuandong.gameObject.SetActive(true);
            Imag_Dianji.gameObject.SetActive(false);
            // Restores the countdown UI and clock so the next visit starts from a full bar.
            SMModelManager.Instance.MianPian(5, false);
            LastTime = 0;
        }

        /// <summary>
        /// 实验
        /// </summary>
        public override void OnExperimentEvent()
        {
            base.OnExperimentEvent();
            SMModelManager.Instance.DunAppear(true);
            SMModelManager.Instance.Xiaoyouxi(true);
            SMModelManager.Instance.MianPian(2, false);
            Showhidden(false);
        }
        /// <summary>
        /// 组装
        /// </summary>
        public override void OnPrincipleEvent()
        {
            // Zhuzhuang.Assembly is passed as the callback for PlayInvoke to run once the "组装动画"
            // sequence finishes.
            base.OnPrincipleEvent();
            SMModelManager.Instance.Pingzhuang();
            Zhuzhuang.PlayAni1();
            Zhuzhuang.PlayInvoke("组装动画", 1, Zhuzhuang.Assembly);
        }

        /// <summary>
        /// 结构
        /// </summary>
        public override void OnStructEvent()
        {
            base.OnStructEvent();
        }

        public override void ShowPage()
        {
            base.ShowPage();
            Event();
        }

        public override void HidePage()
        {
            base.HidePage();
        }
        /// <summary>
        /// 结构页面切换
        /// </summary>
        /// <param name="_pageType"></param>
        /// <param name="_index"></param>
        public override void SetPageInfo(UIPageType _pageType, int _index)
        {
            // The switch reads curIndex, not _index. Under 结构, index 3 raises the pan, 2 and 4
            // lower it, and other indexes leave it.
            base.SetPageInfo(_pageType, _index);
            if (_pageType == UIPageType.结构)
            {
                switch (curIndex)
                {
                    case 2:
                        SMModelManager.Instance.PanUp(false);
                        break;
                    case 3:
                        SMModelManager.Instance.PanUp(true);
                        break;
                    case 4:
                        SMModelManager.Instance.PanUp(false);
                        break;
                }
            }
        }
    }
}
