/*
 * Supplies text items from mitemArray to a scrolling list that wraps indices, and records the text
 * of whichever item the list snaps to as CurSelected. Awake registers the item getter and the snap
 * callback, and resetValue clears the selection and rebuilds the list from its first index.
 */
using SuperScrollView;
using UnityEngine;
using UnityEngine.UI;

public class ChemistryItemCheck : MonoBehaviour
{
    
    public string CurSelected=>mCurSelected;//选择了的
    string mCurSelected="";


    public LoopListView2 mLoopListView;
    public string[] mitemArray;


    void Awake()
    {
        // The getter accepts negative as well as positive indices and wraps both onto mitemArray.
        mLoopListView.InitListView(-1, OnGetItemByIndexForMonth);
        mLoopListView.mOnSnapNearestChanged = OnMonthSnapTargetChanged;
    }

    LoopListViewItem2 OnGetItemByIndexForMonth(LoopListView2 listView, int index)
    {
        LoopListViewItem2 item = listView.NewListViewItem("ItemPrefab1");
        
        Text itemScript = item.GetComponent<Text>();
        if (item.IsInitHandlerCalled == false)
        {
            item.IsInitHandlerCalled = true;
        }
        int icount = 1;//一圈下的tranform数量
        // mitemArray must not be empty, because a length of zero makes the modulo below throw
        // DivideByZeroException.
        int totalCount = mitemArray.Length;
        int itemIndex = 0;
        if (index >= 0)
        {
            itemIndex = index % totalCount;
        }
        else
        {
            // Negative indices wrap from the end. With 5 items, index -1 gives 5 + 0 - 1 = 4,
            // index -2 gives 5 + (-1) - 1 = 3, and index 7 above gives 2. Adding icount and then
            // subtracting it leaves the index unchanged.
            itemIndex = (totalCount + (index + 1) % totalCount - 1);
        }
        itemIndex = itemIndex + icount;
        itemScript.text=mitemArray[itemIndex-1];

        return item;

    }

    void OnMonthSnapTargetChanged(LoopListView2 listView, LoopListViewItem2 item)
    {
        int itemIndex = listView.GetIndexInShownItemList(item);
        // An item that is not in the shown list leaves the previous selection in place.
        if(itemIndex<0)
        {
            return;
        }
        Text itemScript = item.GetComponent<Text>();
        mCurSelected=itemScript.text;
        OnListViewSnapTargetChanged(listView, itemIndex);
    }
    void OnListViewSnapTargetChanged(LoopListView2 listView, int targetIndex)
    {
        int count = listView.ShownItemCount;
        for (int i = 0; i < count; ++i)
        {
            LoopListViewItem2 item = listView.GetShownItemByIndex(i);
            Text itemScript = item.GetComponent<Text>();
        }
    }

    public void resetValue(){
        mCurSelected="";
        mLoopListView.SetListItemCount(mitemArray.Length,true);
        mLoopListView.RefreshAllShownItem();
        mLoopListView.ResetListView(true);
        mLoopListView.RefreshAllShownItemWithFirstIndex(0);
    }
}
