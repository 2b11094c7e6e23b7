/*
 * Builds the cup lesson's page texts and stores them in the static pageInfosDic, keyed by each
 * page's PageName: "知识介绍", "结构" and "原理". Each DGH_PageInfo holds heading, tips and main-text
 * arrays; the structure page has four main entries and the principle page three, read by index.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DALVIDOR {
    /// <summary>
    /// Has static members only; every reader shares the data through pageInfosDic.
    /// </summary>
    public class GDB_InfoData {
        public static Dictionary<string, DGH_PageInfo> pageInfosDic = new Dictionary<string, DGH_PageInfo>();

        public static void InitData() {
            //知识介绍界面：
            DGH_PageInfo _lowIntruction = new DGH_PageInfo() {
                PageName = "知识介绍",
                TopStr = new string[] { "公道杯" },
                tipsStr = new string[] { "" },
                mainStr = new string[] {
                    "公道杯是古代汉族饮酒用的瓷制品。用这个杯子喝酒不能贪心，如果倒酒的量合适，它就和普通杯子一样，可以正常享用佳酿；但如果倒酒太多，杯子就会把酒都漏光，一滴不剩。相传明太祖朱元璋得此杯宴请大臣时，知晓此杯盛酒最为公道，于是就把它命名成公道杯。"
                }
            };

            //结构界面：
            DGH_PageInfo _structure = new DGH_PageInfo() {
                PageName = "结构",
                TopStr = new string[] { "" },
                tipsStr = new string[] { "操作提示：左右切换按钮，可切换知识信息。" },
                mainStr = new string[] {
                    "【杯身】公道杯的杯身就是用来盛装酒的空间。",
                    "【水流管】公道杯中龙的身体内有一条连接内部与外界的水流管。杯中的液体就是通过水流管排出去的。",
                    "【进水孔】进水口位于杯子的底端，杯中的液体可以通过这个小口进入水流管。",
                    "【排水孔】排水孔是公道杯底部与外界连通的小孔。当杯中的液面到达一定高度后，杯里的液体就会随着水流管从排水孔全部排出。"
                }
            };

            //公道杯原理：
            DGH_PageInfo _lowPrinciple = new DGH_PageInfo() {
                PageName = "原理",
                TopStr = new string[] { "" },
                tipsStr = new string[] { "" },
                mainStr = new string[] {
                    "公道杯的神奇之处就在于盛酒时只能浅平不可过满，满则杯中的酒就会全部漏掉，为什么会出现这种现象呢？我们通过点击右侧按钮来给杯中倒酒，观察酒在杯中是如何变化的。",
                    "随着杯中酒的不断增加，液面的高度也会逐渐上升。水流管中的液面高度与杯中的液面高度保持一致。",
                    "继续往杯中倒酒，水流管中的液面高度越过最高点，此时由于液压和酒自身的所受重力的作用，酒就会从高水位向低水位流动，最终从出排水孔流出。在酒没有完全流出之前，液面高度会一直高于最低点的出水口，所以总会保持一个水位差。这样，整杯酒便会源源不断地流出杯子，仿佛被吸干了一样。"
                }
            };

            // A fresh dictionary is built on each call, so calling InitData again replaces the
            // data instead of Add throwing on duplicate keys; code holding the old dictionary
            // keeps the old data.
            pageInfosDic = new Dictionary<string, DGH_PageInfo>();
            pageInfosDic.Add(_lowIntruction.PageName, _lowIntruction);
            pageInfosDic.Add(_structure.PageName, _structure);
            pageInfosDic.Add(_lowPrinciple.PageName, _lowPrinciple);
        }
    }
}
