/*
 * Opens one learning resource inside an embedded Unity view and closes that view again when asked.
 * On the first Start it sets up the library through DeviceIdGetUtils and picks the server base
 * URL. open sends a keyword to a scan scene or the card-book scene, and sends any other value to
 * openResourceByPath. That method either hands an http URL to LoadingScene or loads a local asset
 * bundle and then its scene, showing a progress count. The loaded bundle and its stream are kept
 * in OpenItemAction.runningAS and ItemSceneController.runningBundleStream, which Start and
 * openResourceByPath release before doing anything else.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Diagnostics;
using System.IO;

public class ARLibOpenResource : MonoBehaviour
{
    public Button backBtn;

    public Text progressText;
    public Text progressStepText;
    public CanvasGroup aplha;
    /// <summary>
    /// Static, so the setup block in Start runs once per process even when this scene is loaded
    /// again.
    /// </summary>
    private static bool isinit;
    /// <summary>
    /// When true at Start, the scene releases the running bundle and closes the Unity view instead
    /// of opening anything. It is reset first so the next visit behaves normally.
    /// </summary>
    public static bool needClose = false;
    public Image bluebg;
    public GameObject aniObj;

    Stopwatch sw;

    /// <summary>
    /// Time.time taken right after the bundle request finishes, so later code can measure opening
    /// time from it.
    /// </summary>
    public static float openTime;
    private void Start()
    {
        progressText.text = "0%";
        // The percentage stays hidden until a local bundle starts loading in LoadSceneByPath.
        progressText.gameObject.SetActive(false);
        if (!isinit)
        {
            isinit = true;
            DeviceIdGetUtils.unityLibInitComplete11();
            NewUrlUtils.baseUrl = DeviceIdGetUtils.getBaseUrl11();
            // Debug mode is on only when the base URL equals this exact string. Any other value,
            // null included, turns it off.
            if (NewUrlUtils.baseUrl == "http://203.0.113.10:8081/")
            {
                NewUrlUtils.isDebug = true;
            }
            else
            {
                NewUrlUtils.isDebug = false;
            }
        }

        backBtn.onClick.AddListener(() =>
        {
        });

        if (needClose)
        {
            needClose = false;
            // Unload(true) also destroys objects loaded from the bundle. Clearing the reference
            // stops a later check from unloading it twice.
            if (OpenItemAction.runningAS != null)
            {
                OpenItemAction.runningAS.Unload(true);
                OpenItemAction.runningAS = null;
            }
            ItemSceneController.CloseBundleStream();
            DeviceIdGetUtils.closeUnity11();
        }
    }

    void open(string path)
    {
        // Records the keyword. openResourceByPath overwrites it with "path" for every non-keyword
        // value.
        OpenItemAction.libOPenType = path;
        progressStepText.gameObject.SetActive(true);
        if (path == "scan")
        {
            SceneManager.LoadScene("QRcodeScanScene");
        }
        else if (path == "qrbook")
        {
            SceneManager.LoadScene("TushuBQRcodeScanScene");
        }
        else if (path == "cardbook")
        {
            string cardbookJson = DeviceIdGetUtils.getCardbookJson111();
            // When there is no card-book data, the view closes rather than loading an empty
            // card-book scene.
            if(string.IsNullOrEmpty(cardbookJson))
            {
                DeviceIdGetUtils.closeUnity11();
                return;
            }
            BookItemBean itemB = DataParseUtils.parseBookitem(new JSONObject(cardbookJson));
            OpenItemAction.curCardBookName = itemB.title;
            OpenItemAction.mCardBookList = itemB.resList;
            SceneManager.LoadScene("CardBookMain");
        }
        else
        {
            openResourceByPath(path);
        }
    }

    /// <summary>
    /// 直接打开url或者绝对路径的资源文件
    /// </summary>
    /// <param name="path"></param>
    void openResourceByPath(string path, int imageid = -1)
    {
        OpenItemAction.libOPenType = "path";
        // The previous bundle and its stream are released before the path is checked, so they are
        // freed even when the new path is empty.
        if (OpenItemAction.runningAS != null)
        {
            OpenItemAction.runningAS.Unload(true);
            OpenItemAction.runningAS = null;
        }
        ItemSceneController.CloseBundleStream();

        if (string.IsNullOrEmpty(path))
        {
            DeviceIdGetUtils.closeUnity11();
            return;
        }
        blueBg(true);

        // -1 means no id was given, so the id is asked from the host side.
        int id = imageid;
        if (imageid == -1)
        {
            id = DeviceIdGetUtils.getResourceId11();
        }

        // The local branch keeps this id-only item. The http branch below replaces it with a
        // fuller one.
        OpenItemAction.mData = new ZhiShiItemBean()
        {
            id = id
        };
        // Any path starting with "http", https included, counts as remote. forceDownload and the
        // fixed version are handed to LoadingScene through mData and LoadingScreen.url.
        if (path.StartsWith("http"))
        {
            //下载远程包
            progressStepText.text = "准备下载中";
            OpenItemAction.mData = new ZhiShiItemBean()
            {
                resourcefileAndroid = path,
                resourcefileIos = path,
                id = id,
                version = "1.0",
                forceDownload = true
            };
            LoadingScreen.url = path;
            SceneManager.LoadScene("LoadingScene");
        }
        else
        {
            StartCoroutine(LoadSceneByPath(path));
        }
    }

    /// <summary>
    /// Loads a local bundle, through a decrypting stream when needed, then starts its scene. On
    /// failure it reports the error and closes the view.
    /// </summary>
    IEnumerator LoadSceneByPath(string filePath)
    {
        
        progressStepText.text = "打开中";
        progressText.gameObject.SetActive(true);
        sw = new Stopwatch();
        sw.Start();
        
        DecryptFileStream fileStream = null;

        AssetBundleCreateRequest bundleLoadRequest;
        // The match is on the raw ending with no dot, so any path whose name ends in those letters
        // is decrypted.
        if (filePath.EndsWith(AppSetting.EncryptionFileExt))
        {
            // The stream is read by LoadFromStreamAsync as the bundle loads, so it must outlive
            // this coroutine on success.
            fileStream = new DecryptFileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.None, 4096, false);
            bundleLoadRequest =
                AssetBundle.LoadFromStreamAsync(fileStream);
        }
        else
        {
            bundleLoadRequest =
                AssetBundle.LoadFromFileAsync(filePath);
        }
        yield return bundleLoadRequest;
        sw.Stop();

        AssetBundle myLoadedAssetBundle = bundleLoadRequest.assetBundle;

        openTime = Time.time;

        // Set even when loading failed, so a failed load leaves runningAS null instead of pointing
        // at an old bundle.
        OpenItemAction.runningAS = myLoadedAssetBundle;

        // The stream must stay open while the bundle is in use, so it is closed only when the
        // bundle failed to load or is unloaded.
        if (myLoadedAssetBundle == null)
        {
            fileStream?.Close();
        }
        else
        {
            ItemSceneController.runningBundleStream = fileStream;
        }

        if (myLoadedAssetBundle == null)
        {
            string m = "知识加载失败(1)";
            PublicFunction.Log(m);
            PublicFunction.Toast(m);
            DeviceIdGetUtils.closeUnity11();
            blueBg(false);
        }
        else
        {
            // The scene name is the file name up to its first dot. For example, "Solar.v2.brio"
            // loads the scene "Solar".
            string sceneName = new FileInfo(filePath).Name.Split('.')[0];
            StartCoroutine(startSceneWithProgress(sceneName));
        }
    }

    /// <summary>
    /// Loads the scene with activation held back. Unity then stops reporting progress at 0.9 until
    /// activation is allowed. The shown value climbs by one per frame toward op.progress×100; for
    /// example, a progress of 0.45 counts up to 45. Once 0.9 is reached it counts on to 100, so at
    /// least 100 frames pass before the scene switches.
    /// </summary>
    IEnumerator startSceneWithProgress(string sceneName)
    {
        int displayProgress = 0;
        int toProgress = 0;

        AsyncOperation op = SceneManager.LoadSceneAsync(sceneName);

        op.allowSceneActivation = false;
        while (op.progress < 0.9f)
        {
            toProgress = (int)(op.progress * 100);
            while (displayProgress < toProgress)
            {
                SetLoadingPercentage(++displayProgress);
                yield return new WaitForEndOfFrame();
            }
            yield return new WaitForEndOfFrame();
        }
        toProgress = 100;
        while (displayProgress < toProgress)
        {
            SetLoadingPercentage(++displayProgress);
            yield return new WaitForEndOfFrame();
        }
        // The loaded scene replaces this one only after the counter shows 100%.
        op.allowSceneActivation = true;
        
    }

    void SetLoadingPercentage(int displayProgress)
    {
        progressText.text = displayProgress + "%";
    }

    /// <summary>
    /// Shows or hides the loading animation and blue background together. It is hidden again when
    /// loading fails.
    /// </summary>
    void blueBg(bool b)
    {
        aniObj.SetActive(b);
        bluebg.enabled = b;
    }
}
