/*
 * Drives the main screen. Start wires the buttons, and the handlers switch among the intro,
 * structure and principle panels and toggle pouring and filling on the pot through DGH_Controller.
 * The panels array is addressed by fixed slots: 0 is the intro, 1 the structure page and 2 the
 * principle page. The pour and fill buttons get their enabled state back through the controller's
 * delegates, which Start subscribes to. Start reads the structure data, so DGH_InfoData.InitData
 * must have run first.
 */
using DALVIDOR;
using UnityEngine;
using UnityEngine.UI;


public class DGH_UIPage : MonoBehaviour
{
    [Header("初始按钮：")]
    public Button backBtn;
    [Header("结构按钮：")]
    public Button structureBtn;
    [Header("原理按钮：")]
    public Button principleBtn;
    [Header("下一页按钮：")]
    public Button nextBtn;
    [Header("前一页按钮：")]
    public Button preBtn;

    [SerializeField]
    private Button pourBtn;
    [SerializeField]
    private Button zhushuiBtn;

    public PageInfoPanel[] panels; //所有界面面板

    private Image pourImg;//导水按钮图片

    /// <summary>
    /// Expected layout: normal sprites at 0 and 1, pressed at +2, disabled at +4, so six sprites
    /// for a state index of 0 or 1.
    /// </summary>
    [SerializeField]
    private Sprite[] imgs;

    public bool isFlooding = false;//是否可以注水开关
    public bool isPouring = false;//是否可以到水
    /// <summary>
    /// Zero-based and kept in 0 to structureLen - 1. It survives leaving the structure page.
    /// </summary>
    private int curIndex;      //结构界面对应的序列
    private int structureLen;   //结构数据的长度



    private void Start()
    {
        backBtn.onClick.AddListener(OnBackEvent);
        structureBtn.onClick.AddListener(OnStructureEvent);
        principleBtn.onClick.AddListener(OnPrincipleEvent);
        nextBtn.onClick.AddListener(OnNextEvent);
        preBtn.onClick.AddListener(OnPreEvent);

        // Throws KeyNotFoundException if the page data has not been loaded yet.
        structureLen = DGH_InfoData.pageInfosDic["结构"].mainStr.Length;

        pourBtn.onClick.AddListener(OnPourWaterEvent);
        zhushuiBtn.onClick.AddListener(OnWaterFloodingEvent);



        pourImg = pourBtn.GetComponent<Image>();
        // Subscribed with += and not removed anywhere in this class.
        DGH_Controller.Instance.floodButtonState += FloodButtonState;
        DGH_Controller.Instance.pourButtonState += ChangedRotateButtonImage;
    }

    #region 退出及发关设置
    /// <summary>
    /// 倒水事件
    /// </summary>
    private void OnPourWaterEvent()
    {
        // Reads the pot's own flag on each click, so the toggle follows the pot even if its state
        // changed elsewhere.
        isPouring = DGH_Controller.Instance.pot.isPouring;

        if (isPouring)
        {
            DGH_Controller.Instance.StopPourWater();
            isPouring = false;
        }
        else
        {
            DGH_Controller.Instance.PourWater();
            isPouring = true;
        }
    }


    /// <summary>
    /// 注水事件
    /// </summary>
    private void OnWaterFloodingEvent()
    {
        // Read from the flood pot, whose flag turns true only after its in-animation finishes.
        // Pouring is disabled for as long as filling runs.
        isFlooding = DGH_Controller.Instance.pot.floodPot.isFlooding;

        if (!isFlooding)
        {
            DGH_Controller.Instance.StartFloodWater();
            isFlooding = true;
            pourBtn.interactable = false;
        }
        else
        {
            DGH_Controller.Instance.StopFloodWater();
            isFlooding = false;
            pourBtn.interactable = true;
        }

    }


    /// <summary>
    /// 注水按钮显示或隐藏
    /// </summary>
    /// <param name="_isShow"></param>
    private void FloodButtonState(bool _isShow)
    {
        zhushuiBtn.interactable = _isShow;
    }


    /// <summary>
    /// 更改旋转按钮图片
    /// </summary>
    /// <param name="_index"></param>
    /// <param name="_isClick"></param>
    private void ChangedRotateButtonImage(int _index, bool _isClick)
    {
        // A state index of 1 uses sprites 1, 3 and 5 for the normal, pressed and disabled looks.
        pourImg.sprite = imgs[_index];
        SpriteState _spriteState = new SpriteState()
        {
            pressedSprite = imgs[_index + 2],//按下状态
            disabledSprite = imgs[_index + 4]//未选中状态
        };

        pourBtn.spriteState = _spriteState;
        // The same callback both reskins the button and sets whether it can be clicked.
        pourBtn.interactable = _isClick;
    }


