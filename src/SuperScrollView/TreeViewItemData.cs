/*
 * Pairs a question bean with its list of answers, which the tree view reads by index.
 */
using System.Collections.Generic;

namespace SuperScrollView
{
    public class TreeViewItemData
    {
        public QiuzhishiFeedBackBean data;
        private  List<qiuzhishiAnswerItem> mChildItemDataList = new List<qiuzhishiAnswerItem>();
        public int ChildCount
        {
            get { return mChildItemDataList.Count; }
        }

        public void AddChild(List<qiuzhishiAnswerItem> sss)
        {
            // Replaces the stored list with the caller's list instead of appending to it.
            mChildItemDataList = sss;
        }
        public qiuzhishiAnswerItem GetChild(int index)
        {
            // Out-of-range indexes give null instead of throwing.
            if(index<0 || index >= mChildItemDataList.Count)
            {
                return null;
            }
            return mChildItemDataList[index];
        }

        public bool isLastIndex(int index)
        {
            return index == mChildItemDataList.Count-1;
        }
        public bool isLastReplyIndex(int index)
        {
            // True for the third item from the end. For example, with 5 children only index 2
            // matches, and with fewer than 3 no valid index does.
            return index == mChildItemDataList.Count-3;
        }
    }
}
