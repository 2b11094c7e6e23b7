/*
 * Runs a timed screen recording through ReplayCam, with a fill image as progress. recoderStart
 * begins a take, and stopRecorder ends it on request or after luzhishichang seconds. onStopped
 * saves the video: on iOS to the photo album through a native call, elsewhere by copying it into
 * the device screenshots folder. isrecing blocks a second start until a save step clears it.
 */
using System;
using DG.Tweening;
using NatSuite.Examples;
using UnityEngine;
using UnityEngine.UI;

public class RecoderController : MonoBehaviour
{
    bool isrecing;
    public Image fillImg;
    public GameObject stopimg;
    float duration = 15;

    float luzhishichang = 15;
    float changevalue;

    public ReplayCam player;

    void Start()
    {
        stopimg.SetActive(false);
    }


    void Update()
    {
        if (isrecing)
        {
            // fillAmount follows changevalue, which the tween in onStarted moves from 0 to 1;
            // halfway through a 15-second take the fill is 0.5.
            fillImg.fillAmount = changevalue;
        }

        if (isrecing && duration > 0)
        {
            duration -= Time.deltaTime;
        }
    }


    public bool isRecodering()
    {
        return isrecing;
    }

    [System.Runtime.InteropServices.DllImport("__Internal", EntryPoint = "saveVideoAtPathToPhotoalbum")]
    static extern void saveVideoAtPathToPhotoalbum(string path);

    public void recoderStart()
    {
        if (isrecing)
        {
            return;
        }

        fillImg.fillAmount = 0;
        duration = luzhishichang;
        onStarted();
    }


    void nnnull(Exception ex)
    {
    }

    void onStarted()
    {
        stopimg.SetActive(true);
        PublicFunction.Toast("视频录制中...");
        isrecing = true;
        // Stops the take automatically after luzhishichang seconds; stopRecorder cancels this if
        // it is called earlier.
        Invoke("stopRecorder", luzhishichang);

        changevalue = 0;
        // SetTarget(this) lets DOTween.Kill(this) in stopRecorder stop this tween.
        DOTween.To(() => changevalue, x => changevalue = x, 1, luzhishichang).SetEase(Ease.Linear).SetTarget(this);
        player.StartRecording();
    }

    public void stopRecorder()
    {
        CancelInvoke("stopRecorder");
        DOTween.Kill(this);
        stopimg.SetActive(false);
        
        // isrecing stays true until the stop callback runs, so recoderStart stays blocked in the
        // meantime.
        player.StopRecording(onStopped);
    }

    void recordFinishedHandler(String videoPathIos)
    {
        isrecing = false;

        if (PublicFunction.getPlatform() == "ios")
        {
            saveVideoAtPathToPhotoalbum(videoPathIos);
        }

        PublicFunction.Toast("视频录制完成，请在相册中查看");

        fillImg.fillAmount = 0;
        Invoke("hide", 3);
    }

    void hide()
    {
    }

    void OnDestroy()
    {
        if (isrecing)
        {
            player.StopRecording(null);
        }
    }


    void onStopped(String videoPathAndroid)
    {
        if (PublicFunction.getPlatform() == "ios")
        {
            recordFinishedHandler(videoPathAndroid);
            return;
        }

        isrecing = false;
        fillImg.fillAmount = 0;
        String folderpath = "";
        // The file name is the last path segment: "a/b/clip.mp4" gives "clip.mp4".
        String[] pathParts = videoPathAndroid.Split('/');
        String videoFileName = pathParts[pathParts.Length - 1];

        folderpath = "/mnt/sdcard/DCIM/Screenshots";

        if (!System.IO.Directory.Exists(folderpath))
            System.IO.Directory.CreateDirectory(folderpath);

        folderpath = folderpath + "/" + videoFileName;

        // File.Copy without overwrite throws if a file of that name is already in the folder.
        System.IO.File.Copy(videoPathAndroid, folderpath);
        StartCoroutine(ScreenshotManager.SaveExisting(folderpath, false));

        PublicFunction.Toast("视频录制完成，请在相册中查看");

        Invoke("hide", 3);
    }

    void onShareReturn()
    {
        Screen.orientation = ScreenOrientation.LandscapeLeft;
    }
}
