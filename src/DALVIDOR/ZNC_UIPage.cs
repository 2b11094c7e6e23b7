/*
 * Runs the main screen. Button handlers switch between the intro, structure, principle and
 * assembly pages through ChangedPage, and most also reset the car's transform through
 * GuideCarController.Instance before filling the visible panel from ZNC_DataInfo.pageInfosDic.
 * panels is used by position: 0 intro, 1 structure, 2 principle, 3 assembly. Long-press buttons
 * drive and steer the car while held, and the assembly flow wires the drag items to the controller
 * and listens for finished and showModelPanel. OnBackEvent is the shared reset that undoes turns,
 * the Make clip and part placement.
 */
using DG.Tweening;
using DALVIDOR.Assemble.UI;
using UnityEngine;
using UnityEngine.UI;

namespace DALVIDOR
{
    public class ZNC_UIPage : MonoBehaviour
    {
        public PageInfoPanel[] panels;

        [Header("初始按钮：")]
        public Button backBtn;

        [Header("结构按钮：")]
        public Button structureBtn;

        [Header("原理按钮：")]
        public Button principleBtn;

        [Header("组装按钮：")]
        public Button makeBtn;

        [Header("下一页按钮：")]
        public Button nextBtn;

        [Header("前一页按钮：")]
        public Button preBtn;

        [Header("前进按钮：")]
        public LongPressButton upBtn;

        [Header("左转按钮：")]
        public LongPressButton leftBtn;

        [Header("右转按钮：")]
        public LongPressButton rightBtn;

        [Header("播放暂停拆解动画按钮：")]
        public Button playBtn;

        [Header("自己组装按钮：")]
        public Button selfMakeBtn;
        public Text playBtnTxt;
        public Button restOneBtn;
        public Button closeBtn;

        [Header("局部特写UI：")]
        [SerializeField]
        private GameObject texieImg;

        private int curIndex; //当前结构页面的编号 
        private int structureLen; //结构页面的总长度
        public bool isPlayAni;
        public AssembleUI assUI;
        public GameObject finishUI;

        public int index;
        private void Start()
        {
            backBtn.onClick.AddListener(OnBackEvent);
            structureBtn.onClick.AddListener(OnStructureEvent);
            principleBtn.onClick.AddListener(OnPrincipleEvent);

            nextBtn.onClick.AddListener(OnNextEvent);
            preBtn.onClick.AddListener(OnPreEvent);
            makeBtn.onClick.AddListener(OnAssembleEvent);
            // Reads pageInfosDic in Start, so InitData, which Show runs, has to have happened
            // before this component's Start.
            structureLen = ZNC_DataInfo.pageInfosDic["结构"].mainStr.Length;


            upBtn.onPressDown += UpButtonDown;
            upBtn.onPressUp += UpButtonUp;
            leftBtn.onPressDown += LeftButtonDown;
            leftBtn.onPressUp += LeftButtonUp;
            rightBtn.onPressDown += RightButtonDown;
            rightBtn.onPressUp += RightButtonUp;
            playBtn.onClick.AddListener(OnPlayAniEvent);
            selfMakeBtn.onClick.AddListener(OnSelfMakeEvent);

            // Subscribing here relies on GuideCarController.Awake having already set Instance.
            GuideCarController.Instance.finished += FinishedUI;
            GuideCarController.Instance.showModelPanel += OnSelfMakeEvent;
            // Close hides the finish UI and shrinks it to zero so that FinishedUI can pop it
            // again, then performs the full back reset.
            closeBtn.onClick.AddListener(() => {
                finishUI.SetActive(false);
                finishUI.transform.DOScale(0, 0.1f);
                OnBackEvent();
            });
            restOneBtn.onClick.AddListener(OnResetOneEvent);
            AddDragEvent();
        }
        /// <summary>
        /// 重置一次事件
        /// </summary>
        private void OnResetOneEvent()
        {
            finishUI.SetActive(false);
            finishUI.transform.DOScale(0, 0.1f);
            // Passing true keeps the assembly page open and fades the parts again for another
            // attempt.
            GuideCarController.Instance.ResetAssembleModelData(true);
        }
        /// <summary>
        /// 添加拖拽事件
        /// </summary>
        private void AddDragEvent()
        {
            for (int i = 0; i < assUI.items.Length; i++)
            {
                // The controller's StartDrag and EndDrag receive whichever model name the item
                // reports.
                assUI.items[i].onStartDarg += GuideCarController.Instance.StartDrag;
                assUI.items[i].onEndDarg += GuideCarController.Instance.EndDrag;
            }
        }
        /// <summary>
        /// 完成UI状态
        /// </summary>
        void FinishedUI()
        {
            finishUI.SetActive(true);
            // Grows to 1.2 over 0.5 s and settles at 1 over 0.2 s, starting from the zero scale
            // left by the close or reset handlers.
            finishUI.transform.DOScale(1.2f, 0.5f).OnComplete(() =>
            {
                finishUI.transform.DOScale(1f, 0.2f).SetEase(Ease.InOutQuad);
            });

        }
        /// <summary>
        /// 自己拼装事件
        /// </summary>
        void OnSelfMakeEvent()
        {
            // Reached both from the self-assemble button and from showModelPanel at the end of the
            // Make coroutine.
            panels[3].Hide();
            assUI.Show();
            GuideCarController.Instance.Pinzhuang();
        }

