/*
 * Shows one topic's detail page. On start it reads the topic left in OpenItemAction, fills the
 * title, price and description, loads the images, lists the topic's resources and wires the buy,
 * start, charge and login buttons. Actions that need an account go through needLogin, which opens
 * the login scene when no user is signed in. Starting a resource hides the surrounding pages and
 * passes the resource to an additively loaded loading scene. Update finishes sizing the model
 * image once its sprite has arrived, and back unloads this scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System;
using DG.Tweening;
using UnityEngine.EventSystems;

public class ZhuTiSceneController : MonoBehaviour
{
    zhuTiBean mData;
    public RectTransform mainRectTransform;
    public Text titleText;
    public Text introduceText;
    public Text buyPageTitle;
    public Text priceText;
    public Text buyPagePriceText;
    public Text buyPagePriceBtnText;
    public Text resourceCountText;
    public Text endTimeText;
    public Text  CoinValueText;
    public Button buyBtn;
    public Button startbtn;
    public Button buyPageCloseBtn;
    public Button payKxbBtn;
    public Button purchaseBtn;
    public Button shoucangLoginBtn;
    public GameObject buyPage;
    public GameObject ModelImageProgress;
    public GameObject requestLoading;
    public GameObject rootUI;
    public Image modelImg;
    public Image bgImg;
    public Toggle shoucangToggle;
    public RectTransform modelImgRtParent;
    UserCenterController settingPage;
    MainPageController firstPage;
    // Use this for initialization
    void Start()
    {

        PublicFunction.SceneInAni(mainRectTransform);
        // If no topic was set, the page stays unfilled and no button gets a listener.
        if (OpenItemAction.mzhutiData != null)
        {
            GameObject uc = GameObject.Find("userCenterManager");
            if (uc != null)
            {
                settingPage = uc.GetComponent<UserCenterController>();
            }
            GameObject fc = GameObject.Find("FirstSceneManager");
            if (fc != null)
            {
                firstPage = fc.GetComponent<MainPageController>();
            }

            mData = OpenItemAction.mzhutiData;
            SpriteCacheUtils.getSpriteCache().load(mData.imageUrl, bgImg, null);
            SpriteCacheUtils.getSpriteCache().load(mData.detailImageUrl, modelImg, null);
            titleText.text = mData.title;
            // A week price of 0 shows the free label and hides the buy button further down; any
            // other price is formatted per week.
            priceText.text = mData.weekPrice == 0 ? "免费" : String.Format("{0}币/周", mData.weekPrice);
            buyPagePriceText.text = String.Format("{0}币/周", mData.weekPrice);
            buyPagePriceBtnText.text = ((mData.weekPrice)).ToString();
            buyPageTitle.text = mData.title;
            introduceText.text = "　　" + mData.introduce;
            resourceCountText.text = String.Format("累计{0}个知识", mData.resList != null ? mData.resList.Count : 0);
            buyBtn.onClick.AddListener(() =>
            {
                showBuyPage(true);
            });
            buyPageCloseBtn.onClick.AddListener(() =>
            {
                showBuyPage(false);
            });
            startbtn.onClick.AddListener(startBtnClick);
            payKxbBtn.onClick.AddListener(buyzhishi);
            purchaseBtn.onClick.AddListener(toPurchasePage);
            shoucangLoginBtn.onClick.AddListener(()=>{needLogin();});

            listView.initListView(mData.resList, clickResourceListItem);

            if (mData.resList != null && mData.resList.Count > 0)
            {
                // The first resource is preselected so the start button works before any list
                // click.
                curClickedResource = mData.resList[0];
            }
            buyBtn.gameObject.SetActive(mData.weekPrice != 0);
            // Runs the queries that need a signed-in user (resource count, coin balance, purchase
            // state); they are skipped when no one is signed in.
            refreAfterLogin();
        }
    }

    public zhutiDetailListView listView;

    bool isUseCollectBtn;

    BookResourceItemBean curClickedResource;

    bool modelImgSetOver = false;
    // Update is called once per frame
    void Update()
    {
        // The sprite loads asynchronously, so this polls each frame until it appears and then
        // sizes the image once.
        if (!modelImgSetOver)
        {
            if (modelImg.sprite != null)
            {
                float baseWidth = modelImgRtParent.sizeDelta.x / 2;
                float baseHeight = modelImgRtParent.sizeDelta.y / 2;

                PublicFunction.Log("baseWidth:"+baseWidth+"   baseHeight:"+baseHeight);

                // The width keeps the sprite's aspect ratio against half the parent width. A
                // 400x300 parent gives a baseWidth of 200, so a 512x256 sprite becomes 400 wide
                // and 200 tall.
                float x = baseWidth * modelImg.sprite.rect.width / modelImg.sprite.rect.height;
                float y = baseWidth;

                ModelImageProgress.SetActive(false);
                modelImg.rectTransform.sizeDelta = new Vector2(x, y);


                PublicFunction.Log("x:" + x + "   y:" + y);

                // Tweens the image colour to opaque white over half a second.
                modelImg.DOColor(new Color(1, 1, 1, 1), 0.5f);


                modelImgSetOver = true;
            }
        }
    }
    void startBtnClick()
    {
        if (!needLogin())
        {
            return;
        }
        if (curClickedResource == null)
        {
            return;
        }
        string  url;
        // Each platform has its own resource file; an empty URL for the current platform stops
        // here with a toast.
        if (PublicFunction.getPlatform() == "ios")
        {
            url = curClickedResource.resIosUrl;
        }
        else
        {
            url = curClickedResource.resAndroidUrl;
        }

        if (String.IsNullOrEmpty(url))
        {
            PublicFunction.Toast("无资源可供打开");
            return;
        }
        LoadingScreen.url = url;

  
        intoResourceUiState(true);
        // The loading scene reads this item, which copies only the resource files and version from
        // the selected resource and sets the id to -1.
        OpenItemAction.mData = new ZhiShiItemBean
        {
            resourcefileAndroid = curClickedResource.resAndroidUrl,
            resourcefileIos = curClickedResource.resIosUrl,
            version = curClickedResource.version,
            id = -1
        };

        Application.LoadLevelAdditiveAsync("LoadingScene");
    }

    void clickResourceListItem(BookResourceItemBean bean)
    {
        PublicFunction.Log("clicked:" + bean.name + "  url:" + bean.resAndroidUrl);
        // The list marks the clicked name as current and redraws, and the bean becomes the
        // resource the start button opens.
        listView.setListCurClickName(bean.name);
        listView.refresh();
        curClickedResource = bean;
    }

    public void intoResourceUiState(bool into)
    {
        if (firstPage != null)
        {
            firstPage.toResourseItemView(into);
        }
        if (settingPage != null)
        {
            settingPage.toResourseItemView(into);
        }
        // Hides this page's own UI while a resource is open and shows it again when into is false.
        rootUI.SetActive(!into);
    }

    void buyzhishi()
    {
        if (!needLogin())
        {
            return;
        }
        requestLoading.SetActive(true);
        string unit;
        // Purchases are made in week units, matching the per-week price shown.
        unit = InterfaceFiled.unit_week;

        PayWebRequestModel.buyZhiShiItem(mData.id+"", unit, (bool success,object result,  string reson) =>
         {
            requestLoading.SetActive(false);
            // result is cast to bool, so a successful call must deliver a bool; on true the buy
            // button and the buy page close.
            if (success && (bool)result)
            {
                PublicFunction.Log("buyed:"+(bool)result);
                buyBtn.gameObject.SetActive(false);
                buyPage.SetActive(false);
                PublicFunction.Toast("购买成功!!");
                return;
            }
            PublicFunction.Toast(reson);
            // A failure whose reason contains this specific message also opens the charge page.
            if(reson.Contains("账户余额不足")){
                toPurchasePage();
            }
        });
    }

    void toPurchasePage(){
        if(!needLogin()){
            return;
        }
        Application.LoadLevelAdditiveAsync("ChargePage");
    }

    public void refreAfterLogin()
    {
        shoucangToggle.enabled = false;
        if (PublicFunction.isLogined())
        {
            UserWebRequestModel.resourceCount(mData.id,mData.version, "10", "");
            queryCoinValue();
            // The purchase check runs only for paid topics, whose buy button is still showing.
            if (buyBtn.gameObject.activeSelf)
            {
                requestLoading.SetActive(true);
                UserWebRequestModel.checkZhishiNeedBuyed(mData.id, (bool success, object result, string reson) =>
                {
                    requestLoading.SetActive(false);
                    if (success)
                    {
                        PublicFunction.Log("buyed:"+(bool)result);
                        // On true the buy button is hidden, and the remaining time is shown when
                        // getLeftTime returns a non-empty string.
                        if ((bool)result)
                        {
                            buyBtn.gameObject.SetActive(false);

                            String left = PublicFunction.getLeftTime(mData.enddate);
                            if (left != "")
                            {
                                endTimeText.gameObject.SetActive(true);
                                endTimeText.text = "剩余" + left;
                            }
                        }

                    }
                });

            }
        }

    }

    public void queryCoinValue()
    {
        UserWebRequestModel.getUserInfo((bool success, object result, string reson) =>
       {
           if (success)
           {
               UserInfoBean uib = (UserInfoBean)result;
               onUserInfoBack(success, uib, reson);
           }
       });
    }

    void onUserInfoBack(bool success, UserInfoBean uib, String reson)
    {
        if (success)
        {
            CoinValueText.text = "余额："+PublicFunction.getUserCoins(uib)+"科学币";
        }
    }

    bool needLogin()
    {
        // When no user is signed in, opens the login scene additively and clears its next-scene
        // name; the login state is read afterwards, and callers stop when it is false.
        if (!PublicFunction.isLogined())
        {
            Application.LoadLevelAdditiveAsync("LoginScene");
            LoginScript.nextSceneName = null;
            PublicFunction.Toast("请先登录！");
        }
        return PublicFunction.isLogined();

    }

    void showBuyPage(bool open)
    {
        buyPage.SetActive(open);
    }

    void OnDestroy()
    {

    }

    private void doResourseItemClickAction(ZhiShiItemBean it)
    {
        PublicFunction.toLoadItemScene(it, true, "");
       

    }


    // Unity UI Back按钮的监听方法
    public void back()
    {
        // The collection data is refreshed only when isUseCollectBtn is set and the user center
        // page was found in Start.
        SceneManager.UnloadScene("zhutiItemScene");
        if (isUseCollectBtn)
        {
            if (settingPage != null)
            {
                settingPage.GetComponent<CollectionAndHistoryPageController>().setCollectionData();
            }
        }
    }
}
