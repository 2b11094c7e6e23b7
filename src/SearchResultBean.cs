/*
 * One search response: a count and a list each for products, themes and books.
 */
using UnityEngine;
using System.Collections.Generic;

public class SearchResultBean
{
    public int productcount;

    public int themecount;

    public int bookcount;

    public List<ZhiShiItemBean> productlist;

    public List<zhuTiBean> themelist;

    public List<BookItemBean> booklist;

}
