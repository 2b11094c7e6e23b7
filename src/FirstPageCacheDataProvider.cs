/*
 * Reads and writes small files: cached lists of home-page items stored per type string at paths
 * from AppSetting, a test text file in streaming assets, and an EasyAR name object written as JSON
 * into streaming assets.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class FirstPageCacheDataProvider
{
    public static string kp = "科普知识";
    public static string sx = "初中数学";
    public static string wl = "初中物理";

    /// <summary>
    /// Always returns a list, which is empty when the file is missing or the stored JSON has no
    /// cacheDatas, so callers need no null check.
    /// </summary>
    public static List<ZhiShiItemBean> getcacheList(string type)
    {
        List<ZhiShiItemBean> l = new List<ZhiShiItemBean>();
        string path = AppSetting.getMainPageCacheDatasJsonPath(type);
        if (!File.Exists(path))
            return l;

        string jsonstr = File.ReadAllText(path);

        FirstPageCacheData c = JsonUtility.FromJson<FirstPageCacheData>(jsonstr);
        if (c != null) if (c.cacheDatas != null) l.AddRange(c.cacheDatas);

        return l;
    }

    /// <summary>
    /// A null argument writes nothing; otherwise the whole file for that type is overwritten, not
    /// merged.
    /// </summary>
    public static void addCache(FirstPageCacheData c, string type)
    {
        if (c != null)
        {
            Debug.Log("addCache");
            var json = JsonUtility.ToJson(c);
            string path = AppSetting.getMainPageCacheDatasJsonPath(type);
            File.WriteAllText(path, json);
        }
    }

    public static string gettestcardbookdata()
    {
        string path = Application.streamingAssetsPath + "/cardbooktest.txt";
        // A missing file yields an empty string rather than null.
        if (!File.Exists(path))
            return "";

        return File.ReadAllText(path);
    }


    public static void writeEasyArFolder(EasyarFileNameBean c)
    {

        if (c == null) return;

        var json = JsonUtility.ToJson(c);
        string path = Path.Combine(Application.streamingAssetsPath, "easyar/names.xml");
        if (!File.Exists(path))
            File.Create(path).Dispose();   //如果是文件的话要将这个打开的关闭
        File.WriteAllText(path, json);
    }
}

[Serializable]
public class FirstPageCacheData
{
    public List<ZhiShiItemBean> cacheDatas;
}
