/*
 * Reacts to image-target tracking for a card book. When a card is found, it looks up the card's
 * resource by name and picks the URL for the current platform. It then hands the URL and item data
 * to the loading scene and switches to that scene, while the close button returns to the resource
 * scene.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using Vuforia;

/// <summary>
/// 卡片书扫描界面控制器
/// </summary>
public class CardBookMainController : MonoBehaviour
{
    public Button closeBtn;
    public Button refreshBtn;

    public Text TitleText;
    private ImageTragetAddAndTrackInterface trackInterface;

    // Start is called before the first frame update
    void Start()
    {
        TitleText.text = "《" + OpenItemAction.curCardBookName + "》";

        closeBtn.onClick.AddListener(back);

        trackInterface = this.GetComponent<ImageTragetAddAndTrackInterface>();
        // Registers lost and found as the tracker callbacks, and found receives the recognised
        // target name.
        trackInterface.setEventHnadler(lost, found);
    }

    private void refresh()
    {
    }

    private void lost(string s)
    {
    }

    private void found(string s)
    {
        // A _scaled suffix is removed from the target name so that it matches the resource names.
        if (s.Contains("_scaled"))
            s= s.Replace("_scaled", "");
        if (OpenItemAction.mCardBookList != null)
        {
            foreach (BookResourceItemBean resourceBean in OpenItemAction.mCardBookList)
            {

                if (resourceBean.name == s)
                {
                    string url = "";
                    if (PublicFunction.getPlatform() == "android")
                    {
                        url = resourceBean.resAndroidUrl;
                    }
                    else
                    {
                        url = resourceBean.resIosUrl;
                    }

                    // A card whose platform URL is empty stops the search with a toast, and no
                    // scene is loaded.
                    if (String.IsNullOrEmpty(url))
                    {
                        PublicFunction.Toast("没有这张卡片对应的资源");
                        return;
                    }


                    LoadingScreen.url = url;

                    // The loading scene reads both platform URLs and the version through
                    // OpenItemAction.mData, and id is set to -1.
                    OpenItemAction.mData = new ZhiShiItemBean()
                    {
                        resourcefileAndroid = resourceBean.resAndroidUrl,
                        resourcefileIos = resourceBean.resIosUrl,
                        version = resourceBean.version,
                        id = -1
                    };
                    // The PlayerPrefs key is the card name, so the hint toast shows only on the
                    // first recognition of each card on this device.
                    if (PlayerPrefs.GetInt(s, 0) == 0)
                    {
                        PlayerPrefs.SetInt(s, 1);
                        PublicFunction.Toast("识别成功，正在加载知识，请勿移动卡片");
                    }

                    SceneManager.LoadSceneAsync("cardbookLoadingScene");
                
                    break;
                }
            }
        }
    }

    private void back()
    {
        ARLibOpenResource.needClose = true;
        SceneManager.LoadSceneAsync("ARLibResourceOpen");
    }
}
