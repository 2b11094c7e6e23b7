using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ItemSceneController : MonoBehaviour
{
    public GameObject mainCanvas;
    public GameObject huiyuanmiaoshu;
    public GameObject dingyueBtn;
    public GameObject tansuoBtn;
    public Sprite[] xufeiSprite;
    public GameObject xufeiObj;
    public Text titleText;
    ZhiShiItemBean mData;
    float aniDuration = 0.2f;
    public RectTransform mainRectTransform;
    int screenWidth;
    public Text introducetext;
    public Text versionText;
    public Text categoryText;
    public Text studyCountText;
    public Text resourceSizeText;
    public Image modelImg;
    public Image bgImg;
    public Toggle shoucangToggle;
    public GameObject ModelImageProgress;
    public GameObject bugPage;
    public Text buyName;
    public Text dayPice;
    public Text weekPrice;
    public Text showPrice;
    public Color noSelectColor;
    /// <summary>
    /// Set by the first showBuyPage, so the buy page labels are filled in only once per page.
    /// </summary>
    bool isBuyPageInit;
    public GameObject chargeBtn;
    public Text CoinValueText;
    /// <summary>
    /// True buys by the day and false by the week; the week is selected when the buy page first
    /// opens.
    /// </summary>
    bool selectDay = false;
    public GameObject requestLoading;
    MainPageController firstPage;
    public MemberController mc;
    public Button shoucangBtnNoLogin;
    public Text shoucangText;
    public Sprite[] clsCacheSprites;
    public Image clsCacheImg;
    public RectTransform modelImgRtParent;
    public Text weekText;
    public Text dayText;
    public GameObject resourceUpdateImg;
    /// <summary>
    /// Set by resourceDownload; it tells BackAction and backFormOthers that download and cache
    /// state may have changed and must be refreshed.
    /// </summary>
    bool downloadStateRefresh;
    UserCenterController settingPage;

    public GameObject UpdateAppDig;
    public GameObject UpdateAppChoseDig;

    public Text jieyueDaytext;
    public GameObject returnBtn;

    public GameObject left_bottomToolArea;

    /// <summary>
    /// Resource URL chosen for the platform in openResource; when it is empty, openAction reports
    /// that there is nothing to open.
    /// </summary>
    string zhishiUrl = "";
    /// <summary>
    /// Set once the collect toggle is used, so BackAction reloads the collection list in the user
    /// center.
    /// </summary>
    bool isUseCollectBtn;

    public Text closeReasonText;
    public GameObject closeDig;

    public MemberController memberController;
    /// <summary>
    /// Shared by all instances and paired with OpenItemAction.runningAS: it holds the open
    /// decrypting stream while a bundle loaded from an encrypted file is in use, and it is null for
    /// plain files.
    /// </summary>
    internal static DecryptFileStream runningBundleStream;

    /// <summary>
    /// Disposes the decrypting stream kept open for the running bundle, if any.
    /// </summary>
    internal static void CloseBundleStream()
    {
        runningBundleStream?.Dispose();
        runningBundleStream = null;
    }
    // Use this for initialization
    void Start()
    {

        // The formMain flag chooses between the store flow (prices and purchase state) and a flow
        // with a return button and remaining time text.
        if (OpenItemAction.formMain)
        {
            PublicFunction.SceneInAni(mainRectTransform);
        }

        // A bundle still loaded from an earlier item is unloaded with all its assets, and its
        // stream is closed, before this page is set up.
        if (OpenItemAction.runningAS != null)
        {
            OpenItemAction.runningAS.Unload(true);
            OpenItemAction.runningAS = null;
            CloseBundleStream();
        }

        // The main page and the user center are found by object name; either may be missing, so
        // every later use checks for null.
        var canvas = GameObject.Find("FirstSceneManager");
        if (canvas != null)
        {
            firstPage = canvas.GetComponent<MainPageController>();
        }

        var canvasUc = GameObject.Find("userCenterManager");
        if (canvasUc != null)
        {
            settingPage = canvasUc.GetComponent<UserCenterController>();
        }

        mData = OpenItemAction.mData;

        if (mData != null)
        {
            if (ZhishiCacheManager.getInstance().resourceHaveUpdate(mData))
            {
                resourceUpdateImg.SetActive(true);
            }
            else
            {
                resourceUpdateImg.SetActive(false);
            }
            SpriteCacheUtils.getSpriteCache().load(mData.iconpath, bgImg);
            titleText.text = mData.title;
            introducetext.text = "　　" + mData.introduce.Trim();
            int studyCount = 0;
            studyCount = mData.downloadCount;

            studyCountText.text = studyCount + "人学过";
            resourceSizeText.text = PublicFunction.GetInfo(PublicFunction.getPlatform() == "android" ? mData.resourcefileAndroid : mData.resourcefileIos);
            versionText.text = mData.version;
            getNetImg(mData.imagepath);
            setCategory();
            // A non-empty failure reason shows the close dialog in place of either flow.
            if (!string.IsNullOrEmpty(OpenItemAction.faileReason))
            {
                closeDig.SetActive(true);
                closeReasonText.text = OpenItemAction.faileReason;
            }
            else
            {
                if (!OpenItemAction.formMain)
                {
                    weekText.gameObject.SetActive(false);
                    left_bottomToolArea.SetActive(false);
                    returnBtn.SetActive(true);
                    jieyueDaytext.transform.parent.gameObject.SetActive(true);
                    jieyueDaytext.text = string.Format("剩余{0}归还", mData.borrowExpireTime);
                    // This flow shows the explore button at once and reports a view with code
                    // "10". The user id is sent only when the item has a device id.
                    initState(true);
                    UserWebRequestModel.resourceCount(mData.id, mData.version, "10", (string.IsNullOrEmpty(mData.deviceId)) ? "" : NewWebRequestModel.UserId);
                }
                else
                {
                    setDeleteCacheState();
                    string dayprice = "0";
                    dayprice = mData.dayPrice + "";
                    dayText.text = dayprice + "币/天";
                    string weekprice = "0";
                    weekprice = mData.weekPrice + "";
                    weekText.text = weekprice + "币/周";
                    // The prices are compared as strings. When both are 0, e.g. "0" and "0", the
                    // week label shows the free text and the day label is hidden.
                    if (dayprice == "0" && weekprice == "0")
                    {
                        weekText.text = "免费";
                        dayText.gameObject.SetActive(false);
                    }

                    ZhishiState state = PublicFunction.zhishiState(mData);
                    // Bought, no-need-to-buy, time-free and free items show the explore button.
                    // Any other state shows subscribe until refreAfterLogin finds that the item is
                    // owned or free for members.
                    if (state == ZhishiState.Buyed || state == ZhishiState.NoNeedBuy || (state == ZhishiState.TimeFree) || (state == ZhishiState.Free))
                    {
                        PublicFunction.Log("ZhishiState:" + state.ToString());
                        initState(true);
                    }
                    else
                    {
                        initState(false);
                    }
                    refreAfterLogin();
                }
            }
        }
    }

    /// <summary>
    /// Returns the item by its device id and id. On success it leaves the page, selects the main
    /// page's jigou tab and reloads that data; on failure it shows the server's reason.
    /// </summary>
    public void returnProduct()
    {
        requestLoading.SetActive(true);
        UserWebRequestModel.returnScanProduct(mData.deviceId, mData.id + "", (success, result, reson) =>
        {
            requestLoading.SetActive(false);
            if (success)
            {
                BackAction();
                if (firstPage != null)
                {
                    firstPage.jigouTab.GetComponent<Toggle>().isOn = true;
                    firstPage.refreshJiGouData();
                }

                PublicFunction.Toast("已成功归还");
            }
            else
            {
                PublicFunction.Toast(reson);
            }
        });
    }

    /// <summary>
    /// Looks up the category name by code in the cached list for KEPU or XUEKE items, and uses the
    /// item's own categoryName for other types. If the list is null or has no match, the text is
    /// left unchanged.
    /// </summary>
    void setCategory()
    {
        if (mData.zhishiType == zhishiType.KEPU)
        {
            if (NewCategaryDataSource.mData != null)
            {
                foreach (CategoryBean item in NewCategaryDataSource.mData)
                {
                    if (mData.categorycode == item.categorycode)
                    {
                        categoryText.text = item.categoryname;
                        break;
                    }
                }
            }
        }
        else if (mData.zhishiType == zhishiType.XUEKE)
        {
            if (XueKeCategaryDataSource.mData != null)
            {
                foreach (CategoryBean item in XueKeCategaryDataSource.mData)
                {
                    if (mData.categorycode == item.categorycode)
                    {
                        categoryText.text = item.categoryname;
                        break;
                    }
                }
            }
        }
        else
        {
            categoryText.text = mData.categoryName;
        }
    }

    /// <summary>
    /// Sprite 1 with the button visible means cached content exists; sprite 0 with the button
    /// hidden means it does not.
    /// </summary>
    void setDeleteCacheState()
    {
        if (ZhishiCacheManager.getInstance().resourceHaveExist(mData))
        {
            clsCacheImg.sprite = clsCacheSprites[1];
            clsCacheImg.gameObject.SetActive(true);
        }
        else
        {
            clsCacheImg.sprite = clsCacheSprites[0];
            clsCacheImg.gameObject.SetActive(false);
        }
    }

    void OnDestroy()
    {
    }

    /// <summary>
    /// The refreshes after leaving depend on flags: download state and history only if
    /// resourceDownload ran, and the collection list only if the collect toggle was used.
    /// </summary>
    public void BackAction()
    {
        PublicFunction.backFromItemScene();
        if (downloadStateRefresh && firstPage != null)
        {
            firstPage.refreshDownloadState(mData);
        }

        if (isUseCollectBtn && settingPage != null)
        {
            settingPage.GetComponent<CollectionAndHistoryPageController>().setCollectionData();
        }

        if (downloadStateRefresh && settingPage != null)
        {
            settingPage.GetComponent<CollectionAndHistoryPageController>().setHistoryData();
        }
    }

    /// <summary>
    /// Set when opening starts and cleared on each way out: no URL, update declined or store
    /// opened, handoff to LoadingScene, failed bundle load, or scene load started.
    /// </summary>
    bool isOpeningResource;
    public void openResource()
    {
        if (!needLogin())
        {
            PublicFunction.Toast("请先登录！");
            return;
        }

        if (isOpeningResource)
        {
            PublicFunction.Toast("正在打开中，请勿多次点击");
            return;
        }

        isOpeningResource = true;

        // Players other than Android and iPhone, such as the editor, use the Android resource URL.
        if (Application.platform == RuntimePlatform.Android)
        {
            zhishiUrl = mData.resourcefileAndroid;
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            zhishiUrl = mData.resourcefileIos;
        }
        else
        {
            zhishiUrl = mData.resourcefileAndroid;
        }

        ZhiShiWebRequestModel.queryProductVersionCheck(mData.id, 10, (success, result, reson) =>
        {
            if (success)
            {
                // A true result means the app needs an update. Without a URL for this platform
                // only the update dialog is offered; otherwise the chooser also lets the user
                // continue through cancelUpdate(true).
                if ((bool)result)
                {
                    if (string.IsNullOrEmpty(zhishiUrl))
                    {
                        showUpdateAppDig();
                    }
                    else
                    {
                        showUpdateAppChoseDig();
                    }
                }
                else
                {
                    openAction();
                }
            }
            else
            {
                // A failed check does not block opening: the reason is shown and opening goes on.
                PublicFunction.Toast(reson);
                openAction();
            }
        });
    }

    public void openAction()
    {
        isOpeningResource = true;
        if (string.IsNullOrEmpty(zhishiUrl))
        {
            PublicFunction.Toast("无资源可供打开");
            isOpeningResource = false;
            return;
        }

        // LoadingScreen.url is set before either branch because LoadScene derives the scene name
        // from it.
        LoadingScreen.url = zhishiUrl;
        if (Application.platform == RuntimePlatform.Android)
        {
            GetComponent<AndroidARcoreCheckDig>().androidCheckArcore();
        }
        else
        {
            toDownloadScene();
        }
    }

    /// <summary>
    /// Public setter for the guard, so code outside this class can release it.
    /// </summary>
    public void setIsOpeningResourceValue(bool v)
    {
        isOpeningResource = v;
    }

    void showUpdateAppDig()
    {
        UpdateAppDig.SetActive(true);
    }

    public void upDateVersion()
    {
        VersionController.appstore();
        isOpeningResource = false;
    }

    /// <summary>
    /// Closes both update dialogs; goon continues opening, and otherwise the guard is cleared so
    /// the user can try again.
    /// </summary>
    public void cancelUpdate(bool goon)
    {
        UpdateAppDig.SetActive(false);
        UpdateAppChoseDig.SetActive(false);
        if (goon)
        {
            openAction();
        }
        else
        {
            isOpeningResource = false;
        }
    }

    void showUpdateAppChoseDig()
    {
        UpdateAppChoseDig.SetActive(true);
    }

    /// <summary>
    /// The toggle is disabled until the server answers, which prevents overlapping requests. The
    /// label and toast change before the result, and the same call sends "10" to add and "20" to
    /// remove.
    /// </summary>
    public void collectBtnClick(bool on)
    {
        isUseCollectBtn = true;
        shoucangToggle.enabled = false;

        if (on)
        {
            PublicFunction.Toast("已收藏");
            shoucangText.text = "取消收藏";
            UserWebRequestModel.addCollection(mData.id + "", "10", (success, result, reson) =>
            {
                shoucangToggle.enabled = true;
            });
        }
        else
        {
            PublicFunction.Toast("取消收藏");

            shoucangText.text = "收藏";
            UserWebRequestModel.addCollection(mData.id + "", "20", (success, result, reson) =>
            {
                shoucangToggle.enabled = true;
     
            });
        }
    }

    public void getNetImg(string url)
    {
        SpriteCacheUtils.getSpriteCache().load(url, modelImg, (backurl) =>
        {
            // The image is resized only when the finished load belongs to this URL.
            if (backurl == url)
            {
                calculateModelImgSize();
            }

        });
    }

    void calculateModelImgSize()
    {
        // The display width is the parent width minus 155; a parent that is 155 wide or narrower
        // leaves the image and progress indicator untouched.
        float showimgWidth = modelImgRtParent.sizeDelta.x - 155;

        if (showimgWidth <= 0)
        {
            return;
        }

        // The height keeps the sprite's aspect ratio, e.g. a parent 755 wide gives width 600, and
        // a 1200 by 800 sprite gives height 400.
        float showimgHeight = showimgWidth * (modelImg.sprite.rect.height / modelImg.sprite.rect.width);
        ModelImageProgress.SetActive(false);
        modelImg.rectTransform.sizeDelta = new Vector2(modelImg.rectTransform.sizeDelta.x, showimgHeight);
        // The y offset is half the height plus 170, e.g. -370 for height 400, so taller images
        // move further down. The image then fades to opaque white over 0.5 seconds with DOTween.
        modelImg.rectTransform.anchoredPosition = new Vector2(modelImg.rectTransform.anchoredPosition.x, (-showimgHeight / 2) - 170);
        modelImg.DOColor(new Color(1, 1, 1, 1), 0.5f);
    }

    #region 购买

    /// <summary>
    /// Does nothing without item data; the first call fills in the labels and selects the weekly
    /// option.
    /// </summary>
    public void showBuyPage()
    {
        if (mData == null) return;

        bugPage.gameObject.SetActive(true);
        if (!isBuyPageInit)
        {
            isBuyPageInit = true;
            buyName.text = mData.title;
            dayPice.text = mData.dayPrice + "币/天";
            showPrice.text = mData.dayPrice + "";
            weekPrice.text = mData.weekPrice + "币/周";
            dayOrWeekCheck(false);
        }
    }

    public void hideBuyPage()
    {
        bugPage.gameObject.SetActive(false);
    }

    /// <summary>
    /// The chosen option turns white and the other takes noSelectColor, and the shown price follows
    /// the choice.
    /// </summary>
    public void dayOrWeekCheck(bool value)
    {
        selectDay = value;
        if (value)
        {
            dayPice.color = Color.white;
            weekPrice.color = noSelectColor;
            showPrice.text = mData.dayPrice + "";
        }
        else
        {
            weekPrice.color = Color.white;
            dayPice.color = noSelectColor;
            showPrice.text = mData.weekPrice + "";
        }
    }

    /// <summary>
    /// Loads the charge scene additively on top of this page.
    /// </summary>
    public void toPurchasePage()
    {
        Application.LoadLevelAdditiveAsync("ChargePage");
    }

    public void queryCoinValue()
    {
        UserWebRequestModel.getUserInfo((success, result, reson) =>
        {

            if (success)
            {
                UserInfoBean uib = (UserInfoBean)result;
                onUserInfoBack(success, uib, reson);
            }
        });
    }

    /// <summary>
    /// Acts only on success: it updates the balance text, the membership expiry area and the member
    /// controller from the same user info.
    /// </summary>
    void onUserInfoBack(bool success, UserInfoBean uib, string reson)
    {
        if (success)
        {
            MemBerInfo meminfo = PublicFunction.parseMemBerInfo(uib);
            CoinValueText.text = "余额：" + PublicFunction.getUserCoins(uib) + "科学币";

            setMemberDateState(meminfo);
            memberController.initUIState(meminfo, uib);
        }
    }

    /// <summary>
    /// KEPU items use the KEPU membership end time, and XUEKE items use the shared expiry when any
    /// of the four subject memberships is held. Otherwise the method returns without changing the
    /// UI.
    /// </summary>
    void setMemberDateState(MemBerInfo meminfo)
    {
        bool isMember = false;
        string compareTime = "";
        if (mData.zhishiType == zhishiType.KEPU && meminfo.kepuhuiyuan)
        {
            isMember = true;
            compareTime = meminfo.kepuEndTime;
        }
        else if (mData.zhishiType == zhishiType.XUEKE)
        {
            if (meminfo.chuzhongwulihuiyuan || meminfo.chuzhonghuaxuehuiyuan || meminfo.chuzhongshengwuhuiyuan || meminfo.chuzhongdilihuiyuan)
            {
                isMember = true;
                compareTime = PublicFunction.memberTimeOutDate(meminfo);
            }
        }

        if (!isMember)
        {
            return;
        }

        huiyuanmiaoshu.GetComponent<Text>().text = "会员有效期:" + compareTime;
        // A fresh SpriteState sets only the pressed sprite, so the button's other state sprites
        // are left empty.
        xufeiObj.GetComponent<Image>().sprite = xufeiSprite[0];
        var ss = new SpriteState();
        ss.pressedSprite = xufeiSprite[1];
        xufeiObj.GetComponent<Button>().spriteState = ss;
    }

    private string day;
    /// <summary>
    /// The unit is read from the day field inside the callback to decide 1 or 7 days, so it must be
    /// set before the request is sent.
    /// </summary>
    public void buyZhishi()
    {
        if (!needLogin())
        {
            PublicFunction.Toast("请先登录！");
            return;
        }

        requestLoading.SetActive(true);

        day = "";
        if (selectDay)
        {
            day = InterfaceFiled.unit_day;
        }
        else
        {
            day = InterfaceFiled.unit_week;
        }

        PayWebRequestModel.buyZhiShiItem(mData.id + "", day, (success, result, reson) =>
        {
            requestLoading.SetActive(false);
            if (success && (bool)result)
            {
                PublicFunction.Log("buyed:" + ((bool)result).ToString());
                hideBuyPage();
                initState(true);
                PublicFunction.Toast("购买成功!!");

                // After a purchase the item is marked as bought for the chosen 1 or 7 days.
                PublicFunction.refreshZhishiBuyed(mData, (day == InterfaceFiled.unit_day ? 1 : 7) + "");

                if (firstPage != null)
                {
                    firstPage.notifyRefreshBuyState(mData);
                }
            }
            else
            {
                PublicFunction.Toast(reson);
                if (reson.Contains("账户余额不足"))
                {
                    // A failure reason containing the insufficient-balance text also opens the
                    // charge page.
                    toPurchasePage();
                }
            }
        });
    }

    /// <summary>
    /// True shows the explore button and hides subscribe; false does the reverse.
    /// </summary>
    void initState(bool played)
    {
        dingyueBtn.SetActive(!played);
        tansuoBtn.SetActive(played);
    }

    #endregion


    /// <summary>
    /// The cache entry is found by the file name of the Android resource URL on every platform. The
    /// main page is refreshed and the clear button hidden after deletion.
    /// </summary>
    public void clearCache()
    {
        if (mData != null)
        {
            if (ZhishiCacheManager.getInstance().resourceHaveExist(mData))
            {
                PublicFunction.Toast("缓存清理完成");
                ZhishiCacheManager.getInstance().deleteCache(PublicFunction.getUrlNameWithExt(mData.resourcefileAndroid));

                if (firstPage != null)
                {
                    firstPage.refreshDownloadState(mData);
                }
                clsCacheImg.sprite = clsCacheSprites[0];
                clsCacheImg.gameObject.SetActive(false);
            }
            else
            {
                PublicFunction.Toast("没有缓存");
            }
        }
    }

    /// <summary>
    /// When the user is not logged in, the login scene is loaded additively with no next scene, and
    /// the state is read again. Because the load is asynchronous, callers normally get false and
    /// stop.
    /// </summary>
    bool needLogin()
    {
        if (!PublicFunction.isLogined())
        {
            Application.LoadLevelAdditiveAsync("LoginScene");
            LoginScript.nextSceneName = null;
        }

        return PublicFunction.isLogined();
    }

    /// <summary>
    /// 立即开通
    /// </summary>
    public void huiyuanClick()
    {
        if (!needLogin())
        {
            PublicFunction.Toast("请先登录！");
            return;
        }

        // KEPU items open the member purchase page with default 0, and all other types with
        // default 1.
        if (mData.zhishiType == zhishiType.KEPU)
        {
            mc.showBuyPageWithDefaultValue(0);
        }
        else
        {
            mc.showBuyPageWithDefaultValue(1);
        }
    }

    /// <summary>
    /// The collect toggle stays disabled until the collection state arrives.
    /// </summary>
    public void refreAfterLogin() {
        shoucangToggle.enabled = false;
        if (PublicFunction.isLogined()) {
            UserWebRequestModel.resourceCount(mData.id, mData.version, "10", (string.IsNullOrEmpty(mData.deviceId)) ? "" : NewWebRequestModel.UserId);
            CoinValueText.gameObject.SetActive(true);
            chargeBtn.SetActive(true);
            shoucangBtnNoLogin.gameObject.SetActive(false);
            UserWebRequestModel.collectionState(mData.id, (success, result, reson) =>
            {
                shoucangToggle.enabled = true;
                if (success)
                {
                    if ((bool)result)
                    {
                        shoucangToggle.isOn = true;
                        shoucangText.text = "取消收藏";
                    }
                }
                // The listener is added after isOn is set, so restoring a collected state does not
                // fire collectBtnClick and send another add request.
                shoucangToggle.onValueChanged.AddListener(collectBtnClick);
            });
            queryCoinValue();

            // The ownership check runs only while the explore button is hidden. Either a true
            // server result or a free membership switches to explore.
            if (!tansuoBtn.activeSelf)
            {
                requestLoading.SetActive(true);
                UserWebRequestModel.checkZhishiNeedBuyed(mData.id, (success, result, reson) =>
                {
                    requestLoading.SetActive(false);
                    if (success)
                    {
                        PublicFunction.Log("buyed:" + ((bool)result).ToString());
                        if ((bool)result)
                        {
                            initState(true);
                        }
                    }

                    if (isMemberAndMemBerFree(mData))
                    {
                        PublicFunction.Log("isMember" + (true).ToString());
                        initState(true);
                    }
                });
            }
        }
    }

    public void checkMemberState()
    {
        if (isMemberAndMemBerFree(mData))
        {
            PublicFunction.Log("isMember" + (true).ToString());
            initState(true);
        }
    }

    /// <summary>
    /// True only when member info exists, the matching membership flag is set, the item is marked
    /// as free for members, and its category code is in that membership's product id list. The
    /// physics list is checked first, then the KEPU list.
    /// </summary>
    bool isMemberAndMemBerFree(ZhiShiItemBean data)
    {
        if (MainPageController.memBerInfo != null)
        {
            if (MainPageController.memBerInfo.czwlMemberProductIds != null)
            {
                if (MainPageController.memBerInfo.chuzhongwulihuiyuan)
                {
                    if (mData.ismemberfree != null && (bool)mData.ismemberfree)
                    {
                        foreach (var categoryCode in MainPageController.memBerInfo.czwlMemberProductIds)
                        {
                            if (data.categorycode == categoryCode)
                            {
                                return true;
                            }
                        }
                    }

                }
            }


            if (MainPageController.memBerInfo.kepuMemberProductIds != null)
            {
                if (MainPageController.memBerInfo.kepuhuiyuan)
                {
                    if (mData.ismemberfree != null && (bool)mData.ismemberfree)
                    {
                        foreach (var categoryCode in MainPageController.memBerInfo.kepuMemberProductIds)
                        {
                            if (data.categorycode == categoryCode)
                            {

                                return true;
                            }
                        }
                    }

                }
            }

        }
        return false;
    }

    public void shoucangClickNoLogin()
    {
        if (!needLogin())
        {
            PublicFunction.Toast("请先登录！");
            return;
        }
    }

    /// <summary>
    /// Reports an open with code "20", hides this page, and hands the view over to the main page
    /// and user center.
    /// </summary>
    public void toDownloadScene()
    {
        isOpeningResource = true;
        UserWebRequestModel.resourceCount(mData.id, mData.version, "20", (string.IsNullOrEmpty(mData.deviceId)) ? "" : NewWebRequestModel.UserId);

        if (firstPage != null)
        {
            firstPage.toResourseItemView(true);
        }

        // Every object tagged ItemScene hides its main canvas, including this one; backFormOthers
        // shows them again.
        foreach (var item in GameObject.FindGameObjectsWithTag("ItemScene"))
        {
            item.GetComponent<ItemSceneController>().mainCanvas.SetActive(false);
        }

        if (settingPage != null)
        {
            settingPage.toResourseItemView(true);
        }

        // Only cached content without a pending update is loaded directly. Anything else goes
        // through LoadingScene, and the guard is cleared at once.
        if (ZhishiCacheManager.getInstance().resourceHaveExist(mData) && !ZhishiCacheManager.getInstance().resourceHaveUpdate(mData))
        {
            // The coroutine is started by its name as a string, so renaming LoadScene breaks this
            // call without a compile error.
            StartCoroutine("LoadScene");
        }
        else
        {
            Application.LoadLevelAdditiveAsync("LoadingScene");

            isOpeningResource = false;
        }
    }

    public void backFormOthers()
    {
        if (firstPage != null)
        {
            firstPage.toResourseItemView(false);
        }

        if (settingPage != null)
        {
            settingPage.toResourseItemView(false);
        }

        foreach (var item in GameObject.FindGameObjectsWithTag("ItemScene"))
        {
            item.GetComponent<ItemSceneController>().mainCanvas.SetActive(true);
        }
        if (OpenItemAction.runningAS != null)
        {
            OpenItemAction.runningAS.Unload(true);
            OpenItemAction.runningAS = null;
            CloseBundleStream();
        }
        if (downloadStateRefresh)
        {
            setDeleteCacheState();
        }
    }

    IEnumerator LoadScene()
    {
        PublicFunction.Log("加载ab包");
        string cachePath = ZhishiCacheManager.getInstance().resourcePath(mData);
        DecryptFileStream fileStream = null;   //文件流
        AssetBundleCreateRequest bundleLoadRequest;
        // A stream left by a bundle that was unloaded elsewhere still holds the file, so it is disposed here.
        if (OpenItemAction.runningAS == null)
        {
            CloseBundleStream();
        }
        // Encrypted bundles are read through a decrypting stream that must stay open while the
        // bundle is in use, so it is disposed only when the bundle is unloaded.
        if (cachePath.EndsWith(AppSetting.EncryptionFileExt)) {
            // The file is opened with FileShare.None and a 4096-byte buffer, so no other handle
            // can open it while the bundle is in use.
            fileStream = new DecryptFileStream(cachePath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.None, 4096, false);
            bundleLoadRequest = AssetBundle.LoadFromStreamAsync(fileStream);
        }else {
            bundleLoadRequest = AssetBundle.LoadFromFileAsync(cachePath);
        }

        yield return bundleLoadRequest;
        AssetBundle myLoadedAssetBundle = bundleLoadRequest.assetBundle;
        // A failed load does not keep the stream, so it is disposed here before the error is
        // reported.
        if (fileStream != null && myLoadedAssetBundle == null) {
            fileStream.Dispose();
        }

        if (myLoadedAssetBundle == null)
        {
            var error = "知识加载失败(1)";
            PublicFunction.Log(error);
            PublicFunction.Toast(error);
            isOpeningResource = false;
            yield break;
        }

        OpenItemAction.runningAS = myLoadedAssetBundle;
        runningBundleStream = fileStream;
        // The scene name is the URL's last path segment up to its first dot, e.g.
        // "a/b/solar.v2.ab" gives "solar".
        var sceneIndex = LoadingScreen.url.LastIndexOf("/");
        var sceneName = LoadingScreen.url.Substring(sceneIndex + 1).Split('.')[0];

        PublicFunction.Log("mData.deviceId: " + mData.deviceId);
        UserWebRequestModel.createHistory(mData.id, 0, (string.IsNullOrEmpty(mData.deviceId)) ? "" : NewWebRequestModel.UserId);

        // The scene is loaded additively on top of this page, and a history entry is created for
        // the item first.
        Application.LoadLevelAdditiveAsync(sceneName);
        isOpeningResource = false;
    }

    public void resourceDownload()
    {
        downloadStateRefresh = true;
    }

    /// <summary>
    /// Forwards a scan result unchanged to the member controller.
    /// </summary>
    void memberScancodeBack(string result)
    {
        memberController.ScancodeBack(result);
    }
}
