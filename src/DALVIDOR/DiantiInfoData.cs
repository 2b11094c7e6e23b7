/*
 * Builds the text for the elevator info pages. InitData creates four page records, each with a
 * name, top labels, tip lines and body lines, and stores them in the static pageInfosDic keyed by
 * page name. The dictionary stays null until InitData has run, and each call swaps in a freshly
 * built dictionary.
 */
using System.Collections.Generic;

namespace DALVIDOR
{
    public class DiantiInfoData
    {
        public static Dictionary<string, DGH_PageInfo> pageInfosDic;

        //注意用null或者“”表示空字符串时，要为每一个三个空间都赋值
        public static void InitData()
        {
            DGH_PageInfo page1 = new DGH_PageInfo()
            {
                PageName = "知识介绍",
                TopStr = new string[] { "电梯" },
                tipsStr = new string[] { "" },
                mainStr = new string[] { "每一个高层建筑都离不开电梯，电梯的控制系统接收到乘客所选择的楼层信息，控制电梯升降。万一电梯系统故障，电梯的安全制动系统也能充分保障人们的安全。让我们一起来了解一下电梯的运作吧！" }
            };
            // The seven body lines give one part each, and the tip says the left and right buttons
            // step through them.
            DGH_PageInfo page2 = new DGH_PageInfo()
            {
                PageName = "结构",
                TopStr = new string[] { "" },
                tipsStr = new string[] { "操作提示：左右切换按钮，可切换知识信息。" },
                mainStr = new string[] { "【轿厢】轿厢承载乘客或货物，是我们日常生活中最熟悉的电梯部分。",
                "【曳引绳】曳引绳通常是几根结实的钢丝绳，连接着轿厢和对重，通过电动机的转动曳引电梯升降。",
                "【对重】对重通过曳引绳与轿厢相连接，用来提供轿厢所必需的的动力的物体，其重量通常是满载升降机重量的一半。",
                "【电动机】电动机为电梯的运作提供动力。",
                "【电磁制动器】电磁制动器是位于电梯顶部的安全制动装置，在电动机工作时通电松闸，滑轮转动，电梯正常运行，在电动机断电时失电抱闸，使电梯紧急停止。",
                "【安全钳】安全钳位于电梯轿厢下方，当电梯到达楼层时，安全钳抱住导轨，保证轿厢的位置和稳定。",
                "【缓冲器】缓冲器位于电梯底坑，万一发生故障，电梯轿厢高速降落至底部时，减缓乘梯人员所受伤害。"}
            };
            DGH_PageInfo page3 = new DGH_PageInfo()
            {
                PageName = "运作",
                TopStr = new string[] { "" },
                tipsStr = new string[] { "" },
                mainStr = new string[] { "电动机通电运作，电磁制动器通电不再抱闸，对重下降，电梯上升。电梯停止时，电动机断电停止运作，电磁制动器抱闸刹车，轿厢停止上升，安全钳夹住导轨保障电梯稳定，电梯门打开。",
                "电动机通电运作，电磁制动器通电不再抱闸，对重上升，电梯下降。电梯停止时，电动机断电停止运作，电磁制动器抱闸刹车，轿厢停止下降，安全钳夹住导轨保障电梯稳定，电梯门打开。",
                "现在电梯正处于一层，电磁制动器和电动机断电，安全闸抱住导轨，电梯稳定停止，请选择你想要前往的楼层。"}
            };
            // The arrays on this page differ in length (three labels, two tips, four body lines),
            // so an index that is valid for one array is not always valid for another.
            DGH_PageInfo page4 = new DGH_PageInfo()
            {
                PageName = "安全制动",
                TopStr = new string[] { "电磁制动","安全钳","缓冲器" },
                tipsStr = new string[] { "操作提示：点击通电，观察电梯运作过程电磁制动器的状态。",
                "操作提示：点击断电，观察电梯停止过程电磁制动器的状态。"},
                mainStr = new string[] { "电磁制动器是位于轿厢顶部的安全制动装置，通电时电磁制动器产生磁力，使制动瓦块张开，停止抱闸。",
                "如果停电，电磁制动器的磁力消失，制动瓦块在弹簧作用下抱闸，电梯停止运作。另一方面如果电梯运转过快，制动瓦块所受到的离心力也会使它抱闸，使电梯停止，保证乘梯安全。",
                "当电梯失控下落的瞬间，轿厢的重量促使安全钳的连杆运转，从而带动制动瓦块抱住电梯运行轨道，在一瞬间阻止轿厢降落。",
                "万一电梯失控下降且安全钳失去作用，也不必担心，因为我们还有位于电梯底部的缓冲器，可以降低下落速度，避免乘梯人员受到伤害。"}
            };

            // Add throws ArgumentException on a duplicate key, so the four PageName values must
            // stay distinct.
            Dictionary<string, DGH_PageInfo> dic = new Dictionary<string, DGH_PageInfo>();
            dic.Add(page1.PageName, page1);
            dic.Add(page2.PageName, page2);
            dic.Add(page3.PageName, page3);
            dic.Add(page4.PageName, page4);

            // The field is assigned only after every Add has succeeded, so a build that throws
            // leaves the earlier dictionary in place.
            pageInfosDic = dic;
        }
    }
}
