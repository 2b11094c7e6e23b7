/*
 * Builds one combined product list from two requests made in sequence, the first with flags
 * true,false and the second with false,true. It reports the list with the index where the second
 * request's items begin. The list and index are static, so all instances share them, and getData
 * clears the list each time it starts.
 */
using System.Collections.Generic;
using UnityEngine;

public class TuiJianXinPinDataSource : MonoBehaviour
{
    public static int mXinPinIndex;
    public static List<ZhiShiItemBean> tuijianAndxinpinDatas = new List<ZhiShiItemBean>();

    // Use this for initialization
    void Start()
    {

    }

    public delegate void getDataFinishListener(List<ZhiShiItemBean> data, int xinpinIndex);
    public getDataFinishListener onHandler;

    public void getData(getDataFinishListener handler)
    {
        tuijianAndxinpinDatas.Clear();

        onHandler = handler;
        ZhiShiWebRequestModel.getMainPageProductList(1, 1000, 1, true, false, (success, result, reson) =>
        {
            if (success)
            {
                List<ZhiShiItemBean> datas = (List<ZhiShiItemBean>)result;
                if (datas != null)
                {
                    foreach (ZhiShiItemBean bean in datas)
                    {
                        tuijianAndxinpinDatas.Add(bean);
                    }
                }
                // The second request goes out whether or not the first succeeded, so a failure
                // only leaves the first part empty.
                requestXinpin();
            }
            else
            {
                requestXinpin();
            }
        });
    }
    void requestXinpin()
    {
        // Recorded before the second request: if the first added 4 items, the second list starts
        // at index 4; with no first items it is 0.
        mXinPinIndex = tuijianAndxinpinDatas.Count;
        ZhiShiWebRequestModel.getMainPageProductList(1, 1000, 1, false, true, (success, result, reson) =>
        {
            if (success)
            {
                List<ZhiShiItemBean> datas = (List<ZhiShiItemBean>)result;
                if (datas != null)
                {
                    foreach (ZhiShiItemBean bean in datas)
                    {
                        tuijianAndxinpinDatas.Add(bean);
                    }
                }
            }
            finish();
        });
    }

    void finish()
    {
        if (onHandler != null)
        {
            // Passes the shared static list itself; getList returns a new list holding the same
            // items instead.
            onHandler(tuijianAndxinpinDatas, mXinPinIndex);
        }
    }

    public List<ZhiShiItemBean> getList()
    {
        List<ZhiShiItemBean> r = new List<ZhiShiItemBean>();
        foreach (ZhiShiItemBean item in tuijianAndxinpinDatas)
        {
            r.Add(item);
        }
        return r;
    }
}
