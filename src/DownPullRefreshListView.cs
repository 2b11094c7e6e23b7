/*
 * Keeps the card data in one list and maps it onto rows of four through rowCount and
 * OnGetItemByIndex. Row 0 is the tip row. A state machine in mLoadingTipStatus drives that row.
 * Dragging moves it between None and WaitRelease. Releasing while armed calls refreshAll, which
 * sets WaitLoad and asks the data source for data. requestDataOver then stores the answer and
 * shows the success tip, which Update collapses after 0.7 seconds. Whenever the state changes, the
 * tip row is redrawn and resized by UpdateLoadingTip.
 */
using System.Collections.Generic;
using SuperScrollView;
using UnityEngine;

/// <summary>
/// Pull-down-to-refresh grid of product cards, four to a row, as BookPullDownRefreshListView is for
/// books. List item 0 is the refresh tip row; the cached cards of the data source show until the
/// first answer arrives.
/// </summary>
public class DownPullRefreshListView : MonoBehaviour
{
    public LoopListView2 mLoopListView;
    public ListViewDataSourceBase dataSource;

    /// <summary>
    /// Rows needed are ceil(count / 4), plus the tip row.
    /// </summary>
    const int mItemCountPerRow = 4;
    /// <summary>
    /// Number of leading non-data rows; list row r shows data row r − extraGroup.
    /// </summary>
    private int extraGroup = 1;
    /// <summary>
    /// Height of the tip row while shown, and the pull distance needed to arm a refresh.
    /// </summary>
    float mLoadingTipItemHeight = 120;
    float mDataLoadedTipShowLeftTime;
    /// <summary>
    /// Starts in WaitLoad, so the tip shows its loading state until the first requestDataOver.
    /// </summary>
    private LoadingTipStatus mLoadingTipStatus = LoadingTipStatus.WaitLoad;
    List<ZhiShiItemBean> mGridViewDatas = new List<ZhiShiItemBean>();

    void Start()
    {
        if (dataSource == null)
        {
            dataSource = GetComponent<ListViewDataSourceBase>();
        }
        // The cached cards are shown straight away; a data source with no cache gives an empty
        // grid.
        mGridViewDatas = dataSource.initcachedata() ?? new List<ZhiShiItemBean>();
        mLoopListView.mOnDragingAction = OnDraging;
        mLoopListView.mOnEndDragAction = OnEndDrag;
        // The drag callbacks are set before InitListView builds the first rows.
        mLoopListView.InitListView(rowCount(), OnGetItemByIndex);
    }

    void Update()
    {
        // The countdown runs only while the success tip is up and some row is shown.
        if (mLoadingTipStatus != LoadingTipStatus.Loaded || mLoopListView.ShownItemCount == 0)
        {
            return;
        }
        mDataLoadedTipShowLeftTime -= Time.deltaTime;
        // When the time runs out the state returns to None, and the tip is resized to 0 and
        // re-laid out.
        if (mDataLoadedTipShowLeftTime <= 0)
        {
            mLoadingTipStatus = LoadingTipStatus.None;
            LoopListViewItem2 item = mLoopListView.GetShownItemByItemIndex(0);
            if (item != null)
            {
                UpdateLoadingTip(item);
                mLoopListView.OnItemSizeChanged(0);
            }
        }
    }

    int rowCount()
    {
        // Integer ceiling: 9 cards give (9+3)/4 = 3 rows plus 1 = 4; no cards give just the tip
        // row.
        return (mGridViewDatas.Count + mItemCountPerRow - 1) / mItemCountPerRow + extraGroup;
    }

    public void refreshAll()
    {
        // Set before the request so requestDataOver still sees WaitLoad even if the data source
        // answers at once.
        mLoadingTipStatus = LoadingTipStatus.WaitLoad;
        dataSource.requestData();
    }

    public void requestDataOver(List<ZhiShiItemBean> bs)
    {
        mGridViewDatas = bs ?? new List<ZhiShiItemBean>();
        // Only the first answer after a refresh shows the success tip; later answers just replace
        // the data.
        if (mLoadingTipStatus == LoadingTipStatus.WaitLoad)
        {
            mLoadingTipStatus = LoadingTipStatus.Loaded;
            mDataLoadedTipShowLeftTime = 0.7f;
            UpdateLoadingTip(mLoopListView.GetShownItemByItemIndex(0));
        }
        // The row count is updated before the redraw so added or removed rows are built.
        mLoopListView.SetListItemCount(rowCount(), true);
        mLoopListView.RefreshAllShownItem();
    }

    /// <summary>
    /// Copies a purchase onto the matching cards and redraws them.
    /// </summary>
    public void notifyRefreshBuyState(ZhiShiItemBean newItemBean)
    {
        // Cards are matched by id, and every card with that id is updated, not only the first.
        foreach (ZhiShiItemBean itemBean in mGridViewDatas)
        {
            if (itemBean.id == newItemBean.id)
            {
                itemBean.ispurchased = newItemBean.ispurchased;
                itemBean.enddate = newItemBean.enddate;
            }
        }
        mLoopListView.RefreshAllShownItem();
    }

