/*
 * Tabbed information panel. When shown, it indexes the inspector pages by UIPageType into
 * pagesDic. Tab buttons activate one page object and fill its text from that page's describe
 * entries. The structure tab pages through its entries with wrap-around, and TagManager shows a
 * marker for the current entry. ShowPage must run before any button handler, since the handlers
 * read pagesDic.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DALVIDOR
{
    public class UIBaseMachine : BaseView
    {
        /// <summary>
        /// Filled by InitData. For a repeated page type only the first page is kept, while
        /// ChangedPage and GetPage work on the pages array instead.
        /// </summary>
        public Dictionary<UIPageType, TablePage> pagesDic = new Dictionary<UIPageType, TablePage>();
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
        /// <summary>
        /// Current structure-tab entry, shared by the previous, next and structure buttons so a
        /// return to that tab resumes there. OnBackEvent resets it.
        /// </summary>
        [Header("当前标签索引")]
        public int curIndex = 0;
        [Header("知识介绍页面文本")]
        public Text[] mainPageTips;
        [Header("结构页面文本")]
        public Text[] structPageTips;
        [Header("原理页面文本")]
        public Text[] principlePageTips;
        [Header("实验页面文本")]
        public Text[] experimentPageTips;

        private void Start()
        {
            backBtn.onClick.AddListener(OnBackEvent);
            structBtn.onClick.AddListener(OnStructEvent);
            principleBtn.onClick.AddListener(OnPrincipleEvent);
            experimentBtn.onClick.AddListener(OnExperimentEvent);
            nextBtn.onClick.AddListener(OnNextEvent);
            preBtn.onClick.AddListener(OnPreEvent);
        }

        private void InitData()
        {
            for (int i = 0; i < pages.Length; i++)
            {
                // The key check lets ShowPage run many times without Add throwing on duplicate
                // keys.
                if (!pagesDic.ContainsKey(pages[i].pageName))
                {
                    pagesDic.Add(pages[i].pageName, pages[i]);
                }
            }
        }

        /// <summary>
        /// With 5 structure entries at index 0, this wraps to 4 and shows "5/5".
        /// </summary>
        private void OnPreEvent()
        {
            curIndex--;
            if (curIndex == -1)
            {
                curIndex = pagesDic[UIPageType.结构].describe.Length - 1;
            }
            SetPageInfo(UIPageType.结构, curIndex);
        }

        /// <summary>
        /// With 5 entries at index 4, the index moves to 5 and wraps to 0.
        /// </summary>
        private void OnNextEvent()
        {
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
        /// 点击实验界面的相关操作
        /// </summary>
        public virtual void OnExperimentEvent()
        {
            // The experiment and principle tabs start at entry 0 on every click.
            ChangedPage(UIPageType.实验);
            SetPageInfo(UIPageType.实验, 0);
        }

        /// <summary>
        /// 点击原理按钮的相关操作
        /// </summary>
        public virtual void OnPrincipleEvent()
        {
            ChangedPage(UIPageType.原理);
            SetPageInfo(UIPageType.原理, 0);
        }

        /// <summary>
        /// 点击界面结构按钮的相关操作
        /// </summary>
        public virtual void OnStructEvent()
        {
            ChangedPage(UIPageType.结构);
            SetPageInfo(UIPageType.结构, curIndex);
        }

        /// <summary>
        /// 点击返回按钮的相关操作
        /// </summary>
        public virtual void OnBackEvent()
        {
            // The knowledge page is the home tab, and ChangedPage hides the back button on it.
            ChangedPage(UIPageType.知识介绍);
            SetPageInfo(UIPageType.知识介绍,0);
            curIndex = 0;
        }

        public override void ShowPage()
        {
            base.ShowPage();
            // InitData must come before OnBackEvent, because SetPageInfo looks pages up in
            // pagesDic.
            InitData();
            OnBackEvent();
        }

        public override void HidePage()
        {
            base.HidePage();
        }

        private void ChangedPage(UIPageType _pageName)
        {
            // Tags are hidden on every tab switch. Only the structure case of SetPageInfo shows
            // one again.
            TagManager.Instance.HideTag();//关闭所有的视角按钮

            if (_pageName == UIPageType.知识介绍)
            {
                backBtn.gameObject.SetActive(false);
            }
            else
            {
                backBtn.gameObject.SetActive(true);
            }

            // Activates every page object whose type matches and deactivates all the others.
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
        /// 对应界面文案介绍
        /// </summary>
        /// <param name="_pageType">界面type</param>
        /// <param name="_index">索引</param>
        public virtual void SetPageInfo(UIPageType _pageType,int _index)
        {
            // Each case writes into fixed Text slots. The structure case also writes the "n/total"
            // counter and shows the tag for the index, and the experiment case also shows
            // bottomTips at the same index. A type missing from pagesDic throws when looked up.
            switch (_pageType)
            {
                case UIPageType.知识介绍:
                    mainPageTips[0].text = "　　" + pagesDic[UIPageType.知识介绍].describe[_index];
                    break;
                case UIPageType.结构:
                    structPageTips[0].text = "　　" + pagesDic[UIPageType.结构].describe[_index];
                    structPageTips[1].text = (_index + 1).ToString() + "/" + pagesDic[UIPageType.结构].describe.Length.ToString();
                    //结构界面等位置点
                    TagManager.Instance.ShowTag(_index);
                    break;
                case UIPageType.原理:
                    principlePageTips[0].text ="　　" + pagesDic[UIPageType.原理].describe[_index];
                    break;
                case UIPageType.实验:
                    experimentPageTips[0].text = "　　" + pagesDic[UIPageType.实验].describe[_index];
                    experimentPageTips[1].text = "　　" + pagesDic[UIPageType.实验].bottomTips[_index];
                    break;
            }
        }

        /// <summary>
        /// Searches the pages array rather than pagesDic, so it works before InitData. It returns
        /// the first match, or null when there is none.
        /// </summary>
        public TablePage GetPage(UIPageType _pageType)
        {
            for (int i = 0; i < pages.Length; i++)
            {
                if (pages[i].pageName == _pageType)
                {
                    return pages[i];
                }
            }
            return null;
        }

        private void HideAllPage()
        {
            for (int i = 0; i < pages.Length; i++)
            {
                pages[i].pageObj.SetActive(false);
            }
        }
    }
}
