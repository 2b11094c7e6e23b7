/*
 * Drives a pull-to-refresh grid of books built on a LoopListView2. List row 0 is a tip row and
 * every later row shows up to five books from mGridViewDatas. Drag callbacks move
 * mLoadingTipStatus through None, WaitRelease and WaitLoad, and releasing while armed calls
 * dataSource.requestData. The data comes back through requestDataOver, which sets Loaded. Update
 * counts the loaded tip down and collapses it back to None. notifyDataHasChanged resizes the list
 * to book rows plus the tip row, and UpdateLoadingTip styles the tip for the current state.
 */
using SuperScrollView;
using UnityEngine;

public class BookPullDownRefreshListView : MonoBehaviour
{
    /// <summary>
    /// Seconds left to show the loaded tip. It is set to 0.7 when a load finishes and counted down
    /// in Update, which collapses the tip once it reaches zero or below.
    /// </summary>
    float mDataLoadedTipShowLeftTime;
    public LoopListView2 mLoopListView;
    int mItemTotalCount = 0;
    /// <summary>
    /// Number of leading list rows that hold no books. Row 0 is the tip, so OnGetItemByIndex shifts
    /// book rows down by this amount.
    /// </summary>
    private int extraGroup = 1;
    const int mItemCountPerRow = 5;
    /// <summary>
    /// Height of the tip row while it shows. It is also the content offset the user must pull past
    /// to arm a refresh.
    /// </summary>
    float mLoadingTipItemHeight = 120;

    /// <summary>
    /// Starts at WaitLoad, so the tip row shows its loading state until the first data arrives
    /// through requestDataOver.
    /// </summary>
    private LoadingTipStatus mLoadingTipStatus = LoadingTipStatus.WaitLoad;
    bool isDraging = false;

    System.Collections.Generic.List<BookItemBean> mGridViewDatas = new System.Collections.Generic.List<BookItemBean>();
    public BookDataSource dataSource;
    void Start()
    {                
        mLoopListView.mOnBeginDragAction = OnBeginDrag;
        mLoopListView.mOnDragingAction = OnDraging;
        mLoopListView.mOnEndDragAction = OnEndDrag;
        // The book list is still empty here, so the list is created with just the tip row.
        initListView();
        
       
    }


    void Update()
    {
        if (mLoopListView.ShownItemCount == 0)
        {
            return;
        }
        if (mLoadingTipStatus == LoadingTipStatus.Loaded)
        {
            // The countdown only runs while the tip is in the Loaded state.
            mDataLoadedTipShowLeftTime -= Time.deltaTime;
            if (mDataLoadedTipShowLeftTime <= 0)
            {
                mLoadingTipStatus = LoadingTipStatus.None;
                // The state becomes None even if the tip row is off screen. It is then collapsed
                // when OnGetItemByIndex next builds row 0.
                LoopListViewItem2 item = mLoopListView.GetShownItemByItemIndex(0);
                if (item == null)
                {
                    return;
                }
                UpdateLoadingTip(item);
                // Collapses the tip to zero height and moves it up by the tip height.
                // OnItemSizeChanged(0) then makes the list lay out again around row 0.
                item.CachedRectTransform.anchoredPosition3D = new Vector3(0, -mLoadingTipItemHeight, 0);
                mLoopListView.OnItemSizeChanged(0);
            }
        }
    }
    void initListView()
    {
        
        mItemTotalCount = mGridViewDatas.Count;

        // Ceiling division. With 12 books, 12/5 = 2 full rows plus a partial row gives 3 rows, and
        // the tip row makes 4 list items. With 0 books there is only the tip row.
        int rowcount = mItemTotalCount / mItemCountPerRow;
        if (mItemTotalCount % mItemCountPerRow > 0)
        {
            rowcount++;
        }


        mLoopListView.InitListView(rowcount + extraGroup, OnGetItemByIndex);

    }

    public void refreshAll()
    {
        // Marks the tip as loading before asking for data, so OnDataSourceRefreshFinished moves it
        // to Loaded when requestDataOver comes back.
        mLoadingTipStatus = LoadingTipStatus.WaitLoad;
        dataSource.requestData();
        
    }

