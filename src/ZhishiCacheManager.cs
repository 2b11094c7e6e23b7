using System.IO;
using UnityEngine;

/// <summary>
/// Downloaded knowledge bundles, kept under AppSetting.getZhishiCacheRootPathNew() by the file name
/// of their Android resource URL (the name the cache list and clearCache use on every platform).
/// The version each file was downloaded at is kept in PlayerPrefs, so a newer product version
/// shows as an update.
/// </summary>
public class ZhishiCacheManager
{
    private static ZhishiCacheManager instance;

    public static ZhishiCacheManager getInstance()
    {
        if (instance == null)
        {
            instance = new ZhishiCacheManager();
        }
        return instance;
    }

    string fileName(ZhiShiItemBean bean)
    {
        return PublicFunction.getUrlNameWithExt(bean.resourcefileAndroid);
    }

    public string resourcePath(ZhiShiItemBean bean)
    {
        return Path.Combine(AppSetting.getZhishiCacheRootPathNew(), fileName(bean));
    }

    public bool resourceHaveExist(ZhiShiItemBean bean)
    {
        return bean != null && fileName(bean) != "" && File.Exists(resourcePath(bean));
    }

    /// <summary>
    /// A cached bundle whose recorded version differs from the product's version.
    /// </summary>
    public bool resourceHaveUpdate(ZhiShiItemBean bean)
    {
        if (!resourceHaveExist(bean))
        {
            return false;
        }
        return PlayerPrefs.GetString("zhishiVersion_" + fileName(bean), "") != (bean.version ?? "");
    }

    /// <summary>
    /// Writes a downloaded bundle into the cache and records its version.
    /// </summary>
    public void saveCache(ZhiShiItemBean bean, byte[] data)
    {
        File.WriteAllBytes(resourcePath(bean), data);
        PlayerPrefs.SetString("zhishiVersion_" + fileName(bean), bean.version ?? "");
        PlayerPrefs.Save();
    }

    public void deleteCache(string name)
    {
        if (string.IsNullOrEmpty(name))
        {
            return;
        }
        string path = Path.Combine(AppSetting.getZhishiCacheRootPathNew(), name);
        if (File.Exists(path))
        {
            File.Delete(path);
        }
        PlayerPrefs.DeleteKey("zhishiVersion_" + name);
    }
}
