/*
 * Drives the UI for the ClosedSelfLock puzzle on top of LockPanelBase, switching among the 首页, 演示
 * and 简单拆装 pages. Start subscribes to the lock's showNext and the finish UI's onceEvent and
 * initialises ClosedSelfModelOrder. Demo mode subscribes to nextButtonState and demoMainText and
 * BackClickEvent unsubscribes them, so each demo start must be matched by a back before the next
 * one or the handlers run twice. Free assembly starts through NormalClickEvent and restarts from
 * OnceEvent.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

namespace DALVIDOR
{
    public class ClosedLockUIPanel : LockPanelBase
    {
        [Space(30)]
        public ClosedSelfLock block;
        void Start()
        {
            block.showNext += ModelUiShowNextName;
            finishUI.onceEvent += OnceEvent;
            ClosedSelfModelOrder.InitData();
        }
        /// <summary>
        /// Raised by the finish UI: shows the part panel again, rewinds every item's name list and
        /// restarts free assembly.
        /// </summary>
        void OnceEvent()
        {

            ShowModelPanel();
            foreach (var item in assUIPanel.uiItems)
            {
                item.ResetModelName();
            }
            block.NromalMake();
        }


        //显示下一个模型名称
        private void ModelUiShowNextName(int modelNameIndex)
        {
            // modelNameIndex is one-based against ClosedSelfModelOrder: 3 looks up
            // GetModelName(2), while 0 or less leaves the name empty and returns. Every non-null
            // item whose modelNames contains the found name advances, so more than one item can
            // move on.
            string modelName = "";

            if (modelNameIndex > 0)
            {
                modelName = ClosedSelfModelOrder.GetModelName(modelNameIndex - 1);
            }
            if (string.IsNullOrEmpty(modelName))
            {
                return;
            }

            foreach (var item in assUIPanel.uiItems)
            {
                if (item != null && item.modelNames.Contains(modelName))
                {
                    item.NextModelName();
                }
            }

        }


        /// <summary>
        /// Returns to 首页: hides both panels, rewinds all items, hides the back button, drops the
        /// demo subscriptions and asks the lock to reset last.
        /// </summary>
        public override void BackClickEvent()
        {
            base.BackClickEvent();

            HideFinishUI();
            HideModelPanel();
            foreach (var item in assUIPanel.uiItems)
            {
                item.ResetModelName();
            }

            backBtn.gameObject.SetActive(false);
            block.nextButtonState -= NextButtonStateChanged;
            block.demoMainText -= ChangedDemoTestMainText;
            ChangedPage("首页");
            block.ResetData();
        }


        /// <summary>
        /// Maps a demo stage key to the text on panels[1] and to voice clip index 0 to 3, sent by
        /// SendMessage to the object named UIinterface; DontRequireReceiver keeps a missing handler
        /// from raising an error. Keys other than the four listed change nothing.
        /// </summary>
        public override void ChangedDemoTestMainText(string _str)
        {
            base.ChangedDemoTestMainText(_str);
            if (_str == "介绍")
            {
                panels[1].mainTxt.text = "\u3000\u3000这是一款十分经典的封锁。一共有12根木块，其中A木块2根、B木块1根、C木块3根、D木块5根、E木块1根，整理好小木块，看看如何能组装成严丝合缝的封锁吧！";
                GameObject.Find("UIinterface").SendMessage("playAniClip", 0, SendMessageOptions.DontRequireReceiver);
                return;
            }
            if (_str == "拼装")
            {
                panels[1].mainTxt.text = "\u3000\u3000根据每种木块内部的凹凸结构不同，要将木块巧妙的交叉，用一种咬合的方式把木块垂直相交，最后牢牢的固定在一起。";
                // Clip 1 is started only when the audio player is not already holding
                // anuclips[1].ac, so repeated 拼装 notices do not restart it.
                if (GameObject.Find("UIinterface").GetComponent<PeiYinAudioManager>().audioPlayer.clip != GameObject.Find("UIinterface").GetComponent<PeiYinAudioManager>().anuclips[1].ac)
                    GameObject.Find("UIinterface").SendMessage("playAniClip", 1, SendMessageOptions.DontRequireReceiver);
                return;
            }
            if (_str == "成功")
            {
                panels[1].mainTxt.text = "\u3000\u3000我们成功组装出了严丝合缝的封锁！\n\u3000\u3000组装需要动脑筋，拆解也不容易，仔细观察试试看。";
                GameObject.Find("UIinterface").SendMessage("playAniClip", 2, SendMessageOptions.DontRequireReceiver);
                return;
            }
            if (_str == "拆解")
            {
                panels[1].mainTxt.text = "\u3000\u3000D、E木块长短相同，但内部凹凸结构不同。我们可在这几个短木块中点击尝试转动，当找到E木块，点击转动成功，使其它木块可以活动后，所有木块将全部轻松拆解。";
                GameObject.Find("UIinterface").SendMessage("playAniClip", 3, SendMessageOptions.DontRequireReceiver);
                return;
            }
        }

        /// <summary>
        /// The next button stays disabled until the lock reports a state through nextButtonState.
        /// </summary>
        public override void DomeClickEvent()
        {
            base.DomeClickEvent();


            backBtn.gameObject.SetActive(true);
            nextLevelBtn.interactable = false;
            block.nextButtonState += NextButtonStateChanged;
            block.demoMainText += ChangedDemoTestMainText;
            ChangedPage("演示");
            block.DemoTest();
        }

        public override void NextStepClickEvent()
        {
            base.NextStepClickEvent();

            // The button's label doubles as its state: 完成, set through NextButtonStateChanged,
            // runs OnceDemoTest and resets the button to a disabled 下一步 with title 拆装演示; any other
            // label advances with NextLevel.
            if (nextLevelBtn.transform.GetComponentInChildren<Text>().text == "完成")
            {
                block.OnceDemoTest();
                NextButtonStateChanged(false, "下一步", "拆装演示");
            }
            else
            {
                block.NextLevel();
            }
        }

        public override void Hide()
        {
            base.Hide();
        }

        public override void NormalClickEvent()
        {
            base.NormalClickEvent();
            ChangedPage("简单拆装");
            block.NromalMake();
            backBtn.gameObject.SetActive(true);
            // Fades only the title text's alpha to 0 over 1.5 s; the text itself is kept.
            titleTxt.DOFade(0, 1.5f);
            assUIPanel.Show();
        }

        public override void Show()
        {
            base.Show();
        }
    }
}
