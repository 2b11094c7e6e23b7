/*
 * Calls init on every ResourceItem in mItemList and every JiGouResourceItem in mjigouList; a list
 * that is null is skipped.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SuperScrollView;

public class ListViewInit : MonoBehaviour
{
    public List<ResourceItem> mItemList;

    public List<JiGouResourceItem> mjigouList;

    public void Init()
    {
        if (mItemList != null)
        {
            foreach (ResourceItem item in mItemList)
            {
                item.init();
            }
        }

        if (mjigouList != null)
        {
            foreach (JiGouResourceItem ss in mjigouList)
            {
                ss.init();
            }
        }
    }
}
