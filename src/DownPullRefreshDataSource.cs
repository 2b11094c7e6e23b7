/*
 * Feeds the physics cards to the pull-down list view: cached cards are shown first, then a
 * category request hands its categories to XueKeCategaryDataSource, which loads each category and
 * passes the merged cards to requestDataOver.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Physics-subject data source of the main page's subject tab, as ShuxueDateSource is for maths:
/// the subject's categories, merged by XueKeCategaryDataSource into one card list.
/// </summary>
public class DownPullRefreshDataSource : ListViewDataSourceBase
{
    private DownPullRefreshListView listView;
    private XueKeCategaryDataSource xuekecategoryData;
    private string xuekeName;
    private bool init;

    void Awake()
    {
        listView = GetComponent<DownPullRefreshListView>();
        xuekecategoryData = GetComponent<XueKeCategaryDataSource>();
        xuekeName = FirstPageCacheDataProvider.wl;
    }

    public override List<ZhiShiItemBean> initcachedata()
    {
        return FirstPageCacheDataProvider.getcacheList(xuekeName);
    }

    public override void requestData()
    {
        ZhiShiWebRequestModel.getMainPageCategoryList(2, 100, 1, (success, result, reson) =>
        {
            // A failed request gives no categories, so the merge ends at once and the list view
            // still gets an empty list.
            List<CategoryBean> ss = success ? (List<CategoryBean>)result : new List<CategoryBean>();
            xuekecategoryData.getData(ss, new List<ZhiShiItemBean>(), (List<ZhiShiItemBean> data, List<int> indexList) =>
            {
                listView.requestDataOver(data);
            }, xuekeName);
        });
    }

    public void initData()
    {
        // Only the first call refreshes; later calls do nothing.
        if (!init)
        {
            listView.refreshAll();
        }
        init = true;
    }
}
