/*
 * Drives a book detail screen for the book in OpenItemAction.mBookData: it fills titles, intro
 * texts, images and purchase buttons, then asks the server whether this device has the book
 * activated and switches the activated or not-activated UI. Pressing start checks activation
 * again. An active book opens by its bookType, either as a resource list or as an additively
 * loaded card or QR scene. An inactive one opens a QR scanner whose result is sent to the server
 * as an activation code. rootUI, scanUI and the scanner object are toggled against each other, and
 * the MainPageController on FirstSceneManager is told each time the view leaves or returns to the
 * root page.
 */
using DG.Tweening;
using SuperScrollView;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class NewBookController : MonoBehaviour {
    /// <summary>
    /// Shown when the book is activated; every object in noActivedStateObjs gets the opposite
    /// state, see activeMethodClick.
    /// </summary>
    public GameObject hasActivedStateObj;
    public GameObject[] noActivedStateObjs;

    /// <summary>
    /// The book being shown, taken from OpenItemAction.mBookData in Start; when that is null, Start
    /// wires only the back button and fills nothing.
    /// </summary>
    private BookItemBean mdata;



    public Button backBtn;
    public Button jingDongBtn;
    public Button dangdangBtn;
    public Button failedDigBuyBtn1;
    public Button failedDigBuyBtn2;
    public Button scanPageBackBtn;
    public Button startBtn;
    public Button resourcePageBackBtn;

    public Text mainTitle;
    public Text listMainTitle;
    public Text introduce;
    public Text arintroduce;
    public Text scanTipText;
    public Text activeSuccessDigText;
    public Text cardbookactiveSuccessDigText;
    public Text qrcodebookactiveSuccessDigText;
    public Text activeFailedDigText;
    public Text updateAppDigText;

    public GameObject rootUI;
    public GameObject scanUI;
    public GameObject ScanQRCodeCompont;
    public GameObject qrcodeObj;
    public GameObject resourceListViewObj;
    public GameObject bookBuyAreaObj;
    public GameObject bookBuyTitle;
    public GameObject activeSuccessDig;
    public GameObject cardbookactiveSuccessDig;
    public GameObject qrcodebookactiveSuccessDig;
    public GameObject activeFailedDig;
    public GameObject activeFailed1Dig;
    public GameObject updateAppDig;

    /// <summary>
    /// Fetched from qrcodeObj the first time the scanner opens; back and a successful scan stop the
    /// scanner through this reference.
    /// </summary>
    private QRCodeDecodeController qrcodecontroller;


    public BookPageViewManager bookResouceListView;


    public RectTransform mainRectTransform;


    public GameObject ModelImageProgress;
    public Image modelImg;
    public Image bgImg;
    public Image bgImg2;
    public RectTransform arImgParent;
    public Image arImg;
    public GameObject ArImgProgress;
    public RectTransform modelImgRtParent;


    // Use this for initialization
    void Start() {

        // The back listener is registered before the null check, so the back button works even
        // when no book data was passed.
        PublicFunction.SceneInAni(mainRectTransform);
        backBtn.onClick.AddListener(back);
        mdata = OpenItemAction.mBookData;
        if (mdata == null)
        {
            return;
        }
        PublicFunction.Log("id:" + mdata.id);
        SpriteCacheUtils.getSpriteCache().load(mdata.pathofappicon, bgImg, null);

        SpriteCacheUtils.getSpriteCache().load(mdata.pathofappicon, bgImg2, null);
        // Only the details image gets a callback, iconImgBack, which sizes modelImg once its
        // sprite has arrived.
        SpriteCacheUtils.getSpriteCache().load(mdata.detailsImgUrl, modelImg,iconImgBack);

        // The AR preview is loaded only when a URL is set; otherwise arImgBack never runs and
        // ArImgProgress is left as it is.
        if (!string.IsNullOrEmpty(mdata.showImgUrl))
        {
            SpriteCacheUtils.getSpriteCache().load(mdata.showImgUrl, arImg, arImgBack);
        }
        startBtn.onClick.AddListener(start);
        resourcePageBackBtn.onClick.AddListener(backFormBookResource);
        scanPageBackBtn.onClick.AddListener(() =>
        {
            openOrCloseCamera(false);
        });

        mainTitle.text = mdata.title;
        listMainTitle.text = mdata.title;
        scanTipText.text = string.Format("请扫描《{0}》图书中内页授权二维码", mdata.title);
        updateAppDigText.text = string.Format("使用《{0}》AR配套资源，需要将程序更新至最新客户端", mdata.title);
        introduce.text = "\u3000\u3000" + mdata.introduce;
        arintroduce.text = "\u3000\u3000" + mdata.showIntroduce;

        // Purchase buttons follow the number of shop entries. With none, the buy area and both
        // failure-dialog buttons are hidden. With one, the second pair is hidden and the first
        // dialog button moves to x 450. With two or more, the second pair is labelled from
        // webs[1], and entries past the second are not shown.
        if (mdata.webs == null || mdata.webs.Count < 1)
        {
            bookBuyAreaObj.SetActive(false);
            bookBuyTitle.SetActive(false);
            failedDigBuyBtn1.gameObject.SetActive(false);
            failedDigBuyBtn2.gameObject.SetActive(false);
        }
        else {
            if (mdata.webs.Count == 1)
            {
                dangdangBtn.gameObject.SetActive(false);
                failedDigBuyBtn2.gameObject.SetActive(false);
                RectTransform rt = failedDigBuyBtn1.gameObject.GetComponent<RectTransform>();
                rt.anchoredPosition = new Vector2(450, rt.anchoredPosition.y);


            }
            else {
                dangdangBtn.transform.Find("Text").GetComponent<Text>().text = mdata.webs[1].webname;
                failedDigBuyBtn2.transform.Find("Text").GetComponent<Text>().text = mdata.webs[1].webname;
            }
            jingDongBtn.transform.Find("Text").GetComponent<Text>().text = mdata.webs[0].webname;
            failedDigBuyBtn1.transform.Find("Text").GetComponent<Text>().text = mdata.webs[0].webname;

        }

        // Listeners are added whatever the count; webs[1] is indexed only from buttons that stay
        // visible when at least two entries exist.
        jingDongBtn.onClick.AddListener(() =>
        {
            toBuyBook(mdata.webs[0].url);
        });
        failedDigBuyBtn1.onClick.AddListener(() =>
        {
            toBuyBook(mdata.webs[0].url);
        });

        dangdangBtn.onClick.AddListener(() =>
        {
            toBuyBook(mdata.webs[1].url);
        });
        failedDigBuyBtn2.onClick.AddListener(() =>
        {
            toBuyBook(mdata.webs[1].url);
        });

        // With null as the callback, the check only switches between the activated and
        // not-activated UI and opens nothing.
        checkActivedState(null);

    }

    /// <summary>
    /// Picks the minimum version for the running platform, the Android field or otherwise the iOS
    /// one, and compares it with Application.version. A true result shows updateAppDig and makes
    /// openResource stop before opening anything.
    /// </summary>
    private bool checkAppVersion()
    {

        string minVersion = "";
        if (PublicFunction.getPlatform() == "android")
        {
            minVersion = mdata.minAndroidVersion;
        }
        else {
            minVersion = mdata.miniOSVersion;
        }
        bool needUpdateApp = PublicFunction.compareVersion(minVersion, Application.version);

        if (needUpdateApp)
        {
            updateAppDig.SetActive(true); ;
        }

        return needUpdateApp;
    }

    public void upDateVersion() {
        VersionController.appstore();
    }

    /// <summary>
    /// Runs when a sprite has loaded; the URL check ignores callbacks for any URL other than the
    /// details image.
    /// </summary>
    private void iconImgBack(string url)
    {
        if (url == mdata.detailsImgUrl)
        {
            ModelImageProgress.SetActive(false);
            // Width is the screen width scaled to a 1080-unit height, halved, minus 315/1080 of
            // it. At 1920x1080 that is 1920, then 960 − 560 = 400. An 800x600 sprite then gets
            // height 400 × 600 / 800 = 300, keeping its aspect ratio.
            float baseWidth = Screen.width * (1080f / Screen.height);
            baseWidth = (baseWidth / 2) - (315f / 1080 * baseWidth);
            float height = baseWidth * modelImg.sprite.rect.height / modelImg.sprite.rect.width;
            modelImg.rectTransform.sizeDelta = new Vector2(baseWidth, height);


            PublicFunction.Log("baseWidth:" + baseWidth + "   Screen.width:" + Screen.width + "  Screen.hei" + Screen.height);
            PublicFunction.Log("x:" + baseWidth + "   y:" + height);
            // Fades the image to opaque white over half a second with DOTween.
            modelImg.DOColor(new Color(1, 1, 1, 1), 0.5f);
        }
    }

    /// <summary>
    /// Same pattern for the AR preview, but the width is half the scaled width plus 54.5625/1080 of
    /// it. At 1920x1080 that is 960 + 97 = 1057, and the height follows the sprite's aspect ratio.
    /// </summary>
    private void arImgBack(string url)
    {
        if (url == mdata.showImgUrl)
        {
            ArImgProgress.SetActive(false);
            float baseWidth = Screen.width * (1080f / Screen.height);
            baseWidth = (baseWidth / 2) + (54.5625f / 1080 * baseWidth);
            PublicFunction.Log("baseWidth:" + baseWidth + "   baseHeight:");
            float height = baseWidth * arImg.sprite.rect.height / arImg.sprite.rect.width;
            arImg.rectTransform.sizeDelta = new Vector2(baseWidth, height);



            PublicFunction.Log("x:" + baseWidth + "   y:" + height);
            arImg.DOColor(new Color(1, 1, 1, 1), 0.5f);
        }
    }

    /// <summary>
    /// Stops the scanner if it was ever fetched, before unloading bookDemoScene.
    /// </summary>
    private void back()
    {
        if(qrcodecontroller != null)
        {
            qrcodecontroller.StopWork();
        }
        SceneManager.UnloadScene("bookDemoScene");
    }

    private void toBuyBook(string url)
    {
        PublicFunction.openWeb(url);
    }

    /// <summary>
    /// Shows hasActivedStateObj and hides all noActivedStateObjs when curstate is true, or the
    /// reverse.
    /// </summary>
    void activeMethodClick(bool curstate)
    {
        hasActivedStateObj.SetActive(curstate);
        foreach (GameObject notstateObj in noActivedStateObjs)
        {
            notstateObj.SetActive(!curstate);
        }

    }

    /// <summary>
    /// Asks the server whether this book is active for this device's identifier. Only a successful
    /// reply whose result is true counts as active, so a failed request is treated as not active.
    /// checkOver, if given, is called before the UI is switched.
    /// </summary>
    void checkActivedState(Action<bool> checkOver)
    {

        UserWebRequestModel.checkActiveBook(mdata.id, DeviceIdGetUtils.deviceUniqueIdentifier(), (bool success, object result, string reson) =>
        {
            if (success && (bool)result)
            {
                if (checkOver != null)
                {
                    checkOver(true);
                }
                activeMethodClick(true);
            }
            else
            {
                if (checkOver != null)
                {
                    checkOver(false);
                }
                activeMethodClick(false);
            }
        });
    }


    /// <summary>
    /// Requires a login: otherwise LoginScene is loaded additively with no next scene, a toast is
    /// shown and nothing else happens.
    /// </summary>
    void start()
    {
        if (!PublicFunction.isLogined())
        {
            Application.LoadLevelAdditiveAsync("LoginScene");
            LoginScript.nextSceneName = null;
            PublicFunction.Toast("请先登录！");
            return;
        }

        // Activation is checked again here rather than reusing the state found in Start, and
        // checkActiveOver decides what to open.
        checkActivedState(checkActiveOver);

    }

    /// <summary>
    /// An active book opens through activeSuccessed; an inactive one opens the scanner to read an
    /// activation code.
    /// </summary>
    void checkActiveOver(bool active)
    {
        if (active)
        {
            activeSuccessed();
        }
        else
        {
            //扫描激活码
            openOrCloseCamera(true);
        }

    }

    /// <summary>
    /// Opens an activated book by bookType. Type 10 shows the resource list, 20 loads the card book
    /// scene and 30 loads the QR scan scene. Any other value returns to the root page with an error
    /// toast.
    /// </summary>
    void activeSuccessed()
    {
        if (mdata.bookType == 10)//普通实物书
        {
            resourceListViewObj.SetActive(true);
            scanUI.SetActive(true);
            rootUI.SetActive(false);
            // An empty or missing list only shows a toast; initData still runs with it.
            if (mdata.resList == null || mdata.resList.Count < 1)
            {
                PublicFunction.Toast("没有资源");
            }
            bookResouceListView.initData(mdata.resList, openResource);
        }
        else if (mdata.bookType == 20)//有碰卡实物书
        {
            scanUI.SetActive(false);
            toTrackAllScene(true);
        }
        else if (mdata.bookType == 30)
        {
            scanUI.SetActive(false);
            toQRCodeScanScene(true);
        }
        else
        {
            // Resets the panels to the root page before the toast.
            backFormBookResource();
            PublicFunction.Toast("图书状态异常");
        }
    }



    /// <summary>
    /// Enters or leaves the card book view. The MainPageController on FirstSceneManager is notified
    /// if it is present, and rootUI is hidden while inside.
    /// </summary>
    public void toTrackAllScene(bool into)
    {
        GameObject firstScene = GameObject.Find("FirstSceneManager");
        // This local hides the mdata field, so the book is read through this.mdata below.
        MainPageController mdata = null;
        if (firstScene != null)
        {
            mdata = firstScene.GetComponent<MainPageController>();
        }
        if (mdata != null)
        {
            mdata.toResourseItemView(into);
        }
        rootUI.SetActive(!into);
        if (into)
        {
            // The card book scene gets its resource list and title through static fields of
            // OpenItemAction, which are set before the additive load starts.
            OpenItemAction.mCardBookList = (List<BookResourceItemBean>)this.mdata.resList;
            OpenItemAction.curCardBookName = this.mdata.title;
            Application.LoadLevelAdditiveAsync("CardBookMain");
        }
    }

    /// <summary>
    /// Same steps as toTrackAllScene, but it loads TushuBQRcodeScanScene and passes no data.
    /// </summary>
    public void toQRCodeScanScene(bool into)
    {
        GameObject firstScene = GameObject.Find("FirstSceneManager");
        MainPageController mdata = null;
        if (firstScene != null)
        {
            mdata = firstScene.GetComponent<MainPageController>();
        }
        if (mdata != null)
        {
            mdata.toResourseItemView(into);
        }
        rootUI.SetActive(!into);
        if (into)
        {
            Application.LoadLevelAdditiveAsync("TushuBQRcodeScanScene");
        }
    }

    /// <summary>
    /// Called by the resource list for a chosen item. It stops when the app needs an update, picks
    /// the iOS or Android URL by platform, and stops with a toast if that URL is empty. Otherwise
    /// it hands the resource to LoadingScene.
    /// </summary>
    void openResource(BookResourceItemBean book)
    {
        if (checkAppVersion())
        {
            return;
        }
        PublicFunction.Log(book.name + "clicked   url: " + book.resAndroidUrl + "   version: " + book.version);
        string mResouseUrl = "";
        if (PublicFunction.getPlatform() == "ios")
        {
            mResouseUrl = book.resIosUrl;
        }
        else
        {
            mResouseUrl = book.resAndroidUrl;
        }

        if (string.IsNullOrEmpty(mResouseUrl))
        {
            PublicFunction.Toast("无资源可供打开");
            return;
        }
        // LoadingScreen.url and OpenItemAction.mData are filled before LoadingScene is loaded.
        // mData carries both platform URLs and the version, with id set to -1.
        LoadingScreen.url = mResouseUrl;

        GameObject firstScene = GameObject.Find("FirstSceneManager");
        MainPageController mdata = null;
        if (firstScene != null)
        {
            mdata = firstScene.GetComponent<MainPageController>();
        }
        if (mdata != null)
        {
            mdata.toResourseItemView(true);
        }
        scanUI.SetActive(false);

        OpenItemAction.mData = new ZhiShiItemBean();
        OpenItemAction.mData.resourcefileAndroid = book.resAndroidUrl;
        OpenItemAction.mData.resourcefileIos = book.resIosUrl;
        OpenItemAction.mData.version = book.version;
        OpenItemAction.mData.id = -1;
        Application.LoadLevelAdditiveAsync("LoadingScene");
    }

    /// <summary>
    /// Returns from the resource list or scanner panels to the root page.
    /// </summary>
    void backFormBookResource()
    {
        resourceListViewObj.SetActive(false);
        scanUI.SetActive(false);
        rootUI.SetActive(true);
    }

    public long getBookType()
    {
        return this.mdata.bookType;
    }


    /// <summary>
    /// Opening fetches the scanner component if needed and subscribes onScanFinished; closing
    /// unsubscribes it. The scanner object and scanUI take the open state and rootUI the opposite,
    /// and MainPageController is told of the change.
    /// </summary>
    void openOrCloseCamera(bool open)
    {

        if (open)
        {
            if (qrcodecontroller == null)
            {
                qrcodecontroller = qrcodeObj.GetComponent<QRCodeDecodeController>();
            }
            qrcodecontroller.onQRScanFinished += onScanFinished;
        }
        else
        {
            qrcodecontroller.onQRScanFinished -= onScanFinished;
        }
        ScanQRCodeCompont.SetActive(open);
        scanUI.SetActive(open);

        GameObject firstScene = GameObject.Find("FirstSceneManager");
        if (firstScene != null)
        {
            MainPageController mdata = firstScene.GetComponent<MainPageController>();
            mdata.toResourseItemView(open);
        }

        rootUI.SetActive(!open);
    }


    /// <summary>
    /// Handles a decoded QR string. A string starting with http is treated as a URL and reduced to
    /// its activecode query parameter; any other string is sent as the code itself, together with
    /// the device identifier and the book id as text.
    /// </summary>
    void onScanFinished(string str)
    {
        if (str.StartsWith("http"))
        {
            str = PublicFunction.getUrlParamValue(str, "activecode");
        }


        UserWebRequestModel.activeBook(str, DeviceIdGetUtils.deviceUniqueIdentifier(),mdata.id+"", (bool success, object result, string reson) =>
        {
            // On success the scanner is stopped. A non-null result is read as a long count shown
            // in the success dialog, the camera closes and the BookDataSource on FirstSceneManager
            // refreshes this book. A null result only shows the reason.
            if (success)
            {
                if (qrcodecontroller != null)
                {
                    qrcodecontroller.StopWork();
                }
                if (result != null)
                {
                    long times = (long)result;
                    openOrCloseCamera(false);

                    GameObject firstScene = GameObject.Find("FirstSceneManager");
                    if (firstScene != null)
                    {
                        firstScene.GetComponent<BookDataSource>().refreshDataList(mdata.id);
                    }

                    // Only type 10 goes straight on to activeSuccessed; types 20 and 30 just show
                    // their own success dialog.
                    if (mdata.bookType == 10)
                    {
                        activeSuccessDigText.text = string.Format("　　您图书上的激活码还可以激活{0}台设备哦。接下来请按使用说明的提示，开启您的{1}之旅吧！", times + "", mdata.title);
                        activeSuccessDig.SetActive(true);
                        activeSuccessed();
                    }
                    else if (mdata.bookType == 20)
                    {
                        cardbookactiveSuccessDigText.text = string.Format("　　您图书上的激活码还可以激活{0}台设备哦。接下来请按使用说明的提示，开启您的{1}之旅吧！", times + "", mdata.title);
                        cardbookactiveSuccessDig.SetActive(true);
                    }
                    else if (mdata.bookType == 30)
                    {
                        qrcodebookactiveSuccessDigText.text = string.Format("　　您图书上的激活码还可以激活{0}台设备哦。接下来请按使用说明的提示，开启您的{1}之旅吧！", times + "", mdata.title);
                        qrcodebookactiveSuccessDig.SetActive(true);
                    }
                }
                else
                {
                    PublicFunction.Toast(reson);
                }

            }
            else
            {
                // A failure that carries a result code closes the camera and shows a dialog. Code
                // 1020 opens activeFailed1Dig; any other code opens activeFailedDig with the
                // server's reason.
                if (result != null)
                {
                    if ((long)result == 1020)
                    {
                        //已经激活
                        activeFailed1Dig.SetActive(true);
                        openOrCloseCamera(false);
                    }
                    else
                    {
                        activeFailedDig.SetActive(true);
                        activeFailedDigText.text = reson;
                        openOrCloseCamera(false);
                    }

                }
                else
                {
                    // With no result code the scanner is reset so it can read another code, and
                    // the camera stays open.
                    qrcodecontroller.Reset();
                    PublicFunction.Toast(reson);
                }
            }
        });
    }

}
