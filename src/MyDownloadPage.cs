using System.IO;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// "My downloads" entry of the user centre: the number of knowledge bundles in the cache, and the
/// page that lists them, closed by back.
/// </summary>
public class MyDownloadPage : MonoBehaviour
{
    public Text downloadCountText;
    public GameObject downloadPage;

    public void refreshDownloadCountShow()
    {
        downloadCountText.text = Directory.GetFiles(AppSetting.getZhishiCacheRootPathNew()).Length.ToString();
    }

    public void back()
    {
        downloadPage.SetActive(false);
        refreshDownloadCountShow();
    }
}
