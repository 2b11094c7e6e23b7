/*
 * Serializable download record for one book: id, name, completion flag, progress and a list of
 * per-scene entries, each with its download path and its own completion flag.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BookSqlBean
{
    //资源Id
    public int bookId = 0;
    //资源名
    public string bookname;
    //是否全部下载
    public bool isComplete = false;
    //百分比
    public float progress = 0;
    //下载了那些场景
    public List<BookItemSceneSqlBean> scenesDownload;
}

[System.Serializable]
public class BookItemSceneSqlBean
{
    //是否全部下载
    public bool isComplete = false;

    //下载路径
    public string downloadPath;
}
