using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Data source of the institution (borrowing) page: the products the signed-in user can use from
/// the institution devices it scanned. Without a login the page stays empty.
/// </summary>
public class JiGouPullDownRefreshListViewDataSource : ListViewDataSourceBase
{
    public DownPullRefreshListView listView;
    private bool loaded;

    public override void requestData()
    {
        ZhiShiWebRequestModel.getScanDpDroductList(1000, 1, (bool success, object result, string reson) =>
        {
            loaded = success;
            listView.requestDataOver(success && result != null ? (List<ZhiShiItemBean>)result : new List<ZhiShiItemBean>());
        });
    }

    /// <summary>
    /// Loads the list once after login; refresh asks again even when it is loaded.
    /// </summary>
    public void initData(bool refresh)
    {
        if (!PublicFunction.isLogined() || (loaded && !refresh))
        {
            return;
        }
        if (listView == null)
        {
            listView = GetComponent<DownPullRefreshListView>();
        }
        listView.dataSource = this;
        listView.refreshAll();
    }
}
