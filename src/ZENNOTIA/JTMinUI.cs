/*
 * Runs the step-by-step 拆装演示 sequence and the retry and reset buttons on top of JTMinUIBase's page
 * switching, and passes each action to JTMondelManager.Instance. ShowPage wires the listeners and
 * starts rotation before base.ShowPage fills the page table and calls OnBackEvent, which resets
 * the model. Index is the state shared by the 下一步 clicks and SetPageInfo: each click plays step
 * Index+1, then shows the text at the advanced Index.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace ZENNOTIA
{
    public class JTMinUI : JTMinUIBase
    {
        public Text Text_Wancheng;
        public GameObject RecttransForm;
        public Button[] btn1;
        public bool IsRotate;
        public int Index;
        public Button Btn_Zailaiyichi;

        private void Update()
        {
            // Rotation happens once per frame, so its speed follows the frame rate.
            if (IsRotate)
            {
                JTMondelManager.Instance.Yanshi();
            }
        }

        public void Event()
        {
            // Listeners are removed first because ShowPage calls this on every opening; otherwise
            // handlers would stack and one click would advance several steps.
            btn_Xiayibu.onClick.RemoveAllListeners();
            btn_Xiayibu.onClick.AddListener(Btn_XiaOnClick);

            //又来一次
            Btn_Zailaiyichi.onClick.RemoveAllListeners();
            Btn_Zailaiyichi.onClick.AddListener(ZailaiyichiOnClick);
        }

        //又一次点击
        public void ZailaiyichiOnClick()
        {
            JTMondelManager.Instance.ZaiOnClick();
            ZailaiyichiFalse(false);
        }

        //是否又来一次的按钮
        public void ZailaiyichiFalse(bool IsZai)
        {
            Btn_Zailaiyichi.gameObject.SetActive(IsZai);
        }

        public void Btn_XiaOnClick()
        {
            // For example, Index 3 plays 第4步, then Index becomes 4 and text entry 4 shows, so the
            // 拆装演示 page needs at least 13 entries. Values outside 0 to 12 play nothing but still
            // advance.
            switch (Index)
            {
                case 0:
                    JTMondelManager.Instance.Caizhuang(ModelType.第1步);
                    break;
                case 1:
                    JTMondelManager.Instance.Caizhuang(ModelType.第2步);
                    break;
                case 2:
                    JTMondelManager.Instance.Caizhuang(ModelType.第3步);
                    break;
                case 3:
                    JTMondelManager.Instance.Caizhuang(ModelType.第4步);
                    break;
                case 4:
                    JTMondelManager.Instance.Caizhuang(ModelType.第5步);
                    break;
                case 5:
                    JTMondelManager.Instance.Caizhuang(ModelType.第6步);
                    break;
                case 6:
                    JTMondelManager.Instance.Caizhuang(ModelType.第7步);
                    break;
                case 7:
                    JTMondelManager.Instance.Caizhuang(ModelType.第8步);
                    break;
                case 8:
                    JTMondelManager.Instance.Caizhuang(ModelType.第9步);
                    break;
                case 9:
                    JTMondelManager.Instance.Caizhuang(ModelType.第10步);
                    break;
                case 10:
                    JTMondelManager.Instance.Caizhuang(ModelType.第11步);
                    break;
                case 11:
                    Text_Wancheng.text = "完成";
                    JTMondelManager.Instance.Caizhuang(ModelType.第12步);
                    break;
                case 12:
                    JTMondelManager.Instance.Caizhuang(ModelType.第13步);
                    Text_Wancheng.text = "下一步";
                    btn_Xiayibu.interactable = false;
                    // -1 makes the increment below wrap to 0. The button stays disabled until the
                    // manager re-enables it after 组装演示 plays.
                    Index = -1;
                    break;
            }
            Index++;
            SetPageInfo(JTMType.拆装演示, Index);
        }

        public override void OnBackEvent()
        {
            base.OnBackEvent();
            // After the base shows the knowledge page, the button, model, counter, label and retry
            // button return to their start state.
            btn_Xiayibu.interactable = false;
            JTMondelManager.Instance.Initialize();
            Index = 0;
            Text_Wancheng.text = "下一步";
            IsRotate = true;
            ZailaiyichiFalse(false);
        }

        //点击拆装演示按钮
        public override void OnExperimentEvent()
        {
            base.OnExperimentEvent();
            // Lets the manager's Update rewind 运行动画 and play 组装演示; Index keeps its previous value.
            JTMondelManager.Instance.ZuzhuangYanshi(true);
        }

        //点击简单拆装按钮
        public override void OnPrincipleEvent()
        {
            base.OnPrincipleEvent();
            JTMondelManager.Instance.Pingzhuang();
        }

        public override void ShowPage()
        {
            Event();
            IsRotate = true;
            JTMondelManager.Instance.OnAnimation();
            base.ShowPage();
        }

        public override void HidePage()
        {
            base.HidePage();
        }

        public override void SetPageInfo(JTMType _pageType, int _index)
        {
            base.SetPageInfo(_pageType, _index);
        }

        public void Assembly(float Fla, float Speed)
        {
            // Moves to local X Fla over Speed seconds, then shakes each btn1 button for 0.6 s with
            // strength 100 on X. Callers pass 2000 to move it out and 0 to bring it back.
            RecttransForm.transform.DOLocalMoveX(Fla, Speed).SetEase(Ease.Linear).OnComplete(() =>
            {
                for (int i = 0; i < btn1.Length; i++)
                {
                    btn1[i].transform.DOShakePosition(0.6f, new Vector3(100, 0, 0), 10, 90, false, true);
                }
            });
        }

        private void ide()//动画相关
        {
            for (int i = 0; i < btn1.Length; i++)
            {
                btn1[i].transform.DOShakePosition(0.6f, new Vector3(100, 0, 0), 10, 90, false, true);
            }
        }

    }
}
