/*
 * Drives the three-panel SLP UI. Listeners registered in Start switch panels through
 * String_Qiehuan and pass each choice to SLPModelManager.Instance. The manager calls back into
 * Text_TishiMethod and Imag_CZ as the making steps progress. The type panel cycles through
 * Star_Leixing using mCurIndex, and the making panel shows prompt text and a step image. Panel
 * needs three entries, and the string and sprite arrays must be filled before their buttons are
 * used.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ZENNOTIA
{
    public class SLPMainUI : MonoBehaviour
    {

        public Text Text_Chushi;
        public Text Text_Leixing, Text_Zhizuofangfa, Text_Tishi;
        public GameObject[] Panel;
        public string[] Star_ZhijiPingzhuang, Star_Leixing, Star_Tishi;
        public string Star_Chushiyemian;

        public Button Btn_Zuo, Btn_You;

        public Button Btn_Leixing;
        public Button Btn_ZZFF, Btn_Chushi;

        public Image Imag_Chi;
        public GameObject Ima_Window;

        public Sprite[] sprite;

        // Use this for initialization
        void Start()
        {
            Btn_Leixing.onClick.AddListener(LeixingOnClick);
            Btn_Zuo.onClick.AddListener(preZhishi);
            Btn_You.onClick.AddListener(nextZhishi);
            Btn_Chushi.onClick.AddListener(UIInitialize);
            Btn_ZZFF.onClick.AddListener(ZZFZOnClick);

        }

        public void Show()
        {
            String_Qiehuan(SLPType.初始页面);
        }



        /// <summary>
        /// Current entry in Star_Leixing, shared by preZhishi and nextZhishi. Neither
        /// String_Qiehuan nor UIInitialize resets it.
        /// </summary>
        private int mCurIndex = 0;
        public void preZhishi()
        {
            // Steps back one entry and wraps below zero to the last entry: with three entries, 0
            // becomes -1 and then 2.
            mCurIndex -= mCurIndex < 0 ? 0 : 1;
            if (mCurIndex == -1)
            {
                mCurIndex = Star_Leixing.Length - 1;
            }
            qie(mCurIndex);
        }

        public void nextZhishi()
        {
            // Steps forward and wraps past the end: with three entries, 2 becomes 3 and then 0.
            mCurIndex += mCurIndex >= Star_Leixing.Length ? 0 : 1;
            if (mCurIndex == Star_Leixing.Length)
            {
                mCurIndex = 0;
            }
            qie(mCurIndex);
        }

        /// <summary>
        /// Only indices 0, 1 and 2 are handled, and any other index changes nothing. The left
        /// button is disabled at 0 and enabled at 1, while index 2 leaves it as it was.
        /// </summary>
        private void qie(int Index)
        {
            switch (Index)
            {
                case 0:
                    Btn_Zuo.interactable = false;
                    SLPModelManager.Instance.ModelLeixing(SLPType.类型1);
                    Text_Leixing.text = "　　" + Star_Leixing[0];
                    break;
                case 1:
                    Btn_Zuo.interactable = true;
                    SLPModelManager.Instance.ModelLeixing(SLPType.类型2);
                    Text_Leixing.text = "　　" + Star_Leixing[1];
                    break;
                case 2:
                    SLPModelManager.Instance.ModelLeixing(SLPType.类型3);
                    Text_Leixing.text = "　　" + Star_Leixing[2];
                    break;

            }
        }


        //切换界面
        public void String_Qiehuan(SLPType type)
        {
            // The type-page and making-page cases do not hide each other's panel. Only the
            // start-page case hides panels 1 and 2.
            switch (type)
            {
                case SLPType.初始页面:
                    Btn_Chushi.gameObject.SetActive(false);
                    Panel[0].SetActive(true);
                    Panel[1].SetActive(false);
                    Panel[2].SetActive(false);
                    Text_Chushi.text = "　　" + Star_Chushiyemian;
                    break;
                case SLPType.类型页面:
                    Btn_Chushi.gameObject.SetActive(true);
                    Panel[0].SetActive(false);
                    Panel[1].SetActive(true);
                    Text_Leixing.text = "　　" + Star_Leixing[0];
                    break;
                case SLPType.制作方法:
                    Btn_Chushi.gameObject.SetActive(true);
                    Panel[0].SetActive(false);
                    Panel[2].SetActive(true);
                    Text_Zhizuofangfa.text = "　　" + Star_ZhijiPingzhuang[0];
                    break;

                default:
                    break;
            }
        }

        //文字内容切换替换
        public void Text_TishiMethod(int Index)
        {
            // Maps step 1, 2 or 3 to entry 0, 1 or 2 of both Star_Tishi and Star_ZhijiPingzhuang,
            // and other values change nothing. SLPModelManager sends 1 on entering the making
            // page, then 2 and 3 as clips finish.
            switch (Index)
            {
                case 1:
                    Text_Tishi.text = Star_Tishi[0];
                    Text_Zhizuofangfa.text = "　　" + Star_ZhijiPingzhuang[0];
                    break;
                case 2:
                    Text_Tishi.text = Star_Tishi[1];
                    Text_Zhizuofangfa.text = "　　" + Star_ZhijiPingzhuang[1];
                    break;
                case 3:
                    Text_Tishi.text = Star_Tishi[2];
                    Text_Zhizuofangfa.text = "　　" + Star_ZhijiPingzhuang[2];
                    break;

            }
        }

        /// <summary>
        /// Shows the type page, then has the manager turn the model and move touch rotation onto
        /// its parts.
        /// </summary>
        private void LeixingOnClick()
        {
            String_Qiehuan(SLPType.类型页面);
            SLPModelManager.Instance.Leixing();
        }

        /// <summary>
        /// Opens the making page, starts the manager's making sequence and shows the step window
        /// with sprite 0.
        /// </summary>
        private void ZZFZOnClick()
        {
            String_Qiehuan(SLPType.制作方法);
            SLPModelManager.Instance.ModelLeixing(SLPType.制作方法);
            Ima_Window.SetActive(true);
            Imag_Chi.sprite = sprite[0];
        }

        /// <summary>
        /// Returns to the start page, restores variant 1 and resets the manager's step state and
        /// layout.
        /// </summary>
        private void UIInitialize()
        {
            Show();
            SLPModelManager.Instance.ModelLeixing(SLPType.类型1);
            SLPModelManager.Instance.ModelInitialize();
        }

        /// <summary>
        /// Steps 1 to 5 show sprites 1 to 5, and step 6 closes the window instead, so sprite needs
        /// six entries.
        /// </summary>
        public void Imag_CZ(int Index)
        {
            switch (Index)
            {
                case 1:
                    Imag_Chi.sprite = this.sprite[1];
                    break;
                case 2:
                    this.Imag_Chi.sprite = this.sprite[2];
                    break;
                case 3:
                    this.Imag_Chi.sprite = this.sprite[3];
                    break;
                case 4:
                    this.Imag_Chi.sprite = this.sprite[4];
                    break;
                case 5:
                    this.Imag_Chi.sprite = this.sprite[5];
                    break;
                case 6:
                    this.Ima_Window.SetActive(false);
                    break;


            }
        }


    }
}
