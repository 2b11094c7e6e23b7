using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Feeds ZhuTiPullDownRefreshListView with the theme-pack list of the old API
/// (WebRequestModel.getZhuTiList), as BookDataSource feeds the book list.
/// </summary>
public class ZhuTiDataSource : MonoBehaviour
{
    ZhuTiPullDownRefreshListView listView;
    private bool netFlag = false;

    void Start()
    {
        listView = GetComponent<ZhuTiPullDownRefreshListView>();
    }

    public void initData()
    {
        // The first load runs when the theme-pack tab first shows; later refreshes come from the pull-down.
        if (netFlag)
        {
            return;
        }
        netFlag = true;
        listView.refreshAll();
    }

    void onZhuTiListBack(bool success, JsonZhuTiListResult result, string reson)
    {
        // On failure an empty list is still passed back so the list view leaves its loading state.
        List<zhuTiBean> dataList = new List<zhuTiBean>();
        if (success && result != null && result.data != null)
        {
            dataList = result.data;
        }
        if (listView != null)
        {
            listView.requestDataOver(dataList);
        }
    }

    public void requestData()
    {
        WebRequestModel.OnRequestZhuTiListHandler = onZhuTiListBack;
        WebRequestModel.getZhuTiList();
    }
}