    /// <summary>
    /// 上一页
    /// </summary>
    private void OnPreEvent()
    {
        // Steps back with wraparound: from 0 it goes to -1 and then to the last entry, which is 4
        // for five entries.
        curIndex--;
        if (curIndex == -1)
        {
            curIndex = structureLen - 1;
        }
        // Fills the main text, resets the tip to its only entry, then writes the 1-based counter.
        panels[1].SetPageInfo(DGH_InfoData.pageInfosDic, "结构", 1, curIndex);
        panels[1].SetPageInfo(DGH_InfoData.pageInfosDic, "结构", 2, 0);
        panels[1].SetPageInfo(DGH_InfoData.pageInfosDic, "结构", 3, curIndex + 1);

        TagManager.Instance.ShowTag(curIndex);
    }

    /// <summary>
    /// 下一页
    /// </summary>
    private void OnNextEvent()
    {
        // Steps forward with wraparound: at 4 of five entries it goes to 5, which then resets to
        // 0.
        if (curIndex < structureLen)
        {
            curIndex++;
        }

        if (curIndex == structureLen)
        {
            curIndex = 0;
        }

        panels[1].SetPageInfo(DGH_InfoData.pageInfosDic, "结构", 1, curIndex);
        panels[1].SetPageInfo(DGH_InfoData.pageInfosDic, "结构", 2, 0);
        panels[1].SetPageInfo(DGH_InfoData.pageInfosDic, "结构", 3, curIndex + 1);

        TagManager.Instance.ShowTag(curIndex);
    }

    /// <summary>
    /// 原理页面事件
    /// </summary>
    private void OnPrincipleEvent()
    {
        // The principle page turns zooming off, fades out the intro title, shows only its own
        // panel with the first main entry, and shows the pot with the second flag true.
        DGH_Controller.Instance.OnOffModelZoom(false);
        panels[0].HideTitle(false);
        ShowOrHideBackButton(true);
        ChangedPage("原理");
        panels[2].SetPageInfo(DGH_InfoData.pageInfosDic, "原理", 1, 0);

        DGH_Controller.Instance.IsCompletelyShow(false, true);
    }

    /// <summary>
    /// 结构页面事件
    /// </summary>
    private void OnStructureEvent()
    {

        DGH_Controller.Instance.OnOffModelZoom(true);
        panels[0].HideTitle(false);
        ShowOrHideBackButton(true);
        ChangedPage("结构");

        // curIndex is not reset here, so returning to the structure page resumes at the last
        // viewed entry and its tag.
        TagManager.Instance.ShowTag(curIndex);

        panels[1].SetPageInfo(DGH_InfoData.pageInfosDic, "结构", 1, curIndex);
        panels[1].SetPageInfo(DGH_InfoData.pageInfosDic, "结构", 2, 0);
        panels[1].SetPageInfo(DGH_InfoData.pageInfosDic, "结构", 3, curIndex + 1);

        // Shows the pot with both flags false.
        DGH_Controller.Instance.IsCompletelyShow(false, false);
    }

    /// <summary>
    /// 返回初始页事件
    /// </summary>
    private void OnBackEvent()
    {

        ShowOrHideBackButton(false);
        ChangedPage("知识介绍");
        TagManager.Instance.HideTag();


        // Restores the full pot, turns zooming back on and resets the flood pot.
        DGH_Controller.Instance.IsCompletelyShow(true, false);


        //图像目标重置倒水壶
        DGH_Controller.Instance.OnOffModelZoom(true);
        DGH_Controller.Instance.RestFloodWater();
    }


    /// <summary>
    /// 更换页数
    /// </summary>
    /// <param name="_pageName"></param>
    private void ChangedPage(string _pageName)
    {
        // Panels are matched by their pageName string, which must equal the dictionary key for
        // that page.
        for (int i = 0; i < panels.Length; i++)
        {
            if (panels[i].pageName == _pageName)
            {
                panels[i].Show();

            }
            else
            {
                panels[i].Hide();

            }
        }
    }
    #endregion

    public void Show()
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }
        // The intro title fades in, then the title and main text are set from entry 0. Both
        // SetPageInfo calls also show panel 0.
        panels[0].HideTitle(true);

        //对初始库进行初始化
        panels[0].SetPageInfo(DGH_InfoData.pageInfosDic, "知识介绍", 0, 0);
        panels[0].SetPageInfo(DGH_InfoData.pageInfosDic, "知识介绍", 1, 0);
        ShowOrHideBackButton(false);
    }

    public void Hide()
    {
        if (gameObject.activeSelf)
        {
            gameObject.SetActive(false);
       }
        
    }

    /// <summary>
    /// 返回按钮的显示或隐藏
    /// </summary>
    /// <param name="_flag"></param>
    private void ShowOrHideBackButton(bool _flag)
    {
        // The back button is hidden only on the intro page.
        backBtn.gameObject.SetActive(_flag);
    }
}