    /// <summary>
    /// Callback for dataSource.requestData. The refresh tip only reacts while a load is pending,
    /// but a changed book count is always applied to the list.
    /// </summary>
    public void requestDataOver(System.Collections.Generic.List<BookItemBean> bs)
    {
        mGridViewDatas = bs;
        OnDataSourceRefreshFinished();
        // When a pending load was handled, OnDataSourceRefreshFinished has already resized the
        // list and updated mItemTotalCount. This check covers responses that arrive with no
        // pending load or no row shown.
        if (mItemTotalCount != mGridViewDatas.Count)
        {
            notifyDataHasChanged();
        }
        
    }

    public void refreshActivedState(int id)
    {
        // Flags only the first book with a matching id. The shown rows are rebuilt whether or not
        // a book matched.
        for (int i = 0; i < mGridViewDatas.Count; i++)
        {
            BookItemBean b=mGridViewDatas[i];
            if(b.id==id)
            {
                b.flagDeviceActived = true;
                break;
            }

        }
        mLoopListView.RefreshAllShownItem();
    }

    LoopListViewItem2 OnGetItemByIndex(LoopListView2 listView, int rowIndex)
    {
        if (rowIndex < 0 || rowIndex > mGridViewDatas.Count)
        {
            return null;
        }
        LoopListViewItem2 item = null;
        // Row 0 is always the tip prefab and carries no books.
        if (rowIndex == 0)
        {
            item = listView.NewListViewItem("ItemPrefab0");
            UpdateLoadingTip(item);

            return item;
        }
        else
        {
            // Converts the list row to a book row, so list row 3 becomes book row 2.
            rowIndex -= extraGroup;
        }
        

        item = listView.NewListViewItem("RowPrefab");
        BookListViewInit itemScript = item.GetComponent<BookListViewInit>();
        // Rows are pooled and reused, so Init runs only the first time each instance is handed
        // out.
        if (item.IsInitHandlerCalled == false)
        {
            item.IsInitHandlerCalled = true;
            itemScript.Init();
        }


        for (int i = 0; i < mItemCountPerRow; ++i)
        {
            // For book row 2, slot 1: 2*5+1 = 11. With 12 books, slots 2 to 4 of that row are past
            // the end and are hidden.
            int itemIndex = rowIndex * mItemCountPerRow + i;
            if (itemIndex >= mItemTotalCount)
            {
                itemScript.mItemList[i].gameObject.SetActive(false);
                continue;
            }

            BookItemBean itemData = mGridViewDatas[itemIndex];
            // A null entry leaves a hidden gap in the row, and later books are not shifted left.
            if (itemData == null)
            {
                itemScript.mItemList[i].gameObject.SetActive(false);
                continue;
            }
            itemScript.mItemList[i].gameObject.SetActive(true);
            itemScript.mItemList[i].init(itemData);

        }

        return item;
    }


