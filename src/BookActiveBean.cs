/*
 * Serializable list of active books, each identified by a bookname and a bookcode.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BookActiveSqlBean
{
    public List<BookActiveItemSqlBean> books;

}

[System.Serializable]
public class BookActiveItemSqlBean
{
    //活跃的bookname 
    public string bookname;
    //活跃的bookcode
    public string bookcode;
}
