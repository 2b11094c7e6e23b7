/*
 * Calls init() on each tile of a row, wiring its click listener; a null list does nothing.
 */
using System.Collections.Generic;
using UnityEngine;

public class zhutiDetailViewInit : MonoBehaviour {

   
    public List<zhutiDetailViewItem> mlist;

    public void init()
        {
        if (mlist != null)
        {
            foreach (var item in mlist)
            {
                item.init();
            }
        }
    }

}