    void OnDataSourceRefreshFinished()
    {
        if (mLoopListView.ShownItemCount == 0)
        {
            return;
        }
        // Only a refresh pending in WaitLoad changes the tip. Other states leave it alone.
        if (mLoadingTipStatus == LoadingTipStatus.WaitLoad)
        {
            mLoadingTipStatus = LoadingTipStatus.Loaded;
            mDataLoadedTipShowLeftTime = 0.7f;
            LoopListViewItem2 item = mLoopListView.GetShownItemByItemIndex(0);
            if (item == null)
            {
                // The row count is updated even when the tip row is not on screen.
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
        // Pull tracking only runs in None or WaitRelease, so it is ignored while a load is running
        // or its result is showing.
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
        // Compares the content's y offset against the tip height. Below -120 the pull is deep
        // enough to arm a refresh.
        if (pos.y < -mLoadingTipItemHeight)
        {
            ListItem0 itemScripit = item.GetComponent<ListItem0>();

            // Pull stages with a height of 120: from -140 down to -160 shows startImg, from -160
            // down to -180 shows waitRefreshImg, and -180 or lower shows waitRefreshImg2. Between
            // -120 and -140 the images are left as they are.
            if (pos.y <= (-mLoadingTipItemHeight - 20) && pos.y > (-mLoadingTipItemHeight - 40))
            {
                if (itemScripit != null)
                {
                    itemScripit.startImg.SetActive(true);
                    itemScripit.waitRefreshImg.SetActive(false);
                    itemScripit.waitRefreshImg2.SetActive(false);
                }
            }
            else if (pos.y <= (-mLoadingTipItemHeight - 40) && pos.y > (-mLoadingTipItemHeight - 60))
            {
                if (itemScripit != null)
                {
                    itemScripit.startImg.SetActive(false);
                    itemScripit.waitRefreshImg.SetActive(true);
                    itemScripit.waitRefreshImg2.SetActive(false);
                }
            }
            else if (pos.y <= (-mLoadingTipItemHeight - 60))
            {
                if (itemScripit != null)
                {
                    itemScripit.startImg.SetActive(false);
                    itemScripit.waitRefreshImg.SetActive(false);
                    itemScripit.waitRefreshImg2.SetActive(true);
                }
            }


            // The stage images update on every drag event. The state switch and tip resize happen
            // once, on the first event past the threshold.
            if (mLoadingTipStatus != LoadingTipStatus.None)
            {
                return;
            }
            mLoadingTipStatus = LoadingTipStatus.WaitRelease;
            UpdateLoadingTip(item);
            // Moves the newly sized tip by its height. It is reset to zero if the pull goes back
            // above the threshold.
            item.CachedRectTransform.anchoredPosition3D = new Vector3(0, mLoadingTipItemHeight, 0);


        }
        else
        {
            // Pulling back above the threshold disarms WaitRelease and collapses the tip again.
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
        // Lays out the tip row again at whatever size the drag left it, before deciding whether to
        // refresh.
        mLoopListView.OnItemSizeChanged(item.ItemIndex);
        if (mLoadingTipStatus != LoadingTipStatus.WaitRelease)
        {
            return;
        }
        // Releasing while armed starts the load. refreshAll sets WaitLoad again and requests the
        // data.
        mLoadingTipStatus = LoadingTipStatus.WaitLoad;
        UpdateLoadingTip(item);
        refreshAll();
       
    }

    void notifyDataHasChanged()
    {
        mItemTotalCount = mGridViewDatas.Count;

        int rowcount = mItemTotalCount / mItemCountPerRow;
        if (mItemTotalCount % mItemCountPerRow > 0)
        {
            rowcount++;
        }

        // Sets the list length to book rows plus the tip row, then rebuilds the shown rows through
        // OnGetItemByIndex.
        mLoopListView.SetListItemCount(rowcount + extraGroup, true);
        mLoopListView.RefreshAllShownItem();
    }


    void UpdateLoadingTip(LoopListViewItem2 item)
    {
        if (item == null)
        {
            return;
        }
        ListItem0 itemScripit = item.GetComponent<ListItem0>();
        if (itemScripit == null)
        {
            return;
        }
        // None hides every tip part and gives the row zero height. The other three states show the
        // root at mLoadingTipItemHeight with their own text: WaitLoad adds the waiting icon and
        // animation, and WaitRelease adds the arrow.
        if (mLoadingTipStatus == LoadingTipStatus.None)
        {
            itemScripit.startImg.SetActive(false);
            itemScripit.aniImg.SetActive(false);
            itemScripit.waitRefreshImg.SetActive(false);
            itemScripit.waitRefreshImg2.SetActive(false);
            itemScripit.mRoot.SetActive(false);
            item.CachedRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 0);
        }
        else if (mLoadingTipStatus == LoadingTipStatus.WaitRelease)
        {
            itemScripit.mRoot.SetActive(true);
            itemScripit.mText.text = "释放刷新";
            itemScripit.mArrow.SetActive(true);
            itemScripit.mWaitingIcon.SetActive(false);
            item.CachedRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, mLoadingTipItemHeight);
        }
        else if (mLoadingTipStatus == LoadingTipStatus.WaitLoad)
        {
            itemScripit.startImg.SetActive(false);
            itemScripit.aniImg.SetActive(true);
            itemScripit.waitRefreshImg.SetActive(false);
            itemScripit.waitRefreshImg2.SetActive(false);
            itemScripit.mRoot.SetActive(true);
            itemScripit.mArrow.SetActive(false);
            itemScripit.mWaitingIcon.SetActive(true);
            itemScripit.mText.text = "刷新中 ...";
            item.CachedRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, mLoadingTipItemHeight);
        }
        else if (mLoadingTipStatus == LoadingTipStatus.Loaded)
        {
            itemScripit.mRoot.SetActive(true);
            itemScripit.mArrow.SetActive(false);
            itemScripit.mWaitingIcon.SetActive(false);
            itemScripit.mText.text = "刷新成功";
            item.CachedRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, mLoadingTipItemHeight);
        }
    }
}
