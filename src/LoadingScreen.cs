using System.Collections;
using System.IO;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Root of LoadingScene: downloads the knowledge bundle at url with its progress shown, keeps it in
/// the knowledge cache when it is the product being opened (OpenItemAction.mData), then loads the
/// bundle and opens the first scene it holds, named after that scene's file, in place of itself.
/// </summary>
public class LoadingScreen : MonoBehaviour
{
    public static string url;

    public Text progressText;

    void Start()
    {
        StartCoroutine(load());
    }

    IEnumerator load()
    {
        ZhiShiItemBean data = OpenItemAction.mData;
        UnityWebRequest www = UnityWebRequest.Get(url);
        UnityWebRequestAsyncOperation op = www.SendWebRequest();
        while (!op.isDone)
        {
            progressText.text = (int)(www.downloadProgress * 100) + "%";
            yield return null;
        }
        if (www.result != UnityWebRequest.Result.Success)
        {
            fail("知识下载失败 " + www.error);
            yield break;
        }
        progressText.text = "100%";
        byte[] bytes = www.downloadHandler.data;
        // The running bundle is unloaded first: one that is still loaded can't be loaded again.
        if (OpenItemAction.runningAS != null)
        {
            OpenItemAction.runningAS.Unload(true);
            OpenItemAction.runningAS = null;
        }
        ItemSceneController.CloseBundleStream();
        AssetBundleCreateRequest request;
        DecryptFileStream fileStream = null;
        bool cached = data != null && url == (PublicFunction.getPlatform() == "android" ? data.resourcefileAndroid : data.resourcefileIos);
        if (cached)
        {
            ZhishiCacheManager.getInstance().saveCache(data, bytes);
            GameObject itemScene = GameObject.Find("ItemSceneManager");
            if (itemScene != null)
            {
                itemScene.SendMessage("resourceDownload", SendMessageOptions.DontRequireReceiver);
            }
        }
        // An encrypted bundle is read back through the decrypting stream, as ItemSceneController does.
        if (cached && url.EndsWith(AppSetting.EncryptionFileExt))
        {
            fileStream = new DecryptFileStream(ZhishiCacheManager.getInstance().resourcePath(data), FileMode.Open, FileAccess.Read, FileShare.None, 4096, false);
            request = AssetBundle.LoadFromStreamAsync(fileStream);
        }
        else
        {
            request = AssetBundle.LoadFromMemoryAsync(bytes);
        }
        yield return request;
        // The bundle reads from the stream while in use; it is disposed where the bundle is unloaded.
        if (fileStream != null)
        {
            ItemSceneController.runningBundleStream = fileStream;
        }
        AssetBundle bundle = request.assetBundle;
        if (bundle == null || bundle.GetAllScenePaths().Length == 0)
        {
            fail("知识加载失败(1)");
            yield break;
        }
        OpenItemAction.runningAS = bundle;
        string sceneName = Path.GetFileNameWithoutExtension(bundle.GetAllScenePaths()[0]);
        if (data != null)
        {
            UserWebRequestModel.createHistory(data.id, 0, string.IsNullOrEmpty(data.deviceId) ? "" : NewWebRequestModel.UserId);
        }
        PublicFunction.Log("打开知识场景 " + sceneName);
        yield return SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
        SceneManager.UnloadSceneAsync(gameObject.scene);
    }

    void fail(string error)
    {
        PublicFunction.Log(error);
        PublicFunction.Toast(error);
        SceneManager.UnloadSceneAsync(gameObject.scene);
    }
}
