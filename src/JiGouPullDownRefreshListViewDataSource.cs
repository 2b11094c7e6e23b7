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
    /// Asks for the list after login, again after a return; opening the tab (onlyOnce) asks only
    /// while it is not loaded yet.
    /// </summary>
    public void initData(bool onlyOnce)
    {
        if (!PublicFunction.isLogined() || (loaded && onlyOnce))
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
