/*
 * Builds the texts for the plough's four pages and stores them in a static dictionary keyed by
 * page name. Each page holds a top line, a tip line and an array of main texts; the structure page
 * has one main text per part. InitData must run before InfosDic is read, and every call replaces
 * the dictionary with a new one.
 */
using System.Collections.Generic;

namespace DALVIDOR
{
    /// <summary>
    /// 曲辕犁四个页面的文案，按页面名称索引，同 ZNC_DataInfo
    /// </summary>
    public class QYL_DataInfo
    {
        /// <summary>
        /// Stays null until InitData runs.
        /// </summary>
        public static Dictionary<string, DGH_PageInfo> InfosDic;

        /// <summary>
        /// 数据初始化
        /// </summary>
        public static void InitData()
        {
            // PageName is both the page's label and its key, so the four names have to be
            // different.
            DGH_PageInfo info1 = new DGH_PageInfo()
            {
                PageName = "知识介绍",
                TopStr = new string[] { "曲辕犁" },
                tipsStr = new string[] { "" },
                mainStr = new string[]
                {
                    "知识介绍"
                }
            };

            // QYL_UIPanel pages through these texts on the structure page.
            DGH_PageInfo info2 = new DGH_PageInfo()
            {
                PageName = "结构",
                TopStr = new string[] { "" },
                tipsStr = new string[] { "操作提示：左右切换按钮，可切换知识信息。" },
                mainStr = new string[]
                {
                    "【犁铧】",
                    "【犁壁】",
                    "【犁底】",
                    "【犁箭与犁评】",
                    "【犁辕】",
                    "【犁梢】",
                    "【犁槃】"
                }
            };

            DGH_PageInfo info3 = new DGH_PageInfo()
            {
                PageName = "操作",
                TopStr = new string[] { "" },
                tipsStr = new string[] { "操作提示：观看耕牛拉动曲辕犁耕地的过程。" },
                mainStr = new string[]
                {
                    "操作"
                }
            };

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
            // A new dictionary is made on every call, so calling InitData again does not throw on
            // duplicate keys.
            InfosDic = new Dictionary<string, DGH_PageInfo>();
            InfosDic.Add(info1.PageName, info1);
            InfosDic.Add(info2.PageName, info2);
            InfosDic.Add(info3.PageName, info3);
            InfosDic.Add(info4.PageName, info4);
        }
    }
}
