/*
 * Runs the two-page introduction UI. The next and previous buttons cycle mCurIndex over
 * introduceTxts with wraparound. qie then refreshes the text and progress, lays out the page,
 * records it in Index and sets Begestrue.IndexPage, which gates the scale-based view switch.
 * TestOnclick leaves for the classification view. BackClick rebuilds the current page, restores
 * the models and calls count.OnemoreOnClick. Instance is read by BeGesture, BeModeManager and
 * BeStartManager.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// 主界面UI
/// </summary>
public class BeMainUI : MonoBehaviour
{

    /// <summary>
    /// Only the first instance to wake is stored. Later instances still run but cannot be reached
    /// through Instance.
    /// </summary>
    public static BeMainUI Instance;

    string[] introduceTxts =
    {
        "　　铍是一种灰白色的金属。铍及其化合物有剧毒，进入人体后，会破坏人体的生理机能，造成铍中毒。",
        "　　铍的导电和导热性良好，非常坚硬，能在很大的温度范围内保持形状，再加上它是很轻的金属，因此是航天航空领域优秀的材料。与此相比，它的昂贵和有毒也就不算什么麻烦了。另外，铍是货真价实的宝石。",
    };

    string backtext = "操作提示：点击初始按钮回到初始页面";//主界面的介绍文字

    int mCurIndex = 0;//当前介绍页的索引

    #region UI定义
    public GameObject Tags;
    public Button playSceneBtn;//进入副本

    public GameObject MainPlay;//主场景Play函数


    public Text itemIntroduceText;//材料文字介绍

    public Text itemTishi;//介绍提示


    public Text progressText;//当前进度
    public Button nextBtn;//下一个介绍物品
    public Button preBtn;//上一个介绍物品

    public GameObject MainPanel;//主面板界面

    public GameObject game_Atom;//原子模型
    public GameObject game_Baosi;//铍分类的部分

    public Button btn_chishi;//重试按钮

    public Camera MainCamera;
    #endregion


    public BeCount count;
    public BeGesture Begestrue;

    public int Index;//标记是哪个页1还是2页；
    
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
        playSceneBtn.onClick.AddListener(TestOnclick);//进入分类

        btn_chishi.onClick.AddListener(BackClick);
    }

    void Update()
    {

    }




    /// <summary>
    /// 下一个介绍页面
    /// </summary>
    public void nextZhishi()
    {
        // With two texts, index 1 goes to 2, which equals Length, so it wraps to 0.
        if (mCurIndex < introduceTxts.Length)
        {
            mCurIndex += 1;
        }
        if (mCurIndex == introduceTxts.Length)
        {
            mCurIndex = 0;
        }

        qie(mCurIndex);

    }

    public void qie(int index)//页面切换函数
    {
        // The text is taken from mCurIndex, not from the index argument.
        Textinfo();
        // Only pages 0 and 1 have a layout. Any other value only refreshes the text.
        switch (index)
        {
            case 0:
                show();
                Index = 0;

                playSceneBtn.gameObject.SetActive(false);
                itemTishi.gameObject.SetActive(false);//提示文字
                preBtn.interactable = false;//返回按钮消失
                Begestrue.IndexPage = 0;
                break;
            case 1:
                Index = 1;
                BeModeManager.Instance.ModeFade();
                playSceneBtn.gameObject.SetActive(true);//进入分类按钮显示
                itemTishi.gameObject.SetActive(true);//提示文字显示

                Tags.gameObject.SetActive(false);


                preBtn.interactable = true;//返回按钮显示

                // Page 1 sets IndexPage to 2. This enables the near-max swap in BeGesture and the
                // distance check in BeModeManager.
                Begestrue.IndexPage = 2;

                break;
        }
    }


    /// <summary>
    /// 上一个介绍页面
    /// </summary>
    public void preZhishi()
    {

        // From index 0 this gives -1, which wraps to Length - 1, so 1 with two texts.
        if (mCurIndex >= 0)
        {
            mCurIndex -= 1;
        }

        if (mCurIndex == -1)
        {
            mCurIndex = introduceTxts.Length - 1;
        }

        qie(mCurIndex);
    }




    public void Textinfo()
    {
        itemIntroduceText.text = introduceTxts[mCurIndex];
        // Index 1 of two texts shows "2/2".
        progressText.text = (mCurIndex + 1) + "/" + introduceTxts.Length.ToString();
    }



    public void show()//显示函数，主场景中开启
    {
        Tags.gameObject.SetActive(true);
        preBtn.interactable = false;
        MainPlay.gameObject.SetActive(true);
        BeModeManager.Instance.ModeStart();
        game_Atom.SetActive(true);
    }

  
    /// <summary>
    /// 点击变色--进入分类
    /// </summary>
    public void TestOnclick()
    {
        // IndexPage 0 stops both view-swap checks while the classification view is shown.
        Begestrue.IndexPage = 0;
        game_Baosi.SetActive(true);     
        game_Atom.SetActive(false);
        MainPlay.SetActive(false);

        BeModeManager.Instance.shuijingDown();
    }

   /// <summary>
   /// 点击重新分类
   /// </summary>
    public void BackClick()
    {
        // qie(Index) puts back the page that was open before TestOnclick. The crystal is then
        // tweened back to local y 1 over 0.5 s, which undoes shuijingDown.
        qie(Index);
        game_Baosi.SetActive(false);
        game_Atom.SetActive(true);
        MainPlay.SetActive(true);
        count.OnemoreOnClick();
        BeModeManager.Instance.shuijing.transform.DOLocalMoveY(1, 0.5f);
    }

   /// <summary>
   /// 周期表函数1
   /// </summary>
    public void periodicClick()
    {

    }

}
