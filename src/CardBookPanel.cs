/*
 * Reacts to image tracking in the card book. When a card is recognised, it looks the name up in
 * the card list and switches to that card's resource scene through a loading scene. When tracking
 * is lost, it shows the scan frames and, after the first success, flashes a lost message every ten
 * seconds. Start hands the found and lost callbacks to the tracker through the Interface object.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CardBookPanel : MonoBehaviour
{

    public Button refreshBtn;
    public GameObject lostText;
    public Text TitleText;
    public GameObject[] shibiekuangObjs;

    bool hasTracked;

    void Start()
    {
        TitleText.text = "《" + OpenItemAction.curCardBookName + "》";

        refreshBtn.onClick.AddListener(refreshBtnClicked);

        GameObject.FindGameObjectWithTag("Interface").SendMessage("setfoundListener", new cardbooktrackbean()
        {
            f = found,
            l = lost
        });
    }

    void found(String s)
    {
        // Tracked names may carry a _scaled suffix, which is removed so the name can match
        // BookResourceItemBean.name.
        if(s.Contains("_scaled"))
        {
            s = s.Replace("_scaled", "");
        }
        if (shibiekuangObjs != null)
        {
            foreach (GameObject g in shibiekuangObjs)
            {
                g.SetActive(false);
            }
        }
        
        CancelInvoke("playLostText");
        // Stopping by name works because playLostText always starts this coroutine by its string
        // name.
        StopCoroutine("showLostText");
        lostText.SetActive(false);
        if (!hasTracked)
        {
            hasTracked = true;
        }

        if (OpenItemAction.mCardBookList != null)
        {
            foreach (BookResourceItemBean b in OpenItemAction.mCardBookList)
            {
                if (b.name == s)
                {
                    string resUrl = "";
                    if (PublicFunction.getPlatform() == "android")
                    {
                        resUrl = b.resAndroidUrl;
                    }
                    else
                    {
                        resUrl = b.resIosUrl;
                    }
                    if (String.IsNullOrEmpty(resUrl))
                    {
                        PublicFunction.Toast("没有这张卡片对应的资源");
                        return;
                    }
                    // The scene name is the URL's file name up to its first dot; for example,
                    // res/a/card01.unity3d gives card01. If a scene of that name is already
                    // loaded, nothing is done.
                    int index = resUrl.LastIndexOf("/");
                    string sceneName = resUrl.Substring(index + 1).Split('.')[0];
                    if (!(SceneManager.GetSceneByName(sceneName).isLoaded))
                    {
                        closeBtnClicked();
                        GetComponent<CloseSlefCommon>().closeEndScene();
                        LoadingScreen.url = resUrl;
                        OpenItemAction.mData = new ZhiShiItemBean()
                        {
                            resourcefileAndroid = b.resAndroidUrl,
                            resourcefileIos = b.resIosUrl,
                            version = b.version,
                            id = -1
                        };
                        // Loaded in single mode, so the current scenes are replaced.
                        SceneManager.LoadSceneAsync("cardbookLoadingScene");
                    }
                    // The first matching card ends the search, whether or not a load started.
                    return;
                }
            }
        }

    }

    void lost(String s)
    {
        if (shibiekuangObjs != null)
        {
            foreach (GameObject g in shibiekuangObjs)
            {
                g.SetActive(true);
            }
        }
        
        if (hasTracked)
        {
            // Starts at once and repeats every ten seconds, each run showing the message for three
            // seconds; found cancels it.
            InvokeRepeating("playLostText", 0f, 10);
        }      
    }

    System.Collections.IEnumerator showLostText()
    {
        lostText.SetActive(true);
        yield return new WaitForSeconds(3);
        lostText.SetActive(false);
    }

    void playLostText()
    {
        StartCoroutine("showLostText");
    }

    public void closeBtnClicked()
    {
        GameObject.FindGameObjectWithTag("Interface").SendMessage("closeClick");
    }

    void refreshBtnClicked()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
