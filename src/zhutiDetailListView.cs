/*
 * Shows a list of BookResourceItemBean entries as a LoopListView2 of rows, each holding three
 * tiles. initListView() stores the data and click handler and sets the row count. The list then
 * calls OnGetItemByIndex for each visible row to bind its tiles. curClickedName holds the selected
 * name; setListCurClickName() followed by refresh() redraws the highlighted tile.
 */
using DG.Tweening;
using Newtonsoft.Json.Linq;
using SuperScrollView;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class zhutiDetailListView : MonoBehaviour
{
    //气泡数据
    List<BookResourceItemBean> mGridViewDatas  = new  List<BookResourceItemBean>();
    //Loop List View 组件引用
    public LoopListView2 mLoopListView;
    //气泡总数
    int mItemTotalCount ;
    const int mItemCountPerRow =3;
    Action<BookResourceItemBean> clickhandler;
    string curClickedName;

    void Start()
    {
    }

    public void setListCurClickName(string name){
        curClickedName = name;
    }

    /// <summary>
    /// Replaces the data and selects the first entry by name. Null data builds an empty list.
    /// </summary>
    public void initListView(List<BookResourceItemBean> data, Action<BookResourceItemBean> clickhandler) 
    {
        mGridViewDatas = data;
        if(data!=null&&data.Count>0){
            curClickedName = data[0].name;
        }
        this.clickhandler = clickhandler;
        // Rows round up: 7 entries give 7/3 = 2 with remainder 1, so 3 rows.
        mItemTotalCount = mGridViewDatas != null ? mGridViewDatas.Count : 0;
        int row= mItemTotalCount / mItemCountPerRow;
        if (mItemTotalCount % mItemCountPerRow > 0)
        {
            row++;
        }
        mLoopListView.InitListView(row, OnGetItemByIndex);
    }
	
	public void refresh(){
		 mLoopListView.RefreshAllShownItem();
	}

    //根据index 创建气泡，每一个item包含3个气泡
    LoopListViewItem2 OnGetItemByIndex(LoopListView2 listView, int rowIndex)
    {
        if (rowIndex < 0 || rowIndex > mGridViewDatas.Count)
        {
            return null;
        }
        LoopListViewItem2 item = listView.NewListViewItem("RowPrefab");
        zhutiDetailViewInit bubbleItemList = item.GetComponent<zhutiDetailViewInit>();
        // Row prefabs are reused, so the tiles' listeners are added only the first time a row
        // instance is handed out.
        if (item.IsInitHandlerCalled == false)
        {
            item.IsInitHandlerCalled = true;
            bubbleItemList.init();
        }
        int start = rowIndex * mItemCountPerRow;
        for (int c = 0; c < mItemCountPerRow; ++c)
        {
            int itemIndex = start + c;
            // Slots past the last entry in the final row are hidden, e.g. with 7 entries row 2
            // shows only index 6.
            if (itemIndex >= mItemTotalCount)
            {
                bubbleItemList.mlist[c].gameObject.SetActive(false);
                continue;
            }
            var  bean = mGridViewDatas[itemIndex];
			if (bean!=null)
            {
                 bubbleItemList.mlist[c].gameObject.SetActive(true);
                //设置气泡数值和背景色
                bubbleItemList.mlist[c].setClickHandler(clickhandler);
                bubbleItemList.mlist[c].initData(bean,curClickedName);	
                // The label shows the 1-based position over the total, e.g. index 6 of 7 gives
                // 7/7.
                bubbleItemList.mlist[c].numText.text = (itemIndex+1)+"/"+mGridViewDatas.Count;
            }
			else{
				  bubbleItemList.mlist[c].gameObject.SetActive(false);
			}
            
        }
        return item;
    }
   
}
