/*
 * Holds collected products and themes, and a wrapper that adds a status and message.
 */
using System.Collections.Generic;
public class GetCollectionBean
{
   public List<ZhiShiItemBean> productlist;
    public List<zhuTiBean> themelist;
}
public class JsonCollectionResult
{
    public string status;
    public string msg;
    public GetCollectionBean data;
}
