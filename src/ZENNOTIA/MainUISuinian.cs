/*
 * Forwards button clicks and page-mode events to the Suinian_ModelManager singleton and animates
 * its own panels with DOTween. IndexJia is the shared step counter: the add and subtract handlers
 * move it, send the matching WaterOperationStep, and enable or disable the two buttons at the ends
 * of the 1–4 range. RecttransForm is hidden by sliding it to local x 2000 and shown by sliding it
 * back to 0, while wancheng scales between zero and one.
 */
using DG.Tweening;
using jixie;
using UnityEngine;
using UnityEngine.UI;

namespace ZENNOTIA
{
    public class MainUISuinian : UIBaseMachine
    {
        /// <summary>
        /// Assigned in Awake only when still null, so the first instance to wake keeps the slot;
        /// outside code reaches pingzhuangComplete through it.
        /// </summary>
        public static MainUISuinian Instance;

        //加水计数
        public int IndexJia = 0;


        public Button Btn_Jia;
        public Button Btn_Jian;


        public Button Btn_zanting;


        public Button Btn_zhijizhuzhuang;
        public Button pingzhuangBtn;
        public Button pzCsBtn;
        public Text text_donghua;

        public GameObject pingzhuang;

        public GameObject RecttransForm;

        public GameObject wancheng;

        public Button[] btn1;
        /// <summary>
        /// Tracks which action btn_zanting performs next: true means the next click stops the
        /// animation.
        /// </summary>
        private bool isPlay = true;

        void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
        }


        private void AddEvent()
        {
            // Each pair clears listeners before adding one, so calling ShowPage again leaves one
            // handler per button instead of stacking duplicates; pzCsBtn gets the same reset as
            // the back event.
            Btn_Jia.onClick.RemoveAllListeners();
            Btn_Jia.onClick.AddListener(JiashuiOnClick);

            Btn_Jian.onClick.RemoveAllListeners();
            Btn_Jian.onClick.AddListener(JianshuiOnClick);

            Btn_zanting.onClick.RemoveAllListeners();
            Btn_zanting.onClick.AddListener(btn_zanting);

            Btn_zhijizhuzhuang.onClick.RemoveAllListeners();
            Btn_zhijizhuzhuang.onClick.AddListener(btn_zhijizhuzhuang);

            pingzhuangBtn.onClick.RemoveAllListeners();
            pingzhuangBtn.onClick.AddListener(PingzhuangBtn);

            pzCsBtn.onClick.RemoveAllListeners();
            pzCsBtn.onClick.AddListener(OnBackEvent);
        }

        private void PingzhuangBtn()
        {
            Shuinian.ShuinianPlaneController.Instance.OnRestData();
            // The panel leaves for x 2000 in 0.1 s, and only when that finishes does Assembly
            // slide it back to 0 and the He1 model step start.
            RecttransForm.transform.DOLocalMoveX(2000, 0.1f).SetEase(Ease.OutSine).OnComplete(() =>
            {
                Assembly();
                Suinian_ModelManager.Instance.PingZhuangModel("He1", 0);
            });

            // Runs alongside the slide, hiding wancheng until pingzhuangComplete scales it up
            // again.
            wancheng.transform.DOScale(new Vector3(0, 0, 0), 0.5f);
            Suinian_ModelManager.Instance.rotationallock(true);
        }


        public void pingzhuangComplete()
        {
            Suinian_ModelManager.Instance.piangzhuangAccomplis();
            wancheng.SetActive(true);
            // backBtn is re-enabled only when the grow tween ends: 0.7 s delay plus 1 s duration,
            // about 1.7 s after this call.
            wancheng.transform.DOScale(new Vector3(1f, 1f, 1f), 1f).SetDelay(0.7f).OnComplete(() =>
            {
                backBtn.interactable = true;
            });
        }


        /// <summary>
        /// 暂停动画 
        /// </summary>
        private void btn_zanting()
        {
            if (isPlay == true)
            {
                Suinian_ModelManager.Instance.zuzhuangStop();
                // The label is swapped so it names the action the next click will perform.
                text_donghua.text = "播放动画";
                isPlay = false;
            }
            else
            {
                // Resuming replays through PlayInvoke with Assembly as its callback, the same call
                // OnPrincipleEvent makes.
                Suinian_ModelManager.Instance.PlayInvoke("Caifeng", 1f, Assembly);
                text_donghua.text = "暂停动画";
                isPlay = true;
            }
        }


