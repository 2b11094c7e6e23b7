/*
 * Calls init on every BookItem in mItemList; a null list is skipped and nothing happens.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SuperScrollView;

public class BookListViewInit : MonoBehaviour
{
    public List<BookItem> mItemList;

    public void Init()
    {
        if (mItemList != null)
        {
            foreach (BookItem item in mItemList)
            {
                item.init();
            }
        }
    }
}
