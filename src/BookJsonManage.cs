/*
 * Keeps the list of downloaded books in one JSON file at the path AppSetting gives.
 * getDownloadBookList loads it, update rewrites it with one book inserted or replaced by bookId,
 * and searchBookInfoByID returns the first stored book with a given id. Every call rereads the
 * file, so nothing is kept in memory between calls.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;

public class BookJsonManage
{
    public static BookSqlJson getDownloadBookList()
    {
        var path = AppSetting.getBookJsonSavePath();
        // No file yet means no downloads are recorded, so callers get null rather than an empty
        // list.
        if (!File.Exists(path))
            return null;
        var json = File.ReadAllText(path);
        return JsonUtility.FromJson<BookSqlJson>(json);
    }

    public static void update(BookSqlBean book)
    {
        var list = getDownloadBookList();
        BookSqlJson newList = new BookSqlJson();

        if (list == null)//直接添加
        {
            List<BookSqlBean> listTem = new List<BookSqlBean>();
            listTem.Add(book);
            newList.bookDownloads = listTem;
        }
        else
        {
            List<BookSqlBean> listold = list.bookDownloads;

            // Matches are collected first and removed in a second loop, because removing from
            // listold inside the foreach would throw.
            List<BookSqlBean> listNeedRemove = new List<BookSqlBean>();
            foreach (BookSqlBean item in listold)
            {
                if (item.bookId == book.bookId)
                {
                    listNeedRemove.Add(item);
                    Debug.Log("删除旧的图书列表item");
                }
            }

            foreach (BookSqlBean item in listNeedRemove)
            {
                listold.Remove(item);
            }

            // The book is appended after the removal, so a replaced book moves to the end of the
            // list.
            listold.Add(book);
            newList.bookDownloads = listold;
        }

        var json = JsonUtility.ToJson(newList);
        File.WriteAllText(AppSetting.getBookJsonSavePath(), json);
    }


    public static BookSqlBean searchBookInfoByID(int bookId)
    {
        BookSqlJson list = getDownloadBookList();
        if (list == null)
            return null;

        foreach (BookSqlBean item in list.bookDownloads)
        {
            if (item.bookId == bookId)
                return item;
        }
        return null;
    }
}
