/*
 * Takes a screenshot, writes it as a PNG, shows it on a share page and offers save and share
 * actions on that file. screenshot() starts the capture coroutine, which stores the file path in
 * screenImgPath; every save and share handler then reads that path. screenshotSave tracks whether
 * the user saved. close() hides the page and deletes the file unless it was saved, so a shot that
 * was only previewed or shared is removed.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
public class ShareController : MonoBehaviour
{
    public GameObject sharePicPage;
    public Button shareBtn;
    public Button saveBtn;

    public Button weixinBtn;
    public Button qqBtn;
    public Button douyinBtn;
    public Button pyqBtn;

    private bool screenshotSave = false;
    private string screenImgPath;
    public DRASALOR.Core.ProceduralImage showImg;
    public RectTransform androidSelectPlatformDig;
    public RectTransform showImgParentRT;
    void Start()
    {
        shareBtn.onClick.AddListener(() =>
        {
            shareBtnClick(true);
        });

        saveBtn.onClick.AddListener(saveClick);
        weixinBtn.onClick.AddListener(weixinclick);
        qqBtn.onClick.AddListener(qqclick);
        pyqBtn.onClick.AddListener(pyqclick);
        douyinBtn.onClick.AddListener(douyinclick);
    }
    
    public void screenshot(){
        // Cleared for each new shot, so an earlier save does not keep this one when the page
        // closes.
        screenshotSave = false;
        StartCoroutine(newScreenCaptureMothed());
    }

    public void showSharePage(){
        RectTransform rt = sharePicPage.GetComponent<RectTransform>();
        sharePicPage.SetActive(true);

    }
    private void saveClick()
    {
        // Marks the current file as kept, so close() will not delete it.
        screenshotSave = true;
        DeviceIdGetUtils.androidShare(screenImgPath, "save");
        DeviceIdGetUtils.iosNativeShare(screenImgPath, "save");
    }

    
    /// <summary>
    /// On Android this toggles the platform picker dialog by tweening its scale between 0 and 1
    /// over half a second. Elsewhere it hands the file to ScreenshotManager.SaveExisting.
    /// </summary>
    private void shareBtnClick(bool share)
    {
        if (PublicFunction.getPlatform() == "android")
        {
            if (androidSelectPlatformDig.localScale.x == 0)
            {
                androidSelectPlatformDig.DOScale(1, 0.5f);
            }
            if (androidSelectPlatformDig.localScale.x == 1)
            {
                androidSelectPlatformDig.DOScale(0, 0.5f);
            }
        }
        else
        {
            StartCoroutine(ScreenshotManager.SaveExisting(screenImgPath,false));
        }
    }

    private void weixinclick()
    {
        // Each share button calls both the Android and the iOS helper with the same path; the
        // buttons differ only in the tag string.
        DeviceIdGetUtils.androidShare(screenImgPath, "wx");
        DeviceIdGetUtils.iosNativeShare(screenImgPath, "wx");
    }

    private void qqclick()
    {
        DeviceIdGetUtils.androidShare(screenImgPath, "qq");
        DeviceIdGetUtils.iosNativeShare(screenImgPath, "qq");
    }

    private void pyqclick()
    {
        DeviceIdGetUtils.androidShare(screenImgPath, "pyq");
        DeviceIdGetUtils.iosNativeShare(screenImgPath, "pyq");
    }
    
    private void douyinclick()
    {
        DeviceIdGetUtils.androidShare(screenImgPath, "dy");
        DeviceIdGetUtils.iosNativeShare(screenImgPath, "dy");
    }
    
    /// <summary>
    /// Captures the screen to a PNG under the DCIM album (the phone's on Android, else one in
    /// persistentDataPath), then shows it on the share page.
    /// </summary>
    public IEnumerator newScreenCaptureMothed() {
        string albumName =AppSetting.screenshotFold;
        string timesp = System.DateTime.Now.ToString("dd-MM-yy");
        // The static counter is raised before naming, giving names of the form
        // photo_<count>_<day-month-year>.png.
        ScreenshotManager.ScreenShotNumber += 1;
        //图片名称
        string screenshotFilename = "photo_" + ScreenshotManager.ScreenShotNumber + "_" + timesp + ".png";
        // Reading the screen waits for the end of the frame so that the finished frame is what
        // ReadPixels copies.
        yield return new WaitForEndOfFrame();
        string screenShotPath = (Application.platform == RuntimePlatform.Android ? "/storage/emulated/0/DCIM/" : Application.persistentDataPath + "/DCIM/") + albumName + "/" + screenshotFilename;
        Directory.CreateDirectory(Path.GetDirectoryName(screenShotPath));
        Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        Rect rect = new Rect(0, 0, Screen.width, Screen.height);
        texture.ReadPixels(rect, 0, 0);
        texture.Apply();
        byte[] bytes = texture.EncodeToPNG();
        File.WriteAllBytes(screenShotPath, bytes);
        screenshotFilename = screenShotPath;
        screenImgPath = screenShotPath;
        // The preview box is 5/12 of the screen size in integer math, e.g. 1080x1920 gives
        // 450x800.
        showImgParentRT.sizeDelta = new Vector2(texture.width*5/12, texture.height*5/12);
        Sprite sp = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        showImg.m_sprite = sp;
        showSharePage();
    }
	
	public void close(){
		sharePicPage.SetActive(false);
        if(!screenshotSave){
            if(File.Exists(screenImgPath)){
                File.Delete(screenImgPath);
            }
        }
	}
}
