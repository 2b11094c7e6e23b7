/*
 * Picks the AR backend at startup and falls back to a non-AR orbit view when no backend is usable.
 * Awake goes to non-AR directly if inArmodel is false. Otherwise it branches by platform: Android
 * tries Huawei AR Engine on Huawei devices and ARCore elsewhere, iOS checks and may install AR
 * Foundation support, and other platforms try Vuforia. Every failing branch ends in checkVuforia,
 * which itself falls back to non-AR when deviceSupportGP is false. Each success passes ARInterface
 * one of arCameras (0 Vuforia, 1 ARKit, 2 ARCore, 3 Huawei) and hides the model until an
 * OnContentPlaced method shows it, slides in the exam buttons and aims arrowTip at it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using HuaweiARInternal;
using HuaweiARUnitySDK;
using UnityEngine.XR.ARFoundation;
using UnityEngine.UI;
using RenderHeads.Media.AVProVideo;
using DG.Tweening;
using GoogleARCore;
using static DeviceSupportCheck;

public class DeviceSupportCheck : MonoBehaviour
{
    /// <summary>
    /// Static, so the value outlives this component; checkVuforia clears it on unsupported devices,
    /// and later Awake calls then skip all AR checks. mNativeARSupport is set only on the ARCore
    /// success path.
    /// </summary>
    public static bool inArmodel = true;
    public static bool mNativeARSupport = false;
    public GameObject examBtnParent;
    public GameObject planeFindAni;
    public GameObject placedModelAni;
    public Text trackTipText;
    public AudioClip trackAudio1;
    public AudioClip trackAudio2;
    public AudioClip placedAudio;
    public AudioSource tipAudioPlayer;

    [TextArea]
    public string trackString1;
    [TextArea]
    public string trackString2;

    public GameObject vuforia;
    public Transform vuforiaPlane;
    public GameObject ARKit;
    public PlaceOnPlane ARKitSetting;
    public GameObject ARCore;
    public EasyArCoreController ARCoreSetting;
    private ARInterface mArSetting;

    public ARPlaneManager m_ARPlaneManager;

    public GameObject huaweiar;
    public Preview.WorldARController mHuaweiController;

    public Camera[] arCameras;

    public AutoScaledPanel uiController;

    public CameraRotateAround CameraControl;
    public GameObject noARrotateBtn;
    public ARArrowTip arrowTip;
    /// <summary>
    /// examBtnShowAni tweens with From(), so the first exam button slides from local x -1500 to
    /// wherever the layout placed it.
    /// </summary>
    float examBtnStartX = -1500;
    void Awake()
    {
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        noARrotateBtn.gameObject.SetActive(false);
        GameObject mainInter = GameObject.FindGameObjectWithTag("Interface");
        // Without a tagged Interface object carrying ARInterface, setup stops here; the other
        // methods dereference mArSetting and assume it was found.
        if (mainInter == null)
        {
            return;
        }
        mArSetting = mainInter.GetComponent<ARInterface>();
        if (mArSetting == null)
        {
            return;
        }
        if (!inArmodel)
        {
            initCameraRotate();
            mArSetting.mainShowModel.SetActive(true);
            mArSetting.notifyARCheckReuslt(false, null);
            examBtnParent.SetActive(true);
            examBtnShowAni();
            return;
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            CheckHuaweiARSupport();
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            StartCoroutine(CheckIOsSupport());
        }
        else
        {
            checkVuforia();
        }
    }

    /// <summary>
    /// Runs on the first plane change after subscription and then unsubscribes itself. The find
    /// animation hides only if a plane was added, but the prompt always switches from the
    /// alternating tracking tips to the placed clip, played now and every 10 seconds until
    /// arkitOnContentPlaced cancels it.
    /// </summary>
    private void OnPlaneChanged(ARPlanesChangedEventArgs arg)
    {
        if (arg.added.Count >= 1)
        {
            planeFindAni.SetActive(false);
        }
        placedModelAni.SetActive(true);
        CancelInvoke("playTip1");
        tipAudioPlayer.clip = placedAudio;
        InvokeRepeating("playTip", 0, 10);
        m_ARPlaneManager.planesChanged -= new Action<ARPlanesChangedEventArgs>(OnPlaneChanged);
    }

    private void playTip()
    {
        tipAudioPlayer.Play();
    }

    private void playTip1()
    {
        // Alternates the two tracking hints; if the text currently shows trackString1, the next
        // call shows trackString2 with trackAudio2, and vice versa.
        if (trackTipText.text == trackString1)
        {
            trackTipText.text = trackString2;
            tipAudioPlayer.clip = trackAudio2;
        }
        else
        {
            trackTipText.text = trackString1;
            tipAudioPlayer.clip = trackAudio1;
        }

        tipAudioPlayer.Play();
    }

    /// <summary>
    /// 检查Vuforia
    /// </summary>
    public void checkVuforia()
    {
        if (deviceSupportGP())
        {
            // Parents the model under the Vuforia plane and keeps it hidden until
            // vuforiaOnContentPlaced shows it.
            mArSetting.mainShowModel.transform.parent = vuforiaPlane;
            mArSetting.mainShowModel.SetActive(false);
            vuforia.SetActive(true);
            mArSetting.notifyARCheckReuslt(true, arCameras[0]);
        }
        else
        {
            // The PlayerPrefs flag limits the unsupported-device toast to the first time on this
            // install.
            if (PlayerPrefs.GetInt("showNoSupportAr", 0) == 0)
            {
                PlayerPrefs.SetInt("showNoSupportAr", 1);
                PublicFunction.Toast("手机不支持AR模式，将会进入非AR模式。");
            }
            mArSetting.mainShowModel.SetActive(true);
            mArSetting.notifyARCheckReuslt(false, null);
            initCameraRotate();
            examBtnParent.SetActive(true);
            examBtnShowAni();
            inArmodel = false;
            uiController.skyUIstate();
        }
    }

    /// <summary>
    /// 检查 安卓ARcore
    /// </summary>
    public IEnumerator CheckAndroidSupport()
    {
        mArSetting.mainShowModel.SetActive(false);
        AsyncTask<ApkAvailabilityStatus> checkTask = Session.CheckApkAvailability();
        yield return checkTask.WaitForCompletion();
        // Only SupportedInstalled starts ARCore; every status listed after it restores the model
        // and tries Vuforia instead.
        switch (checkTask.Result)
        {
            case ApkAvailabilityStatus.SupportedInstalled:
                mNativeARSupport = true;
                ARCoreSetting.mainObj = mArSetting.mainShowModel;
                ARCore.SetActive(true);
                mArSetting.notifyARCheckReuslt(true, arCameras[2]);
                break;
            case ApkAvailabilityStatus.UnknownTimedOut:
            case ApkAvailabilityStatus.UnknownChecking:
            case ApkAvailabilityStatus.UnknownError:
            case ApkAvailabilityStatus.UnsupportedDeviceNotCapable:
            case ApkAvailabilityStatus.SupportedNotInstalled:
            case ApkAvailabilityStatus.SupportedApkTooOld:
                mArSetting.mainShowModel.SetActive(true);
                checkVuforia();
                break;
        }
    }

    /// <summary>
    /// 检查华为AREngine是否可用
    /// </summary>
    public void CheckHuaweiARSupport()
    {
        mArSetting.mainShowModel.SetActive(false);
        // Non-Huawei Android devices go to the ARCore APK check.
        if (!DeviceIdGetUtils.isHuaWeiDevice())
        {
            StartCoroutine(CheckAndroidSupport());
            return;
        }

        bool result = AREnginesApk.Instance.IsAREngineApkReady();
        Log("untiylib check huawei result: " + result.ToString());
        if (result)
        {
            mHuaweiController.mainObj = mArSetting.mainShowModel;
            huaweiar.SetActive(true);
            mArSetting.notifyARCheckReuslt(true, arCameras[3]);
        }
        else
        {
            checkVuforia();
        }
    }
    /// <summary>
    /// Creates the Toast inside runOnUiThread because Android widgets must be created on the UI
    /// thread; duration 0 is Toast.LENGTH_SHORT.
    /// </summary>
    private void _ShowAndroidToastMessage(string message)
    {
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject unityActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        if (unityActivity != null)
        {
            AndroidJavaClass toastClass = new AndroidJavaClass("android.widget.Toast");
            unityActivity.Call("runOnUiThread", new AndroidJavaRunnable(() =>
            {
                AndroidJavaObject toastObject = toastClass.CallStatic<AndroidJavaObject>("makeText", unityActivity, message, 0);
                toastObject.Call("show");
            }));
        }
    }
    private IEnumerator CheckIOsSupport()
    {
        Log("Checking for AR support...");
        mArSetting.mainShowModel.SetActive(false);
        // Waits for the availability check; NeedsInstall triggers one install attempt, and any
        // state other than Ready afterwards falls back to Vuforia.
        yield return ARSession.CheckAvailability();

        if (ARSession.state == ARSessionState.NeedsInstall)
        {
            Log("Your device supports AR, but requires a software update.");
            Log("Attempting install...");
            yield return ARSession.Install();
        }

        if (ARSession.state == ARSessionState.Ready)
        {
            Log("Your device supports AR!");
            Log("Starting AR session...");
            ARKitSetting.placedPrefab = mArSetting.mainShowModel;
            ARKit.SetActive(true);
            planeFindAni.SetActive(true);
            m_ARPlaneManager.planesChanged += new Action<ARPlanesChangedEventArgs>(OnPlaneChanged);
            trackTipText.text = trackString1;
            tipAudioPlayer.clip = trackAudio1;
            tipAudioPlayer.Play();
            // The first hint was just played directly, so the repeat starts after 10 seconds and
            // then recurs every 10.
            InvokeRepeating("playTip1", 10, 10);
            mArSetting.notifyARCheckReuslt(true, arCameras[1]);
        }
        else
        {
            mArSetting.mainShowModel.SetActive(true);
            checkVuforia();
            Log("\n[Start non-AR experience instead]");
        }
    }

    /// <summary>
    /// Only logs the outcome of an install request; it does not start ARKit, unlike
    /// CheckIOsSupport.
    /// </summary>
    private IEnumerator Install()
    {
        if (ARSession.state == ARSessionState.NeedsInstall)
        {
            Log("Attempting install...");
            yield return ARSession.Install();

            if (ARSession.state == ARSessionState.NeedsInstall)
            {
                Log("The software update failed, or you declined the update.");
            }
            else if (ARSession.state == ARSessionState.Ready)
            {
                Log("Success! Starting AR session...");
            }
        }
        else
        {
            Log("Error: ARSession does not require install.");
        }
    }

    /// <summary>
    /// 用于界面按钮
    /// </summary>
    public void OnInstallButtonPressed()
    {
        StartCoroutine(Install());
    }

    /// <summary>
    /// 调用日志方法
    /// </summary>
    private void Log(string content)
    {
        Debug.Log(content);
    }

    public static bool deviceSupportGP()
    {
        // Returns true for every fusion provider except the vision-only one.
        if (Vuforia.VuforiaRuntimeUtilities.GetActiveFusionProvider() == Vuforia.FusionProviderType.VUFORIA_VISION_ONLY)
        {
            return false;
        }
        else
        {
            return true;
        }
    }

    public void vuforiaOnContentPlaced()
    {
        mArSetting.mainShowModel.SetActive(true);
        examBtnParent.SetActive(true);
        examBtnShowAni();
        mArSetting.notifyOnPlaced();
        arrowTip.setTarget(mArSetting.mainShowModel.transform);
    }

    /// <summary>
    /// Also stops the repeating placed prompt and any clip still playing; the ARCore and Huawei
    /// variants only cancel the repeat.
    /// </summary>
    public void arkitOnContentPlaced()
    {
        placedModelAni.SetActive(false);
        CancelInvoke("playTip");
        tipAudioPlayer.Stop();
        mArSetting.mainShowModel.SetActive(true);
        examBtnParent.SetActive(true);
        examBtnShowAni();
        mArSetting.notifyOnPlaced();
        arrowTip.setTarget(mArSetting.mainShowModel.transform);
    }

    public void arcoreOnContentPlaced()
    {
        CancelInvoke("playTip");
        mArSetting.mainShowModel.SetActive(true);
        examBtnParent.SetActive(true);
        examBtnShowAni();
        mArSetting.notifyOnPlaced();
        arrowTip.setTarget(mArSetting.mainShowModel.transform);


    }
    public void HuaweiAROnContentPlaced()
    {
        CancelInvoke("playTip");
        mArSetting.mainShowModel.SetActive(true);
        examBtnParent.SetActive(true);
        examBtnShowAni();
        mArSetting.notifyOnPlaced();
        arrowTip.setTarget(mArSetting.mainShowModel.transform);
    }

    private void examBtnShowAni()
    {
        // Takes 0.8 seconds after a 0.15-second delay, with OutBack easing that overshoots
        // slightly before settling.
        examBtnParent.transform.GetChild(0).DOLocalMoveX(examBtnStartX, 0.8f).From().SetEase(Ease.OutBack).SetDelay(0.15f);
    }

    private void initCameraRotate()
    {
        // When a BaolongRunController exists in the scene, no orbit camera or rotate button is set
        // up.
        if (FindObjectOfType<BaolongRunController>() != null)
        {
            return;
        }
        noARrotateBtn.gameObject.SetActive(true);
        CameraControl.targetPos = mArSetting.mainShowModel.transform;
        CameraControl.gameObject.SetActive(true);
        CameraControl.InitCameraRotateAround();
    }
}
