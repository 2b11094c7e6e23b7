/*
 * Shows a book's detail page, downloads its per-platform resource files in the background, and
 * opens the book once the device is activated. The book id comes from OpenItemAction.mBookData,
 * the detail reply fills the UI, and curState, set through setBottomBtnState, chooses which bottom
 * control is visible while Update turns download progress into the progress bar. Download state is
 * kept through BookJsonManage: a complete record is written when every file finishes, and a
 * partial one when the page is destroyed mid-download. On reopening, that record, file existence
 * and the list of in-flight background downloads decide whether the book is completed, resumed or
 * not yet downloaded. Opening checks activation, falls back to QR scanning of a license key, and
 * after activation loads every file in the book folder as an AssetBundle before switching scenes.
 */
using BestHTTP;
using LitJson;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Unity.Networking;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BookController : MonoBehaviour
{
    /// <summary>
    /// pre means not downloaded, downloading means files are being fetched, and completed means
    /// every file is present; each state shows exactly one bottom control.
    /// </summary>
    enum DownloadState
    {
        pre, downloading, completed,
    }
    /// <summary>
    /// Holds its initial value until the user-info reply arrives; it is posted as phonenum in the
    /// activation request, so a scan made before that reply sends the initial value.
    /// </summary>
    private string phoneNum = "undifine";
    private int mBookId;
    /// <summary>
    /// Last percentage shown, with one decimal; OnDestroy saves it as the partial progress.
    /// </summary>
    private float progressValue;

    public GameObject ProgressBar;
    public Text dialogText;
    public Text mainTitle;//标题
    public Text induce;//简介
    public Text version;
    public Text downloadCount;
    public Text size;
    public Image appiconImg;//应用图标
    public Button jingdongBtn, dangdangBtn;
    private BookDetailBean data;
    public Button downloadBtn;
    public GameObject startBtn, downLoadingBtn;
    public Text ProgressText;//进度文本
    public Image ProgressImage;//进度条
    public Text downSpeedText;
    private DownloadState curState;
    public GameObject rootUI;
    public GameObject scanUI;
    public GameObject ScanQRCodeCompont;
    public QRCodeDecodeController qrcodecontroller;
    public CanvasScaler cs;
    /// <summary>
    /// One entry per file being tracked; doDownload and the resume path each replace the list.
    /// </summary>
    private List<BackgroundDownload> downloads;

    // Use this for initialization
    void Start()
    {
        dialogText.text = "加载中，请稍候...";
        // With no selected book no request is made, and the loading dialog stays up.
        if (OpenItemAction.mBookData != null)
        {
            mBookId = OpenItemAction.mBookData.id;
            WebRequestModel.OnRequestBookDetailHandler = HandleOnRequestBookDetail;
            WebRequestModel.getBookDetail(mBookId);
        }
    }
    /// <summary>
    /// Fetches the user's info only to learn the phone number used later for activation.
    /// </summary>
    private void getData()
    {
        WebRequestModel.OnRequestUserHandler = onUserInfoBack;
        WebRequestModel.getUserInfo();
    }
    private void onUserInfoBack(bool success, JsonUserInfoResult result, string reson)
    {
        if (success)
        {
            if (result != null && result.data != null)
            {
                UserInfoBean data = result.data;
                phoneNum = data.telphone;
                Debug.Log(data);
            }
        }
    }

    /// <summary>
    /// Handles the detail reply: it stores the data, prefixes file paths, wires the buttons, loads
    /// the icon, then picks the download state from the saved record. A null data field returns
    /// before the progress overlay is hidden.
    /// </summary>
    private void HandleOnRequestBookDetail(bool success, JsonBookDetailResult result, string reson)
    {
        if (success)
        {
            BookDetailBean data = result.data;
            if (data == null)
            {

                return;
            }
            this.data = data;
            getData();
            List<BookSceneBean> bsbl = data.productlist;

            if (bsbl != null)
            foreach (var bsb in bsbl)
            {
                // Turns the relative paths into absolute URLs in place, and every later path and
                // download step uses these prefixed values.
                bsb.resourcefileAndroid = UrlUtils.baseUrl + bsb.resourcefileAndroid;
                bsb.resourcefileIos = UrlUtils.baseUrl + bsb.resourcefileIos;
                bsb.resourcefilePc = UrlUtils.baseUrl + bsb.resourcefilePc;
            }
            this.data.productlist = bsbl;
            downloadBtn.onClick.AddListener(delegate { doDownload(); });


            mainTitle.text = data.title;
            version.text = data.version;
            induce.text = "　　" + data.introduce;
            if (data.countofdownload == null)
            {
                downloadCount.text = "0人下载";
            }
            List<BookSaleInfoBean> bsibList = data.saleslist;
            if (bsibList != null)
            {
                // The first sale entry is wired to jingdongBtn and the second to dangdangBtn, and
                // any further entries are ignored; each branch declares its own bsib, so each
                // lambda captures its own entry.
                for (int i = 0; i < bsibList.Count; i++)
                {
                    if (i == 0)
                    {

                        BookSaleInfoBean bsib = bsibList[i];
                        jingdongBtn.onClick.AddListener(delegate { Application.OpenURL(bsib.saleurl); });
                    }
                    else if (i == 1)
                    {
                        BookSaleInfoBean bsib = bsibList[i];
                        dangdangBtn.onClick.AddListener(delegate { Application.OpenURL(bsib.saleurl); });
                    }
                }
            }

            // Loads the icon asynchronously and wraps the texture in a sprite with its pivot at
            // the bottom-left (Vector2.zero).
            HTTPRequest request = new HTTPRequest(new Uri(data.pathofappicon), (req, response) =>
            {
                if (response != null && response.IsSuccess)
                {
                    Texture2D texture = response.DataAsTexture2D;
                    Sprite sprite = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), Vector2.zero);
                    appiconImg.sprite = sprite;
                }
            });
            request.Send();

            // With no record the state is pre. With a complete record the files are checked again
            // and the state is completed only if they are all present. With an incomplete record,
            // passing files mean the download finished in the background, so a complete record is
            // written; otherwise the tracked downloads are resumed.
            BookSqlBean bookSql = BookJsonManage.searchBookInfoByID(mBookId);
            if (bookSql == null)
            {
                setBottomBtnState(DownloadState.pre);

                Debug.Log("未曾下载状态");
            }
            else
            {
                if (bookSql.isComplete)
                {
                    if (checkedDownload())
                    {
                        setBottomBtnState(DownloadState.completed);
                        Debug.Log("已经下载完成");
                    }
                    else
                    {
                        setBottomBtnState(DownloadState.pre);
                    }
                }
                else
                {
                    bool chkDown = checkedDownload();
                    if (chkDown)
                    {
                        writeDownloadOverData();
                        setBottomBtnState(DownloadState.completed);
                        Debug.Log("在后台下载，通过检查数据得知下载完成");
                    }
                    else
                    {
                        Debug.Log("恢复下载");
                        downloads = new List<BackgroundDownload>();
                        // resumeDownload has no yield return, so StartCoroutine runs it to the end
                        // before returning; that is why downloads.Count is already filled on the
                        // next line.
                        StartCoroutine(resumeDownload());
                        setBottomBtnState(downloads.Count > 0 ? DownloadState.downloading : DownloadState.pre);

                    }
                }
            }
        }
        else
        {
            PublicFunction.Toast("未获取到数据");
        }
        // Hidden on success and on a failed request alike.
        ProgressBar.SetActive(false);
    }

    public void back()
    {
        // Unloads this page's scene by name, so the page has to be loaded as the scene named
        // bookItemScene.
        SceneManager.UnloadScene("bookItemScene");
    }

    /// <summary>
    /// Picks each product's URL for the running platform (Android, iOS, anything else uses the PC
    /// file), maps it to its destination path, and starts one coroutine per file; the state
    /// switches to downloading right after all have started.
    /// </summary>
    public void doDownload()
    {
        if (data.productlist == null || data.productlist.Count == 0)
        {
            PublicFunction.Toast("没有下载的资源");
            return;
        }
        downloads = new List<BackgroundDownload>();
        foreach (BookSceneBean bsb in data.productlist)
        {
            string downUri = "";
            if (Application.platform == RuntimePlatform.Android)
            {
                downUri = bsb.resourcefileAndroid;
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                downUri = bsb.resourcefileIos;
            }
            else
            {
                downUri = bsb.resourcefilePc;
            }

            string destFile = getFilePath(downUri);

            StartCoroutine(startDownload(downUri, destFile));
        }
        setBottomBtnState(DownloadState.downloading);
    }

    IEnumerator startDownload(string uri, string destFile)
    {
        // The download is added to downloads before the yield, so Update sees it while it runs;
        // the using block disposes it once it has finished. A failure of any one file sets the
        // state back to pre, which also stops Update's polling.
        using (var download = BackgroundDownload.Start(setDownloadConfig(uri, destFile)))
        {
            downloads.Add(download);
            // Wait until background download finishes.
            yield return download;
            if (download.status == BackgroundDownloadStatus.Failed)
            {
                Debug.Log(download.error);
                setBottomBtnState(DownloadState.pre);
            }
            else
            {
                Debug.Log("DONE downloading file : " + download.config.filePath);
            }
        }
    }

    /// <summary>
    /// Matches the still-running background downloads to this book by comparing each one's filePath
    /// with the path getFilePath gives for every product; the matching entries become the tracked
    /// list.
    /// </summary>
    IEnumerator resumeDownload()
    {
        if (BackgroundDownload.backgroundDownloads.Length == 0)
        {
            yield break;
        }
        for (int i = 0; i < BackgroundDownload.backgroundDownloads.Length; i++)
        {
            BackgroundDownload download = BackgroundDownload.backgroundDownloads[i];
            for (int j = 0; j < data.productlist.Count; j++)
            {
                BookSceneBean bsb = data.productlist[j];
                string downUri = "";
                if (Application.platform == RuntimePlatform.Android)
                {
                    downUri = bsb.resourcefileAndroid;
                }
                else if (Application.platform == RuntimePlatform.IPhonePlayer)
                {
                    downUri = bsb.resourcefileIos;
                }
                else
                {
                    downUri = bsb.resourcefilePc;
                }
                if (download.config.filePath == getFilePath(downUri))
                {
                    Debug.Log("resume path: " + download.config.filePath);
                    downloads.Add(download);
                }
            }
        }
    }
    /// <summary>
    /// Only Android sets a policy; other platforms leave it unset. destFile is relative, and
    /// checkedDownload looks for the same path under persistentDataPath.
    /// </summary>
    BackgroundDownloadConfig setDownloadConfig(string uri, string destFile)
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            return new BackgroundDownloadConfig
            {
                filePath = destFile,
                url = new Uri(uri),
                policy = BackgroundDownloadPolicy.Default
            };
        }
        return new BackgroundDownloadConfig
        {
            filePath = destFile,
            url = new Uri(uri)
        };
    }

    /// <summary>
    /// Records the state and shows exactly one of the download button, the downloading indicator
    /// and the start button.
    /// </summary>
    void setBottomBtnState(DownloadState s)
    {
        curState = s;
        if (s == DownloadState.completed)
        {
            downloadBtn.gameObject.SetActive(false);
            downLoadingBtn.SetActive(false);
            startBtn.SetActive(true);
        }
        else if (s == DownloadState.downloading)
        {
            downloadBtn.gameObject.SetActive(false);
            downLoadingBtn.SetActive(true);
            startBtn.SetActive(false);
        }
        else if (s == DownloadState.pre)
        {
            downloadBtn.gameObject.SetActive(true);
            downLoadingBtn.SetActive(false);
            startBtn.SetActive(false);
        }
    }

    /// <summary>
    /// Polls only while downloading. Files that are not tracked count as fully done. Example: with
    /// 3 products and 2 tracked downloads at 0.5 and 0.2, progress is (0.7 + 1) / 3 ≈ 0.5667, shown
    /// as 56.6%. Once every tracked entry is Done, the state becomes completed and the record is
    /// written, and because the state has changed this runs only once.
    /// </summary>
    void Update()
    {
        if (curState == DownloadState.downloading && downloads != null && downloads.Count > 0)
        {
             
            float progressSum = 0;
            bool isComp = true;
            foreach (var item in downloads)
            {
                progressSum += item.progress;
                if (item.status != BackgroundDownloadStatus.Done)
                {
                    isComp = false;
                }
            }

            //下载完成
            if (isComp)
            {
                setBottomBtnState(DownloadState.completed);
                writeDownloadOverData();
            }
            else
            {
                float progress = (progressSum + (data.productlist.Count - downloads.Count)) / (float)data.productlist.Count;
                // Truncates to one decimal: 0.5667 gives (int)566.7 = 566, then 56.6.
                float value = (int)(progress * 1000) * 1.0f / 10;
                ProgressText.text = "正在下载" + value + "%";
                ProgressImage.fillAmount = progress;
                progressValue = value;
            }
        }
    }
    //得到唯一的相对路径
    string getFilePath(string downUri)
    {
        return AppSetting.bookDownloadFold + Path.DirectorySeparatorChar + data.title + Path.DirectorySeparatorChar + Path.GetFileName(downUri);
    }
    //更新数据库
    void writeDownloadOverData()
    {
        BookSqlBean bsb = new BookSqlBean();
        bsb.bookId = mBookId;
        bsb.bookname = data.title;
        bsb.isComplete = true;
        bsb.progress = 100;
        List<BookItemSceneSqlBean> sceneDownload = new List<BookItemSceneSqlBean>();
        foreach (BookSceneBean item in data.productlist)
        {
            string downUri = "";
            if (Application.platform == RuntimePlatform.Android)
            {
                downUri = item.resourcefileAndroid;
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                downUri = item.resourcefileIos;
            }
            else
            {
                downUri = item.resourcefilePc;
            }
            sceneDownload.Add(
                new BookItemSceneSqlBean()
                {
                    isComplete = true,
                    downloadPath = downUri
                }
                );
        }
        bsb.scenesDownload = sceneDownload;

        BookJsonManage.update(bsb);
    }
    /// <summary>
    /// Returns true only when every product's platform file exists under persistentDataPath and
    /// none of those paths is still in the background-download list, because a file can exist while
    /// it is still being written. An empty product list passes both checks.
    /// </summary>
    bool checkedDownload()
    {
        foreach (BookSceneBean item in data.productlist)
        {
            string downUri = "";
            if (Application.platform == RuntimePlatform.Android)
            {
                downUri = item.resourcefileAndroid;
            }
            else if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                downUri = item.resourcefileIos;
            }
            else
            {
                downUri = item.resourcefilePc;
            }
            string fileP = System.IO.Path.Combine(Application.persistentDataPath, getFilePath(downUri));
            if (!File.Exists(fileP))
            {
                return false;
            }
        }
        if (BackgroundDownload.backgroundDownloads.Length != 0)
        {
            for (int i = 0; i < BackgroundDownload.backgroundDownloads.Length; i++)
            {
                BackgroundDownload download = BackgroundDownload.backgroundDownloads[i];
                for (int j = 0; j < data.productlist.Count; j++)
                {
                    BookSceneBean bsb = data.productlist[j];
                    string downUri = "";
                    if (Application.platform == RuntimePlatform.Android)
                    {
                        downUri = bsb.resourcefileAndroid;
                    }
                    else if (Application.platform == RuntimePlatform.IPhonePlayer)
                    {
                        downUri = bsb.resourcefileIos;
                    }
                    else
                    {
                        downUri = bsb.resourcefilePc;
                    }
                    if (download.config.filePath == getFilePath(downUri))
                    {
                        //文件虽已存在，但仍在后台下载中，视为未完成
                        return false;
                    }
                }
            }
        }
        return true;

    }

    /// <summary>
    /// Saves a partial record only while downloading, so the next visit takes the resume path; the
    /// background downloads themselves are not stopped here.
    /// </summary>
    void OnDestroy()
    {
        //记录下载进度
        if (curState == DownloadState.downloading && downloads != null && downloads.Count > 0)
        {
            BookSqlBean bsb = new BookSqlBean();
            bsb.bookId = mBookId;
            bsb.bookname = data.title;
            bsb.isComplete = false;
            bsb.progress = progressValue;
            BookJsonManage.update(bsb);
        }
        Debug.Log("book page destroy");

    }

    /// <summary>
    /// Asks the server whether this title is active for this device; the reply goes to
    /// checkFinished.
    /// </summary>
    public void toDiscover()
    {
        ProgressBar.SetActive(true);
        dialogText.text = "正在检查授权状态...";
        string bookName = data.title;
        string deviceId = DeviceIdGetUtils.deviceUniqueIdentifier();
        WebRequestModel.OnRequestCheckActiveHandler = checkFinished;
        WebRequestModel.checkBookActiveState(bookName, deviceId);
    }

    /// <summary>
    /// On success the book opens. Otherwise the detail UI is hidden, MainPageController is told
    /// when FirstSceneManager exists, and the scanner is shown with onScanFinished subscribed;
    /// backFormScan undoes these steps.
    /// </summary>
    private void checkFinished(bool success, JsonResultBean result, string reson)
    {
        ProgressBar.SetActive(false);
        if (success)
        {
            activeSuccess();
        }
        else
        {
            rootUI.SetActive(false);
            GameObject firstManager = GameObject.Find("FirstSceneManager");
            if (firstManager != null)
            {
                firstManager.GetComponent<MainPageController>().toResourseItemView(true);
            }
            scanUI.SetActive(true);
            ScanQRCodeCompont.SetActive(true);
            qrcodecontroller.onQRScanFinished += onScanFinished;
        }
    }

    /// <summary>
    /// Loads every file in the book's folder as an AssetBundle without unloading it, so the bundles
    /// stay loaded when open runs one second later; the log prints true for a file that failed to
    /// load.
    /// </summary>
    private void activeSuccess()
    {
        ProgressBar.SetActive(true);
        dialogText.text = "正在做最后打开前的准备...";
        string rootPath = Application.persistentDataPath;
        string floder = AppSetting.bookDownloadFold;
        List<string> allfiles = PublicFunction.getAllFilesByDir(System.IO.Path.Combine(rootPath, floder + Path.DirectorySeparatorChar + data.title));
        for (int i = 0; i < allfiles.Count; i++)
        {
            AssetBundle aabb = AssetBundle.LoadFromFile(allfiles[i]);
            Debug.Log("file:" + allfiles[i] + "  result:" + (aabb == null));
        }
        dialogText.text = "完成！";
        Invoke("open", 1);
    }
    private void open()
    {
        ProgressBar.SetActive(false);
        SceneManager.LoadScene("0_track_all");
    }
    private void activeFile(string str)
    {
        PublicFunction.Toast(str);
    }

    /// <summary>
    /// Posts the scanned text as licensekey, together with the phone, title, platform, device id
    /// and device model, with a 3-second connect timeout. Only a status of the string "true" counts
    /// as activation; it stops the scanner and runs activeSuccess, and anything else toasts the
    /// server message or a network message.
    /// </summary>
    private void onScanFinished(string str)
    {
        HTTPRequest request = new HTTPRequest(new Uri(UrlUtils.jihuoUrl), HTTPMethods.Post,
            (req, response) =>
            {
                if (response != null && response.IsSuccess)
                {
                    JsonResultBean result = JsonMapper.ToObject<JsonResultBean>(response.DataAsText);
                    if (result.status.Equals("true"))
                    {
                        if (qrcodecontroller != null)
                        {
                            qrcodecontroller.StopWork();
                        }
                        activeSuccess();
                    }
                    else
                    {
                        activeFile(result.msg);
                    }
                }
                else
                {
                    activeFile("连不上服务器，请检查网络或稍候再试");
                }
            });
        request.AddField("phonenum", phoneNum);
        request.AddField("bookname", data.title);//书的名称
        request.AddField("platform", PublicFunction.getPlatform());//平台
        request.AddField("deviceid", DeviceIdGetUtils.deviceUniqueIdentifier());
        request.AddField("licensekey", str);
        string value1 = SystemInfo.deviceModel;
        request.AddField("devicetype", value1);

        request.ConnectTimeout = TimeSpan.FromSeconds(3);
        request.Send();
    }

    /// <summary>
    /// Reverses the failure branch of checkFinished: it unsubscribes, hides the scanner, notifies
    /// MainPageController and shows the detail UI again.
    /// </summary>
    public void backFormScan()
    {
        qrcodecontroller.onQRScanFinished -= onScanFinished;
        ScanQRCodeCompont.SetActive(false);
        scanUI.SetActive(false);
        GameObject firstManager = GameObject.Find("FirstSceneManager");
        if (firstManager != null)
        {
            firstManager.GetComponent<MainPageController>().toResourseItemView(false);
        }
        rootUI.SetActive(true);
    }

}
