/*
 * Shows book resources as horizontally paged cards in a SuperScrollView LoopListView2. initData
 * stores the data and click callback, works out the page count and starts the list once. The list
 * then calls OnGetItemByIndex for each page it shows, which fills a pooled page item's slots from
 * the shared mdatas. OnEndDrag picks the page to snap to from the drag speed and the nearest
 * page's position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using SuperScrollView;

public class BookPageViewManager : MonoBehaviour
{
    public LoopListView2 mLoopListView;

    List<BookResourceItemBean> mdatas = new List<BookResourceItemBean>();

    private Action<BookResourceItemBean> clickHandler;
    private bool init;

    private int mPageCount = 0;
    void Start()
    {
    }
    
    
    
    private void OnSnapNearestChanged(LoopListView2 listView, LoopListViewItem2 item)
    {
    }
    
    public void initData(List<BookResourceItemBean> datas, Action<BookResourceItemBean> click)
    {
        // Only the first call takes effect; later calls keep the old data and handler.
        if (init)
        { 
            return;
        }

        clickHandler = click;
        mdatas = datas;
        // Rounds up to whole pages of eight: 16 entries give 2 pages, 17 give 3, and 0 give 0.
        if (datas.Count % 8 == 0)
        {
            mPageCount = datas.Count / 8;
        }
        else
        {
            mPageCount = datas.Count / 8 + 1;
        }
        
        
        
        PublicFunction.Log("pagecount:" + mPageCount + "   size:" + datas.Count);
        LoopListViewInitParam param = LoopListViewInitParam.CopyDefaultInitParam();
        param.mSnapVecThreshold = 99999;
        mLoopListView.mOnBeginDragAction = OnBeginDrag;
        mLoopListView.mOnDragingAction = OnDraging;
        mLoopListView.mOnEndDragAction = OnEndDrag;
        mLoopListView.mOnSnapNearestChanged = OnSnapNearestChanged;
        
        mLoopListView.InitListView(mPageCount, OnGetItemByIndex, param);
        init = true;
    }
    
    LoopListViewItem2 OnGetItemByIndex(LoopListView2 listView, int pageIndex)
    {
        if (pageIndex < 0 || pageIndex >= mPageCount)
        {
            return null;
        }

        // Page items are pooled, so this may return a recycled item still showing another page.
        LoopListViewItem2 item =  listView.NewListViewItem("ItemPrefab1");
        BookResouceListItem resouceListItem = item.GetComponent<BookResouceListItem>();
         
        // init appends to mElemItemList, so the flag keeps a reused item from building its slot
        // list twice.
        if (item.IsInitHandlerCalled == false)
        {
            item.IsInitHandlerCalled = true;
            resouceListItem.init();
        }
        

        //显示正常页面
        List<BookResourceItemEle> itemEleList = resouceListItem.mElemItemList;
        int itemCount = itemEleList.Count;
        // The offset uses the prefab's slot count, while the page count assumes eight, so the two
        // agree only when the prefab has eight children; with eight slots, page 2 starts at entry
        // 16.
        int picBeginIndex = pageIndex * itemCount;

        int j = 0;
        for (; j < itemCount; j++)
        {
            PublicFunction.Log("picBeginIndex " + picBeginIndex +  "   picBeginIndex+i:" + (picBeginIndex+j));
            // A partial last page stops here; with 17 entries, page 2 fills one slot.
            if (picBeginIndex + j >= mdatas.Count)
            {
                break;
            }
            
            BookResourceItemBean itemData = mdatas[picBeginIndex + j];
            // A null entry also ends the page, so the slots after it are hidden.
            if (itemData == null)
            {
                break;
            }
            
            BookResourceItemEle ele = itemEleList[j];

            // The label is the one-based position over the total; slot index 2 on page 1 with 20
            // entries shows "11/20".
            ele.setImg(itemData, (picBeginIndex+j+1) + "/" + mdatas.Count);
            // Clearing first stops listeners from stacking up when the item is reused; the lambda
            // captures this slot's entry.
            ele.clickBtn.onClick.RemoveAllListeners();
            ele.clickBtn.onClick.AddListener(() => { clickHandler?.Invoke(itemData); });
        }

        if (j < itemCount)
        {
            for (; j < itemCount; j++)
            {
                itemEleList[j].mRootObj.SetActive(false);
            }
            
        }

        return item;
    }

    
    
    
    
    void OnBeginDrag()
    {
    }

    void OnDraging()
    {
    }
    
    void OnEndDrag()
    {
        float velocity = mLoopListView.ScrollRect.velocity.x;
        int curSnapNearestItemIndex = mLoopListView.CurSnapNearestItemIndex;
        LoopListViewItem2 item = mLoopListView.GetShownItemByItemIndex(curSnapNearestItemIndex);
        // If the nearest page is not on screen, the pending snap data is cleared and no target is
        // set.
        if (item == null)
        {
            mLoopListView.ClearSnapData();
            return;
        }

        // Slow drags, under 50 units per second, settle on the nearest page.
        if (Mathf.Abs(velocity) < 50)
        {
            mLoopListView.SetSnapTargetItemIndex(curSnapNearestItemIndex);
            return;
        }

        // The nearest page's left-top corner in viewport space tells which side of the viewport
        // edge it sits on.
        Vector3 offset = mLoopListView.GetItemCornerPosInViewPort(item, ItemCornerEnum.LeftTop);
        // A corner at x 30 with positive velocity targets the previous page; with negative
        // velocity it targets the same page.
        if (offset.x > 0)
        {
            if (velocity > 0)
            {
                mLoopListView.SetSnapTargetItemIndex(curSnapNearestItemIndex-1);
            }
            else
            {
                mLoopListView.SetSnapTargetItemIndex(curSnapNearestItemIndex);
            }
        }
        else if (offset.x < 0)
        {
            if (velocity > 0)
            {
                mLoopListView.SetSnapTargetItemIndex(curSnapNearestItemIndex);
            }
            else
            {
                mLoopListView.SetSnapTargetItemIndex(curSnapNearestItemIndex+1);
            }
        }
        else
        {
            // When the corner is exactly aligned, direction alone decides: previous for positive
            // velocity, next for negative.
            if (velocity > 0)
            {
                mLoopListView.SetSnapTargetItemIndex(curSnapNearestItemIndex-1);
            }
            else
            {
                mLoopListView.SetSnapTargetItemIndex(curSnapNearestItemIndex+1);
            }
        }
    }    
    
    
}
