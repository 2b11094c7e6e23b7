/*
 * Drives a three-page walkthrough in which the page index selects the intro text, the progress
 * label and the model steps that ModeManager runs, and next and previous wrap around. MainUI is a
 * first-wins singleton that ModeManager and StartManager use to show the panel, show tags and lock
 * the buttons during tweens. The play button swaps to a second camera and scene, and the back
 * button restores the main camera and reapplies the current page.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;


namespace C
{
    public class MainUI : MonoBehaviour
    {
        /// <summary>
        /// Assigned in Awake only if empty, so the first MainUI wins.
        /// </summary>
        public static MainUI Instance;

        /// <summary>
        /// The array length sets the page count used by paging and the progress label; qie has
        /// cases only for indexes 0 to 2.
        /// </summary>
        private string[] introduceTxts = new string[] {
         "<color=#FFFFFF00>开始</color>氮是空气中含量最多的元素。氮，来自于希腊单词“NITRON”，原意是硝石，是制造黑火药的原料之一。生物体内也需要氮，它是组成蛋白质和DNA的基本元素之一。",
        "　　氮单质通常以气态的形式存在，氮气原子间有强烈的结合力，不愿和其他元素结合。",
        "　　空气中78%是氮气，我们在不停地吸入这种无色无味的气体。氮气通常不活泼，所以常被用于食品的保护剂，以延长食品保质期。",

    };
        private string backtext = "操作提示：点击初始按钮回到初始页面";
        /// <summary>
        /// 项目文字的索引(暂时)
        /// </summary>
        private int mCurIndex;
        /// <summary>
        /// ShowTag toggles these by index, and TestOnclick and BackClick also address Tags[2] and
        /// Tags[3] directly, so at least four entries are needed.
        /// </summary>
        public GameObject[] Tags;
        public Button playSceneBtn;
        /// <summary>
        /// 开始界面显示
        /// </summary>

        public GameObject MainPlay;
        public Text itemIntroduceText;
        public Text itemTishi;
        public Text progressText;
        /// <summary>
        /// 上一个下一个
        /// </summary>
        public Button nextBtn, preBtn;
        public GameObject MainPanel;
        public GameObject game_Atom, game_Apple;
        public Button btn_chishi;
        public F_atom f_atom;
        public Camera MainCamera, AppleCamera;
        void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
        }

        void Start()
        {
            // Listeners are attached once in Start, so the button references must be set by then.
            nextBtn.onClick.AddListener(nextZhishi);
            preBtn.onClick.AddListener(preZhishi);
            playSceneBtn.onClick.AddListener(TestOnclick);
            btn_chishi.onClick.AddListener(BackClick);
        }

        public void ENdTrue(bool isEnab)
        {
            if (isEnab)
            {
                nextBtn.interactable = true;
                preBtn.interactable = true;
                playSceneBtn.interactable = true;
            }
            else
            {
                nextBtn.interactable = false;
                preBtn.interactable = false;
                playSceneBtn.interactable = false;
            }



        }
        void Update()
        {

        }
        public void nextZhishi()
        {
            //除界限向右移动
            if (mCurIndex < introduceTxts.Length)
            {
                mCurIndex++;
            }
            //回到第一次目录
            if (mCurIndex == introduceTxts.Length)
            {
                mCurIndex = 0;
            }

            qie(mCurIndex);
        }
        public void qie(int index)
        {
            // Textinfo first writes the text and progress label for the current index; cases 1 and
            // 2 then write the same entry again.
            Textinfo();
            switch (index)
            {
               
                // Page 0 hides the hint, restores the atom scale, shows only Tags[0], replays
                // ModeStart and shows the main panel.
                case 0:
                    ModeManager.Instance.Gestrue(false);
                    ModeManager.Instance.Atom_restoration();
                    ShowTag(0);
                    ModeManager.Instance.ModeStart();
                    playSceneBtn.gameObject.SetActive(true);
                    itemTishi.gameObject.SetActive(false);
                    show();
                    break;
                case 1:
                    ModeManager.Instance.Gestrue(false);
                    ModeManager.Instance.Atom_restoration();
                    ModeManager.Instance.NDowen();
                    ShowTag(100);
                    ModeManager.Instance.ModeFade();
                    playSceneBtn.gameObject.SetActive(true);
                    itemTishi.gameObject.SetActive(false);
                    itemIntroduceText.text = introduceTxts[1];
                    break;
                // Page 2 ends with NStart, which locks the navigation buttons until N_Mode has
                // slid out.
                case 2:
                    ShowTag(100);
                    ModeManager.Instance.ModeFade();
                    ModeManager.Instance.Atom_restoration();
                    playSceneBtn.gameObject.SetActive(true);
                    itemTishi.gameObject.SetActive(true);
                    itemIntroduceText.text = introduceTxts[2];
                    ModeManager.Instance.NStart();
                    break;
                
            }
        }

        public void preZhishi()
        {
            // Index 0 drops to -1 and wraps to the last page, which is 2 with three texts; index 2
            // simply becomes 1.
            if (mCurIndex >= 0)
            {
                mCurIndex--;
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
            // The label is one-based, so index 1 gives "2/3".
            progressText.text = (mCurIndex + 1) + "/" + introduceTxts.Length.ToString();
        }

        public void ShowTag(int _index)
        {
            // 100 hides every tag. Any other index shows only that tag, and an index outside the
            // array hides them all.
            if (_index == 100)
            {
                for (int i = 0; i < Tags.Length; i++)
                    Tags[i].SetActive(false);
                return;
            }
            for (int i = 0; i < Tags.Length; i++)
            {
                if (i == _index)
                    Tags[i].SetActive(true);
                else
                    Tags[i].SetActive(false);
            }
        }

        public void show()
        {
            Tags[0].gameObject.SetActive(true);
            MainPlay.gameObject.SetActive(true);
            game_Atom.SetActive(true);
        }

        public void TestOnclick()
        {
            // Switches to the second view: it shows Tags[2] and Tags[3], swaps MainCamera for
            // AppleCamera, hides the atom and the panel, and resets N_Mode and the atom scale.
            ModeManager.Instance.Gestrue(false);
            Tags[2].SetActive(true);
            Tags[3].SetActive(true);
            MainCamera.gameObject.SetActive(false);
            AppleCamera.gameObject.SetActive(true);
            
            game_Apple.SetActive(true);
            MainPlay.gameObject.SetActive(false);
            game_Atom.SetActive(false);
            ModeManager.Instance.NDowen();
            ModeManager.Instance.Atom_restoration();
        }
        public void BackClick()
        {
            // Reapplying the current page first restores its model state; the cameras and objects
            // are then swapped back before Panzhi, Nparent and f_atom.Once run.
            qie(mCurIndex);
            Tags[2].SetActive(false);
            Tags[3].SetActive(false);
            MainCamera.gameObject.SetActive(true);
            AppleCamera.gameObject.SetActive(false);
            
            MainPlay.SetActive(true);
            game_Apple.SetActive(false);
            game_Atom.SetActive(true);
            ModeManager.Instance.Panzhi();
            ModeManager.Instance.Nparent();
            f_atom.Once();

            ModeManager.Instance.Apple_shiyan.transform.DOScale(new Vector3(1, 1, 1), 0.5f);
            
        }

        public void periodicClick()
        {
            
        }
    }
}
