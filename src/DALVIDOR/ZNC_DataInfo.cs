/*
 * Builds the static text for the four info pages and stores it in pageInfosDic, keyed by PageName.
 * Each DGH_PageInfo carries string arrays for title, tips and body text; the structure page has
 * one body entry per part, and the principle page has an opening entry followed by further
 * entries. InitData has to run before anything reads pageInfosDic, and calling it again replaces
 * the dictionary with fresh objects.
 */
using System.Collections.Generic;

namespace DALVIDOR
{
    public class ZNC_DataInfo
    {
        /// <summary>
        /// Null until InitData runs; readers such as ZNC_UIPage.Start, which takes the structure
        /// page's entry count, need it filled first.
        /// </summary>
        public static Dictionary<string, DGH_PageInfo> pageInfosDic;
        /// <summary>
        /// 数据初始化
        /// </summary>
        public static void InitData()
        {
            // Every array gets at least one entry, even where the text is empty, so index 0 exists
            // for every page.
            DGH_PageInfo info1 = new DGH_PageInfo()
            {
                PageName = "知识介绍",
                TopStr = new string[]
                {
                    "指南车"
                },
                tipsStr = new string[]
                {
                    ""
                },
                mainStr = new string[]
                {
                    "指南车是中国古代的一种运用机械装置指示方向的车辆，也是一种帝王出行的仪仗车辆。历史上的指南车曾经几经毁复，我们现在看到的是王振铎先生于1937年根据北宋时期燕肃的指南车技术复原完成的指南车原型。"
                }
            };

            // The length of this body array becomes structureLen in ZNC_UIPage, so adding or
            // removing an entry changes the previous/next cycle; the same index is also passed to
            // TagManager.ShowTag.
            DGH_PageInfo info2 = new DGH_PageInfo()
            {
                PageName = "结构",
                TopStr = new string[]
                {
                    ""
                },
                tipsStr = new string[]
                {
                    "操作提示：左右切换按钮，可切换知识信息。"
                },
                mainStr = new string[]
                {
                    "【足轮】足轮是指南车着地行驶的车轮，它是构成指南车传动机构的部件之一。根据《宋史•舆服志》对足轮“高六尺，围一丈八尺”的记载，可知足轮的直径大约1.9米，周长大约6米。",
                    "【附轮】附轮固定在指南车的足轮上。附轮直径约76厘米，周长约2.4米。每个附轮上有24个齿，每个齿之间相隔大约9.5厘米。",
                    "【小平轮】两侧的小平轮可以自由地转动，并可以在下方铁坠的带动下沿着柱子上下滑动。小平轮的直径大约38厘米，有12个齿。",
                    "【大平轮】大平轮位于指南车车箱中部位置。大平轮的直径约1.5米，周长约4.7米，它一共有48个齿并且每个齿之间相隔约9.5厘米。足轮之间的间距和大平轮的直径是相等的。",
                    "【滑轮】两只滑轮各悬吊一只小平轮，并用绳索和车辕末端相连。",
                    "【车辕】车辕是调整指南车的前进方向的结构。",
                    "【轴】轴立在指南车车箱的中部位置，由车辕带动旋转。它的高度约2.5米，直径约为9.5厘米。",
                    "【木人】木人在指南车中心的轴上。在使用指南车时，先调整木人使之指向正南方向，之后无论指南车向什么方向行走，木人始终指向南方。"
                }
            };

            // ZNC_UIPage passes 0 to 3 with this page name from its principle and steering
            // handlers, which matches the four body entries here.
            DGH_PageInfo info3 = new DGH_PageInfo()
            {
                PageName = "原理",
                TopStr = new string[]
                {
                    ""
                },
                tipsStr = new string[]
                {
                    "操作说明：1、左右方向调整指南车的转向；2、向前使指南车前进。"
                },
                mainStr = new string[]
                {
                    "与指南针利用磁现象指示方位不同，指南车虽然也能够始终指向南方，但却是通过各种机械装置实现的。那么，这些机械装置是如何运作才能让木人始终指南的呢？试着操作指南车来揭开其中的奥秘吧！",
                    "指南车保持直行时，绳索拉着的小平轮与附轮互不接触，车轮就不会带动小平轮转动，也就不会将转动传到大平轮上木人，这样木人的指向就不发生改变。",
                    "向左转向时，左足轮原地转动，右足轮绕着左足轮移动。车辕末端右移同时将悬挂着右侧小平轮的绳索放松，使右侧小平轮沿柱子下滑，这样车轮就可以通过小平轮带动大平轮向右转动。指南车自身转动的角度与大平轮反向转动的角度正好相抵，木人指向不变。",
                    "向右转向时，右足轮原地转动，左足轮绕着右足轮移动。车辕末端左移同时将悬挂着左侧小平轮的绳索放松，使左侧小平轮沿柱子下滑，这样车轮就可以通过小平轮带动大平轮向左转动。指南车自身转动的角度与大平轮反向转动的角度正好相抵，木人指向不变。"
                }
            };

            DGH_PageInfo info4 = new DGH_PageInfo()
            {
                PageName = "组装",
                TopStr = new string[]
                {
                    ""
                },
                tipsStr = new string[]
                {
                    ""
                },
                mainStr = new string[]
                {
                    "这是整个指南车的组装和拆解动画，看看它是由什么部件组成的。点击“自己拼装”就可以动手组装了，拖动部件到正确位置，完成指南车的组装吧。"
                }
            };
            // Dictionary.Add throws on a repeated key, so every PageName must be distinct; the UI
            // looks pages up by these exact strings.
            pageInfosDic = new Dictionary<string, DGH_PageInfo>();
            pageInfosDic.Add(info1.PageName, info1);
            pageInfosDic.Add(info2.PageName, info2);
            pageInfosDic.Add(info3.PageName, info3);
            pageInfosDic.Add(info4.PageName, info4);
        }
    }
}
