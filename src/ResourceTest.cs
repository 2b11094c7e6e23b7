/*
 * As soon as the object starts, loads a scene packed in an asset bundle under StreamingAssets,
 * named by sceneName. The bundle loads asynchronously, and the scene name comes from the bundle's
 * file name. Startss does the same through UnityWebRequest.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;

public class ResourceTest : MonoBehaviour
{
    public string sceneName;

    string _Path;

    void Start()
    {
        StartCoroutine(LoadScene());
        
        
    }

    void Update()
    {
    }

    IEnumerator LoadScene()
    {

        string path = Application.streamingAssetsPath + "/" + sceneName;
        PublicFunction.Log("path  " + path);
        AssetBundleCreateRequest bundleRequest = AssetBundle.LoadFromFileAsync(path);
        
        yield return bundleRequest;

        // A missing or unreadable file gives a null bundle; the coroutine then logs and stops
        // without changing scene.
        if (bundleRequest.assetBundle == null)
        {
            PublicFunction.Log("加载失败");

            yield break;
        }


        int slashIndex = path.LastIndexOf("/");
        string fileName = path.Substring(slashIndex+1);
        Debug.Log(fileName);
        var nameParts = fileName.Split('.');
        // The scene name is the text before the first dot: "level1.unity3d" gives "level1". The
        // bundle must hold a scene of that name.
        string bundleSceneName = nameParts[0];
        Debug.Log(bundleSceneName);
        
        SceneManager.LoadScene(bundleSceneName);
    }

    public void toupiao()
    {
        WebRequestModel.toupiao();
    }

    IEnumerator Startss()
    {
        _Path = "file://" + Application.streamingAssetsPath + "/" + sceneName;
        {
            UnityWebRequest request = UnityWebRequestAssetBundle.GetAssetBundle(_Path);
            yield return request.SendWebRequest();
            //判断是否加载成功
            if (string.IsNullOrEmpty(request.error))
            {
                // Loading the content makes the bundle's scene available to SceneManager; the
                // returned bundle is not kept.
                DownloadHandlerAssetBundle.GetContent(request);

                yield return new WaitForSeconds(1);
                int slashIndex = _Path.LastIndexOf("/");
                string fileName = _Path.Substring(slashIndex + 1);
                Debug.Log(fileName);
                string bundleSceneName = fileName.Split('.')[0];
                Debug.Log(bundleSceneName);
                SceneManager.LoadScene(bundleSceneName);
            }
        }
    }
}
