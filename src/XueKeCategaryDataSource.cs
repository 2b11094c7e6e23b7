using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Loads a school subject's categories one request at a time, as NewCategaryDataSource does for
/// the popular-science tab, so the cards keep the category order; the merged list is cached under
/// the subject's name and kept per subject for getTotalData.
/// </summary>
public class XueKeCategaryDataSource : MonoBehaviour
{
    public static List<CategoryBean> mData;
    static readonly Dictionary<string, List<ZhiShiItemBean>> subjectDatas = new Dictionary<string, List<ZhiShiItemBean>>();

    private List<CategoryBean> categories;
    private List<ZhiShiItemBean> totalDatas;
    private List<int> indexList;
    private Action<List<ZhiShiItemBean>, List<int>> onHandler;
    private string xueke;

    /// <summary>
    /// Every subject's cards loaded so far, subject by subject.
    /// </summary>
    public static List<ZhiShiItemBean> getTotalData()
    {
        List<ZhiShiItemBean> all = new List<ZhiShiItemBean>();
        foreach (List<ZhiShiItemBean> list in subjectDatas.Values)
        {
            all.AddRange(list);
        }
        return all;
    }

    public void getData(List<CategoryBean> data, List<ZhiShiItemBean> otherDatas, Action<List<ZhiShiItemBean>, List<int>> handler, string xuekeName)
    {
        categories = data;
        mData = data;
        totalDatas = otherDatas;
        onHandler = handler;
        xueke = xuekeName;
        indexList = new List<int> { totalDatas.Count };
        request(0);
    }

    private void request(int index)
    {
        if (index < categories.Count)
        {
            ZhiShiWebRequestModel.getMainPageProductList(categories[index].categorycode, 1000, 1, false, false, (bool success, object result, string reson) =>
            {
                // A failed category is skipped but still adds an index entry.
                if (success && result != null)
                {
                    totalDatas.AddRange((List<ZhiShiItemBean>)result);
                }
                indexList.Add(totalDatas.Count);
                request(index + 1);
            });
            return;
        }
        subjectDatas[xueke] = totalDatas;
        onHandler?.Invoke(totalDatas, indexList);
        if (totalDatas.Count == 0)
        {
            return;
        }
        List<ZhiShiItemBean> cache = new List<ZhiShiItemBean>();
        foreach (ZhiShiItemBean bean in totalDatas)
        {
            ZhiShiItemBean nb = new ZhiShiItemBean();
            nb.copy(bean);
            nb.clickEnable = false;
            cache.Add(nb);
        }
        FirstPageCacheDataProvider.addCache(new FirstPageCacheData { cacheDatas = cache }, xueke);
    }
}
