/*
 * Holds one book's detail fields with lists of its sale entries and scene resources;
 * JsonBookDetailResult carries it as its data payload.
 */
using System.Collections.Generic;
using UnityEngine;

public class BookDetailBean
{
    public int bookid;
    public string title;
    public string subtitle;
    public string version;
    public int categorycode;
    public string pathofappicon;
    public object countofdownload;
    public int status;
    public string introduce;
    public string pathofbookimage;
    public List<BookSaleInfoBean> saleslist;
    public List<BookSceneBean> productlist;
}
