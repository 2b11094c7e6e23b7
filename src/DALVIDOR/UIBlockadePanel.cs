/*
 * Same page flow as the ClosedSelfLock panel, driven by a Blockade instead. The lock's showNext
 * here carries no index, and every notice advances uiItems[0]; OnceEvent rewinds only that item
 * while BackClickEvent rewinds items 0 and 1, so assUIPanel.uiItems needs at least two entries.
 * Demo handlers are subscribed on demo start and removed on back, and free assembly starts from
 * NormalClickEvent.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace DALVIDOR
{
    public class UIBlockadePanel : LockPanelBase
    {
        [Space(30)]
        public Blockade block;

        void Start()
        {
            block.showNext += ModelUIShowNextName;
            finishUI.onceEvent += OnceEvent;
        }

        /// <summary>
        /// Raised by finishUI.onceEvent; restarts free assembly with the first item's names
        /// rewound.
        /// </summary>
        void OnceEvent()
        {
            ShowModelPanel();
            assUIPanel.uiItems[0].ResetModelName();
            block.NromalMake();
        }

        //显示下一个模型名称
        public void ModelUIShowNextName()
        {
            assUIPanel.uiItems[0].NextModelName();

        }


        /// <summary>
        /// Unsubscribing here pairs with DomeClickEvent; ResetData on the lock runs last, after the
        /// UI is back on 首页.
        /// </summary>
        public override void BackClickEvent()
        {
            base.BackClickEvent();
            HideFinishUI();
            HideModelPanel();
            assUIPanel.uiItems[0].ResetModelName();
            assUIPanel.uiItems[1].ResetModelName();


            backBtn.gameObject.SetActive(false);
            block.nextButtonState -= NextButtonStateChanged;
            block.demoMainText -= ChangedDemoTestMainText;
            ChangedPage("首页");
            block.ResetData();
        }


        /// <summary>
        /// Stage keys map to panels[1] text and voice clip indexes: 介绍 0, 拼装 1, 成功 2, 拆解 3. Unknown
        /// keys leave both unchanged.
        /// </summary>
        public override void ChangedDemoTestMainText(string _str)
        {
            base.ChangedDemoTestMainText(_str);
            if (_str == "介绍")
            {
               
                panels[1].mainTxt.text = "\u3000\u3000这款鲁班锁，它名叫笼中取宝，顾名思义木块中间藏有一颗宝贝珠子。一共有12根木块，其中A木块11根、B木块1根，整理好小木块，看看如何能组装成严丝合缝的立方体，并把珠子放进笼子里吧！";
                GameObject.Find("UIinterface").SendMessage("playAniClip", 0, SendMessageOptions.DontRequireReceiver);
                return;
            }
            if (_str == "拼装")
            {
                panels[1].mainTxt.text = "\u3000\u3000根据每种木块内部的凹凸结构不同，要将木块巧妙的交叉，用一种咬合的方式把木块垂直相交，最后牢牢的固定在一起。";
                // 拼装 can arrive repeatedly; clip 1 is sent only when the player's current clip is
                // not anuclips[1].ac.
                if (GameObject.Find("UIinterface").GetComponent<PeiYinAudioManager>().audioPlayer.clip != GameObject.Find("UIinterface").GetComponent<PeiYinAudioManager>().anuclips[1].ac)
                    GameObject.Find("UIinterface").SendMessage("playAniClip", 1, SendMessageOptions.DontRequireReceiver);
                return;
            }
            if (_str == "成功")
            {
                panels[1].mainTxt.text = "\u3000\u3000我们成功组装出了严丝合缝的笼中取宝！\n\u3000\u3000组装需要动脑筋，拆解也不容易，仔细观察试试看。";
                GameObject.Find("UIinterface").SendMessage("playAniClip", 2, SendMessageOptions.DontRequireReceiver);
                return;
            }
            if (_str == "拆解")
            {
                panels[1].mainTxt.text = "\u3000\u3000所有的木块长短相同，只有一根木块的结构微微不同，我们可在这些木块中点击尝试移动，当找到B木块位置点击移动成功后，其它木块就可以活动了，所有木块将全部轻松拆解。";            
                GameObject.Find("UIinterface").SendMessage("playAniClip", 3, SendMessageOptions.DontRequireReceiver);
                return;
            }
        }

        /// <summary>
        /// nextLevelBtn starts disabled; the Blockade enables and labels it through the
        /// nextButtonState subscription.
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
            // Label text decides the action: 完成 ends one demo pass via OnceDemoTest and resets the
            // button; other labels call NextLevel.
            if (nextLevelBtn.transform.GetComponentInChildren<Text>().text=="完成")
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

        /// <summary>
        /// Opens 简单拆装, starts free assembly, shows the back button and part panel, and fades the
        /// title out over 1.5 s.
        /// </summary>
        public override void NormalClickEvent()
        {
            base.NormalClickEvent();
            ChangedPage("简单拆装");
            block.NromalMake();
            backBtn.gameObject.SetActive(true);
            titleTxt.DOFade(0, 1.5f);
            assUIPanel.Show();
        }

        public override void Show()
        {
            base.Show();
        }
    }
}
