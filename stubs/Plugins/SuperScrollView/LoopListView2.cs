// Stand-in for the SuperScrollView asset's SuperScrollView.LoopListView2 (plugin stand-in): a list
// that really keeps its item count and asks its callback for the shown rows: a bounded list shows
// its rows from the first index to its end (an unbounded list, count < 0, shows UnboundedShownCount
// rows from it), and a move to an item makes that item the first; there is no scrolling layout. Row objects are made from mItemPrefabDataList by prefab
// name (a blank row when the name is not there), parented under the ScrollRect's content, and
// recycled per prefab on every refresh. Snapping lands at once on the target index. A drag moves the list by whole rows,
// RowHeight pixels of the pointer's travel each (up shows the later rows): at its end the list shows from the row it
// reached and snaps to it.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace SuperScrollView
{
    public class LoopListView2 : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        const int UnboundedShownCount = 10;
        public const float RowHeight = 100;

        public List<ItemPrefabConfData> mItemPrefabDataList = new List<ItemPrefabConfData>();
        public Action mOnBeginDragAction;
        public Action mOnDragingAction;
        public Action mOnEndDragAction;
        public Action<LoopListView2, LoopListViewItem2> mOnSnapNearestChanged;

        readonly List<LoopListViewItem2> mItemList = new List<LoopListViewItem2>();
        readonly Dictionary<string, List<LoopListViewItem2>> mItemPool = new Dictionary<string, List<LoopListViewItem2>>();
        Func<LoopListView2, int, LoopListViewItem2> mOnGetItemByIndex;
        int mItemTotalCount;
        int mFirstIndex;
        ScrollRect mScrollRect;
        Vector2 mDragStart;

        public int ShownItemCount => mItemList.Count;
        public int CurSnapNearestItemIndex { get; private set; } = -1;

        public ScrollRect ScrollRect
        {
            get
            {
                if (mScrollRect == null)
                {
                    mScrollRect = GetComponent<ScrollRect>();
                    if (mScrollRect == null)
                    {
                        mScrollRect = gameObject.AddComponent<ScrollRect>();
                    }
                }
                if (mScrollRect.content == null)
                {
                    var content = new GameObject("Content", typeof(RectTransform));
                    content.transform.SetParent(transform, false);
                    mScrollRect.content = content.GetComponent<RectTransform>();
                }
                return mScrollRect;
            }
        }

        public void InitListView(int itemTotalCount, Func<LoopListView2, int, LoopListViewItem2> onGetItemByIndex, LoopListViewInitParam initParam = null)
        {
            mOnGetItemByIndex = onGetItemByIndex;
            mItemTotalCount = itemTotalCount;
            mFirstIndex = 0;
            CurSnapNearestItemIndex = -1;
            RefreshAllShownItemWithFirstIndex(0);
        }

        public LoopListViewItem2 NewListViewItem(string itemPrefabName)
        {
            LoopListViewItem2 item = null;
            List<LoopListViewItem2> pool;
            if (mItemPool.TryGetValue(itemPrefabName, out pool))
            {
                pool.RemoveAll(x => x == null);
                if (pool.Count > 0)
                {
                    item = pool[pool.Count - 1];
                    pool.RemoveAt(pool.Count - 1);
                }
            }
            if (item == null)
            {
                ItemPrefabConfData conf = mItemPrefabDataList.Find(d => d != null && d.mItemPrefab != null && d.mItemPrefab.name == itemPrefabName);
                GameObject go = conf != null ? Instantiate(conf.mItemPrefab) : new GameObject(itemPrefabName, typeof(RectTransform));
                go.name = itemPrefabName;
                go.transform.SetParent(ScrollRect.content, false);
                item = go.GetComponent<LoopListViewItem2>();
                if (item == null)
                {
                    item = go.AddComponent<LoopListViewItem2>();
                }
                item.ItemPrefabName = itemPrefabName;
                item.ParentListView = this;
            }
            item.gameObject.SetActive(true);
            return item;
        }

        void RecycleAllItems()
        {
            foreach (LoopListViewItem2 item in mItemList)
            {
                if (item == null)
                {
                    continue;
                }
                item.gameObject.SetActive(false);
                List<LoopListViewItem2> pool;
                if (!mItemPool.TryGetValue(item.ItemPrefabName, out pool))
                {
                    pool = new List<LoopListViewItem2>();
                    mItemPool[item.ItemPrefabName] = pool;
                }
                pool.Add(item);
            }
            mItemList.Clear();
        }

        public void RefreshAllShownItem()
        {
            RefreshAllShownItemWithFirstIndex(mFirstIndex);
        }

        public void RefreshAllShownItemWithFirstIndex(int firstItemIndex)
        {
            RecycleAllItems();
            if (mOnGetItemByIndex == null)
            {
                return;
            }
            if (mItemTotalCount >= 0)
            {
                firstItemIndex = Mathf.Clamp(firstItemIndex, 0, Mathf.Max(0, mItemTotalCount - 1));
            }
            mFirstIndex = firstItemIndex;
            int end = mItemTotalCount >= 0 ? mItemTotalCount : firstItemIndex + UnboundedShownCount;
            for (int i = firstItemIndex; i < end; i++)
            {
                LoopListViewItem2 item = mOnGetItemByIndex(this, i);
                if (item == null)
                {
                    break;
                }
                item.ItemIndex = i;
                item.ParentListView = this;
                mItemList.Add(item);
            }
        }

        public void SetListItemCount(int itemCount, bool resetPos = true)
        {
            mItemTotalCount = itemCount;
            RefreshAllShownItemWithFirstIndex(resetPos ? 0 : mFirstIndex);
        }

        public void ResetListView(bool resetPos = true)
        {
            if (resetPos)
            {
                mFirstIndex = 0;
                SnapTo(0);
            }
        }

        /// <summary>
        /// The offset argument is ignored here: the item only becomes the first shown row, while
        /// the asset places it at that offset from the viewport edge.
        /// </summary>
        public void MovePanelToItemIndex(int itemIndex, float offset)
        {
            RefreshAllShownItemWithFirstIndex(itemIndex);
        }

        /// <summary>
        /// Empty in this stub, unlike the asset, which re-lays out the list after the given item's
        /// size changes.
        /// </summary>
        public void OnItemSizeChanged(int itemIndex)
        {
        }

        public LoopListViewItem2 GetShownItemByIndex(int index)
        {
            return index >= 0 && index < mItemList.Count ? mItemList[index] : null;
        }

        public LoopListViewItem2 GetShownItemByItemIndex(int itemIndex)
        {
            return mItemList.Find(x => x != null && x.ItemIndex == itemIndex);
        }

        public int GetIndexInShownItemList(LoopListViewItem2 item)
        {
            return item == null ? -1 : mItemList.IndexOf(item);
        }

        public void SetSnapTargetItemIndex(int itemIndex)
        {
            SnapTo(itemIndex);
        }

        /// <summary>
        /// Empty in this stub, unlike the asset, which clears its pending snap state.
        /// </summary>
        public void ClearSnapData()
        {
        }

        void SnapTo(int itemIndex)
        {
            if (mItemTotalCount >= 0)
            {
                itemIndex = Mathf.Clamp(itemIndex, 0, mItemTotalCount - 1);
            }
            if (itemIndex < 0 || itemIndex == CurSnapNearestItemIndex)
            {
                return;
            }
            CurSnapNearestItemIndex = itemIndex;
            LoopListViewItem2 item = GetShownItemByItemIndex(itemIndex);
            if (item != null && mOnSnapNearestChanged != null)
            {
                mOnSnapNearestChanged(this, item);
            }
        }

        /// <summary>
        /// The corner argument is ignored in this stub: it returns the item's pivot in viewport
        /// space, while the asset returns the chosen corner.
        /// </summary>
        public Vector3 GetItemCornerPosInViewPort(LoopListViewItem2 item, ItemCornerEnum corner = ItemCornerEnum.LeftBottom)
        {
            Transform viewPort = ScrollRect.viewport != null ? ScrollRect.viewport : transform;
            return viewPort.InverseTransformPoint(item.CachedRectTransform.position);
        }

        void Update()
        {
            if (CurSnapNearestItemIndex < 0 && mItemList.Count > 0)
            {
                SnapTo(mItemList[0].ItemIndex);
            }
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            mDragStart = eventData.position;
            mOnBeginDragAction?.Invoke();
        }

        public void OnDrag(PointerEventData eventData)
        {
            mOnDragingAction?.Invoke();
        }

        public void OnEndDrag(PointerEventData eventData)
        {
            int rows = Mathf.RoundToInt((eventData.position.y - mDragStart.y) / RowHeight);
            if (rows != 0)
            {
                RefreshAllShownItemWithFirstIndex((CurSnapNearestItemIndex < 0 ? mFirstIndex : CurSnapNearestItemIndex) + rows);
                SnapTo(mFirstIndex);
            }
            mOnEndDragAction?.Invoke();
        }
    }
}
