/*
 * Serializable data for one tab page: its type key, root object and text arrays. SetPageInfo reads
 * describe and bottomTips with the same index.
 */
using UnityEngine;

namespace DALVIDOR
{
    /// <summary>
    /// 标签页的数据
    /// </summary>
    [System.Serializable]
    public class TablePage
    {
        public UIPageType pageName;
        public GameObject pageObj;
        [Header("顶部提示文字")]
        public string[] topTips;
        [Header("描述文字")]
        public string[] describe;
        [Header("底部提示文字")]
        public string[] bottomTips;
    }
}
