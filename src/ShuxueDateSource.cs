/*
 * Supplies a pull-to-refresh list with items for the subject key FirstPageCacheDataProvider.sx. It
 * shows cached items first, then requests categories, which XueKeCategaryDataSource turns into the
 * item list handed to requestDataOver.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShuxueDateSource : ListViewDataSourceBase
{
    private DownPullRefreshListView listView;
    private XueKeCategaryDataSource xuekecategoryData;

    private string xuekeName;
    private bool init;

    void Awake()
    {
        listView = GetComponent<DownPullRefreshListView>();
        xuekecategoryData = GetComponent<XueKeCategaryDataSource>();
        xuekeName = FirstPageCacheDataProvider.sx;
    }

    public override List<ZhiShiItemBean> initcachedata()
    {
        return FirstPageCacheDataProvider.getcacheList(xuekeName);
    }

    public override void requestData()
    {
        ZhiShiWebRequestModel.getMainPageCategoryList(2, 100, 1, (success, result, reson) =>
        {

            List<CategoryBean> categories = new List<CategoryBean>();
            if (success)
            {
                categories = (List<CategoryBean>)result;
            }

            // After a failed request an empty category list is still passed on, so the list view
            // is still told the request finished.
            xuekecategoryData.getData(categories, new List<ZhiShiItemBean>(), (List<ZhiShiItemBean> data, List<int> indexList) =>
            {
                listView.requestDataOver(data);
            }, xuekeName);
        });
    }

    public void initData()
    {
        // The init flag makes only the first call refresh the list.
        if (!init)
        {
            listView.refreshAll();
        }
        init = true;
    }
}
