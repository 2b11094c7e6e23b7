/*
 * Wires the click handler of every ZhuTiItem in the serialized list; a null list does nothing.
 */
using System.Collections.Generic;
using UnityEngine;
public class ZhuTiListViewInit : MonoBehaviour
    {
        public List<ZhuTiItem> mItemList;

        public void Init()
        {
            if (mItemList != null)
            {
                foreach (var item in mItemList)
                {
                    item.init();
                }
            }
        }
    }
