/*
 * Feeds the book list: initData starts the first refresh of the pull-down list view, which calls
 * requestData, and the reply is handed back through requestDataOver.
 */
using System.Collections.Generic;
using UnityEngine;

public class BookDataSource : MonoBehaviour
{
    public GameObject bookPrefab;

    /// <summary>
    /// Set on the first initData call, so later calls do not refresh again.
    /// </summary>
    private bool netFlag = false;

    BookPullDownRefreshListView listView;
    // Use this for initialization
    void Start()
    {
        listView = GetComponent<BookPullDownRefreshListView>();
    }

    public void initData()
    {
        if (netFlag)
        {
            return;
        }
        netFlag = true;
        listView.refreshAll();
    }
    void onBookListBack(bool success, object result, string reson)
    {
        // A failed or empty reply still passes an empty list, so the list view always finishes its
        // refresh.
        List<BookItemBean> dataList = new List<BookItemBean>();
        if (success && result != null)
        {
            dataList = (List<BookItemBean>)result;
        }
        listView.requestDataOver(dataList);
    }
    //pull down Refresh View request net data
    public void requestData()
    {
        ZhiShiWebRequestModel.getbookList(1000, 1, onBookListBack);
    }

    //激活后动态刷新item
    public void refreshDataList(int id)
    {
        listView.refreshActivedState(id);
    }

}
