using System.Collections.Generic;

namespace DALVIDOR
{
    /// <summary>
    /// 曲辕犁四个页面的文案，按页面名称索引，同 ZNC_DataInfo
    /// </summary>
    public class QYL_DataInfo
    {
        public static Dictionary<string, DGH_PageInfo> InfosDic;

        /// <summary>
        /// 数据初始化
        /// </summary>
        public static void InitData()
        {
            DGH_PageInfo info1 = new DGH_PageInfo()
            {
                PageName = "知识介绍",
                TopStr = new string[] { "曲辕犁" },
                tipsStr = new string[] { "" },
                mainStr = new string[]
                {
                    "曲辕犁出现于唐代，又叫江东犁，唐代陆龟蒙在《耒耜经》中详细记载了它的构造。它把直辕改为曲辕，犁身轻巧，回转方便，还能调节耕地的深浅，是我国耕作农具成熟的标志。"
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
                    "【犁铧】犁铧是安装在犁底前端的铁制尖头，用来破开土壤。",
                    "【犁壁】犁壁装在犁铧上方，能把翻起的土块推向一侧，起到碎土和翻土的作用。",
                    "【犁底】犁底是犁的底座，前端装犁铧，耕地时贴着沟底滑行，使犁保持平稳。",
                    "【犁箭与犁评】犁箭立在犁底上，犁评可以在犁箭上上下移动，用来调节耕地的深浅。",
                    "【犁辕】犁辕做成弯曲的形状，比直辕短而轻，耕牛拉动时转弯灵活，便于在小块田地中耕作。",
                    "【犁梢】犁梢是扶犁人手握的部分，用来掌握犁的方向和平衡。",
                    "【犁槃】犁槃装在犁辕的前端，可以左右转动，套上耕牛后便于回转调头。"
                }
            };

            DGH_PageInfo info3 = new DGH_PageInfo()
            {
                PageName = "操作",
                TopStr = new string[] { "" },
                tipsStr = new string[] { "操作提示：观看耕牛拉动曲辕犁耕地的过程。" },
                mainStr = new string[]
                {
                    "耕牛拉动犁槃，犁辕带动犁身向前，犁铧破开土壤，犁壁把土块翻到一侧。调节犁评的高低，就能改变犁铧入土的深浅。"
                }
            };

            DGH_PageInfo info4 = new DGH_PageInfo()
            {
                PageName = "组装",
                TopStr = new string[] { "" },
                tipsStr = new string[] { "" },
                mainStr = new string[]
                {
                    "这是整个曲辕犁的组装和拆解动画，看看它是由什么部件组成的。点击“自己拼装”就可以动手组装了，拖动部件到正确位置，完成曲辕犁的组装吧。"
                }
            };
            InfosDic = new Dictionary<string, DGH_PageInfo>();
            InfosDic.Add(info1.PageName, info1);
            InfosDic.Add(info2.PageName, info2);
            InfosDic.Add(info3.PageName, info3);
            InfosDic.Add(info4.PageName, info4);
        }
    }
}
