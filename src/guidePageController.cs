/*
 * Runs the help guide page, the suggestion area with its dashed-frame animation, narration audio,
 * and how the UI reacts to tracking. Start finds collaborators by object name, caches guide
 * children, loads resources and subscribes to the static found and lost events of
 * DefaultTrackableEventHandler; OnDestroy unsubscribes. Found events hide windowUIMain and
 * re-enable needHideUIs; lost events do the reverse unless ground-plane mode, an inactive AR
 * camera or a visible screenshot preview applies. closePage hides the guide and plays the frame
 * animation for five seconds before swapping in a static sprite.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class guidePageController : MonoBehaviour
{
    public GameObject guiPageMain;
    private GameObject selectImg;
    private Image bgImage;
    private Image bgImage1;
    private Image point1;
    private Image point2;
    private Image point3;

    public GameObject btns;
    public Sprite[] guideImgs;
    private int currentImgIndex = 0;
    private bool isInvoking = false;

    public GameObject suggestArea;

    public GameObject windowUIMain;

    public Canvas[] needHideUIs;

	[Header("同时存在虚拟场景和ar场景切换的时候必须给此赋值")]
	public GameObject arCamera;

    private GameObject screenshotUI;

    private Sprite xuxiankaungImg;
    private RuntimeAnimatorController xuxiankaungAniController;
    private AudioSource peiyinAudio;
    private MenuCommonBtnController menuController;
    public bool ifPlayPeiYinOnStart;
    private AudioClip bangzhuClip;

	public GameObject movieView;

	private AudioSource instructSource;

	private CommonPlaneGroundScript gps;

    private void Start()
    {
		GameObject gObj = GameObject.Find("GroundPlaneManager");
		if (gObj != null)
		{
			gps = gObj.GetComponent<CommonPlaneGroundScript>();
		}

        // showGuide caches selectImg, which activeSuccess and clickCheckBox use, so it must run
        // before activeSuccess is called below.
        showGuide();
        guiPageMain.SetActive(false);

        GameObject commonCanvas = GameObject.Find("CommonUICanvas");
        if (commonCanvas != null)
        {
            Transform tmp = commonCanvas.transform.Find("screenshotImg");
            if (tmp != null)
            {
                screenshotUI = tmp.gameObject;
            }
        }

        // These are static events, so OnDestroy removes both handlers; otherwise the events would
        // keep calling a destroyed instance.
        DefaultTrackableEventHandler.onfoundEvent += OnFound;
        DefaultTrackableEventHandler.onlostEvent += OnLost;

        xuxiankaungImg = Resources.Load<Sprite>("图书虚线框7");
        xuxiankaungAniController = Resources.Load<RuntimeAnimatorController>("Image");

        // The narration source starts with the help clip; playGuidePageAudio may replace its clip
        // later.
        peiyinAudio = gameObject.AddComponent<AudioSource>();
        peiyinAudio.playOnAwake = false;
        peiyinAudio.loop = false;
        bangzhuClip = Resources.Load<AudioClip>("0-3.使用说明");
        peiyinAudio.clip = bangzhuClip;

        GameObject menuObj = GameObject.Find("CommonUICanvas");
        if (menuObj != null)
        {
            menuController = menuObj.GetComponent<MenuCommonBtnController>();
        }

        if (ifPlayPeiYinOnStart)
        {
            activeSuccess();
        }

		GameObject peiyinAudioObject = GameObject.Find("peiyinAudio");
		if (peiyinAudioObject != null)
		{
			instructSource = peiyinAudioObject.GetComponent<AudioSource>();
		}
    }

    /// <summary>
    /// After 6 seconds, advances if still on the first page; after 5 more seconds, advances again
    /// if on the second.
    /// </summary>
    IEnumerator autofanye()
    {
        yield return new WaitForSeconds(6);
        if (currentImgIndex == 0)
        {
            swipeLeft();
        }
        yield return new WaitForSeconds(5);
        if (currentImgIndex == 1)
        {
            swipeLeft();
        }
    }

    private void OnDestroy()
    {
        DefaultTrackableEventHandler.onfoundEvent -= OnFound;
        DefaultTrackableEventHandler.onlostEvent -= OnLost;
    }

    /// <summary>
    /// windowUIMain is hidden on every found event. The canvases stay hidden while the screenshot
    /// preview is showing, so they don't cover it.
    /// </summary>
    private void OnFound(string s)
    {
        windowUIMain.SetActive(false);
        if (screenshotUI != null && screenshotUI.activeSelf) { return; }
        if (needHideUIs != null)
        {
            foreach (var t in needHideUIs)
            {
                if (t != null)
                {
                    t.enabled = true;
                }
            }
        }
    }

    /// <summary>
    /// Tracking loss is ignored in ground-plane mode, where the model follows the plane. It is also
    /// ignored while the AR camera is inactive (virtual scene) and while the screenshot preview is
    /// shown.
    /// </summary>
    private void OnLost()
    {
		if (gps != null && gps.imagePlaneToggle.isOn)
		{
			return;
		}

		if (arCamera != null && !arCamera.activeSelf)
		{
			return;
		}

        if (screenshotUI != null && screenshotUI.activeSelf) { return; }
        windowUIMain.SetActive(true);
        if (needHideUIs != null)
        {
            foreach (var t in needHideUIs)
            {
                if (t != null)
                {
                    t.enabled = false;
                }
            }
        }
    }

    private void showGuide()
    {
        selectImg = guiPageMain.transform.Find("btns").Find("checkBox").Find("select_img").gameObject;

        bgImage = guiPageMain.transform.Find("new_explain_pageview").GetComponent<Image>();
        bgImage1 = guiPageMain.transform.Find("new_explain_pageview2").GetComponent<Image>();
    }

    public void closePage()
    {
        guiPageMain.SetActive(false);

        stopPeiyin();

        suggestArea.SetActive(true);

		Debug.Log("xuxiankaungAniController " + xuxiankaungAniController);

        // The animation runs only if the controller resource loaded. An existing Animator is
        // reused; otherwise one is added.
        if (xuxiankaungAniController != null)
        {
            GameObject xxkImg = suggestArea.transform.Find("Image").gameObject;
            Animator controller = xxkImg.GetComponent<Animator>();
            if (controller == null)
            {
                controller = xxkImg.AddComponent<Animator>() as Animator;
            }
            controller.runtimeAnimatorController = xuxiankaungAniController;
            StartCoroutine(gifend(xxkImg));
        }
    }

    /// <summary>
    /// Removing the Animator stops it from driving the Image, so the static dashed-frame sprite set
    /// next stays in place.
    /// </summary>
    IEnumerator gifend(GameObject xxkImg)
    {
        yield return new WaitForSeconds(5);

        Destroy(xxkImg.GetComponent<Animator>() as Animator);
        xxkImg.GetComponent<Image>().sprite = xuxiankaungImg;
    }

    public void clickCheckBox()
    {
        selectImg.SetActive(true);
    }

    public void swipeRight()
    {
    }

    public void swipeLeft()
    {
    }

    /// <summary>
    /// Restarts the help narration and stops any other instruction audio that is playing, so the
    /// two don't overlap.
    /// </summary>
    public void visiableGuidePage()
    {
        peiyinAudio.Play();

		if (instructSource != null)
		{
			if (instructSource.isPlaying)
			{
				instructSource.Stop();
			}
		}

        guiPageMain.SetActive(true);

        suggestArea.SetActive(false);

        btns.SetActive(true);
    }

    /// <summary>
    /// 扫描到了图书，再召唤图书
    /// 1.隐藏页面
    /// 2.勾选图标
    /// </summary>
    public void activeSuccess()
    {
        guiPageMain.SetActive(false);
        selectImg.SetActive(true);

        suggestArea.SetActive(true);
    }

    public void stopPeiyin()
    {
        if (peiyinAudio != null && peiyinAudio.isPlaying)
        {
            peiyinAudio.Stop();
        }
    }

    /// <summary>
    /// Plays the given clip and advances the page once the clip's length has passed.
    /// </summary>
    IEnumerator playGuidePageAudio(AudioClip clip)
    {
        peiyinAudio.clip = clip;
        peiyinAudio.Play();

        yield return new WaitForSeconds(clip.length);

        swipeLeft();
    }

    public void playMovie()
    {
        stopPeiyin();

		movieView.SetActive(true);
    }

    /// <summary>
    /// Besides hiding the movie, this runs closePage, which shows the suggestion area and replays
    /// the frame animation.
    /// </summary>
    public void stopMovie()
    {
	movieView.SetActive(false);

        closePage();
    }
}
