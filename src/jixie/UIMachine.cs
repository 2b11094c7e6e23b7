/*
 * Runs a tabbed info panel: Start wires six buttons, and ShowPage activates the object, fills
 * pagesDic from pages and opens the 知识介绍 page. Each button goes through ChangedPage, which shows
 * only the matching page objects and hides the back button on 知识介绍, and then through SetPageInfo,
 * which writes that page's describe entry into its Text slots and has togManger hide tags, showing
 * them again for the current step on the 结构 page. curIndex keeps the 结构 step across visits.
 * ShowPage must run before any button, since SetPageInfo and the step buttons read pagesDic.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace jixie
{
    public class UIBaseMachine : MonoBehaviour
    {
        [Header("标签页")]
        public TablePage[] pages;

        [Header("初始按钮")]
        public Button backBtn;
        [Header("结构按钮")]
        public Button structBtn;
        [Header("原理按钮")]
        public Button principleBtn;
        [Header("实验按钮")]
        public Button experimentBtn;
        [Header("结构介绍下一页按钮")]
        public Button nextBtn;
        [Header("结构介绍前一页按钮")]
        public Button preBtn;
        [Header("当前标签索引")]
        public int curIndex;
        //标签页数据字典
        public Dictionary<UIPageType, TablePage> pagesDic = new Dictionary<UIPageType, TablePage>();

        [Header("知识介绍页面文本")]
        public Text[] mainPageTips = null;
        [Header("结构页面文本")]
        public Text[] structPageTips = null;
        [Header("原理页面文本")]
        public Text[] principlePageTips = null;
        [Header("实验页面文本")]
        public Text[] experimentPageTips = null;

   
        public EngineTagsManager togManger;
        //脚本初始化
        private void Start()
        {
            backBtn.onClick.AddListener(OnBackEvent);
            structBtn.onClick.AddListener(OnStructEvent);
            principleBtn.onClick.AddListener(OnPrincipleEvent);
            experimentBtn.onClick.AddListener(OnExperimentEvent);
            nextBtn.onClick.AddListener(OnNextEvent);
            preBtn.onClick.AddListener(OnPreEvent);

        }
        /// <summary>
        /// 初始化字典数据
        /// </summary>
        private void InitData()
        {
            for (int i = 0; i < pages.Length; i++)
            {
                // Duplicate page names are skipped, so the first page with a given name wins and
                // calling ShowPage again does not throw.
                if (pagesDic.ContainsKey(pages[i].pageName) == false)
                {
                    pagesDic.Add(pages[i].pageName, pages[i]);
                }
            }
        }

        /// <summary>
        /// 结构页面前一页事件
        /// </summary>
        void OnPreEvent()
        {
            curIndex--;
            // Wraps from the first step to the last: with four describe entries, 0 goes to 3.
            if (curIndex == -1)
            {
                curIndex = pagesDic[UIPageType.结构].describe.Length - 1;
            }
            SetPageInfo(UIPageType.结构, curIndex);
        }
        /// <summary>
        /// 结构页面后一页事件
        /// </summary>
        void OnNextEvent()
        {
            // Wraps from the last step to the first: with four entries, 3 becomes 4, which equals
            // the length and resets to 0.
            if (curIndex < pagesDic[UIPageType.结构].describe.Length)
            {
                curIndex++;
            }
            if (curIndex == pagesDic[UIPageType.结构].describe.Length)
            {
                curIndex = 0;
            }
            SetPageInfo(UIPageType.结构, curIndex);
        }
        /// <summary>
        /// 实验页面事件
        /// </summary>
        public virtual void OnExperimentEvent()
        {
            ChangedPage(UIPageType.实验);
            SetPageInfo(UIPageType.实验, 0);
        }
        /// <summary>
        /// 原理页面事件
        /// </summary>
        public virtual void OnPrincipleEvent()
        {
            ChangedPage(UIPageType.原理);
            SetPageInfo(UIPageType.原理, 0);
        }
        /// <summary>
        /// 结构页面事件
        /// </summary>
        public virtual void OnStructEvent()
        {
            ChangedPage(UIPageType.结构);
            // Resumes at the stored step rather than at step 0.
            SetPageInfo(UIPageType.结构, curIndex);
        }
        /// <summary>
        /// 返回原始页面事件
        /// </summary>
        public virtual void OnBackEvent()
        {
            ChangedPage(UIPageType.知识介绍);
            SetPageInfo(UIPageType.知识介绍, 0);
          
        }
        /// <summary>
        /// 显示UI页面
        /// </summary>
        public virtual  void ShowPage()
        {
            this.gameObject.SetActive(true);
            InitData();
            // Opening always starts on the 知识介绍 page with its first entry.
            OnBackEvent();
        }
        /// <summary>
        /// 隐藏UI页面
        /// </summary>
        public virtual   void HidePage()
        {
            this.gameObject.SetActive(false);
        }
        /// <summary>
        /// 转换页面【主要处理按钮状态】 过程以及过程最后处理显示提示文字
        /// </summary>
        /// <param name="_pageName"></param>
        private void ChangedPage(UIPageType _pageName)
        {
            if (_pageName == UIPageType.知识介绍)
            {
                backBtn.gameObject.SetActive(false);
            }else
            {
                backBtn.gameObject.SetActive(true);
            }
            // Every page whose pageName matches is shown and all others are hidden.
            for (int i = 0; i < pages.Length; i++)
            {
                if (pages[i].pageName == _pageName)
                {
                    pages[i].pageObj.SetActive(true);
                }
                else
                {
                    pages[i].pageObj.SetActive(false);
                }
            }
        }
        /// <summary>
        ///  不同页面设置不同文字信息
        /// </summary>
        /// <param name="_pageType"></param>
        /// <param name="_index"></param>
        public virtual void SetPageInfo(UIPageType _pageType, int _index)
        {
            // Tags are hidden on every page change and step; only the 结构 case shows them again,
            // for the given step.
            this.togManger.HideTags();
            switch (_pageType)
            {
                case UIPageType.知识介绍:
                    mainPageTips[0].text = "　　"+pagesDic[UIPageType.知识介绍].describe[_index];
                    break;
                case UIPageType.结构:
                    structPageTips[0].text ="　　"+ pagesDic[UIPageType.结构].describe[_index];
                    // The step counter is one-based: index 2 of 5 entries shows 3/5.
                    structPageTips[1].text = (_index + 1).ToString() + "/" + pagesDic[UIPageType.结构].describe.Length.ToString();
                    this.togManger.showTags(_index);
                    break;
                case UIPageType.原理:
                    principlePageTips[0].text = "　　"+pagesDic[UIPageType.原理].describe[_index];
                    break;
                case UIPageType.实验:
                    experimentPageTips[0].text = "　　"+pagesDic[UIPageType.实验].describe[_index];
                    // bottomTips is indexed like describe, so it must hold an entry at _index too.
                    experimentPageTips[1].text = "　　" + pagesDic[UIPageType.实验].bottomTips[_index];
                    break;
                default: break;
            }
        }
        //通过页面类型获得具体页面
        public TablePage GetPage(UIPageType _pageType)
        {
            // Searches the pages array, not pagesDic, so it works before InitData; returns the
            // first match or null.
            for (int i = 0; i < pages.Length; i++)
            {
                if (pages[i].pageName == _pageType)
                {
                    return pages[i];
                }

            }
            return null;
        }

        /// <summary>
        /// 隐藏所有页面
        /// </summary>
        void HideAllPage()
        {
            for (int i = 0; i < pages.Length; i++)
            {
                // Only page objects are hidden; the back button keeps its state.
                pages[i].pageObj.SetActive(false);
            }
        }
    }
    /// <summary>
    /// 表示一个具体页面的类
    /// </summary>
    [System.Serializable]
    public class TablePage
    {
        /// <summary>
        /// pageName is the key for pagesDic and the value ChangedPage matches on.
        /// </summary>
        public UIPageType pageName;
        public GameObject pageObj;

        [Header("顶部提示文字")]
        public string[] topTips;
        /// <summary>
        /// describe holds one entry per step and is read by SetPageInfo at the step index;
        /// bottomTips is read only for the 实验 page.
        /// </summary>
        [Header("描述文字")]
        public string[] describe;
        [Header("底部提示文字")]
        public string[] bottomTips;
    }
}
