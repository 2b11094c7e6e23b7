/*
 * Drives a scan screen that switches between QR decoding and Vuforia image-target recognition, and
 * turns each result into a server lookup. A decoded QR string arrives through onScanFinished. Its
 * query part is split into key/value fields, and the qrtype field chooses a book, device or code
 * request. That request's callback shows a dialog, toasts, or hands the result on through
 * DeviceIdGetUtils. Image-target detections arrive through the DefaultTrackableEventHandler events
 * that initCameraState attaches the first time image mode is entered; a matched target fills
 * OpenItemAction.mData and loads LoadingScene. Callbacks call qrcodecontroller.Reset on many paths
 * so the decoder accepts the next code.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;
using UnityEngine.SceneManagement;
using DG.Tweening;

public class QRImageScanController : MonoBehaviour
{   // 二维码/图像识别界面
    /// <summary>
    /// Current mode: true for QR decoding, false for image-target recognition; toggleValueChanged
    /// changes it and initCameraState applies it.
    /// </summary>
    private bool isInScanQR = true;
    
    public GameObject tushubdig;
    public Text tushubTipText;

    public GameObject qrScanUI;
    public GameObject imageScanUI;

    public QRCodeDecodeController qrcodecontroller;
    public GameObject ScanQRCodeCompont;
    public GameObject vuforiaCompont;

    /// <summary>
    /// Set once the found/lost handlers are attached, so OnDestroy detaches them only when they
    /// were attached.
    /// </summary>
    private bool dataSetIsLoad = false;

    public GameObject progress;

    private GameObject jifouMengBanTip;

    public GameObject bookActiveFaileDig;
    public GameObject bookActiveSuccessDig;
    public Text bookSuccessContentText;
    public Text bookFaileContentText;

    void Awake()
    {
    }

    /// <summary>
    /// True while an image-target lookup is pending or a match is opening, so further detections
    /// are dropped.
    /// </summary>
    private bool isFounding = false;
    private bool requseting = false;


    // Use this for initialization
    void Start()
    {
        // Paired with the removal in OnDestroy so the decoder stops calling back into this object
        // once it is destroyed.
        qrcodecontroller.onQRScanFinished += onScanFinished;
    }

    void OnDestroy()
    {
        if (dataSetIsLoad)
        {
            DefaultTrackableEventHandler.onfoundEvent -= OnFound;
            DefaultTrackableEventHandler.onlostEvent -= OnLost;
        }

        qrcodecontroller.onQRScanFinished -= onScanFinished;
    }

    /// <summary>
    /// Repeated detections are ignored while a lookup is in flight. The flag is cleared when the
    /// request fails or returns no targets; a match leaves this scene.
    /// </summary>
    private void OnFound(string s)
    {
        PublicFunction.Log(s);

        if (isFounding) return;

        isFounding = true;
        
        ZhiShiWebRequestModel.getImageTargetResourceByName(s, 111, 1
            , (bool success, object result, string reson) =>
            {
                if (success)
                {
                    List<ImageTargetBean> list = (List<ImageTargetBean>)result;
                    if (list.Count > 0)
                    {
                        // Only the first returned target is used when several come back.
                        ImageTargetBean data = list[0];
                        UserWebRequestModel.ImageCount(data.id);
                        openResource(data); 
                    }
                    else
                    {
                        isFounding = false;
                    }
                }
                else
                {
                    PublicFunction.Toast(reson);

                    isFounding = false;
                }
            });
    }

    /// <summary>
    /// Prepares LoadingScene for a matched target: it picks the URL for the current platform and
    /// stops the decoder if it is running. It also releases any bundle held in
    /// OpenItemAction.runningAS and replaces OpenItemAction.mData with a bean holding both platform
    /// URLs and the version.
    /// </summary>
    private void openResource(ImageTargetBean da)
    {
        if (PublicFunction.getPlatform()=="ios")
        {
            LoadingScreen.url = da.iosResourceUrl;
        }
        else
        {
            LoadingScreen.url = da.androidResourceUrl;
        }

        if (isInScanQR)
        {
            qrcodecontroller.StopWork();
        }

        if (OpenItemAction.runningAS != null)
        {
            OpenItemAction.runningAS.Unload(true);
            OpenItemAction.runningAS = null;
        }

        OpenItemAction.mData = new ZhiShiItemBean();
        OpenItemAction.mData.resourcefileAndroid = da.androidResourceUrl;
        OpenItemAction.mData.resourcefileIos = da.iosResourceUrl;
        OpenItemAction.mData.version = da.version;
        OpenItemAction.mData.id = -1;

        SceneManager.LoadSceneAsync("LoadingScene");
    }

    private void OnLost()
    {
    }

    /// <summary>
    /// Repeats of the current mode return early, so initCameraState, which starts or stops the
    /// decoder and cameras, runs only on a real change.
    /// </summary>
    public void toggleValueChanged(bool c)
    {
        if (isInScanQR == c) return;
        isInScanQR = c;
        initCameraState();

    }

    private void onScanFinished(string str)
    {
        PublicFunction.Log("scan:>>>>>>>>>" + str + "<<<<<<<<<<<<");

        // A string with no '?' goes to queryQRcode whole; on success a result type of 10 is handed
        // on as "dhm" and any other type as "xjq", e.g. type 10 gives scanPageResult111(str,
        // "dhm").
        if (!str.Contains("?"))
        {
            ZhiShiWebRequestModel.queryQRcode(str, (bool success, object result, string reson) =>
            {
                qrcodecontroller.Reset();

                if (success)
                {
                    long type = (long)result;
                    DeviceIdGetUtils.scanPageResult111(str, type == 10L ? "dhm" : "xjq");
                }
                else
                {
                    PublicFunction.Toast("二维码无效");
                }
            });

            return;
        }

        // Only the text between the first and any second '?' is kept, so for "x?a=1&b=2" para is
        // "a=1&b=2".
        string para = str.Split(new char[] { '?' })[1];
        // A query with a single pair and no '&' is rejected, even if that pair is well formed.
        if (!para.Contains("&"))
        {
            PublicFunction.Toast("二维码无效");

            qrcodecontroller.Reset();
            return;
        }
        string[] kpCodes = para.Split(new char[] { '&' });

        string deviceId = "";
        string productId = "";
        string codeStr = "";
        string qrType = "";

        string bookId = "";
        string activecode = "";

        // Keys are matched with Contains in the order tested, so a pair whose text holds several
        // key names goes to the first test that matches. The value is the text after the first '='
        // up to any second '=', e.g. "bookId=42" sets bookId to "42". Unknown keys are ignored and
        // missing keys stay empty.
        foreach (string kpCode in kpCodes)
        {
            if (kpCode.Contains("deviceId"))
            {
                deviceId = kpCode.Split(new char[] { '=' })[1];
            }
            else if (kpCode.Contains("productId"))
            {
                productId = kpCode.Split(new char[] { '=' })[1];
            }
            else if (kpCode.Contains("qrtype"))
            {
                qrType = kpCode.Split(new char[] { '=' })[1];
            }
            else if (kpCode.Contains("bookId"))
            {
                bookId = kpCode.Split(new char[] { '=' })[1];
            }
            else if (kpCode.Contains("codeStr"))
            {
                codeStr = kpCode.Split(new char[] { '=' })[1];
            }
            else if (kpCode.Contains("activecode"))
            {
                activecode = kpCode.Split(new char[] { '=' })[1];
            }
        }
        
        PublicFunction.Log("deviceId:" + deviceId + " productId:" + productId);
        // Any qrtype containing "book" is handled here and returns. One that also contains
        // "resource" only shows the tip dialog with the book's title. Every other book code is
        // sent for activation with this device's identifier.
        if (qrType.Contains("book"))
        {
            if (qrType.Contains("resource"))
            {
                ZhiShiWebRequestModel.queryBook(bookId, (bool success, object result, string reson) =>
                {
                    qrcodecontroller.Reset();

                    if (success)
                    {
                        BookItemBean bean = (BookItemBean)result;
                        tushubTipText.text = string.Format("此二维码是《{0}》图书的资源二维码。", bean.title);
                        tushubdig.SetActive(true);
                    }
                });
                return;
            }

            UserWebRequestModel.activeBook(activecode, DeviceIdGetUtils.deviceUniqueIdentifier(), bookId
                , (bool success, object result, string reson) =>
                {
                    if (success)
                    {
                        // On success the result is how many more devices the activation code can
                        // activate, shown in the success dialog.
                        long remind = (long)result;
                        bookActiveSuccessDig.SetActive(true);
                        bookSuccessContentText.text = string.Format("您图书上的激活码还可以激活{0}台设备哦。\n可进入AR图书模块查看激活的图书。", remind);
                    }
                    else
                    {
                        // When the device limit is exceeded the failure result carries the limit,
                        // which the failure dialog shows. Other failures reset the decoder and
                        // toast the reason, with the repeat-activation message swapped for one
                        // saying the book is already activated.
                        if(reson.Contains("激活设备数超出限制"))
                        {
                            bookActiveFaileDig.SetActive(true);
                            long aa = (long)result;
                            bookFaileContentText.text = string.Format("您图书上的激活码仅支持激活{0}台设备。\n您可以通过购买配套图书获得激活码。", aa);
                        }
                        else
                        {
                            if(reson.Contains("不要反复用同一个设备"))
                            {
                                reson = "您已经激活了此AR图书";
                            }
                            qrcodecontroller.Reset();
                            PublicFunction.Toast(reson);
                        }
                    }
                });
            return;
        }


        // Unlike the book test this is an exact match. Device codes go to the server with
        // productId and deviceId; on success the screen is closed through back before the result
        // string is passed on.
        if (qrType == "device_resource")//设备身上的二维码
        {
            UserWebRequestModel.scanDpDeviceQRcodeResult(productId, deviceId, (bool success, object result, string reson) =>
            {
                if (success)
                {
                    back();
                    DeviceIdGetUtils.scanPageResult111(str, (string)result);
                }
                else
                {
                    qrcodecontroller.Reset();

                    PublicFunction.Toast(reson);
                }
            });
        }
        else if (qrType == "dhm")
        {
            // Both these types pass codeStr rather than the whole scanned string, and need no
            // server call.
            DeviceIdGetUtils.scanPageResult111(codeStr, qrType);
            qrcodecontroller.Reset();
        }
        else if (qrType == "xjq")//小机器人
        {
            DeviceIdGetUtils.scanPageResult111(codeStr, qrType);
            qrcodecontroller.Reset();
        }
        else
        {
            PublicFunction.Toast("二维码无效");

            qrcodecontroller.Reset();
        }
    }

    /// <summary>
    /// Applies isInScanQR: it shows the matching UI and enables either the QR component or the
    /// Vuforia component and the VuforiaBehaviour object, starting or stopping the decoder to
    /// match. On the first switch to image mode it attaches OnFound/OnLost and sets dataSetIsLoad
    /// so they are attached once.
    /// </summary>
    void initCameraState()
    {
        qrScanUI.SetActive(isInScanQR);
        imageScanUI.SetActive(!isInScanQR);

        if (isInScanQR)
        {
            vuforiaCompont.SetActive(!isInScanQR);

            ScanQRCodeCompont.SetActive(isInScanQR);

            VuforiaBehaviour.Instance.gameObject.SetActive(false);

            qrcodecontroller.StartWork();
        }
        else
        {
            ScanQRCodeCompont.SetActive(isInScanQR);
            vuforiaCompont.SetActive(!isInScanQR);
            qrcodecontroller.StopWork();
            VuforiaBehaviour.Instance.gameObject.SetActive(true);
            if (!dataSetIsLoad)
            {
                DefaultTrackableEventHandler.onfoundEvent += OnFound;
                DefaultTrackableEventHandler.onlostEvent += OnLost;
                progress.SetActive(true);
                PublicFunction.Toast("初始化数据中...");

                progress.SetActive(false);
                dataSetIsLoad = true;
            }
        }
    }

    /// <summary>
    /// Stops the decoder if in QR mode, starts loading ARLibResourceOpen, then releases any running
    /// bundle; the scene load is asynchronous, so the release runs before the new scene is shown.
    /// </summary>
    private void close()
    {
        if (isInScanQR)
        {
            qrcodecontroller.StopWork();
        }

        
        SceneManager.LoadSceneAsync("ARLibResourceOpen");

        if (OpenItemAction.runningAS != null)
        {
            OpenItemAction.runningAS.Unload(true);
            OpenItemAction.runningAS = null;
        }
        

    }

    public void back()
    {
        // Sets ARLibOpenResource.needClose before close loads the ARLibResourceOpen scene.
        ARLibOpenResource.needClose = true;
        close();
    }

    /// <summary>
    /// Loads a Vuforia dataset by name and activates it while the object tracker is stopped, then
    /// restarts the tracker. Each trackable still named "New Game Object" is renamed with a running
    /// number and its trackable name, e.g. "1:DynamicImageTarget-cover". It then gets
    /// TurnOffBehaviour and a DefaultTrackableEventHandler, whose events feed OnFound. Renamed
    /// objects no longer match, so they are not handled twice.
    /// </summary>
    void LoadDataSet(string dataSetName)
    {
        // Get reference to object tracker.  
        var objTracker = TrackerManager.Instance.GetTracker<ObjectTracker>();

        // Create the dataset and load it.  
        DataSet dataSet = objTracker.CreateDataSet();
        if (dataSet.Load(dataSetName))
        {
            objTracker.Stop();

            // Activate the current dataset.  
            objTracker.ActivateDataSet(dataSet);

            // We re-start the tracker after activating the new dataset.  
            objTracker.Start();

            int n = 0;
            // For every TrackableBehaviour in the scene, add the proper script components for image tracking.  
            foreach (TrackableBehaviour behaviour in TrackerManager.Instance.GetStateManager().GetTrackableBehaviours())
            {
                if (behaviour.name == "New Game Object")
                {
                    // Change generic name to include trackable name  
                    behaviour.gameObject.name = (++n) + ":DynamicImageTarget-" + behaviour.TrackableName;

                    PublicFunction.Log("------------------" + behaviour.gameObject.name);

                    // Add the event handler onto the gameobject to react when we find/lose the image from tracking.    
                    behaviour.gameObject.AddComponent<DefaultTrackableEventHandler>();

                    behaviour.gameObject.AddComponent<TurnOffBehaviour>();
                }
            }

        }
        else
        {
            Debug.LogError("<color=yellow>Failed to load dataset: '" + dataSetName + "'</color>");
        }
    }

    /// <summary>
    /// Opens the URL outside the app and resets the decoder so scanning can continue on return.
    /// </summary>
    public void buyBook(string url)
    {
        Application.OpenURL(url);
        qrcodecontroller.Reset();
    }

    /// <summary>
    /// Reports an empty code with type "book", then resets the decoder for the next scan.
    /// </summary>
    public void notifyBookHadActived()
    {
        DeviceIdGetUtils.scanPageResult111("", "book");
        qrcodecontroller.Reset();
    }
}
