// Stand-in for the SuperScrollView asset's SuperScrollView.LoopListViewItem2, ItemPrefabConfData,
// LoopListViewInitParam and ItemCornerEnum (plugin stand-in): one row object of a LoopListView2,
// the prefab table entry a row is made from, and the init settings.
using System;
using UnityEngine;

namespace SuperScrollView
{
    public enum ItemCornerEnum
    {
        LeftBottom = 0,
        LeftTop,
        RightTop,
        RightBottom,
    }

    [Serializable]
    public class ItemPrefabConfData
    {
        public GameObject mItemPrefab = null;
    }

    public class LoopListViewInitParam
    {
        public float mSnapVecThreshold = 145;

        public static LoopListViewInitParam CopyDefaultInitParam()
        {
            return new LoopListViewInitParam();
        }
    }

    public class LoopListViewItem2 : MonoBehaviour
    {
        public int ItemIndex { get; set; } = -1;
        public bool IsInitHandlerCalled { get; set; }
        public string ItemPrefabName { get; set; }
        public LoopListView2 ParentListView { get; set; }

        public RectTransform CachedRectTransform => GetComponent<RectTransform>();
    }
}
