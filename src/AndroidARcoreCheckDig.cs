/*
 * Checks whether ARCore can be used on an Android device, records the answer in arcoreState, and
 * then either fires overEvent at once or shows the dig dialog. androidCheckArcore starts the check
 * coroutine only on Android. check waits for ARCore's availability task and then branches on its
 * status. okClickEvent asks ARCore to install and hides the dialog. cancelClickEvent clears
 * AppSetting.showARCoreStatusWindow, fires overEvent and hides the dialog. GetARCoreState returns
 * notSupport until a check has finished.
 */
using GoogleARCore;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class AndroidARcoreCheckDig : MonoBehaviour {
    [System.Serializable]
    public class ClickEvent:UnityEvent
    {

    }
    public enum ARCoreState
    {
        notSupport,
        needUpdate,
        needDownload,
        ok
    }
    /// <summary>
    /// Serialized callback that fires once ARCore is found usable, is ruled out, or the user
    /// cancels the dialog; onPlacedAction reads and replaces this same field.
    /// </summary>
    [SerializeField]
    [FormerlySerializedAs("模型被放置后的回调")]
    ClickEvent overEvent = new ClickEvent();
    public ClickEvent onPlacedAction
    {
        get{

            return overEvent;
        }
        set{

            overEvent = value;
        }
    }

    public Text ArcoreTitle;
    public Text content;
    public Text okButton;
    public Text cancelButton;

    /// <summary>
    /// Dialog labels: index 0 is the title, 1 the body, 2 the cancel label and 3 the confirm label,
    /// as the too-old branch uses them.
    /// </summary>
    string[] updateTexts = new string[]{
        "更新ARCore插件",
        "　　更新最新版ARcore插件，体验生动科学AR模式",
        "取消","立即更新"
    };

    public GameObject dig;
    public Button okClick;
    public Button cancelClick;

    ARCoreState arcoreState = ARCoreState.notSupport;
    
    public void androidCheckArcore()
    {
        //在android中检查arcore状态
        if(Application.platform == RuntimePlatform.Android)
        {
            StartCoroutine(check());
        }
    }

    public void okClickEvent()
    {
        GoogleARCore.Session.RequestApkInstallation(false);
        // The dialog is hidden right after the request, without waiting for the install result and
        // without running the check again.
        dig.SetActive(false);
    }

    public void cancelClickEvent()
    {

        AppSetting.showARCoreStatusWindow = false;
        if (overEvent != null)
        {
            overEvent.Invoke();
        }
        dig.SetActive(false);
    }

    public IEnumerator check()
    {
        AsyncTask<ApkAvailabilityStatus> checkTask = GoogleARCore.Session.CheckApkAvailability();
        // Suspends the coroutine until ARCore has answered, so the switch below reads a finished
        // Result.
        yield return checkTask.WaitForCompletion();

        ApkAvailabilityStatus checkResult = checkTask.Result;
        if (NewUrlUtils.isDebug)
        {
            _ShowAndroidToastMessage("检查arcore的结果 state: " + checkResult + "");
        }
        switch (checkResult)
        {
            case ApkAvailabilityStatus.SupportedInstalled:
                arcoreState = ARCoreState.ok;
                // Remembers the device as supported, so that a later UnknownError can still show
                // the download dialog instead of giving up.
                PlayerPrefs.SetString(AppSetting.deviceSupportARCoreKey, "true");
				//action invoke
				if(overEvent != null)
				{
					overEvent.Invoke();
				}
                break;
            case ApkAvailabilityStatus.SupportedApkTooOld:
                {
                    ArcoreTitle.text = updateTexts[0];
                    content.text = updateTexts[1];
                    okButton.text = updateTexts[3];
                    cancelButton.text = updateTexts[2];

                    arcoreState = ARCoreState.needUpdate;
                    dig.SetActive(true);
                }
                break;

            case ApkAvailabilityStatus.SupportedNotInstalled:
                {
                    // No labels are set here, so the dialog shows whatever text its Text fields
                    // already hold.
                    arcoreState = ARCoreState.needDownload;
                    dig.SetActive(true);
                }
                break;

            // Undetermined, timed-out and incapable results all count as unsupported, and the
            // caller carries on through overEvent without a dialog.
            case ApkAvailabilityStatus.UnknownChecking:
            case ApkAvailabilityStatus.UnknownTimedOut:
            case ApkAvailabilityStatus.UnsupportedDeviceNotCapable:
                arcoreState = ARCoreState.notSupport;
                if (overEvent != null)
                {
                    overEvent.Invoke();
                }
                break;
            case ApkAvailabilityStatus.UnknownError:
                // Falls back to "false" when the key was never written, so only a device that once
                // reported SupportedInstalled gets the dialog.
                if(PlayerPrefs.GetString(AppSetting.deviceSupportARCoreKey,"false") == "true")
                {
                    //需要下载来娱过 避免reload点击下载页面被刷新的问题
                    arcoreState = ARCoreState.needDownload;
                    dig.SetActive(true);
                }
                else
                {
                    arcoreState = ARCoreState.notSupport;
                    if (overEvent != null)
                    {
                        overEvent.Invoke();
                    }
                }
                break;
            
        }
        
    }

    public ARCoreState GetARCoreState()
    {
        
        return arcoreState;
    }

    /// <summary>
    /// Shows a short Android toast. It does nothing when there is no current activity, and it
    /// builds the toast inside runOnUiThread because Android toasts are created on the UI thread.
    /// </summary>
    void _ShowAndroidToastMessage(string message)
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
}
