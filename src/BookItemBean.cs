/*
 * Turns one book JSON object into a BookItemBean. parseJsonObject copies the scalar fields, builds
 * the buyWeb list from extendList, and builds BookResourceItemBean entries from bookResourceList.
 * Each resource version is normalised so that it ends in ".0". buyWeb and BookResourceItemBean are
 * plain holders, and in this file only this parser fills them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class BookItemBean
{
    public int id;
    public string title;
    public string subtitle;
    public string pathofappicon;
    public object countofdownload;
    public string detailsImgUrl;
    public string introduce;
    public string showImgUrl;
    public string showIntroduce;
    public bool flagDeviceActived;
    public String minAndroidVersion;
    public string miniOSVersion;
    public List<buyWeb> webs;

    public List<BookResourceItemBean> resList;
    public long bookType;

    public void parseJsonObject(JSONObject json)
    {
       
        bookType = json["type"].i;
        minAndroidVersion = json["minAndroidAppVersion"].str;
        miniOSVersion = json["miniOSAppVersion"].str;
        flagDeviceActived = json["flagDeviceActived"].b;


        title = json["title"].str;
        subtitle = json["subTitle"].str;
        // The JSON number is read as a long and narrowed to int.
        id = (int) json["id"].i;
        pathofappicon = json["iconImageUrl"].str;
        // countofdownload is set only when the field exists and is numeric; otherwise it stays
        // null, because it is typed object.
        if (json.HasField("downloadCount")&& json["downloadCount"].type== JSONObject.Type.NUMBER)
        {
            countofdownload = json["downloadCount"].i;
        }
       
        introduce = json["summary"].str;
        detailsImgUrl = json["detailImageUrl"].str;
        showImgUrl = json["aRIntroduceImageUrl"].str;
        showIntroduce = json["aRIntroduce"].str;
        // webs stays null when extendList gives no list, but an empty array gives an empty list.
        List<JSONObject> buyWebs= json["extendList"].list;
        if (buyWebs != null)
        {
            webs = new List<buyWeb>();
            foreach (JSONObject item in buyWebs)
            {
                buyWeb temp = new buyWeb();
                temp.url = item["url"].str;
                temp.webname=item["website"].str;
                webs.Add(temp);
            }
        }
        // resList is always allocated, so it is empty rather than null when bookResourceList is
        // missing or is not an array.
        resList = new List<BookResourceItemBean>();
        if (json["bookResourceList"].type == JSONObject.Type.ARRAY)
        {
            List<JSONObject> resourceList = json["bookResourceList"].list;
            if (resourceList != null)
            {
                foreach (JSONObject item in resourceList)
                {
                    BookResourceItemBean itembean=new BookResourceItemBean();
                    itembean.name = item["resourceName"].str;
                    // pageNumber is read as an integer and stored as text, so 12 becomes "12".
                    itembean.pageNum = item["pageNumber"].i+"";
                    itembean.resImgurl = item["recognitionImageUrl"].str;
                    // Items without a detail object keep null URLs and a null version, but they
                    // are still added to resList.
                    if (item["bookResourceDetail"].IsObject)
                    {
                        JSONObject detail = item["bookResourceDetail"];
                        if (detail != null)
                        {
                            itembean.resAndroidUrl = detail["androidResourceUrl"].str;
                            itembean.resIosUrl = detail["iosResourceUrl"].str;
                            string v = detail["resourceVersion"].str;
                            // The version is forced to end in ".0": "3" becomes "3.0" and "1.5"
                            // becomes "1.5.0", while "2.0" is left unchanged.
                            if (!v.EndsWith(".0"))
                            {
                                v = v + ".0";
                            }
                            itembean.version = v;
                        }
                    }
                    resList.Add(itembean);
                }
            }
        }
    }
}


/// <summary>
/// One purchase link, holding a website name and a URL taken from an extendList entry.
/// </summary>
public class buyWeb
{
    public string url;
    public string webname;
}

/// <summary>
/// One page-linked book resource; version is set, with its ".0" ending, only when a detail object
/// was present.
/// </summary>
public class BookResourceItemBean
{
    public string name;
    public string version;
    public string pageNum;
    public string resImgurl;
    public string resAndroidUrl;
    public string resIosUrl;
}
