using System.Collections.Generic;

namespace DALVIDOR
{
    /// <summary>
    /// 扇车四个页面的文案，按页面名称索引，同 ZNC_DataInfo
    /// </summary>
    public class SC_DataInfo
    {
        public static Dictionary<string, DGH_PageInfo> pageInfosDic;

        /// <summary>
        /// 数据初始化
        /// </summary>
        public static void InitData()
        {
            DGH_PageInfo info1 = new DGH_PageInfo()
            {
                PageName = "知识介绍",
                TopStr = new string[] { "扇车" },
                tipsStr = new string[] { "" },
                mainStr = new string[]
                {
                    "扇车又叫风扇车、飏扇，是我国古代用来清除谷物中糠秕、尘土的农具。早在西汉时期就已出现，元代王祯《农书》中有详细的记载。摇动扇叶产生风，就能把轻的糠秕吹走，留下饱满的谷粒。"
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
                    "【漏斗】漏斗位于扇车的顶部，用来盛放待清理的谷物，底部的闸门可以控制谷物落下的快慢。",
                    "【风箱】风箱是扇车中部的圆形箱体，里面装有扇叶，转动时产生的风从风箱吹向出风口。",
                    "【扇叶】扇叶装在风箱内的转轴上，一般有四到六片，摇动手柄时扇叶随转轴一起转动。",
                    "【摇柄】摇柄连着扇叶的转轴，人力摇动摇柄就能带动扇叶转动，摇得越快风力越大。",
                    "【出粮口】饱满的谷粒较重，穿过风流从出粮口落下，被收集起来。",
                    "【出风口】糠秕、尘土较轻，被风从扇车尾部的出风口吹出。"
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
                    "现在没有风，稻谷和糠秕一起落下，无法把它们分开。试着增加风力吧！",
                    "风力太弱了，只有很轻的尘土被吹走，稻谷里还夹杂着许多糠秕。",
                    "风力正好！饱满的稻谷从出粮口落下，糠秕和尘土从出风口被吹了出去。",
                    "风力太强了，连饱满的稻谷也被吹出了出风口，造成了浪费。"
                }
            };

            DGH_PageInfo info4 = new DGH_PageInfo()
            {
                PageName = "组装",
                TopStr = new string[] { "" },
                tipsStr = new string[] { "" },
                mainStr = new string[]
                {
                    "这是整个扇车的组装和拆解动画，看看它是由什么部件组成的。点击“自己拼装”就可以动手组装了，拖动部件到正确位置，完成扇车的组装吧。"
                }
            };
            pageInfosDic = new Dictionary<string, DGH_PageInfo>();
            pageInfosDic.Add(info1.PageName, info1);
            pageInfosDic.Add(info2.PageName, info2);
            pageInfosDic.Add(info3.PageName, info3);
            pageInfosDic.Add(info4.PageName, info4);
        }
    }
}
