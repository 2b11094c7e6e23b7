/*
 * Builds the slot list for one page item. Each child becomes a BookResourceItemEle holding its
 * root object, text fields, image, loading indicator and button, each found by a fixed child path.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class BookResouceListItem : MonoBehaviour
{
    public List<BookResourceItemEle> mElemItemList = new List<BookResourceItemEle>();

    public void init()
    {
        int childCount = transform.childCount;
        // Each call appends, so calling init twice lists every child twice. If a child lacks one
        // of the named paths, Find returns null and the GetComponent call on it throws.
        for (int i = 0; i < childCount; ++i)
        {
            Transform item = transform.GetChild(i);
            BookResourceItemEle itemEle = new BookResourceItemEle();
            itemEle.mRootObj = item.gameObject;
            itemEle.nameText = item.Find("titleText").GetComponent<Text>();
            itemEle.pageText = item.Find("pageNumText").GetComponent<Text>();
            itemEle.numText = item.Find("itemNum").GetComponent<Text>();
            itemEle.VersionText = item.Find("VersionNum").GetComponent<Text>();
            itemEle.picImg = item.Find("imageArea/Image").GetComponent<Image>();
            itemEle.loadingImgObj = item.Find("imageArea/loadingImage").gameObject;
            itemEle.clickBtn = item.GetComponent<Button>();
            mElemItemList.Add(itemEle);
        }
    }
}
