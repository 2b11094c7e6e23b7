using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Data source of a DownPullRefreshListView: the cached cards shown at once, and the request whose
/// answer the list view gets through requestDataOver.
/// </summary>
public abstract class ListViewDataSourceBase : MonoBehaviour
{
    public virtual List<ZhiShiItemBean> initcachedata()
    {
        return new List<ZhiShiItemBean>();
    }

    public virtual void requestData()
    {
    }
}
