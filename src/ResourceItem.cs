/*
 * A list card that renders one ZhiShiItemBean and reacts to taps on it. Callers assign data first,
 * then call initResourceCard, which hides every badge and price element and turns back on only
 * those that the item's fields and the cache and state helpers call for. init wires the button to
 * open the item, show a notice, or open a theme scene. Awake supplies the placeholder sprite that
 * initResourceCard shows while the real icon loads through SpriteCacheUtils. The isOpenAni flag is
 * shared between the click handler and its tween callbacks.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ResourceItem : MonoBehaviour
{
    public Text studyCountText;
    public Text mainTitleText;
    public Text FuTitleText;

    public GameObject downloadImg;
    public GameObject updateImg;
    public Image bgImage;
    public Button btn;
    public ZhiShiItemBean data;
    private string cachePath;
    private Sprite defaultBg;
    private GameObject blackbg;
    public Image todayUpdate;
    public Image weekUpdate;

    public Image categoryImg;
    public Image categoryLine;
    public Text priceDayText;
    public Text priceWeekText;
    public Text priceDayFreeText;
    public GameObject memberFreeObj;
    public GameObject freeObj;
    public GameObject yidingyueObj;
    public Text dingyueLeftTimeText;
    public GameObject jqqdObj;
    public Text jqqdNameText;

    public GameObject textArea;
    void Start()
    {
        cachePath = AppSetting.getImgCacheRootDir();
    }

    void Awake()
    {
        defaultBg = Resources.Load<Sprite>("占位图");
        // Expects a child named "bg"; without one, Find returns null and reading gameObject
        // throws.
        blackbg = transform.Find("bg").gameObject;
    }

    /// <summary>
    /// Set when the press animation starts and cleared only after the scale-back tween ends, so
    /// taps in between are ignored.
    /// </summary>
    bool isOpenAni = false;

    /// <summary>
    /// Hiding every optional element first means a second call with different data keeps nothing
    /// from the first.
    /// </summary>
    public void initResourceCard(int id, int studyed, string mainTitle, string fuTitle, bool isUpdate, bool isDowndload, string bgimgUrl)
    {
        blackbg = transform.Find("bg").gameObject;
        updateImg.SetActive(false);
        downloadImg.SetActive(false);
        todayUpdate.gameObject.SetActive(false);
        weekUpdate.gameObject.SetActive(false);
        priceDayText.gameObject.SetActive(false);
        memberFreeObj.SetActive(false);
        freeObj.SetActive(false);
        yidingyueObj.SetActive(false);
        priceDayFreeText.transform.parent.gameObject.SetActive(false);

        // categoryLine gets a sprite only in the non-empty branch and is never toggled here.
        if (string.IsNullOrEmpty(data.categoryImgUri))
        {
            categoryImg.gameObject.SetActive(false);
        }
        else
        {
            categoryImg.gameObject.SetActive(true);
            categoryImg.sprite = Resources.Load<Sprite>(data.categoryImgUri);
            categoryLine.sprite = Resources.Load<Sprite>(data.categoryImgLineUri);
        }

        blackbg.SetActive(true);
        bgImage.enabled = true;
        // The placeholder goes in before the cache load, so the card shows it until the loader
        // replaces the sprite.
        bgImage.sprite = defaultBg;
        SpriteCacheUtils.getSpriteCache().load(data.iconpath, bgImage, null);
        // jqqdFlag items show only the name panel; the count, markers and prices are skipped.
        if (data.jqqdFlag)
        {
            textArea.SetActive(false);
            jqqdObj.SetActive(true);
            jqqdNameText.text = mainTitle;
        }
        else
        {
            textArea.SetActive(true);
            jqqdObj.SetActive(false);
            mainTitleText.text = mainTitle;
            FuTitleText.text = fuTitle;

            studyCountText.text = "" + studyed;

            // Items that are not clickable stop here, with titles and count shown but no markers,
            // age badge or price.
            if (!data.clickEnable)
            {
                return;
            }
            // The update marker wins; the download marker appears only when there is no update and
            // the resource already exists in the cache.
            if (ZhishiCacheManager.getInstance().resourceHaveUpdate(data))
            {
                updateImg.SetActive(true);
            }
            else
            {
                if (ZhishiCacheManager.getInstance().resourceHaveExist(data))
                {
                    downloadImg.SetActive(true);
                }
            }

            int newState = PublicFunction.newZhishiState(data.createdatetime);
            // With a value of 1 or less the today badge shows, 2 through 7 shows the week badge,
            // and above 7 shows neither; e.g. 5 shows the week badge.
            if (newState <= 1)
            {
                todayUpdate.gameObject.SetActive(true);
            }
            else if (newState <= 7)
            {
                weekUpdate.gameObject.SetActive(true);
            }

            ZhishiState zhishiState = PublicFunction.zhishiState(data);
            // Only the day price text is made visible; priceWeekText gets its text but its
            // visibility is not changed here. With dayPrice 3 the label reads "3币/天".
            if (zhishiState == ZhishiState.Normal)
            {
                string daPrice = "0";

                daPrice = "" + data.dayPrice;
                priceDayText.text = daPrice + "币/天";
                priceDayText.gameObject.SetActive(true);
                string wePrice = "0";

                wePrice = "" + data.weekPrice;
                priceWeekText.text = wePrice + "币/周";
            }
            else if (zhishiState == ZhishiState.TimeFree)
            {
                string daPrice = "0";

                daPrice = "" + data.dayPrice;
                priceDayFreeText.text = daPrice + "币/天";
                priceDayFreeText.transform.parent.gameObject.SetActive(true);
            }
            else if (zhishiState == ZhishiState.Buyed)
            {
                string leftTime = PublicFunction.getLeftTime(data.enddate);
                // An empty left-time string leaves the purchased banner hidden.
                if (!string.IsNullOrEmpty(leftTime))
                {
                    yidingyueObj.SetActive(true);
                    dingyueLeftTimeText.text = "已购买（剩余" + leftTime + "）";

                    //动画
                    RectTransform flagDH = yidingyueObj.GetComponent<RectTransform>();
                    // Banner width follows the left-time length: 2 gives 230, 3 gives 250, 4 gives
                    // 270. Any other length keeps the width but slides from -280. It jumps to x =
                    // -size and slides to 0 over 0.6 seconds, so 3 characters start at -250.
                    int size = 280;
                    if (leftTime.Length == 2)
                    {
                        flagDH.sizeDelta = new Vector2(230, flagDH.sizeDelta.y);
                        size = 230;
                    }
                    else if (leftTime.Length == 3)
                    {
                        flagDH.sizeDelta = new Vector2(250, flagDH.sizeDelta.y);
                        size = 250;
                    }
                    else if (leftTime.Length == 4)
                    {
                        flagDH.sizeDelta = new Vector2(270, flagDH.sizeDelta.y);
                        size = 270;
                    }
                    flagDH.DOAnchorPosX(-size, 0, false);
                    flagDH.DOAnchorPosX(0, 0.6f, false);
                }
            }
            else if (zhishiState == ZhishiState.Free)
            {
                freeObj.SetActive(true);
            }
        }
    }

    /// <summary>
    /// Each call adds another listener, so it should run once per card.
    /// </summary>
    public void init()
    {
        btn.onClick.AddListener(() =>
        {
            // The press scales to 0.85 over 0.1 seconds, loads the item scene, then scales back to
            // 1 and clears isOpenAni.
            if (data.id != AppSetting.CategoryId && data.clickEnable && !data.jqqdFlag && !data.falgZhuTi)
            {
                if (isOpenAni)
                    return;

                isOpenAni = true;
                RectTransform rootRT = this.GetComponent<RectTransform>();
                rootRT.DOScale(0.85f, 0.1f).OnComplete(() =>
                {
                    PublicFunction.toLoadItemScene(data, true, "");
                    rootRT.DOScale(1f, 0.1f).OnComplete(() =>
                    {
                        isOpenAni = false;
                    });
                });
            }
            // These checks are independent of the first branch and of each other, so an item with
            // both flags shows the toast and opens the theme scene.
            if (data.jqqdFlag)
            {
                PublicFunction.Toast("此知识即将上新，敬请期待...");
            }
            if (data.falgZhuTi)
            {//主题包
                zhuTiBean item = new zhuTiBean();
                item.convertData(data);
                PublicFunction.toZhuTiBaoOpenScene(item);
            }
        });
    }
}