        /// <summary>
        /// 播放动画事件
        /// </summary>
        private void OnPlayAniEvent()
        {
            // The label text doubles as the play state, so it must read exactly this string for
            // the next press to play.
            if (playBtnTxt.text == "播放动画")
            {
                playBtnTxt.text = "暂停动画";
                GuideCarController.Instance.AssembleModel(true);
            }
            else
            {
                playBtnTxt.text = "播放动画";
                GuideCarController.Instance.AssembleModel(false);
            }
        }

        /// <summary>
        /// 右转结束事件
        /// </summary>
        private void RightButtonUp()
        {
            GuideCarController.Instance.RotateToRightStop();
        }

        /// <summary>
        /// 右转按钮按下事件
        /// </summary>
        private void RightButtonDown()
        {
            // Shows principle entry 3, starts the right turn and sends clip number 4 to the
            // UIinterface object.
            panels[2].SetPageInfo(ZNC_DataInfo.pageInfosDic, "原理", 1, 3);
            GuideCarController.Instance.RotateToRight();
            GameObject.Find("UIinterface").SendMessage("playAniClip", 4, SendMessageOptions.DontRequireReceiver);
        }

        /// <summary>
        /// 左转结束事件
        /// </summary>
        private void LeftButtonUp()
        {
            GuideCarController.Instance.RotateToLeftStop();
        }

        /// <summary>
        /// 左转按钮按下事件
        /// </summary>
        private void LeftButtonDown()
        {
            panels[2].SetPageInfo(ZNC_DataInfo.pageInfosDic, "原理", 1, 2);
            GameObject.Find("UIinterface")?.SendMessage("playAniClip", 3, SendMessageOptions.DontRequireReceiver);
            GuideCarController.Instance.RotateToLeft();
        }

        /// <summary>
        /// 前进结束事件
        /// </summary>
        private void UpButtonUp()
        {
            GuideCarController.Instance.ForwardStop();
        }

        /// <summary>
        /// 前进按钮按下事件
        /// </summary>
        private void UpButtonDown()
        {
            // Each steering press shows a principle entry (1 forward, 2 left, 3 right), sends a
            // clip number to a UIinterface object if one is found, and starts the matching motion;
            // the release handlers only stop it.
            panels[2].SetPageInfo(ZNC_DataInfo.pageInfosDic, "原理", 1, 1);
            GameObject.Find("UIinterface")?.SendMessage("playAniClip", 2, SendMessageOptions.DontRequireReceiver);
            GuideCarController.Instance.Forward();
        }

        /// <summary>
        /// 组装按钮事件
        /// </summary>
        private void OnAssembleEvent()
        {
            // Make starts at once and the label is set to the pause text, so the next play-button
            // press pauses it.
            GuideCarController.Instance.AssembleModel(true);
            playBtnTxt.text = "暂停动画";
            GuideCarController.Instance.AssembleInit();
            GuideCarController.Instance.ResetModelData(2f, true);
            panels[0].HideTitle(false);
            ShowOrHideBackButton(true);
            ChangedPage("组装");
            panels[3].SetPageInfo(ZNC_DataInfo.pageInfosDic, "组装", 1, 0);
        }

        /// <summary>
        /// 前一页按钮事件
        /// </summary>
        private void OnPreEvent()
        {
            // Steps back and wraps from the first entry to the last; e.g. with 8 structure
            // entries, index 0 becomes 7.
            curIndex--;
            if (curIndex == -1)
            {
                curIndex = structureLen - 1;
            }
            panels[1].SetPageInfo(ZNC_DataInfo.pageInfosDic, "结构", 1, curIndex);
            panels[1].SetPageInfo(ZNC_DataInfo.pageInfosDic, "结构", 2, 0);
            panels[1].SetPageInfo(ZNC_DataInfo.pageInfosDic, "结构", 3, curIndex + 1);
            TagManager.Instance.ShowTag(curIndex);
        }

