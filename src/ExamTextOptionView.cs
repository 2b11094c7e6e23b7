/*
 * Fills the fixed list of text option views for a question; views beyond the option count stay
 * cleared by preinit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ExamTextOptionView : MonoBehaviour
{
    public List<ExamTextItemView> mList;

    public void init(List<optionItem> list, Action<int, int, bool, string> clickListener,bool replay,int checkedid)
    {
        foreach (var itemView in mList)
        {
            itemView.preinit();
        }
        for (int i = 0; i < list.Count; i++)
        {
            mList[i].init(list[i], clickListener,setAllChoseEnable,replay,checkedid);
        }
    }
    
    /// <summary>
    /// Passed to each item as its clicked callback, so one pick disables every option and marks the
    /// correct one.
    /// </summary>
    void setAllChoseEnable()
    {
        for (int i = 0; i < mList.Count; i++)
        {
            mList[i].userHasChecked();
        }
    }
}
