/*
 * Shows a two-column grid of topic entries in a recycling list, with a pull-down-to-refresh tip in
 * list row 0. Dragging the content past the tip height moves the state from None to WaitRelease.
 * Releasing there switches to WaitLoad and asks dataSource for data. requestDataOver stores the
 * reply and shows the Loaded tip for 0.7 seconds, after which Update collapses the tip back to
 * None. The list's row count is the data rows rounded up plus the one tip row, and data rows are
 * shifted by extraGroup when rows are mapped to entries.
 */
using System;
using System.Collections.Generic;
using SuperScrollView;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class ZhuTiPullDownRefreshListView : MonoBehaviour
{
    /// <summary>
    /// The number of leading rows reserved for the loading tip; data rows start after it.
    /// </summary>
    int extraGroup = 1;
    /// <summary>
    /// The height of the tip row when shown, and also the pull distance beyond which a release
    /// triggers a refresh.
    /// </summary>
    float mLoadingTipItemHeight = 120;

    /// <summary>
    /// The seconds left to show the Loaded message; Update counts it down.
    /// </summary>
    float mDataLoadedTipShowLeftTime;
    LoadingTipStatus mLoadingTipStatus = LoadingTipStatus.WaitLoad;

    List<zhuTiBean> mGridViewDatas = new List<zhuTiBean>();

    public ZhuTiDataSource dataSource;

    void Start()
    {
        mLoopListView.mOnBeginDragAction = OnBeginDrag;
        mLoopListView.mOnDragingAction = OnDraging;
        mLoopListView.mOnEndDragAction = OnEndDrag;
        initListView();
    }

    void Update()
    {
        // There is nothing to update until the list has laid out at least one item.
        if (mLoopListView.ShownItemCount == 0)
        {
            return;
        }
        if (mLoadingTipStatus == LoadingTipStatus.Loaded)
        {
            mDataLoadedTipShowLeftTime -= Time.deltaTime;
            if (mDataLoadedTipShowLeftTime <= 0)
            {
                mLoadingTipStatus = LoadingTipStatus.None;
                LoopListViewItem2 item = mLoopListView.GetShownItemByItemIndex(0);
                if (item == null)
                {
                    return;
                }
                // The status is already None here, so UpdateLoadingTip hides the tip and shrinks
                // it to zero height; OnItemSizeChanged then lays out row 0 again so the following
                // rows move up.
                UpdateLoadingTip(item);
                item.CachedRectTransform.anchoredPosition3D = new Vector3(0, -mLoadingTipItemHeight, 0);
                mLoopListView.OnItemSizeChanged(0);
            }
        }
    }

    public LoopListView2 mLoopListView;
    int mItemTotalCount;
    const int mItemCountPerRow = 2;


    void initListView()
    {
        mItemTotalCount = mGridViewDatas.Count;
        // Rounds up to whole rows: 5 entries give 3 rows, and with the tip row the list is told it
        // has 4.
        int n = mItemTotalCount / mItemCountPerRow;
        if (mItemTotalCount % mItemCountPerRow > 0)
        {
            n++;
        }
        mLoopListView.InitListView(n + extraGroup, OnGetItemByIndex);
    }

    bool isDraging;

    public void refreshAll()
    {
        mLoadingTipStatus = LoadingTipStatus.WaitLoad;
        dataSource.requestData();
    }

    public void requestDataOver(List<zhuTiBean> bs)
    {

        // Replaces the list reference outright; mItemTotalCount keeps the old count until
        // notifyDataHasChanged runs.
        mGridViewDatas = bs;
        OnDataSourceRefreshFinished();
        // OnDataSourceRefreshFinished already resizes the list when a refresh was pending, which
        // updates mItemTotalCount; this check resizes it when the reply arrives in any other state
        // and the count differs.
        if (mItemTotalCount != mGridViewDatas.Count)
        {
            notifyDataHasChanged();
        }
    }


    /// <summary>
    /// Converts an entry index into its list row. Entry 0 becomes 1, which rounds up to 1, and
    /// subtracting one gives data row 0, so the panel moves to list row 1. Entry 3 becomes 4, which
    /// gives 2 and then 1, landing on list row 2. A negative index is treated as 0.
    /// </summary>
    public void moveToIndex(int itemIndex, int tabIndex)
    {
        if (itemIndex < 0)
        {
            itemIndex = 0;
        }
        itemIndex++;
        int n = itemIndex / mItemCountPerRow;
        if (itemIndex % mItemCountPerRow > 0)
        {
            n++;
        }
        if (n > 0)
        {
            n--;
        }
        mLoopListView.MovePanelToItemIndex(n + extraGroup, 0);
    }

    LoopListViewItem2 OnGetItemByIndex(LoopListView2 listView, int rowIndex)
    {
        if (rowIndex < 0 || rowIndex > mGridViewDatas.Count)
        {
            return null;
        }

        LoopListViewItem2 item = null;

        // Row 0 is always the loading tip; it is built from its own prefab and styled for the
        // current status.
        if (rowIndex == 0)
        {
            item = listView.NewListViewItem("ItemPrefab0");
            UpdateLoadingTip(item);
            return item;
        }
        rowIndex -= extraGroup;
        item = listView.NewListViewItem("RowPrefab");
        ZhuTiListViewInit itemScript = item.GetComponent<ZhuTiListViewInit>();

        // Row objects are reused, so Init runs only the first time a given object is handed out.
        if (item.IsInitHandlerCalled == false)
        {
            item.IsInitHandlerCalled = true;
            itemScript.Init();
        }

        //rowIndex行   itemIndex第几个项目

        for (int i = 0; i < mItemCountPerRow; ++i)
        {
            // Row r holds entries 2r and 2r+1. A slot past the end of the data, or one whose entry
            // is null, is hidden, so an odd final entry leaves the right slot empty.
            int itemIndex = rowIndex * mItemCountPerRow + i;

            if (itemIndex >= mItemTotalCount)
            {
                itemScript.mItemList[i].gameObject.SetActive(false);
                continue;
            }
            zhuTiBean itemdata = mGridViewDatas[itemIndex];
            if (itemdata == null)
            {
                itemScript.mItemList[i].gameObject.SetActive(false);
                continue;
            }
            itemScript.mItemList[i].gameObject.SetActive(true);
            itemScript.mItemList[i].initData(itemdata);
        }
        return item;
    }

    void OnDataSourceRefreshFinished()
    {
        if (mLoopListView.ShownItemCount == 0)
        {
            return;
        }
        // Only a refresh started by this view (status WaitLoad) shows the success tip, and it
        // starts the 0.7 s timer that Update consumes.
        if (mLoadingTipStatus == LoadingTipStatus.WaitLoad)
        {
            mLoadingTipStatus = LoadingTipStatus.Loaded;
            mDataLoadedTipShowLeftTime = 0.7f;
            LoopListViewItem2 item = mLoopListView.GetShownItemByItemIndex(0);
            if (item == null)
            {
                // The tip row is not on screen, but the row count is still refreshed for the new
                // data.
                notifyDataHasChanged();
                return;
            }
            UpdateLoadingTip(item);
            notifyDataHasChanged();
        }
    }

    void OnBeginDrag()
    {
        isDraging = true;
    }

    void OnDraging()
    {
        if (mLoopListView.ShownItemCount == 0)
        {
            return;
        }
        // Pull handling runs only while idle or already armed; during loading or the success
        // message, dragging leaves the tip alone.
        if (mLoadingTipStatus != LoadingTipStatus.None && mLoadingTipStatus != LoadingTipStatus.WaitRelease)
        {
            return;
        }

        LoopListViewItem2 item = mLoopListView.GetShownItemByItemIndex(0);
        if (item == null)
        {
            return;
        }
        Vector3 pos = mLoopListView.ScrollRect.content.anchoredPosition3D;
        // Content y goes negative as the list is pulled down. Between -120 and -140 the first
        // image shows, down to -160 the second, and down to -180 the third; beyond -180 the images
        // stay as last set.
        if (pos.y < -mLoadingTipItemHeight)
        {
            ListItem0 rectTransform = item.GetComponent<ListItem0>();
            if (pos.y > (-mLoadingTipItemHeight - 20))
            {
                if (rectTransform != null)
                {
                    rectTransform.startImg.SetActive(true);
                    rectTransform.waitRefreshImg.SetActive(false);
                    rectTransform.waitRefreshImg2.SetActive(false);
                }
            }
            else if (pos.y > (-mLoadingTipItemHeight - 40))
            {
                if (rectTransform != null)
                {
                    rectTransform.startImg.SetActive(false);
                    rectTransform.waitRefreshImg.SetActive(true);
                    rectTransform.waitRefreshImg2.SetActive(false);
                }
            }
            else if (pos.y > (-mLoadingTipItemHeight - 60))
            {
                if (rectTransform != null)
                {
                    rectTransform.startImg.SetActive(false);
                    rectTransform.waitRefreshImg.SetActive(false);
                    rectTransform.waitRefreshImg2.SetActive(true);
                }
            }

            // Arms the refresh once per pull: the first frame past the threshold switches to
            // WaitRelease and enlarges the tip.
            if (mLoadingTipStatus != LoadingTipStatus.None)
            {
                return;
            }
            mLoadingTipStatus = LoadingTipStatus.WaitRelease;
            UpdateLoadingTip(item);
            item.CachedRectTransform.anchoredPosition3D = new Vector3(0, mLoadingTipItemHeight, 0);
        }
        else
        {
            // The list was pulled back above the threshold after arming, so the refresh is
            // disarmed and the tip collapsed; releasing then does nothing.
            if (mLoadingTipStatus != LoadingTipStatus.WaitRelease)
            {
                return;
            }
            mLoadingTipStatus = LoadingTipStatus.None;
            UpdateLoadingTip(item);
            item.CachedRectTransform.anchoredPosition3D = new Vector3(0, 0, 0);
        }
    }

    void OnEndDrag()
    {
        isDraging = false;
        if (mLoopListView.ShownItemCount == 0)
        {
            return;
        }
        if (mLoadingTipStatus != LoadingTipStatus.None && mLoadingTipStatus != LoadingTipStatus.WaitRelease)
        {
            return;
        }
        LoopListViewItem2 item = mLoopListView.GetShownItemByItemIndex(0);
        if (item == null)
        {
            return;
        }

        // Lays out the list again around the tip row, whose height may have changed during the
        // drag.
        mLoopListView.OnItemSizeChanged(item.ItemIndex);
        if (mLoadingTipStatus != LoadingTipStatus.WaitRelease)
        {
            return;
        }
        // Released while armed: the tip shows the loading state and the request starts;
        // requestDataOver finishes the cycle.
        mLoadingTipStatus = LoadingTipStatus.WaitLoad;
        UpdateLoadingTip(item);

        refreshAll();
    }


    void notifyDataHasChanged()
    {
        mItemTotalCount = mGridViewDatas.Count;
        int n = mItemTotalCount / mItemCountPerRow;
        if (mItemTotalCount % mItemCountPerRow > 0)
        {
            n++;
        }

        // Uses the same row formula as initListView, so the tip row stays counted;
        // RefreshAllShownItem then rebuilds the visible rows through OnGetItemByIndex.
        mLoopListView.SetListItemCount(n + extraGroup, true);
        mLoopListView.RefreshAllShownItem();

    }

    /// <summary>
    /// Styles the tip row for the current status. None hides it with a height of 0, while
    /// WaitRelease, WaitLoad and Loaded show it at the full 120 height with their own text and
    /// icons.
    /// </summary>
    void UpdateLoadingTip(LoopListViewItem2 item)
    {
        if (item == null)
        {
            return;
        }
        ListItem0 rectTransform = item.GetComponent<ListItem0>();
        if (rectTransform == null)
        {
            return;
        }

        if (mLoadingTipStatus == LoadingTipStatus.None)
        {
            rectTransform.startImg.SetActive(false);
            rectTransform.aniImg.SetActive(false);
            rectTransform.waitRefreshImg.SetActive(false);
            rectTransform.waitRefreshImg2.SetActive(false);
            rectTransform.mRoot.SetActive(false);
            item.CachedRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 0);
        }
        else if (mLoadingTipStatus == LoadingTipStatus.WaitRelease)
        {
            rectTransform.mRoot.SetActive(true);
            rectTransform.mText.text = "释放刷新";
            rectTransform.mArrow.SetActive(true);
            rectTransform.mWaitingIcon.SetActive(false);
            item.CachedRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, mLoadingTipItemHeight);
        }
        else if (mLoadingTipStatus == LoadingTipStatus.WaitLoad)
        {
            rectTransform.startImg.SetActive(false);
            rectTransform.aniImg.SetActive(true);
            rectTransform.waitRefreshImg.SetActive(false);
            rectTransform.waitRefreshImg2.SetActive(false);
            rectTransform.mRoot.SetActive(true);
            rectTransform.mArrow.SetActive(false);
            rectTransform.mWaitingIcon.SetActive(true);
            rectTransform.mText.text = "刷新中 ...";
            item.CachedRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, mLoadingTipItemHeight);
        }
        else if (mLoadingTipStatus == LoadingTipStatus.Loaded)
        {
            rectTransform.mRoot.SetActive(true);
            rectTransform.mArrow.SetActive(false);
            rectTransform.mWaitingIcon.SetActive(false);
            rectTransform.mText.text = "刷新成功";
            item.CachedRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, mLoadingTipItemHeight);
        }
    }
}
