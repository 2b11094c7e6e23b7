/*
 * Builds the collection and history lists from two static lists of ZhiShiItemBean, with one row
 * per item and a button that loads that item's scene. Each set method draws from its cache at
 * once, asks UserWebRequestModel for fresh data, and draws again from the same cache when the call
 * reports success. fill clears the old rows, shows the empty placeholder only when the list has no
 * items, and makes a new row from itemPrefab for each item.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The user centre's collection and history pages: one row per product, last answer kept in the
/// static caches that UserWebRequestModel fills; a row opens the product's page.
/// </summary>
public class CollectionAndHistoryPageController : MonoBehaviour
{
    public static List<ZhiShiItemBean> cacheCollectionData = new List<ZhiShiItemBean>();
    public static List<ZhiShiItemBean> cacheHistoryData = new List<ZhiShiItemBean>();

    public Transform collectionContent, historyContent;
    public GameObject itemPrefab, collectionEmpty, historyEmpty;

    public void setCollectionData()
    {
        // Drawing before the request keeps the page filled while it runs; the callback redraws
        // from cacheCollectionData, not from result, and leaves the rows as drawn when the call
        // fails.
        fill(collectionContent, collectionEmpty, cacheCollectionData);
        UserWebRequestModel.getCollection(1000, 1, (bool success, object result, string reson) =>
        {
            if (success)
            {
                fill(collectionContent, collectionEmpty, cacheCollectionData);
            }
        });
    }

    public void setHistoryData()
    {
        // Same pattern as the collection page, using cacheHistoryData and the history widgets.
        fill(historyContent, historyEmpty, cacheHistoryData);
        UserWebRequestModel.gethistory(1000, 1, (bool success, object result, string reson) =>
        {
            if (success)
            {
                fill(historyContent, historyEmpty, cacheHistoryData);
            }
        });
    }

    void fill(Transform content, GameObject empty, List<ZhiShiItemBean> data)
    {
        // Children are removed from the last index down, so GetChild(i) still points at an
        // existing child on each pass.
        for (int i = content.childCount - 1; i >= 0; i--)
        {
            Destroy(content.GetChild(i).gameObject);
        }
        // Example: an empty list clears every row and shows the placeholder; with three items the
        // placeholder is hidden and three rows are built.
        empty.SetActive(data.Count == 0);
        foreach (ZhiShiItemBean bean in data)
        {
            GameObject row = Instantiate(itemPrefab, content);
            // Rows are turned on explicitly, so they show even when itemPrefab itself is inactive.
            row.SetActive(true);
            row.name = bean.title;
            Text text = row.GetComponentInChildren<Text>();
            if (text != null)
            {
                text.text = bean.title;
            }
            Button btn = row.GetComponent<Button>();
            if (btn != null)
            {
                // In C# 5 and later each foreach pass gets its own bean, so every button opens its
                // own item and not the last one.
                btn.onClick.AddListener(() => PublicFunction.toLoadItemScene(bean, false, ""));
            }
        }
    }
}
