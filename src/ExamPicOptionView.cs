/*
 * Fills a fixed set of picture option views from a question's options and locks them all once one
 * is clicked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ExamPicOptionView : MonoBehaviour
{
    public List<ExamPicItemView> mList;

    private Action<int, int> clickListener;

    public void init(List<optionItem> list, Action<int, int,bool,string> clickListener,bool replay,int checkedid)
    {
        foreach (var item in mList)
        {
            item.preinit();
        }

        // list must have no more entries than mList, or the indexing throws. Spare views stay
        // blank and disabled from preinit.
        for (int i = 0; i < list.Count; i++)
        {
            mList[i].init(list[i], clickListener, setAllChoseEnable, replay, checkedid);
        }
    }


    void setAllChoseEnable()
    {
        for (int i = 0; i < mList.Count; i++)
        {
            mList[i].userHasChecked();
        }
    }
}
