/*
 * Serializable root holding every book download record, in progress or finished.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BookSqlJson {
    //存储正在下载的，和已经下载的资源
    public List<BookSqlBean> bookDownloads;
}