        /// <summary>
        /// 下一页按钮事件
        /// </summary>
        private void OnNextEvent()
        {
            // Steps forward and wraps to 0 after the last entry; with 8 entries, index 7 becomes 8
            // and then 0.
            if (curIndex < structureLen)
            {
                curIndex++;
            }
            if (curIndex == structureLen)
            {
                curIndex = 0;
            }
            panels[1].SetPageInfo(ZNC_DataInfo.pageInfosDic, "结构", 1, curIndex);
            panels[1].SetPageInfo(ZNC_DataInfo.pageInfosDic, "结构", 2, 0);
            panels[1].SetPageInfo(ZNC_DataInfo.pageInfosDic, "结构", 3, curIndex + 1);
            TagManager.Instance.ShowTag(curIndex);
        }

        /// <summary>
        /// 原理按钮事件
        /// </summary>
        private void OnPrincipleEvent()
        {
            // The principle page uses scale 3 with rotateX off and turns on the close-up image;
            // both SetPageInfo calls start at entry 0.
            GuideCarController.Instance.ResetModelData(3, false);
            panels[0].HideTitle(false);
            ShowOrHideBackButton(true);
            ChangedPage("原理");
            texieImg.SetActive(true);
            panels[2].SetPageInfo(ZNC_DataInfo.pageInfosDic, "原理", 1, 0);
            panels[2].SetPageInfo(ZNC_DataInfo.pageInfosDic, "原理", 2, 0);
        }

        /// <summary>
        /// 结构按钮事件
        /// </summary>
        private void OnStructureEvent()
        {
            GuideCarController.Instance.ResetModelData(3, true);
            panels[0].HideTitle(false);
            ShowOrHideBackButton(true);
            ChangedPage("结构");
            // The tag follows curIndex, so the tag and the page text stay on the same part.
            TagManager.Instance.ShowTag(curIndex);
            panels[1].SetPageInfo(ZNC_DataInfo.pageInfosDic, "结构", 1, curIndex);
            panels[1].SetPageInfo(ZNC_DataInfo.pageInfosDic, "结构", 2, 0);
            panels[1].SetPageInfo(ZNC_DataInfo.pageInfosDic, "结构", 3, curIndex + 1);
        }

        /// <summary>
        /// 返回按钮事件
        /// </summary>
        private void OnBackEvent()
        {
            // Order matters: RestPrinciple unwinds any turn, and AssembleModel(false) stores
            // Make's position so that ResetAssembleModelData can rewind the clip from there.
            assUI.Hide(null);
            texieImg.SetActive(false);
            ShowOrHideBackButton(false);
            ChangedPage("知识介绍");
            TagManager.Instance.HideTag();
            GuideCarController.Instance.RestPrinciple();
            GuideCarController.Instance.ResetModelData(3, true);
            GuideCarController.Instance.AssembleModel(false);
            GuideCarController.Instance.ResetAssembleModelData(false);
        }

        /// <summary>
        /// 改变模块页面
        /// </summary>
        /// <param name="_pageName"></param>
        private void ChangedPage(string _pageName)
        {
            // Shows every panel whose pageName matches and hides all the others, so a name with no
            // matching panel hides them all.
            for (int i = 0; i < panels.Length; i++)
            {
                if (panels[i].pageName == _pageName)
                {
                    panels[i].Show();
                }
                else
                {
                    panels[i].Hide();
                }
            }
        }

        /// <summary>
        /// 显示
        /// </summary>
        public void Show()
        {
            // Each Show rebuilds pageInfosDic, sets panel 0 to the intro title and text, and hides
            // the back button.
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }
            //数据初始化
            ZNC_DataInfo.InitData();
            panels[0].HideTitle(true);
            panels[0].SetPageInfo(ZNC_DataInfo.pageInfosDic, "知识介绍", 0, 0);
            panels[0].SetPageInfo(ZNC_DataInfo.pageInfosDic, "知识介绍", 1, 0);
            ShowOrHideBackButton(false);
        }

        /// <summary>
        /// 隐藏
        /// </summary>
        public void Hide()
        {
            if (gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 显示或隐藏返回按钮
        /// </summary>
        /// <param name="_flag"></param>
        void ShowOrHideBackButton(bool _flag)
        {
            backBtn.gameObject.SetActive(_flag);
        }
    }
}
