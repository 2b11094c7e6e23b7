/*
 * Builds one ordered list of knowledge items from several categories by requesting them one at a
 * time, then hands it to a listener and caches a copy. getData first fetches an extra product
 * list. request and OnRequestECBack then step through mData by index, appending each category's
 * items to the static totalDatas and recording boundary counts in mIndexList. Once the index
 * passes the last category, the extra items are appended, the listener is called, and a
 * non-clickable copy is cached under FirstPageCacheDataProvider.kp.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class NewCategaryDataSource : MonoBehaviour
{

    public NavigationBase kepuNavigate;

    /// <summary>
    /// Index of the category being requested. The next request is made only from the previous
    /// reply's callback, which keeps the categories in order.
    /// </summary>
    private int mCurIndex = 0;

    //保证最终顺序性
    public delegate void getDataFinishListener(List<ZhiShiItemBean> data, List<int> indexList);

    //最终知识分类
    public static List<ZhiShiItemBean> totalDatas = new List<ZhiShiItemBean>();
    public static List<int> mIndexList = new List<int>();
    public static List<CategoryBean> mData;
    public getDataFinishListener onHandler;
    /// <summary>
    /// Set in request and read in the reply callback, so images are assigned by the name of the
    /// category that was requested.
    /// </summary>
    private string mCurCategoryName;

    private List<string> mCategoryImgLocalPath = new List<string>();

    private List<ZhiShiItemBean> jqqdDatas = new List<ZhiShiItemBean>();

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// totalDatas becomes the caller's otherDatas list itself, so category items are appended to
    /// that same list. mIndexList starts with its count.
    /// </summary>
    public void getData(List<CategoryBean> data, List<ZhiShiItemBean> otherDatas, getDataFinishListener handler)
    {
        ZhiShiWebRequestModel.getFutureProductByCode(10,111,1, (bool success, object result, string reson) =>
        {
            if (success)
            {

                jqqdDatas = (List<ZhiShiItemBean>)result;
            }
            else
            {
                // A failed extra request leaves an empty list, so the final AddRange still works.
                jqqdDatas = new List<ZhiShiItemBean>();
            }

            mCurIndex = 0;
            onHandler = handler;
            totalDatas = otherDatas;
            mData = data;
            mIndexList.Clear();
            mIndexList.Add(totalDatas.Count);
            kepuNavigate.clear();
            request(mCurIndex, 1);
        });
    }

    private void OnRequestECBack(bool success, List<ZhiShiItemBean> bs, string reson)
    {
        if (success)
        {
            if (bs != null)
            {
                // Known category names set a pair of image paths on every item; items of other
                // categories keep their own.
                foreach (ZhiShiItemBean bean in bs)
                {
                    if (mCurCategoryName == "爱心专区")
                    {
                        bean.categoryImgLineUri = "categoryImg/0";
                        bean.categoryImgUri = "categoryImg/0-1";
                    }
                    if (mCurCategoryName == "航空航天")
                    {
                        bean.categoryImgLineUri = "categoryImg/1";
                        bean.categoryImgUri = "categoryImg/1-1";
                    }
                    if (mCurCategoryName == "远古生物")
                    {
                        bean.categoryImgLineUri = "categoryImg/2";
                        bean.categoryImgUri = "categoryImg/2-1";
                    }
                    if (mCurCategoryName == "学科知识")
                    {
                        bean.categoryImgLineUri = "categoryImg/3";
                        bean.categoryImgUri = "categoryImg/3-1";
                    }
                    if (mCurCategoryName == "古代智慧")
                    {
                        bean.categoryImgLineUri = "categoryImg/4";
                        bean.categoryImgUri = "categoryImg/4-1";
                    }
                    if (mCurCategoryName == "自然生命")
                    {
                        bean.categoryImgLineUri = "categoryImg/5";
                        bean.categoryImgUri = "categoryImg/5-1";
                    }
                    if (mCurCategoryName == "机械运转")
                    {
                        bean.categoryImgLineUri = "categoryImg/6";
                        bean.categoryImgUri = "categoryImg/6-1";
                    }
                    if (mCurCategoryName == "科学人文")
                    {
                        bean.categoryImgLineUri = "categoryImg/7";
                        bean.categoryImgUri = "categoryImg/7-1";
                    }
                    totalDatas.Add(bean);
                }
            }
            kepuNavigate.initCategoryView(bs, mCurCategoryName);
        }
        // A failed category adds no items and skips initCategoryView, but nextRequest still runs,
        // so the chain goes on.
        nextRequest();
    }

    /// <summary>
    /// Records the item count after each category. With 3 items passed in and categories returning
    /// 5 and 2 items, mIndexList becomes [3, 8, 10]. The extra items appended at the end get no
    /// boundary of their own.
    /// </summary>
    private void nextRequest()
    {
        mCurIndex++;
        mIndexList.Add(totalDatas.Count);
        request(mCurIndex, 1);
    }

    private void request(int index,int pageIndex)
    {
        if (index < mData.Count)
        {
            int categoryCode = mData[index].categorycode;
            mCurCategoryName = mData[index].categoryname;

            // On failure the callback passes an empty list. On success the result is cast and may
            // still be null, which OnRequestECBack checks.
            ZhiShiWebRequestModel.getMainPageProductList(categoryCode,1000, 1, false, false, (bool success, object result, string reson) =>
            {
                List<ZhiShiItemBean> bs = new List<ZhiShiItemBean>();
                if (success)
                {
                    bs = (List<ZhiShiItemBean>)result;
                }
                OnRequestECBack(success, bs, reson);
            });
            return;
        }

        totalDatas.AddRange(jqqdDatas);

        if (onHandler != null)
        {
            onHandler(totalDatas, mIndexList);
        }

        if(totalDatas.Count == 0)
        {
            return;
        }

        // Each item is copied into a new object and marked not clickable, so the cached items are
        // separate from those handed to the listener.
        List<ZhiShiItemBean> mcachedatasList = new List<ZhiShiItemBean>();
        foreach (ZhiShiItemBean bean in totalDatas)
        {
            ZhiShiItemBean nb = new ZhiShiItemBean();
            nb.copy(bean);
            nb.clickEnable = false;
            mcachedatasList.Add(nb);
        }
        FirstPageCacheDataProvider.addCache(new FirstPageCacheData { cacheDatas = mcachedatasList }, FirstPageCacheDataProvider.kp);
    }




}
