/*
 * Holds one page of book list results with its paging counters, plus a wrapper that pairs a status
 * and message with a book detail.
 */
using System.Collections.Generic;
using UnityEngine;

public class BookResultBean
{
    public int offset;
    public int pageSize;
    public int realSize;
    public int total;
    public int totalPage;
    public int currentPage;

    public List<BookItemBean> rows;
}

public class JsonBookDetailResult
{
    public string status;
    public string msg;
    public BookDetailBean data;
}
