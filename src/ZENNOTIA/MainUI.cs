/*
 * Drives a three-page introduction. The next and previous buttons step a page index that wraps at
 * both ends, and qie applies each page by setting the text, tags and hint labels and by calling
 * ModeManager to reset, fade or bring in the models. Gesture.IndexPage is set per page, so the
 * pinch close-up handling only acts on page 1, where it is given 2. One button swaps to the apple
 * camera and scene, and the back button restores the main view and replays the page saved in
 * Index_qihuan. Other classes reach this component through the static Instance.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
namespace ZENNOTIA
{
    public class MainUI : MonoBehaviour
    {
        /// <summary>
        /// This is set by the first Awake only. Gesture, ModeManager and StartManager use it for
        /// the page buttons and show.
        /// </summary>
        public static MainUI Instance;

        /// <summary>
        /// Current page, kept between 0 and introduceTxts.Length - 1 once a wrap has been applied.
        /// </summary>
        private int mCurIndex = 0;
        public GameObject[] Tags;
        string[] introduceTxts={
                                "\u3000\u3000铜是首批用于制作珠宝、钱币和工具的金属材料。",
                                "\u3000\u3000铜最外层的电子数为1。铜的反应活性不高，在荒野中能以单质的形式存在，呈现红褐色。古人发现将锡添加到铜中，能增加其硬度，这种合金称为青铜。",
                                "\u3000\u3000灰白色的无水硫酸铜粉末吸水后会变成蓝色溶液，这种溶液亦称胆水。古人发现用铁器盛胆水，能置换出胆水中的铜，从而发明了湿法炼铜。"};
        string backtext = "操作提示：点击初始按钮回到初始页面";
        public Button playSceneBtn;
        public GameObject MainPlay;
        /// <summary>
        /// 简介说明
        /// </summary>
        public Text itemIntroduceText;

        public Text[] itemTishi;

        /// <summary>
        /// 进度说明
        /// </summary>
        public Text progressText;
        public Button nextBtn;
        public Button preBtn;


        public  GameObject MainPanel;
        public  GameObject game_Atom;

        public GameObject game_Apple;
        public Button btn_chishi;
        public Gesture gesTure;
        /// <summary>
        /// Page last applied by qie. BackClick uses it to rebuild that page after leaving the apple
        /// scene.
        /// </summary>
        public int Index_qihuan = 0;
        public Camera MainCamera;
        public Camera AppleCamera;

        Color c1;
        Color c2;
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
        /// <summary>
        /// Passing true enables the next, previous and scene buttons together, and passing false
        /// disables all three.
        /// </summary>
        public void ENdTrue(bool isEnab) {
            if (isEnab)
            {
                nextBtn.interactable = true;
                preBtn.interactable = true;
                playSceneBtn.interactable = true;
            }
            else {
                nextBtn.interactable = false;
                preBtn.interactable = false;
                playSceneBtn.interactable = false;
            }
        }
        void Update()
        {

        }

        /// <summary>
        /// Example with three texts: from page 2 the index becomes 3, which equals Length and wraps
        /// to 0.
        /// </summary>
        public void nextZhishi()
        {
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

        /// <summary>
        /// Textinfo reads mCurIndex rather than index, so callers must already have set mCurIndex
        /// to the page being shown.
        /// </summary>
        public void qie(int index) {
            Textinfo();
            switch (index)
            {
                case 0:
                    Index_qihuan = 0;
                    // Page 0 hides the gesture hint, restores the YUanzhi scale, shows only the
                    // first tag and resets the models through ModeStart.
                    ModeManager.Instance.Gesture(false);
                    ModeManager.Instance.Yuanzhi_restoration();
                    ShowTag(0);
                    ModeManager.Instance.ModeStart();    //数据重置
                    itemTishi[0].gameObject.SetActive(false);
                    itemTishi[1].gameObject.SetActive(false); 
                    // IndexPage 0 keeps the close-up toggle in Gesture off on this page.
                    gesTure.IndexPage = 0;
                    show();
                    break;
                case 1:
                    Index_qihuan = 1;
                    ModeManager.Instance.Gesture(false);
                    ModeManager.Instance.Yuanzhi_restoration();
                    ModeManager.Instance.MainMode.dianzhiDes(true);
                    ShowTag(100);
                    ModeManager.Instance.ModeFade();
                    ModeManager.Instance.Soslizhi();
                        itemTishi[0].gameObject.SetActive(false);
                        itemTishi[1].gameObject.SetActive(true); 
                    itemIntroduceText.text = introduceTxts[1];
                    ModeManager.Instance.N_Mode.transform.DOLocalMoveX(2, 0.5f);
                    ModeManager.Instance.Part_lizhi[0].gameObject.SetActive(true);
                    // IndexPage 2 turns on the close-up checks in Gesture and in
                    // ModeManager.ARCameraDistance for this page.
                    gesTure.IndexPage = 2;
                    break;
                case 2:
                    Index_qihuan = 2;
                    ShowTag(100);
                    ModeManager.Instance.ModeFade();
                    ModeManager.Instance.Yuanzhi_restoration();
                   itemTishi[0].gameObject.SetActive(true);
                    itemTishi[1].gameObject.SetActive(false);
                    itemIntroduceText.text = introduceTxts[2];
                    // NStart locks the page buttons until the N model has finished moving in.
                    ModeManager.Instance.NStart();    //元素出现
                    gesTure.IndexPage = 0;
                    break;
                default:
                    break;
            }

        }
        /// <summary>
        /// Example: from page 0 the index drops to -1 and wraps to the last page, 2.
        /// </summary>
        public void preZhishi()
        {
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
        public void Textinfo() {
            itemIntroduceText.text = introduceTxts[mCurIndex];
            // Shows the page as one-based, so index 1 gives "2/3".
            progressText.text = (mCurIndex + 1) + "/" + introduceTxts.Length.ToString(); ;
        }
        public void ShowTag(int _index)
        {
            // 100 hides every tag and returns early. Any other index outside Tags also ends with
            // every tag hidden.
            if (_index == 100)
            {
                for (int i = 0; i < Tags.Length; i++)
                {
                    Tags[i].SetActive(false);
                }
                return;
            }
            for (int i = 0; i < Tags.Length; i++)
            {
                if (i == _index) Tags[i].SetActive(true);
                else
                {
                    Tags[i].SetActive(false);
                }

            }
        }
       public void show() {
            Tags[0].gameObject.SetActive(true);
            MainPlay.gameObject.SetActive(true);
            game_Atom.SetActive(true);
        }
        /// <summary>
        /// Switches to the apple scene. The main camera and atom objects go off, and the apple
        /// camera and objects come on. The mate_Tiekuai material fades out and the collider on
        /// game_01 is disabled. The models are then reset for the user's return.
        /// </summary>
        public void TestOnclick()
        {
            ModeManager.Instance.Gesture(false);
            Tags[2].SetActive(true);
            Tags[3].SetActive(true);
            MainCamera.gameObject.SetActive(false);
            AppleCamera.gameObject.SetActive(true);
            game_Apple.SetActive(true);
            MainPlay.gameObject.SetActive(false);
            game_Atom.SetActive(false);
            dianji.Instance.Turncolour();
            // Switching the material to Fade rendering first is what lets the alpha tween below
            // make it transparent.
            UtilsRenderingSetting.SetMaterialRenderingMode(dianji.Instance.mate_Tiekuai, RenderingMode.Fade);        //修改材质渲染模式
            dianji.Instance.mate_Tiekuai.DOFade(0,1f);
            dianji.Instance.game_01.GetComponent<BoxCollider>().enabled = false;
            ModeManager.Instance.ModeStart();    //元素重置
            ModeManager.Instance.Part_lizhi[2].gameObject.SetActive(false);
            ModeManager.Instance.Yuanzhi_restoration();
        }
        /// <summary>
        /// Undoes TestOnclick. qie rebuilds the saved page first, then the cameras and scene
        /// objects are swapped back, and the main model is tweened to the origin and reparented
        /// under Game_Atom.
        /// </summary>
        public void BackClick()
        {
            qie(Index_qihuan);
            Tags[2].SetActive(false);
            Tags[3].SetActive(false);
            MainCamera.gameObject.SetActive(true);
            AppleCamera.gameObject.SetActive(false);
            MainPlay.SetActive(true);
            game_Apple.SetActive(false);
            game_Atom.SetActive(true); 
          dianji.Instance.fanhuiOnClick();
            ModeManager.Instance.MainMode.transform.DOLocalMove(new Vector3(0, 0, 0), 1f);
        dianji.Instance.game_buzhou[1].SetActive(false);
            dianji.Instance.game_buzhou[2].SetActive(false);

            ModeManager.Instance.Liantong.transform.DOScale(new Vector3(2, 2, 2), 0.5f);
            ModeManager.Instance.Nparent();
        }
        public void periodicClick() {
        }
    }
}
