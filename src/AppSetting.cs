/*
 * Holds app-wide static settings: platform price strings, payment ids, preference key names and
 * file-location helpers. Most helpers create their folder, and for JSON files an empty file, under
 * Application.persistentDataPath before returning the path. Callers can therefore open the result
 * without checking that it exists. getImgCacheRootDir only builds its path.
 */
using System.IO;
using UnityEngine;
using UnityEngine.SpatialTracking;

public class AppSetting
{
    public static string huiyuanPrice1year_android = "298";
    public static string huiyuanPrice2year_android = "398";
    public static string huiyuanPrice3year_android = "448";
    
    public static string huiyuanPrice_ios = "388";
    public static string huiyuanPrice2year_ios = "588";
    public static string huiyuanPrice3year_ios = "648";
    

    public static float liuhaiWid = 55;

    public static string Logined;
    public static string Token;

    // 支付宝开放平台审核通过的应用ID
    public static string zfbAppId = "YOUR_ALIPAY_APP_ID";
    // 微信开放平台审核通过的应用APPID
    public static string wxAppId = "YOUR_WECHAT_APP_ID";
    // 微信支付分配的商户号
    public static string wxMchId = "YOUR_WECHAT_MCH_ID";
    // 微信支付 商户密钥
    public static string wxKey = "YOUR_WECHAT_PAY_KEY";

    public static string zhishiTipShowKey = "TIP_SHOW";
    public static string jigouTipShowKey = "JIGOU_TIP_SHOW";
    public static string bangdingTypeKey = "bindType";
    public static string bzsxShowKey = "bzsx_TIP_SHOW";

    /// <summary>
    /// 知识缓存的根目录
    /// 路径为：返回结果[0].path
    /// </summary>
    /// <returns></returns>
    public static string getZhishiCacheRootPath()
    {
        // Returns the path of Unity's first cache, or null when Unity has no caches.
        if (Caching.cacheCount == 0)
        {
            return null;
        }
        else
        {
            return Caching.GetCacheAt(0).path;
        }
    }

    /// <summary>
    /// Unlike getZhishiCacheRootPath, this always returns a path: the "AB" folder under
    /// persistentDataPath, created if missing.
    /// </summary>
    public static string getZhishiCacheRootPathNew()
    {
        string path = Application.persistentDataPath + "/AB";
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
        return path;
    }

    public static string bookDownloadFold = "Books";

    public static string screenshotFold = "pridetia";

    /// <summary>
    /// Makes the Books folder and an empty BooksDownload.json if they are missing. File.Create
    /// opens a handle, which Dispose closes at once so later readers and writers are not blocked.
    /// </summary>
    public static string getBookJsonSavePath()
    {
        string path = Path.Combine(Application.persistentDataPath, bookDownloadFold);
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
        
        string jsonpath = Path.Combine(path,"BooksDownload.json");
        if (!File.Exists(jsonpath))
        {
            File.Create(jsonpath).Dispose();
        }
        return jsonpath;
    }

    public static string getMainPageCacheDatasJsonPath(string type)
    {
        // The file name starts with the pinyin initials of type, so each type gets its own cache
        // file. Two types with the same initials share one file.
        string typeConvert = NPinyin.Pinyin.GetInitials(type);

        Debug.Log("typeConvert:" + typeConvert);

        string path = Path.Combine(Application.persistentDataPath, typeConvert+"cacheListDatas.json");
        if (!File.Exists(path))
        {
            File.Create(path).Dispose();
        }
        return path;
    }

    /// <summary>
    /// Same pattern as getBookJsonSavePath, with BooksActive.json in the same Books folder.
    /// </summary>
    public static string getBookActiveJsonPath()
    {
        string path = Path.Combine(Application.persistentDataPath, bookDownloadFold);
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
        
        string jsonpath = Path.Combine(path,"BooksActive.json");
        if (!File.Exists(jsonpath))
        {
            File.Create(jsonpath).Dispose();
        }
        return jsonpath;
    }

    /// <summary>
    /// Checked with EndsWith in ARLibOpenResource, so it has no leading dot.
    /// </summary>
    public static string EncryptionFileExt = "brio";

    public static int CategoryId = -1;

    public static string deviceSupportARCoreKey = "ARCoreSupport";
    public static bool showARCoreStatusWindow = true;


    /// <summary>
    /// 获取图片缓存跟目录
    /// </summary>
    /// <returns></returns>
    public static string getImgCacheRootDir()
    {
        // Only builds the path. The Cache folder is not created here.
        return Application.persistentDataPath+"/Cache";
    }
}
