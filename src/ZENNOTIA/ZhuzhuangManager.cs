/*
 * Runs an assembly demo and a do-it-yourself assembly mode. PlayInvoke plays a clip, stores one
 * callback and, after the clip's length, calls AnimCallBack. That plays "Caifeng" backwards, and
 * 2.1 s later CallBack swaps ModelZhuzhuang[0] for [1], applies the transparent material and runs
 * the callback. The manual path rewinds "组装动画", and Update waits for it to stop before sliding
 * RecttransForm in. piangzhuangAccomplis bounces the model and fires pzFinisd, which Start wires
 * to pingzhuangComplete. ZhuzhuangInitialize resets everything, and it and AnimStop cancel pending
 * Invoke calls.
 */
namespace ZENNOTIA {
    using UnityEngine;
    using UnityEngine.UI;
    using System;
    using DG.Tweening;
    using UnityEngine.EventSystems;

    public class ZhuzhuangManager : MonoBehaviour {

        [Header("暂停按钮，开始按钮")]
        public Button Btn_Zanting;

        [Header("自己拼装按钮")]
        public Button Btn_ZhijiPingzhuang;

        [Header("拼装动画")]
        public Animation Anim_Donghua;

        [Header("暂停，开始文字")]
        public Text text_donghua;

        [Header("组装模型")]
        public GameObject[] Game_Model;

        [Header("透明模型材质")]
        public Material Mate_Zhuzhuang;

        [Header("模型原本材质")]
        public Material Mate_ModelPlay;

        [Header("组装按钮")]
        public Button[] btn1;

        [Header("组装刚进去界面")]
        public GameObject pingzhuang;

        [Header("组装背景图")]
        public GameObject RecttransForm;

        [Header("组装模型")]
        public GameObject[] ModelZhuzhuang;

        [Header("完成界面")]
        public GameObject wancheng;

        [Header("再来一次")]
        public Button ZailaiyichiBtn;

        [Header("旋转父物体")]
        public GameObject Game_Main;

        [Header("主模型")]
        public GameObject ModelPlay;

        private bool isZuzhuang;
        /// <summary>
        /// Starts true. Each ZantingOnClick flips it between paused and playing.
        /// </summary>
        private bool isPlay = true;
        
        /// <summary>
        /// While true, every mouse press in Update re-decides whether model rotation is allowed.
        /// </summary>
        public bool IsRotation = false;

        /// <summary>
        /// Holds one callback. Each PlayInvoke overwrites it.
        /// </summary>
        public Action aCallBack;

        public delegate void PinzhuangFinish();
        public PinzhuangFinish pzFinisd;
        // Use this for initialization
        void Start() {
            Btn_Zanting.onClick.AddListener(ZantingOnClick);
            Btn_ZhijiPingzhuang.onClick.AddListener(btn_zhijizhuzhuang);
            ZailaiyichiBtn.onClick.AddListener(PingzhuangBtn);
            // Start subscribes pingzhuangComplete, so pzFinisd() in piangzhuangAccomplis ends
            // there.
            pzFinisd += pingzhuangComplete;
        }
        /// <summary>
        /// 动画停止
        /// </summary>
        void AnimStop() {
            // CancelInvoke drops both pending AnimCallBack and CallBack, so the stored callback
            // will not run. Speed 0 freezes the clip on its current frame.
            CancelInvoke();
            Anim_Donghua["组装动画"].speed = 0;
        }
        /// <summary>
        /// 再来一次按钮事件
        /// </summary>
        void PingzhuangBtn() {
            LGSC.LGSCPlaneController.Instance.OnRestData ();
            // Slides the background off to x 2000 in 0.1 s. Only then does Assembly slide it back
            // and shake the buttons, and the transparent material is re-applied.
            RecttransForm.transform.DOLocalMoveX(2000, 0.1f).SetEase(Ease.Linear).OnComplete(() =>
            {
                Assembly();
                ZhuzhuangZaiLaiyichi();
            });
            wancheng.transform.DOScale(new Vector3(0,0,0), 0.5f);
            rotationallock(true);
        }
        /// <summary>
        /// 暂停播放动画
        /// </summary>
        public virtual void ZantingOnClick() {
            if (isPlay) {
                AnimStop();
                text_donghua.text = "播放动画";
                isPlay = false;
                return;
            }
            else {
                // Resuming schedules AnimCallBack after the full clip length again, however far
                // the clip had run before the pause.
                PlayInvoke("组装动画", 1, Assembly);
                text_donghua.text = "暂停动画";
                isPlay = true;
            }
        }
        /// <summary>
        /// 开始拼装按钮
        /// </summary>
        private void btn_zhijizhuzhuang() {
            pingzhuang.SetActive(false);
            zhijiPingzhuang();
        }
        //拼装完成回调活动
        public void pingzhuangComplete() {
            rotationallock(false);
            wancheng.SetActive(true);
            IsRotation = false;
            // wancheng scales in over 1 s after a 0.7 s delay. Only then is the back button,
            // disabled in piangzhuangAccomplis, re-enabled.
            wancheng.transform.DOScale(new Vector3(1, 1, 1), 1).SetDelay(0.7f).OnComplete(() =>
            {
                LGSCMainUIManager.Instance.backBtn.interactable = true;
            });
        }
        public void piangzhuangAccomplis () {
            LGSCMainUIManager.Instance.backBtn.interactable = false;
            // Shrinks to 0.8 over 0.3 s, then returns to 1 over 0.4 s with an OutBack overshoot of
            // 8. Only after that does it fire pzFinisd.
            ModelZhuzhuang[1].transform.DOScale (new Vector3 (0.8f, 0.8f, 0.8f), 0.3f).OnComplete (() => {
                ModelZhuzhuang[1].transform.DOScale (new Vector3 (1f, 1f, 1f), 0.4f).SetEase(Ease.OutBack, 8f).OnComplete (()=> {
                    pzFinisd();
                });
            });
        }
        /// <summary>
        /// /组装时锁定是否能旋转模型
        /// </summary>
        /// <param name="isXuanzhuan"></param>
        public void rotationallock(bool isXuanzhuan) {
            // Game_Main must carry LeanTouchRotateX. Passing false locks rotation.
            Game_Main.GetComponent<LeanTouchRotateX>().enabled = isXuanzhuan;
        }
        public void Assembly() {
            pingzhuang.SetActive(false);
            IsRotation = true;
            // After the 0.5 s slide, each button shakes for 0.6 s with a strength of 100 on x, a
            // vibrato of 10 and a randomness of 90, and fades out.
            RecttransForm.transform.DOLocalMoveX(0, 0.5f).SetEase(Ease.Linear).OnComplete(() => {
                for (int i = 0; i < btn1.Length; i++) {
                    btn1[i].transform.DOShakePosition(0.6f, new Vector3(100, 0, 0), 10, 90, false, true);
                }
            });
        }

