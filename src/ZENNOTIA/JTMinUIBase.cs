/*
 * Switches between the pages listed in Pages and fills each page's title and description Text from
 * per-page string arrays. ShowPage activates the object, builds Dc_Name from Pages and then runs
 * OnBackEvent. That order matters because SetPageInfo looks pages up in Dc_Name. Each button
 * handler calls ChangedPage to toggle page objects and then SetPageInfo with entry 0, and the
 * virtual handlers let a subclass add model behaviour after the base work.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


namespace ZENNOTIA
{
    public class JTMinUIBase : MonoBehaviour
    {
        /// <summary>
        /// Filled by InitData from Pages and read by SetPageInfo, which throws for a type that has
        /// not yet been added.
        /// </summary>
        public Dictionary<JTMType, TablePage> Dc_Name = new Dictionary<JTMType, TablePage>();

        public enum JTMType
        {
            知识介绍,
            拆装演示,
            简单拆装,
        }

        //页面
        [Serializable]
        public class TablePage
        {
            public JTMType type;
            public GameObject pageObj;
            [Header("标题文字")]
            public string[] DINGbu;
            [Header("描述文字")]
            public string[] Miaoshu;
        }
        [Header("页的名字")]
        public TablePage[] Pages;

        [Header("初始按钮")]
        public Button backBtn;

        [Header("拆装演示按钮")]
        public Button Btn_Yanshi;

        [Header("简单拆装按钮")]
        public Button Btn_Jiandan;

        [Header("知识介绍页面文本")]//还有知识的文本
        public Text[] mainPageTips;


        [Header("拆装演示页面文本")]
        public Text[] structPageTips;

        [Header("简单拆装页面文本")]
        public Text[] principlePageTips;

        [Header("下一步")]
        public Button btn_Xiayibu;

        private void Start()
        {
            // Start runs once per component, so these listeners are added only once.
            backBtn.onClick.AddListener(OnBackEvent);
            Btn_Yanshi.onClick.AddListener(OnExperimentEvent);
            Btn_Jiandan.onClick.AddListener(OnPrincipleEvent);
        }

        private void InitData()
        {
            for (int i = 0; i < Pages.Length; i++)
            {
                // When two pages share a type, only the first is added. The check also lets
                // InitData run again on each ShowPage without throwing.
                if (!Dc_Name.ContainsKey(Pages[i].type))
                {
                    Dc_Name.Add(Pages[i].type, Pages[i]);
                }
            }
        }

        //点击拆装演示按钮
        public virtual void OnExperimentEvent()
        {
            btn_Xiayibu.interactable = false;           
            ChangedPage(JTMType.拆装演示);
            SetPageInfo(JTMType.拆装演示, 0);
        }

        //点击简单拆装按钮
        public virtual void OnPrincipleEvent()
        {
            ChangedPage(JTMType.简单拆装);
            SetPageInfo(JTMType.简单拆装, 0);
        }

        //点击返回按钮回到初始页
        public virtual void OnBackEvent()
        {
            // Cancels pending Invoke calls on this component only, not on the manager.
            CancelInvoke();
            ChangedPage(JTMType.知识介绍);
            SetPageInfo(JTMType.知识介绍, 0);
        }

        //显示页面
        public virtual void ShowPage()
        {
            gameObject.SetActive(true);
            InitData();
            OnBackEvent();
        }
        //关闭页面
        public virtual void HidePage()
        {
            gameObject.SetActive(false);
        }

        //设置页面文本信息
        public virtual void SetPageInfo(JTMType _pageType, int _index)
        {
            switch (_pageType)
            {
                case JTMType.知识介绍:
                    // Element 0 gets the description indented by two ideographic spaces and
                    // element 1 gets the title. _index must be in range for both string arrays,
                    // and each Text array needs at least two entries.
                    mainPageTips[0].text ="\u3000\u3000"+ Dc_Name[JTMType.知识介绍].Miaoshu[_index];
                    mainPageTips[1].text = Dc_Name[JTMType.知识介绍].DINGbu[_index];
                    break;
                case JTMType.拆装演示:
                    structPageTips[0].text = "\u3000\u3000"+Dc_Name[JTMType.拆装演示].Miaoshu[_index];
                    structPageTips[1].text = Dc_Name[JTMType.拆装演示].DINGbu[_index];
                    break;
                case JTMType.简单拆装:
                    principlePageTips[0].text = "\u3000\u3000" + Dc_Name[JTMType.简单拆装].Miaoshu[_index];
                    principlePageTips[1].text = Dc_Name[JTMType.简单拆装].DINGbu[_index];
                    break;              
                default:
                    break;
            }
        }

        private void ChangedPage(JTMType _pageName)
        {
            switch (_pageName)
            {
                case JTMType.知识介绍:
                    // The back button is hidden only on 知识介绍.
                    backBtn.gameObject.SetActive(false);
                    break;
                default:
                    backBtn.gameObject.SetActive(true);
                    break;
            }

            for (int i = 0; i < Pages.Length; i++)
            {
                // Every page of the requested type is activated and every other page is
                // deactivated, so one page shows at a time when types are unique.
                if (Pages[i].type == _pageName)
                {
                    Pages[i].pageObj.SetActive(true);
                }
                else
                {
                    Pages[i].pageObj.SetActive(false);
                }
            }
        }

    }
}
