/*
 * One page of content items with its paging data: offset, page size, totals and current page.
 */
using UnityEngine;


using System.Collections.Generic;

public class ZhiShiListBean
{
    public int offset;
    public int pageSize;
    public int realSize;//一共多少条数据
    public int total;
    public int totalPage;//一共多少页
    public int currentPage;//当前页

    public List<ZhiShiItemBean> rows;

}
