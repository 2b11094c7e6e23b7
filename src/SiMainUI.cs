/*
 * Drives a three-page introduction with next and previous buttons, plus a switch between the atom
 * view and the game_Baosi view. The page index mCurIndex wraps in both directions. qie refreshes
 * the text and the progress label, then sets up SiModeManager, the hint texts and the tags for
 * that page. Index_qiehuan remembers the last page set up, so BackClick can rebuild it after
 * returning from the game_Baosi view.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class SiMainUI : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to run Awake; later instances leave it unchanged.
    /// </summary>
    public static SiMainUI Instance;
    private int mCurIndex = 0;//即将展示内容的索引  
    private string[]   introduceTxts = new string[]
         {
              "\u3000\u2000硅是除氧之外地壳中最丰富的元素。比如沙子或泥土中含量最多的元素就是硅和氧。",
              "\u3000\u2000周期表中，硅就在碳的下面，这意味着它们有相似的化学属性。极纯的硅是蓝灰色金属样的晶体。",
              "\u3000\u3000自然界中的硅极少以单质的形式存在，而是以硅酸盐和二氧化硅的形式存在。"

         };
    private string backtext = "操作提示：点击初始按钮回到初始页面";

    int Index_qiehuan;
    public GameObject[] Tags;

    public Button playSceneBtn;
    public GameObject MainPlay;
    public Text itemIntroduceText;// 原子介绍文本
    public Text[] itemTishi;
    public Text progressText;//播放进度
    public Button nextBtn;
    public Button preBtn;
    public GameObject MainPanel;
    public GameObject game_Atom;
    public GameObject game_Baosi;
    public Button btn_chishi;
    public Camera MainCamera;

    public SiCount siCount;
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }
    void Start()
    {
        nextBtn.onClick.AddListener(nextZhishi);
        preBtn.onClick.AddListener(preZhishi);
        playSceneBtn.onClick.AddListener(TestOnclick);
        btn_chishi.onClick.AddListener(BackClick);
    }

    void Update()
    {

    }






    public void nextZhishi()
    {
        // Wraps forward: at the last page (2) the index becomes 3, which equals the length, so it
        // resets to 0.
        if (mCurIndex < introduceTxts.Length)
        {
            mCurIndex++;
        }
        if (mCurIndex == introduceTxts.Length)
        {
            mCurIndex = 0;
        }
        qie(mCurIndex);
    }
    /// <summary>
    /// The text and progress come from mCurIndex, not from index, so callers keep the two equal;
    /// the switch then sets up pages 0, 1 and 2, and any other value only refreshes the text.
    /// </summary>
    public void qie(int index)
    {
        Textinfo();
        switch (index)
        {
            case 0:
                show();
                Index_qiehuan = 0;
                itemTishi[0].gameObject.SetActive(false);
                itemTishi[1].gameObject.SetActive(false);
                preBtn.interactable = false;
                ShowTag(0);
                SiModeManager.Instance.GestureIndex(0);
                SiModeManager.Instance.Gesture(false);
                break;
            case 1:

                Index_qiehuan = 1;
                SiModeManager.Instance.ModeFade();
                itemTishi[0].gameObject.SetActive(true);
                itemTishi[1].gameObject.SetActive(false);
                ShowTag(100);
                preBtn.interactable = true;
                SiModeManager.Instance.GestureIndex(2);
                break;
            case 2:

                SiModeManager.Instance.GestureIndex(0);
                Index_qiehuan = 2;
                ShowTag(100);

                SiModeManager.Instance.ODown();
                itemTishi[0].gameObject.SetActive(false);

                itemTishi[1].gameObject.SetActive(true);
                break;
        }
    }
    public void preZhishi()
    {
        if (mCurIndex >= 0)
        {
            mCurIndex--;
        }
        // Wraps backward: from page 0 the index drops to -1 and becomes 2.
        if (mCurIndex == -1)
        {
            mCurIndex = introduceTxts.Length - 1;
        }
        qie(mCurIndex);
    }

    public void Textinfo()
    {
        itemIntroduceText.text = introduceTxts[mCurIndex];
        // Progress is one-based, e.g. mCurIndex 1 shows 2/3.
        progressText.text = (mCurIndex + 1).ToString() + "/" + introduceTxts.Length.ToString();
    }

    public void ShowTag(int _index)
    {
        // The value 100 hides every tag; any other value shows only the tag at that position, so
        // an out-of-range value also hides them all.
        if (_index == 100)
        {
            for (int i = 0; i < Tags.Length; i++)
            {
                Tags[i].SetActive(false);
            }
        }
        else
        {
            for (int i = 0; i < Tags.Length; i++)
            {
                if (i == _index)
                {
                    Tags[i].SetActive(true);
                    

                }
                else
                {
                    Tags[i].SetActive(false);
                }



            }
        }

    }

    public void show()
    {
        ShowTag(0);
        preBtn.interactable = false;
        MainPlay.gameObject.SetActive(true);
        SiModeManager.Instance.ModeStart();
        game_Atom.SetActive(true);

        SiModeManager.Instance.guangHuan.Stop();
        SiModeManager.Instance.Restoration();
    }


    /// <summary>
    /// Leaves the page view for the game_Baosi view: the O models are hidden, the atom object is
    /// swapped for game_Baosi and shuijing is lowered.
    /// </summary>
    public void TestOnclick()
    {
        SiModeManager.Instance.GestureIndex(0);
        SiModeManager.Instance.OUp();

        game_Baosi.SetActive(true);
        game_Atom.SetActive(false);

        MainPlay.SetActive(false);
        SiModeManager.Instance.shuijingDown();
        SiModeManager.Instance.Gesture(false);
    }
    public void BackClick()
    {
        // Rebuilds the page that was showing before TestOnclick, then reverses its changes;
        // shuijing returns to local y 1 from the -0.08 set by shuijingDown.
        qie(Index_qiehuan);
        SiModeManager.Instance.MainMode.dianzhiDes(true);
        game_Baosi.SetActive(false);
        game_Atom.SetActive(true);

        MainPlay.SetActive(true);
        SiModeManager.Instance.guangHuan.Stop();
        SiModeManager.Instance.shuijing.transform.DOLocalMoveY(1f,0.5f);
        siCount.OnemoreOnClick();

    }



    public void periodicClick()
    {

    }
}
