/*
 * Controls the lock screen. Start wires the buttons and subscribes to three lockbase events that
 * set the next button and title, the demo text and the replay button. In the demo, nextLevelBtn's
 * label doubles as state. Normal mode shows the piece tray. Back and replay reset LockManager,
 * lockbase and the first two tiles' name sequences. ChangedPanel shows every panel whose panelName
 * matches and hides the rest.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;
namespace DALVIDOR
{
    /// <summary>
    /// 鲁班锁UI面板
    /// </summary>

    [Serializable]
    public struct LockPanel
    {
        /// <summary>
        /// A named panel group that ChangedPanel shows or hides by comparing this name.
        /// </summary>
        public string panelName; //面板名称
        public Text mainTxt;           //描述的文本
        public Text tipsTxt;                //提示
        public GameObject panel;            //面板
        public void Show()
        {
            panel.SetActive(true);
        }
        public void Hide()
        {
            panel.SetActive(false);
        }
    }

    public class LockUIPnael : MonoBehaviour
    {
        public Button demoBtn;
        public Button normalBtn;
        public Button nextLevelBtn;
        public LockPanel[] lockPanels;
        public Text titleTxt;

        public Button backBtn;

        public LockUIMoldelPanel modelPanel;

        public Button onceBtn;

        /// <summary>
        /// Saved in Start so OnBackButtonClick can undo the fade started by NormalButtonClick.
        /// </summary>
        private float titleAlpha;

        void Start()
        {
            titleAlpha = titleTxt.color.a;
            backBtn.gameObject.SetActive(false);
            demoBtn.onClick.AddListener(DemoButtonClick);
            normalBtn.onClick.AddListener(NormalButtonClick);
            backBtn.onClick.AddListener(OnBackButtonClick);
            nextLevelBtn.onClick.AddListener(NextLevelButtonClick);
            // LockManager.Instance.lockbase must already exist when this Start runs.
            LockManager.Instance.lockbase.nextButtonState += NextButtonStateChanged;
            LockManager.Instance.lockbase.demoMainText += ChangedDemoTestMainText;
            LockManager.Instance.lockbase.finished += ShowFinishUI;

            onceBtn.onClick.AddListener(ReOnceEvent);
        }

        private void ReOnceEvent()
        {
            // Order matters: data is reset, tile names are rewound, the normal test restarts, and
            // Hide runs before Show so that the tile handlers are removed before they are added
            // again.
            LockManager.Instance.ResetAssembleModelData(true);
            LockManager.Instance.lockbase.ResetData();
            // Only the first two tiles are rewound, so the tray needs at least two items.
            modelPanel.items[0].ResetName();
            modelPanel.items[1].ResetName();
            LockManager.Instance.lockbase.NormalTest();
            modelPanel.Hide();
            modelPanel.Show();
            HideFinishUI();
        }

        public void Show()
        {
            gameObject.SetActive(true);
        }

        private void ShowFinishUI()
        {
            onceBtn.gameObject.SetActive(true);
        }
        private void HideFinishUI()
        {
            onceBtn.gameObject.SetActive(false);
        }
        public void ChangedDemoTestMainText(string _str)
        {
            switch (_str)
            {
                // Each case writes the description into lockPanels[1] and sends playAniClip with
                // an index from 0 to 3 to the "UIinterface" object; DontRequireReceiver keeps a
                // missing handler from raising an error.
                case "介绍":
                    lockPanels[1].mainTxt.text = "　　这是一款用十八根长短一样的木块组成的鲁班锁。" +
                        "其中有17根木块我们称为A木块，另外只有1根木块少了一边的小圆木柱，我们称为B木块，整理好小木块，看看如何能组装成严丝合缝的十八根吧！";
                    GameObject.Find("UIinterface").SendMessage("playAniClip", 0, SendMessageOptions.DontRequireReceiver);
                    break;
                case "拼装":
                    lockPanels[1].mainTxt.text = "　　根据每种木块内部的凹凸结构不同，要将木块巧妙的交叉，用一种咬合的方式把木块垂直相交，最后牢牢的固定在一起。";
                    // Clip 1 is requested only when the audio player does not already hold it, so
                    // repeated calls do not restart it.
                    if (GameObject.Find("UIinterface").GetComponent<PeiYinAudioManager>().audioPlayer.clip != GameObject.Find("UIinterface").GetComponent<PeiYinAudioManager>().anuclips[1].ac)
                    {
                        GameObject.Find("UIinterface").SendMessage("playAniClip", 1, SendMessageOptions.DontRequireReceiver);
                    }
                    break;
                case "成功":
                    lockPanels[1].mainTxt.text = "　　我们成功组装出了严丝合缝的十八根！\n　　组装需要动脑筋，拆解也不容易，仔细观察试试看。";
                    GameObject.Find("UIinterface").SendMessage("playAniClip", 2, SendMessageOptions.DontRequireReceiver);
                    break;
                case "拆解":
                    lockPanels[1].mainTxt.text = "　　所有的木块长短相同，只有一根木块的结构微微不同。我们可在这几个竖着的木块中点击尝试上下左右移动，找到B木块位置，点击移动，使其它木块可以活动，之后所有木块将全部轻松拆解。";
                    GameObject.Find("UIinterface").SendMessage("playAniClip", 3, SendMessageOptions.DontRequireReceiver);
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// 下一个关卡
        /// </summary>
        private void NextLevelButtonClick()
        {
            backBtn.gameObject.SetActive(true);
            // The label text serves as state: "完成" restarts the demo and resets the button, and
            // any other label advances one level.
            if (nextLevelBtn.transform.GetComponentInChildren<Text>().text == "完成")//按钮为完成的话
            {
                LockManager.Instance.lockbase.OnceDomeTest();
                NextButtonStateChanged(false, "下一步", "拆装演示");

            }
            else//没有完成则进入下一个测试
            {
                LockManager.Instance.lockbase.NextLevel();
            }
        }
        /// <summary>
        /// 返回
        /// </summary>
        private void OnBackButtonClick()//返回按钮
        {
            ChangedPanel("首页");
            // The running fade is killed first; otherwise it would keep overwriting the alpha
            // restored on the next line.
            titleTxt.DOKill();
            titleTxt.color = new Color(titleTxt.color.r, titleTxt.color.g, titleTxt.color.b, titleAlpha);
            HideFinishUI();
            modelPanel.Hide();
            backBtn.gameObject.SetActive(false);
            LockManager.Instance.lockbase.ChangedMaterial(0);
            LockManager.Instance.ResetAssembleModelData(false);
            LockManager.Instance.lockbase.ResetData();
            modelPanel.items[0].ResetName();
            modelPanel.items[1].ResetName();
        }

        /// <summary>
        /// 正常测试
        /// </summary>
        private void NormalButtonClick()
        {
            backBtn.gameObject.SetActive(true);
            titleTxt.DOFade(0, 1.5f);
            ChangedPanel("简单拆装");
            LockManager.Instance.lockbase.NormalTest();
            modelPanel.Show();
           
        }

        /// <summary>
        /// 跳转演示关卡
        /// </summary>
        private void DemoButtonClick()
        {
            titleTxt.text = "拆装演示";
            backBtn.gameObject.SetActive(true);
            LockManager.Instance.lockbase.DemoTest();
            ChangedPanel("拆装演示");
            NextButtonStateChanged(false, "下一步", "拆装演示");
        }





        /// <summary>
        /// 下一个按钮状态被修改
        /// </summary>
        /// <param name="_flag"></param>
        /// <param name="_btnStr"></param>
        /// <param name="_title"></param>
        public void NextButtonStateChanged(bool flag, string _btnStr, string _title)
        {
            nextLevelBtn.interactable = flag;
            nextLevelBtn.transform.GetComponentInChildren<Text>().text = _btnStr;
            titleTxt.text = _title;
        }
        /// <summary>
        /// 改变ui面板
        /// </summary>
        /// <param name="_name"></param>
        public void ChangedPanel(string _name)
        {
            // Panels are matched by exact name; if none match, all of them end up hidden.
            for (int i = 0; i < lockPanels.Length; i++)
            {
                if (lockPanels[i].panelName == _name)
                {
                    lockPanels[i].Show();
                }
                else
                {
                    lockPanels[i].Hide();
                }
            }

        }
    }
}
