/*
 * Drives the shared menu: photo or video capture, scene reset and a timed toast. Start wires the
 * photoArea buttons, looks up the recorder and creates the shutter sound source. In photo mode a
 * capture hides needHideUIs and starts a coroutine that waits for the frame to finish, writes a
 * PNG, re-enables the canvases through ScreenshotSaved and opens shareUI with the image. In video
 * mode the action button only starts the recorder.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MenuCommonBtnController : MonoBehaviour
{
    private Image cameraImg;
    private Image cameraActionImg;
    /// <summary>
    /// True means the action button takes a photo; false means it starts recording. Only
    /// cameraModeChange flips it.
    /// </summary>
    private bool cameraMode = true;

    public string photoDirName;
    float TOAST_LENGTH = 5;
    private bool saved = false;

    private AudioSource kuaimenSource;
    public AudioClip kuaimenAudio;

    /// <summary>
    /// These canvases are disabled just before a capture so they stay out of the image;
    /// ScreenshotSaved re-enables them once the file is written.
    /// </summary>
    public Canvas[] needHideUIs;

    [SerializeField] private GameObject shareUI;
    private string screenImgPath;
    [SerializeField] private GameObject toastUI;
    [SerializeField] private Text toastText;

    private bool screenshotSave = false;

    private AudioSource peiyinSource;
    private guidePageController guideController;
    private AudioSource commonBtnAudio;

    private RecoderController recoder;

    // Use this for initialization
    void Start()
    {
        // Without a photoArea child, no button listeners are added here and both images stay null.
        Transform cameraAreaTransform = transform.Find("photoArea");
        if (cameraAreaTransform != null)
        {
            cameraImg = cameraAreaTransform.Find("topImg").GetComponent<Image>();
            cameraAreaTransform.Find("topImg").GetComponent<Button>().onClick.AddListener(cameraModeChange);

            cameraActionImg = cameraAreaTransform.Find("bottomImg").GetComponent<Image>();
            cameraAreaTransform.Find("bottomImg").GetComponent<Button>().onClick.AddListener(cameraActionBtnClick);
        }

		
		GameObject recorderMaster = GameObject.Find("shareRec");
		if (recorderMaster != null)
		{
			recoder = recorderMaster.GetComponent<RecoderController>();
		}
		

        //音频
        kuaimenSource = gameObject.AddComponent<AudioSource>();
        kuaimenSource.playOnAwake = false;
        kuaimenSource.loop = false;
        kuaimenSource.clip = kuaimenAudio;

        // Requires an object named CommonAudioManager that has an AudioSource; menuBtnClick and
        // resetBtnClick use it without a null check.
        commonBtnAudio = GameObject.Find("CommonAudioManager").GetComponent<AudioSource>();
    }

    public void cameraModeChange()
    {
		// Mode changes are ignored while a recording is running.
		if (recoder != null && recoder.isRecodering())
		{
			return;
		}

		if (commonBtnAudio != null)
		{
			commonBtnAudio.SendMessage("Play", SendMessageOptions.DontRequireReceiver);
		}

        // The sprites show the mode being switched to: in photo mode the recorder tab and button
        // are loaded, and then the flag flips.
        if (cameraMode)
        {
            cameraImg.sprite = Resources.Load<Sprite>("recoderTab");
            cameraActionImg.sprite = Resources.Load<Sprite>("recoderBtn");
        }
        else
        {
            cameraImg.sprite = Resources.Load<Sprite>("photoTab");
            cameraActionImg.sprite = Resources.Load<Sprite>("photoBtn");
        }
        cameraMode = !cameraMode;
    }

    public void cameraActionBtnClick()
    {
        if (cameraMode)
        {
            //拍照
            if (needHideUIs != null && needHideUIs.Length > 0)
            {
                foreach (var t in needHideUIs)
                {
                    if (t != null)
                    {
                        t.enabled = false;
                    }
                }
            }

            kuaimenSource.Play();
            // The capture runs as a coroutine so it can wait until the frame ends, after the
            // canvases disabled above have stopped drawing.
            StartCoroutine(newScreenCaptureMothed("photo"));
            screenshotSave = false;
        }
        else
        {
            //摄像
			if (recoder != null)
			{
				recoder.recoderStart();
			}


			if (commonBtnAudio != null)
			{
				commonBtnAudio.SendMessage("Play", SendMessageOptions.DontRequireReceiver);
			}
        }
    }

    /// <summary>
    /// Same capture as the photo branch of cameraActionBtnClick, but it does not depend on
    /// cameraMode.
    /// </summary>
    public void takePhotoBtnClick()
    {
        if (needHideUIs != null && needHideUIs.Length > 0)
        {
            foreach (var t in needHideUIs)
            {
                if (t != null)
                {
                    t.enabled = false;
                }
            }
        }

        kuaimenSource.Play();
        StartCoroutine(newScreenCaptureMothed("photo"));
        screenshotSave = false;
    }

    private void ScreenshotSaved(string path)
    {
        if (needHideUIs != null && needHideUIs.Length > 0)
        {
            foreach (var t in needHideUIs)
            {
                if (t != null)
                {
                    t.enabled = true;
                }
            }
        }

        saved = true;
    }

    public void menuBtnClick()
    {
        commonBtnAudio.Play();
    }

    public void resetBtnClick()
    {
        commonBtnAudio.Play();
        StartCoroutine(resetClickAction());
    }

    /// <summary>
    /// Waits for the click clip to finish, then reloads the active scene so it starts over; this
    /// needs a clip assigned to commonBtnAudio.
    /// </summary>
    IEnumerator resetClickAction()
    {
        yield return new WaitForSeconds(commonBtnAudio.clip.length);
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public IEnumerator newScreenCaptureMothed(string fileName)
    {
        string albumName = photoDirName;

        string curldate = System.DateTime.Now.ToString("dd-MM-yy");
        ScreenshotManager.ScreenShotNumber++;
        // The shared counter is incremented before use. For example, "photo" with counter 3 gives
        // photo_3_ followed by the dd-MM-yy date and .png.
        string screenshotFilename = fileName + "_" + ScreenshotManager.ScreenShotNumber + "_" + curldate + ".png";

        // ReadPixels must run after rendering has finished, otherwise it reads an incomplete
        // frame.
        yield return new WaitForEndOfFrame();

        // On Android, climbs from persistentDataPath up to the storage root, so the file ends up in
        // DCIM/<album>; elsewhere DCIM/<album> is kept in persistentDataPath.
        string sdCardPath = (Application.platform == RuntimePlatform.Android ? "/../../../../DCIM/" : "/DCIM/") + albumName + "/" + screenshotFilename;

        string path = Application.persistentDataPath + sdCardPath;

        // Creates the album folder if it is missing and does nothing if it already exists.
        Directory.CreateDirectory(Path.GetDirectoryName(path));
        Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);

        Rect rect = new Rect(0, 0, Screen.width, Screen.height);
        // Copies the whole screen from the current render target into the texture at origin 0,0.
        texture.ReadPixels(rect, 0, 0, false);
        // Apply uploads the pixels so the same texture can also be shown as the preview sprite
        // below.
        texture.Apply();

        byte[] bytes = texture.EncodeToPNG();
        File.WriteAllBytes(path, bytes);
        ScreenshotSaved(path);

        screenshotFilename = path;



        screenImgPath = path;
        shareUI.SetActive(true);

        // The written texture is reused as the preview, with its pivot centred.
        Sprite resultImg = Sprite.Create(texture, new Rect(0, 0, texture.width, texture.height), new Vector2(0.5f, 0.5f));
        shareUI.transform.Find("photoBG").Find("Imagecornor").Find("Image").GetComponent<Image>().sprite = resultImg;
        // Canvas with overrideSorting and GraphicRaycaster are added only when missing, so
        // repeated captures add no duplicates. They let the share panel use its own sort order and
        // receive clicks.
        if (shareUI.GetComponent<Canvas>() == null)
        {
            var ShareCommonImageCanvas = shareUI.AddComponent<Canvas>();
            ShareCommonImageCanvas.overrideSorting = true;
        }
        if (shareUI.GetComponent<GraphicRaycaster>() == null)
        {
            shareUI.AddComponent<GraphicRaycaster>();
        }
    }

    public void toast(string text)
    {
        // Cancelling the pending hide means each new toast gets the full TOAST_LENGTH seconds,
        // instead of being cut short by an earlier timer.
        CancelInvoke("hideToast");

        toastUI.SetActive(true);
        toastText.text = text;
        Invoke("hideToast", TOAST_LENGTH);
    }

    private void hideToast()
    {
        toastUI.SetActive(false);
    }
}