        /// <summary>
        ///自适应模型  
        /// </summary>
        private void Assembly()
        {
            pingzhuang.SetActive(false);
            RecttransForm.transform.DOLocalMoveX(0, 0.5f).SetEase(Ease.OutSine).OnComplete(() =>
            {
                for (int i = 0; i < btn1.Length; i++)
                {
                    // Shake for 0.6 s with strength 100 on x only, vibrato 10, randomness 90, no
                    // snapping and a fade-out, so each button jiggles sideways once the panel is
                    // in place.
                    btn1[i].transform.DOShakePosition(0.6f, new Vector3(100, 0, 0), 10, 90, false, true);
                }
            });
        }

        /// <summary>
        /// 直接组装
        /// </summary>
        private void btn_zhijizhuzhuang()
        {
            // Same steps as Assembly, with zhijiPingzhuang called between hiding pingzhuang and
            // the slide-in.
            pingzhuang.SetActive(false);
            Suinian_ModelManager.Instance.zhijiPingzhuang();
            RecttransForm.transform.DOLocalMoveX(0, 0.5f).SetEase(Ease.OutSine).OnComplete(() =>
            {
                for (int i = 0; i < btn1.Length; i++)
                {
                    btn1[i].transform.DOShakePosition(0.6f, new Vector3(100, 0, 0), 10, 90, false, true);
                }
            });
        }

        /// <summary>
        /// 加水按钮
        /// </summary>
        private void JiashuiOnClick()
        {
            // Example: at 3 a click makes it 4, sends step 4 and disables Btn_Jia, so this button
            // cannot take the count past 4; reaching 2 enables Btn_Jian.
            IndexJia++;
            switch (IndexJia)
            {
                case 1:
                    Suinian_ModelManager.Instance.WaterOperationStep(1);
                    break;
                case 2:
                    Btn_Jian.interactable = true;
                    Suinian_ModelManager.Instance.WaterOperationStep(2);
                    break;
                case 3:
                    Suinian_ModelManager.Instance.WaterOperationStep(3);
                    break;
                case 4:
                    Suinian_ModelManager.Instance.WaterOperationStep(4);
                    Btn_Jia.interactable = false;
                    break;
            }
        }

        /// <summary>
        /// 减水按钮
        /// </summary>
        private void JianshuiOnClick()
        {
            // Example: from 4 a click gives 3, sends step 3 and re-enables Btn_Jia; reaching 1
            // disables Btn_Jian. Values outside 1–4 change the count but match no case.
            IndexJia--;
            switch (IndexJia)
            {
                case 1:
                    Btn_Jian.interactable = false;
                    Suinian_ModelManager.Instance.WaterOperationStep(1);
                    break;
                case 2:
                    Suinian_ModelManager.Instance.WaterOperationStep(2);
                    break;
                case 3:
                    Suinian_ModelManager.Instance.WaterOperationStep(3);
                    Btn_Jia.interactable = true;
                    break;
                case 4:
                    Suinian_ModelManager.Instance.WaterOperationStep(4);
                    break;
            }
        }


        public override void ShowPage()
        {
            base.ShowPage();
            AddEvent();
        }

        public override void OnExperimentEvent()
        {
            base.OnExperimentEvent();
            // Starts at step 1, the lowest, so subtracting is disabled.
            IndexJia = 1;
            Suinian_ModelManager.Instance.WaterOperation();
            Btn_Jian.interactable = false;
        }

        public override void OnStructEvent()
        {
            base.OnStructEvent();
            Suinian_ModelManager.Instance.ModelJieGou(true);
        }

        public override void HidePage()
        {
            base.HidePage();
        }

        public override void OnPrincipleEvent()
        {
            base.OnPrincipleEvent();
            Suinian_ModelManager.Instance.ZhuzhuangInitialize(false);
            Suinian_ModelManager.Instance.PlayInvoke("Caifeng", 1f, Assembly);
        }

        public override void OnBackEvent()
        {
            base.OnBackEvent();
            // Resets the counter and the model, moves the panel off-screen without the Assembly
            // follow-up used in PingzhuangBtn, and shows pingzhuang again.
            IndexJia = 1;
            Suinian_ModelManager.Instance.ModelInitialize();
            Suinian_ModelManager.Instance.ModelJieGou(false);
            Suinian_ModelManager.Instance.ZhuzhuangInitialize(true);
            RecttransForm.transform.DOLocalMoveX(2000, 0.1f).SetEase(Ease.OutSine);
            pingzhuang.SetActive(true);
            wancheng.transform.DOScale(new Vector3(0, 0, 0), 0.5f);
            Shuinian.ShuinianPlaneController.Instance.OnRestData();
            Suinian_ModelManager.Instance.rotationallock(true);
            Btn_Jia.interactable = true;
            Btn_Jian.interactable = true;
        }
    }
}