    LoopListViewItem2 OnGetItemByIndex(LoopListView2 listView, int rowIndex)
    {
        // Out-of-range rows return null, which ends the list.
        if (rowIndex < 0 || rowIndex >= rowCount())
        {
            return null;
        }
        LoopListViewItem2 item;
        if (rowIndex == 0)
        {
            // Row 0 always uses the tip prefab and is drawn from the current state.
            item = listView.NewListViewItem("ItemPrefab0");
            UpdateLoadingTip(item);
            return item;
        }
        rowIndex -= extraGroup;
        item = listView.NewListViewItem("RowPrefab");
        ListViewInit row = item.GetComponent<ListViewInit>();
        // Init runs once per pooled row object; reused rows skip it.
        if (item.IsInitHandlerCalled == false)
        {
            item.IsInitHandlerCalled = true;
            row.Init();
        }
        // The institution's rows hold its own cards, which open a borrowed item.
        List<ResourceItem> cards = row.mjigouList != null && row.mjigouList.Count > 0 ? row.mjigouList.ConvertAll<ResourceItem>(c => c) : row.mItemList;
        // Each row must offer at least four cards.
        for (int i = 0; i < mItemCountPerRow; i++)
        {
            int dataIndex = rowIndex * mItemCountPerRow + i;
            // Slots past the data end are hidden, e.g. with 9 cards the last row shows index 8 and
            // hides 9 to 11.
            ZhiShiItemBean itemData = dataIndex < mGridViewDatas.Count ? mGridViewDatas[dataIndex] : null;
            cards[i].gameObject.SetActive(itemData != null);
            if (itemData != null)
            {
                cards[i].data = itemData;
                cards[i].initResourceCard(itemData.id, itemData.visitedcount, itemData.title, itemData.subtitle, false, false, itemData.iconpath);
                // A card that starts a new category shows the category badge, the others the line.
                bool first = dataIndex == 0 || mGridViewDatas[dataIndex - 1].categorycode != itemData.categorycode;
                cards[i].categoryImg.enabled = first;
                cards[i].categoryLine.enabled = !first;
            }
        }
        return item;
    }

    void OnDraging()
    {
        // Drags are ignored while loading or showing success, so a refresh cannot be re-armed
        // mid-request.
        if (mLoopListView.ShownItemCount == 0 || (mLoadingTipStatus != LoadingTipStatus.None && mLoadingTipStatus != LoadingTipStatus.WaitRelease))
        {
            return;
        }
        LoopListViewItem2 item = mLoopListView.GetShownItemByItemIndex(0);
        if (item == null)
        {
            return;
        }
        // Content pulled down past the tip's height arms the refresh; pushed back, it disarms.
        bool pulled = mLoopListView.ScrollRect.content.anchoredPosition3D.y < -mLoadingTipItemHeight;
        LoadingTipStatus next = pulled ? LoadingTipStatus.WaitRelease : LoadingTipStatus.None;
        if (next != mLoadingTipStatus)
        {
            mLoadingTipStatus = next;
            UpdateLoadingTip(item);
            // The tip row's position is set only when the state changes, so it isn't rewritten on
            // every drag frame.
            item.CachedRectTransform.anchoredPosition3D = new Vector3(0, pulled ? mLoadingTipItemHeight : 0, 0);
        }
    }

    void OnEndDrag()
    {
        if (mLoopListView.ShownItemCount == 0 || mLoadingTipStatus != LoadingTipStatus.WaitRelease)
        {
            return;
        }
        LoopListViewItem2 item = mLoopListView.GetShownItemByItemIndex(0);
        if (item == null)
        {
            return;
        }
        // refreshAll switches the state to WaitLoad before UpdateLoadingTip, so the tip redraws as
        // loading.
        mLoopListView.OnItemSizeChanged(item.ItemIndex);
        refreshAll();
        UpdateLoadingTip(item);
    }

    void UpdateLoadingTip(LoopListViewItem2 item)
    {
        // A null item or one without ListItem0 is skipped, so callers may pass a row that is not
        // shown.
        ListItem0 tip = item == null ? null : item.GetComponent<ListItem0>();
        if (tip == null)
        {
            return;
        }
        bool shown = mLoadingTipStatus != LoadingTipStatus.None;
        tip.mRoot.SetActive(shown);
        tip.aniImg.SetActive(mLoadingTipStatus == LoadingTipStatus.WaitLoad);
        tip.mArrow.SetActive(mLoadingTipStatus == LoadingTipStatus.WaitRelease);
        tip.mWaitingIcon.SetActive(mLoadingTipStatus == LoadingTipStatus.WaitLoad);
        // The text follows the state: release-to-refresh when armed, refreshing while loading,
        // success otherwise.
        tip.mText.text = mLoadingTipStatus == LoadingTipStatus.WaitRelease ? "释放刷新" : mLoadingTipStatus == LoadingTipStatus.WaitLoad ? "刷新中 ..." : "刷新成功";
        // Height 0 in None collapses the tip row so the first card row sits at the top.
        item.CachedRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, shown ? mLoadingTipItemHeight : 0);
    }
}
