/*
 * One hot search word with its id, and a wrapper that lists them with a status and message.
 */
using System.Collections.Generic;
using UnityEngine;
public class HotSearchBean
{
     public int  id ;
      public string hotsearchword ;

}
public class JsonHotSearchResult
{
    public string status;
    public string msg;
    public List<HotSearchBean> data ;
}
