/*
 * Controls the knowledge panel: Start wires each button to page switches and QYL_Controller calls,
 * and subscribes to the controller's finished and showModelPanel events. Panels are used by fixed
 * index, filled with the keys 知识介绍 (0), 结构 (1), 操作 (2) and 组装 (3); ChangedPage shows the one whose
 * pageName matches. Start reads the entry count of 结构 from InfosDic, so QYL_DataInfo must be
 * filled by then; Show calls InitData right after activating the object, before Start can run.
 * curIndex selects the structure page and tag, wrapping at both ends.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;

namespace DALVIDOR
{
    public class QYL_UIPanel : MonoBehaviour
    {
        #region 成员变量
        public PageInfoPanel[] panels;//页面数组

        [Header("初始按钮：")]
        public Button backBtn;//返回初始页面按钮

        [Header("结构按钮：")]
        public Button structureBtn;//结构按钮

        [Header("操作按钮：")]
        public Button principleBtn;//操作按钮

        [Header("组装按钮：")]
        public Button makeBtn;//组装按钮

        [Header("下一页按钮：")]
        public Button nextBtn;//下一页按钮

        [Header("前一页按钮：")]
        public Button preBtn;//前一页按钮

        [Header("播放暂停拆解动画按钮：")]
        public Button playBtn;//播放暂停动画按钮

        [Header("自己组装按钮：")]
        public Button selfMakeBtn;//自己组装按钮 

        public Text playBtnTxt;//播放暂停文本

        public Button restOneBtn;//重置动画/原理动画的弹出面板的重置按钮

        public Button closeBtn;// 重置动画/原理动画的弹出面板的关闭按钮

        public Button landRestOneBtn;//竖屏重置动画/原理动画的弹出面板的重置按钮

        public Button landcloseBtn;//竖屏重置动画/原理动画的弹出面板的关闭按钮

        /// <summary>
        /// Stays within 0 to structureLen - 1 after each page turn.
        /// </summary>
        private int curIndex;//当前下标

        private int structureLen;//结构部分文本长度

        public bool isPlayAni;//是否播放动画

        public AssembleUI assUI;//拆卸组装界面

        public GameObject finishUI;//动画播放结束以后的UI界面

        public GameObject landFinishUI;//竖屏模式下动画播放结束以后的UI界面

        public int index;//物体列表下标
        #endregion

        #region Unity_API
        private void Start()
        {
            //初始按钮的事件注册
            backBtn.onClick.AddListener(OnBackEvent);//返回初始页面按钮的事件注册

            structureBtn.onClick.AddListener(OnStructureEvent);//三个知识类型的按钮时间注册
            principleBtn.onClick.AddListener(OnPrincipleEvent);

            nextBtn.onClick.AddListener(OnNextEvent);//前后页事件注册
            preBtn.onClick.AddListener(OnPreEvent);

            makeBtn.onClick.AddListener(OnAssembleEvent);//播放暂停拆解按钮事件注册

            //保存结构部分文本长度
            structureLen = QYL_DataInfo.InfosDic["结构"].mainStr.Length;

            playBtn.onClick.AddListener(OnPlayAniEvent);//播放暂停动画事件注册

            selfMakeBtn.onClick.AddListener(OnSelfMakeEvent);//自己组装事件

            QYL_Controller.Instance.finished += FinishedUI;//动画播放完成事件

            QYL_Controller.Instance.showModelPanel += OnSelfMakeEvent;//显示组装面板

            // Closing either pop-up returns to the intro page through OnBackEvent; resetting keeps
            // the current page and restarts through the controller.
            landcloseBtn.onClick.AddListener(() => { ClosedEvent(landFinishUI); });//竖屏情况下的关闭按钮时间

            closeBtn.onClick.AddListener(() => { ClosedEvent(finishUI); });//横屏情况下的关闭按钮事件

            restOneBtn.onClick.AddListener(() => { OnResetOneEvent(finishUI, 0); });//原理的重置按钮事件

            landRestOneBtn.onClick.AddListener(() => { OnResetOneEvent(landFinishUI, 1); });//横屏重置按钮事件

            AddDragEvent();//添加拖拽监听
        }
        #endregion

        #region 成员函数
        //重置动画/原理动画的弹出面板的重置按钮事件
        private void OnResetOneEvent(GameObject _uiPanel, int _panelIndex)
        {
            _uiPanel.SetActive(false);
            // Child 0 is scaled to 0 so FinishedUI's pop-in grows it from nothing the next time
            // the panel opens.
            _uiPanel.transform.GetChild(0).DOScale(0, 0.1f);//隐藏面板
            // Index 0 calls ResetAssembleModelData(true), index 1 calls RestPrinciple(false); any
            // other value only closes the panel.
            if (_panelIndex == 0)
            {
                QYL_Controller.Instance.ResetAssembleModelData(true);//重置动画
            }
            if (_panelIndex == 1)
            {
                QYL_Controller.Instance.RestPrinciple(false);//重置动画
            }
        }

        //重置动画/原理动画的弹出面板的关闭按钮事件
        private void ClosedEvent(GameObject _uiPanel)
        {
            _uiPanel.SetActive(false);
            _uiPanel.transform.GetChild(0).DOScale(0, 0.1f);//隐藏面板
            OnBackEvent();//返回上一个页面
        }

        //添加拖拽监听
        private void AddDragEvent()
        {
            // Each item's drag start and end are forwarded to the controller's StartDragModel and
            // EndDragModel.
            for (int i = 0; i < assUI.items.Length; i++)
            {
                assUI.items[i].onStartDarg += QYL_Controller.Instance.StartDragModel;
                assUI.items[i].onEndDarg += QYL_Controller.Instance.EndDragModel;
            }
        }

        //动画播放完成以后展示弹出UI界面
        private void FinishedUI(int _uiIndex)
        {
            GameObject uiPanel = null;
            // 0 picks finishUI, 1 picks landFinishUI, other values do nothing. The panel pops to
            // 1.2 over 0.5 s, then settles at 1 with a bounce over 0.2 s.
            if (_uiIndex == 0)
            {
                uiPanel = finishUI;
            }
            else if (_uiIndex == 1)
            {
                uiPanel = landFinishUI;
            }
            if (uiPanel != null)
            {
                uiPanel.SetActive(true);
                uiPanel.transform.GetChild(0).DOScale(1.2f, 0.5f).OnComplete(() => { uiPanel.transform.GetChild(0).DOScale(1f, 0.2f).SetEase(Ease.OutBounce); });
            }
        }

        //显示组装界面
        private void OnSelfMakeEvent()
        {
            panels[3].Hide();
            assUI.Show();
            QYL_Controller.Instance.Pinzhuang();
        }

        //播放动画
        private void OnPlayAniEvent()
        {
            // The play/pause state lives only in the label text: while it reads 播放动画, a press
            // calls AssembleModel(true) and switches the label; OnAssembleEvent sets 暂停动画, so the
            // first press after it pauses.
            if (playBtnTxt.text == "播放动画")
            {
                playBtnTxt.text = "暂停动画";
                QYL_Controller.Instance.AssembleModel(true);
            }
            else
            {
                playBtnTxt.text = "播放动画";
                QYL_Controller.Instance.AssembleModel(false);
            }
        }

        //拆解
        private void OnAssembleEvent()
        {
            // Disassembly starts playback at once and sets the label to match, before the assembly
            // data is initialised and panels[3] is filled.
            QYL_Controller.Instance.AssembleModel(true);
            playBtnTxt.text = "暂停动画";
            QYL_Controller.Instance.AssembleInit();
            panels[0].HideTitle(false);
            ShowOrHideBackButton(true);
            ChangedPage("组装");
            panels[3].SetPageInfo(QYL_DataInfo.InfosDic, "组装", 1, 0);
        }

        //前一页事件
        private void OnPreEvent()
        {         
            // Example with structureLen 4: from 0, curIndex becomes -1 and wraps to 3.
            curIndex--;
            if (curIndex == -1)
            {
                curIndex = structureLen - 1;
            }

            panels[1].SetPageInfo(QYL_DataInfo.InfosDic, "结构", 1, curIndex);
            panels[1].SetPageInfo(QYL_DataInfo.InfosDic, "结构", 2, 0);
            // Slot 1 gets the entry at curIndex, slot 2 always entry 0, slot 3 the value curIndex
            // + 1, e.g. 4 when curIndex is 3.
            panels[1].SetPageInfo(QYL_DataInfo.InfosDic, "结构", 3, curIndex + 1);
            TagManager.Instance.ShowTag(curIndex);
        }

        //后一页事件
        private void OnNextEvent()
        {
            // Example with structureLen 4: from 3, curIndex rises to 4, equals structureLen and
            // wraps to 0.
            if (curIndex < structureLen)
            {
                curIndex++;
            }
            if (curIndex == structureLen)
            {
                curIndex = 0;
            }
            panels[1].SetPageInfo(QYL_DataInfo.InfosDic, "结构", 1, curIndex);
            panels[1].SetPageInfo(QYL_DataInfo.InfosDic, "结构", 2, 0);
            panels[1].SetPageInfo(QYL_DataInfo.InfosDic, "结构", 3, curIndex + 1);

            TagManager.Instance.ShowTag(curIndex);
        }

        //原理页面
        private void OnPrincipleEvent()
        {
            panels[0].HideTitle(false);
            ShowOrHideBackButton(true);
            ChangedPage("操作");
            panels[2].SetPageInfo(QYL_DataInfo.InfosDic, "操作", 1, 0);
            panels[2].SetPageInfo(QYL_DataInfo.InfosDic, "操作", 2, 0);

            // ChangedScene(false, true) runs before InGameScene; OnBackEvent reverses it with
            // ChangedScene(true, false).
            QYL_Controller.Instance.ChangedScene(false, true);
            QYL_Controller.Instance.InGameScene();
        }

        //结构页面
        private void OnStructureEvent()
        {
            panels[0].HideTitle(false);
            ShowOrHideBackButton(true);
            ChangedPage("结构");
            TagManager.Instance.ShowTag(curIndex);
            // curIndex is kept from the last visit, so notes and tag reopen on the page left.
            panels[1].SetPageInfo(QYL_DataInfo.InfosDic, "结构", 1, curIndex);
            panels[1].SetPageInfo(QYL_DataInfo.InfosDic, "结构", 2, 0);
            panels[1].SetPageInfo(QYL_DataInfo.InfosDic, "结构", 3, curIndex + 1);
        }

        //返回页面
        private void OnBackEvent()
        {
            // Going back resets every mode in turn (assembly UI, principle and assembly state,
            // playback, tags), so it can run from any page, as ClosedEvent does.
            assUI.Hide(null);//拆装控制界面关闭
            ShowOrHideBackButton(false);//隐藏返回按钮

            ChangedPage("知识介绍");//更改页面

            QYL_Controller.Instance.RestPrinciple(true);//恢复零件位置

            QYL_Controller.Instance.AssembleModel(false);//暂停动画
            QYL_Controller.Instance.ResetAssembleModelData(false);//恢复零件位置
            QYL_Controller.Instance.ChangedScene(true, false);
            TagManager.Instance.HideTag();
        }

        //页面切换
        private void ChangedPage(string _pageName)
        {
            for (int i = 0; i < panels.Length; i++)
            {
                // Matching is by pageName; if no panel matches, all are hidden.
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
        #endregion

        #region 对外提供接口
        public void Show()
        {
            if (!gameObject.activeSelf)
            {
                gameObject.SetActive(true);
            }

            //初始化数据
            QYL_DataInfo.InitData();

            // The intro page hides its title and fills slots 0 and 1 of 知识介绍; the back button
            // stays hidden until a sub-page opens it.
            panels[0].HideTitle(true);//隐藏标题栏

            panels[0].SetPageInfo(QYL_DataInfo.InfosDic, "知识介绍", 0, 0);
            panels[0].SetPageInfo(QYL_DataInfo.InfosDic, "知识介绍", 1, 0);

            ShowOrHideBackButton(false);//隐藏返回按钮
        }

        public void Hide()
        {
            if (gameObject.activeSelf)
            {
                gameObject.SetActive(false);
            }
        }

        //隐藏或者显示返回按钮
        private void ShowOrHideBackButton(bool _flag)
        {
            backBtn.gameObject.SetActive(_flag);
        }
        #endregion
    }
}
