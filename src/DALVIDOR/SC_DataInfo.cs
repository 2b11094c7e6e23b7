/*
 * Builds the static text table for the four 扇车 pages, keyed by page name. Each entry is a
 * DGH_PageInfo whose arrays hold one string per sub-page. pageInfosDic stays null until InitData
 * runs, so InitData must be called before anything reads it. Calling InitData again replaces the
 * table with fresh entries.
 */
using System.Collections.Generic;

namespace DALVIDOR
{
    /// <summary>
    /// 扇车四个页面的文案，按页面名称索引，同 ZNC_DataInfo
    /// </summary>
    public class SC_DataInfo
    {
        /// <summary>
        /// Null until InitData runs; afterwards its keys are exactly the four PageName strings set
        /// below.
        /// </summary>
        public static Dictionary<string, DGH_PageInfo> pageInfosDic;

        /// <summary>
        /// 数据初始化
        /// </summary>
        public static void InitData()
        {
            // The introduction page has a single sub-page, so each of its arrays holds one entry.
            DGH_PageInfo info1 = new DGH_PageInfo()
            {
                PageName = "知识介绍",
                TopStr = new string[] { "扇车" },
                tipsStr = new string[] { "" },
                mainStr = new string[]
                {
                    "知识介绍"
                }
            };

            // SC_UIPage pages through these texts on the structure page.
            DGH_PageInfo info2 = new DGH_PageInfo()
            {
                PageName = "结构",
                TopStr = new string[] { "" },
                tipsStr = new string[] { "操作提示：左右切换按钮，可切换知识信息。" },
                mainStr = new string[]
                {
                    "【漏斗】",
                    "【风箱】",
                    "【扇叶】",
                    "【摇柄】",
                    "【出粮口】",
                    "【出风口】"
                }
            };

            // Index 0 to 3 follow the wind bands of SC_UIPage: none, weak, normal, strong.
            DGH_PageInfo info3 = new DGH_PageInfo()
            {
                PageName = "小游戏",
                TopStr = new string[] { "" },
                tipsStr = new string[] { "操作提示：点击“增加风力”摇动扇车，打开漏斗让稻谷落下，把风力保持在正常范围内。" },
                mainStr = new string[]
                {
                    "小游戏",
                    "小游戏",
                    "小游戏",
                    "小游戏"
                }
            };

            // The assembly page likewise has one sub-page and an empty tip.
            DGH_PageInfo info4 = new DGH_PageInfo()
            {
                PageName = "组装",
                TopStr = new string[] { "" },
                tipsStr = new string[] { "" },
                mainStr = new string[]
                {
                    "组装"
                }
            };
            // A new dictionary is created before the adds, so repeated InitData calls never hit
            // the duplicate-key exception that Add throws.
            pageInfosDic = new Dictionary<string, DGH_PageInfo>();
            pageInfosDic.Add(info1.PageName, info1);
            pageInfosDic.Add(info2.PageName, info2);
            pageInfosDic.Add(info3.PageName, info3);
            pageInfosDic.Add(info4.PageName, info4);
        }
    }
}
