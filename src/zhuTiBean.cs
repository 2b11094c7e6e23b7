/*
 * A theme built from a content item by convertData, with its own list of sub-resources.
 */
using UnityEngine;
using System.Collections.Generic;

public class zhuTiBean {
	
    public int id;

    public string title;

    public string subtitle;

    public int categorycode;

    public string version;

    public string introduce;

    public string imageUrl;
    public string detailImageUrl;

    public string createdatetime;

    public int weekPrice;

    public int visitedcount;

    public object ispurchased;
	public object enddate;
    //子资源列表
    public List<BookResourceItemBean> resList=new List<BookResourceItemBean>();



    /// <summary>
    /// Copies only some fields: iconpath goes to imageUrl and imagepath goes to detailImageUrl,
    /// while categorycode and version are not set.
    /// </summary>
    public void convertData(ZhiShiItemBean bean)
    {
        this.id = bean.id;
        this.title = bean.title;
        this.subtitle = bean.subtitle;
        this.imageUrl = bean.iconpath;
        this.detailImageUrl = bean.imagepath;
        createdatetime = bean.createdatetime;
        introduce = bean.introduce;
        weekPrice = bean.weekPrice;
        ispurchased = bean.ispurchased;
        enddate = bean.enddate;

        if (bean.mSubList != null)
        {
            // The same list object is assigned, not a copy, so changes to one are seen through the
            // other.
            resList = bean.mSubList;
        }

        visitedcount = bean.visitedcount;


    }
	
}