        public void PlayAni(string _Name, float _speed) {
            Anim_Donghua.Play(_Name);
            Anim_Donghua[_Name].speed =_speed;
        }
        //带回调
        public void PlayInvoke(string _Name, float _speed, Action _callback) {
            PlayAni(_Name, _speed);
            aCallBack = _callback;
            // Invoke goes by method name, and the delay is the clip length in seconds. It matches
            // the playback time only at speed 1.
            Invoke("AnimCallBack", Anim_Donghua[_Name].length);
        }
        //开盖结束后播放动画
        void CallBack() {
            ModelZhuzhuang[0].SetActive(false);
            ModelZhuzhuang[1].SetActive(true);
            for (int i = 0; i < Game_Model.Length; i++) {
                Game_Model[i].GetComponent<MeshRenderer>().material = Mate_Zhuzhuang;
            }
            aCallBack();
        }
        //开盖播放
        void AnimCallBack() {
            // Starting at the clip's end with speed -3 plays "Caifeng" backwards at triple speed.
            // CallBack follows 2.1 s later.
            Anim_Donghua["Caifeng"].time = Anim_Donghua["Caifeng"].clip.length;
            Anim_Donghua["Caifeng"].speed = -3;
            Anim_Donghua.Play("Caifeng");
            Invoke("CallBack", 2.1f);
        }
        //组装再来一遍初始化方法
        public void ZhuzhuangInitialize() {
            // Cancels any pending demo callbacks before resetting the objects, the materials and
            // the background position.
            CancelInvoke ();
            LGSC.LGSCPlaneController.Instance.OnRestData ();
            rotationallock(true);
            ModelPlay.SetActive(true);
            ModelZhuzhuang[1].SetActive(false);
            ModelZhuzhuang[0].SetActive(false);
            wancheng.SetActive(false);
            pingzhuang.SetActive(true);
            isZuzhuang = false;
            RecttransForm.transform.DOLocalMoveX(2000, 0.1f).SetEase(Ease.Linear);
            for (int i = 0; i < Game_Model.Length; i++) {
                Game_Model[i].GetComponent<MeshRenderer>().material = Mate_ModelPlay;
            }
        }
        //透明材质
        public void ZhuzhuangZaiLaiyichi() {
            for (int i = 0; i < Game_Model.Length; i++) {
                Game_Model[i].GetComponent<MeshRenderer>().material = Mate_Zhuzhuang;
            }
        }
        public void zhijiPingzhuang() {
            CancelInvoke();
            IsRotation = true;
            // Speed -8 rewinds "组装动画" eight times faster without calling Play. Update treats the
            // clip no longer playing as the end of the rewind, and if it is not playing now, that
            // happens on the next frame.
            Anim_Donghua["组装动画"].speed = -8;
            isZuzhuang = true;
            for (int i = 0; i < Game_Model.Length; i++) {
                Game_Model[i].GetComponent<MeshRenderer>().material = Mate_Zhuzhuang;
            }
        }
        //自己拼装执行方法
        public void Update() {
            if (isZuzhuang) {
                // Runs once per rewind because isZuzhuang is cleared below. It swaps the models
                // and slides in the part buttons as Assembly does.
                if (!Anim_Donghua.IsPlaying("组装动画")) {
                    ModelZhuzhuang[0].SetActive(false);
                    ModelZhuzhuang[1].SetActive(true);
                    RecttransForm.transform.DOLocalMoveX(0, 0.5f).SetEase(Ease.Linear).OnComplete(() => {
                        for (int i = 0; i < btn1.Length; i++) {
                            btn1[i].transform.DOShakePosition(0.6f, new Vector3(100, 0, 0), 10, 90, false, true);
                        }
                    });
                    isZuzhuang = false;
                }
            }
            if (IsRotation == true && Input.GetMouseButtonDown(0)) {
                // A press that starts over a UI element locks rotation, and any other press
                // unlocks it, so taps on buttons do not spin the model.
                if (EventSystem.current.IsPointerOverGameObject()) {
                    Debug.LogError("关闭旋转了吗？");
                    rotationallock(false);
                } else {
                    Debug.LogError("开启旋转了吗？");
                    rotationallock(true);
                }
            }
        }

    }
}
