/*
 * Builds the static page-text dictionary the UI reads. It holds three pages keyed by their
 * PageName, each with title, tip and main string arrays. InitData must run before anything reads
 * pageInfosDic; DGH_StartApp calls it before showing the UI, and DGH_UIPage.Start reads the
 * structure entry.
 */
using System.Collections.Generic;
using UnityEngine;


public class DGH_InfoData
{
    /// <summary>
    /// Keys are the PageName strings, which must match the names panels and callers use.
    /// </summary>
    public static Dictionary<string, DGH_PageInfo> pageInfosDic = new Dictionary<string, DGH_PageInfo>();

    public static void InitData()
    {
        // The intro page has one entry in each array, and its title is the only non-empty TopStr.
        DGH_PageInfo _starPage = new DGH_PageInfo()
        {
            PageName = "知识介绍",
            TopStr = new string[] { "倒灌壶" },
            tipsStr = new string[] { "" },
            mainStr = new string[] { "倒灌壶始于宋、辽时期，流行于清代，是我国古代的一种特制酒壶。倒灌壶是一种非常有趣的实用酒器，壶盖与壶身设计制作为一体，根本无法打开，那么它是如何装酒的呢？这只神秘的壶中又到底藏有什么样“暗道机关”呢？" }
        };

        // Five main entries. The structure pages step through them in this order with wraparound,
        // the same indices are passed to TagManager.ShowTag, and the page counter shows their
        // count as the total.
        DGH_PageInfo _structurePage = new DGH_PageInfo()
        {
            PageName = "结构",
            TopStr = new string[] { "" },
            tipsStr = new string[] { "操作提示：左右切换按钮，可切换知识信息。" },
            mainStr = new string[] {
                "【壶盖】壶盖是一个不能打开的虚设盖。所以比我们日常生活中常用的壶密封得更加严实，酒在里面不容易挥发，灰尘也不能落入，因此更加卫生。",
                "【壶嘴】壶嘴是倒灌壶中液体的出口。当想要倒出壶中液体时，只需将壶身向壶嘴一侧倾斜，便可以倾倒出液体了。",
                "【梅花孔】壶底有一个梅花形的小孔，向壶中装酒时，先将壶体倒置，然后将酒从这个小孔灌进去。",
                "【通心管】通心管的底部连接壶底梅花形小孔，上端则高于壶中的酒面，这样倒灌壶正置时壶底的小孔也不会把酒露出来。",
                "【隔水管】隔水管在壶嘴处，确保向壶中注酒时酒不会从壶嘴溢出。"  }
        };


        // Four main entries, one tips entry and an empty title.
        DGH_PageInfo _principlePage = new DGH_PageInfo()
        {
            PageName = "原理",
            TopStr = new string[] { "" },
            tipsStr = new string[] { "" },
            mainStr = new string[] {
                "向壶内注酒时，需要将壶体倒置然后从壶底的小孔注入。通过点击左侧按钮，调整壶体的倾角；点击右侧按钮，往壶中注酒。" ,
                "点击右侧按钮注酒,在向壶中注酒时，如果有酒从壶嘴处流出，则表明酒已灌满，因为这时壶中的酒面已经超过了与壶口相连的隔水管的高度。",
                "将壶翻转过来后，液面高度低于壶口和通心管的高度，所以酒就不会流出来，这也正是倒灌壶的神奇之处。",
                "将倒灌壶向前倾，此时的页面高度超过了壶口但并没有超过通心管的高度；所以酒只会从壶嘴出流出来。"}
        };


        // Clear comes first because Dictionary.Add throws on a duplicate key, so a second InitData
        // call would otherwise fail.
        pageInfosDic.Clear();
        pageInfosDic.Add(_starPage.PageName, _starPage);
        pageInfosDic.Add(_structurePage.PageName, _structurePage);
        pageInfosDic.Add(_principlePage.PageName, _principlePage);
    }
}
