/*
 * Runs the assembly screen. A demonstration animation can be paused and resumed; after playing it
 * rewinds and slides in the parts panel. A self-assembly mode rewinds the clip quickly and shows
 * the panel once it stops, and there is a completion and retry flow. SMPlaneController calls
 * piangzhuangAccomplis when all parts are placed; that runs two scale tweens and then pzFinisd,
 * which calls pingzhuangComplete to show the completion panel. Timed steps are queued with Invoke
 * by method name, so AnimStop, ZhuzhuangInitialize and zhijiPingzhuang cancel any that are pending
 * before they change state.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using ZENNOTIA;
namespace SM
{
    public class SMZhuzhuangManager : MonoBehaviour
    {
        public delegate void PinzhuangFinish();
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
        public GameObject ModelZhuzhuang;
        [Header("完成界面")]
        public GameObject wancheng;
        [Header("再来一次")]
        public Button ZailaiyichiBtn;
        [Header("旋转父物体")]
        public GameObject Game_Main;//旋转父物体
        [Header("主模型")]
        public GameObject ModelPlay;//主模型
        public GameObject Panl_Mesh;//Mesh显示
        public PinzhuangFinish pzFinisd;
        /// <summary>
        /// True while the demonstration is running, so the next click on the pause button pauses
        /// it.
        /// </summary>
        bool isPlay = true;
        /// <summary>
        /// Set by zhijiPingzhuang and polled in Update until the rewinding clip stops.
        /// </summary>
        bool isZuzhuang;
        public bool IsRotation;
        /// <summary>
        /// Stored by PlayInvoke and run by CallBack once the rewind delay has passed.
        /// </summary>
        public System.Action aCallBack;
        // Start is called before the first frame update
        void Start()
        {
            Btn_Zanting.onClick.AddListener(ZantingOnClick);
            Btn_ZhijiPingzhuang.onClick.AddListener(btn_zhijizhuzhuang);
            ZailaiyichiBtn.onClick.AddListener(PingzhuangBtn);
            pzFinisd += pingzhuangComplete;
        }
        void AnimStop()
        {
            // Cancels a queued AnimCallBack or CallBack, then freezes the clip with speed 0
            // instead of stopping it, so a resume continues from the same frame.
            CancelInvoke();
            Anim_Donghua["组装动画"].speed = 0;
        }

        /// <summary>
        /// 再来一次按钮点击
        /// </summary>
        void PingzhuangBtn()
        {
            // The parts are reset first so they can be placed again before the panel comes back.
            SMPlaneController.Instance.OnRestData();
            
            //界面切回去
            RecttransForm.transform.DOLocalMoveX(2000, 0.1f).SetEase(Ease.Linear).OnComplete(() =>
            {
                Assembly();
                ZhuzhuangZaiLaiyichi();
            });

            wancheng.transform.DOScale(new Vector3(0, 0, 0), 0.5f).OnComplete(() =>
            {
                Panl_Mesh.SetActive(false);
            });
            rotationallock(true);
        }
        public void ZantingOnClick()
        {
            if (isPlay)
            {
                AnimStop();
                text_donghua.text = "播放动画";
                isPlay = false;
            }
            else
            {
                // Resumes at speed 1 and queues AnimCallBack after a full clip length, which
                // rewinds the clip and finally calls Assembly.
                PlayInvoke("组装动画", 1, Assembly);
                text_donghua.text = "暂停动画";
                isPlay = true;
            }
        }
        void btn_zhijizhuzhuang()
        {
            pingzhuang.SetActive(false);
            zhijiPingzhuang();
        }
        /// <summary>
        /// 拼装成功
        /// </summary>
        public void pingzhuangComplete()
        {

            Panl_Mesh.SetActive(true);
            // Touch rotation is turned off while the completion panel is shown.
            rotationallock(false);
            wancheng.SetActive(true);
            IsRotation = false;
            // The panel waits 0.7 s and then grows to full size over 1 s; only after that is the
            // back button usable again.
            wancheng.transform.DOScale(new Vector3(1, 1, 1), 1).SetDelay(0.7f).OnComplete(() =>
            {
                SMMainUI.Instance.backBtn.interactable = true;
            });
        }
        /// <summary>
        /// 拼装完成
        /// </summary>
        public void piangzhuangAccomplis()
        {
            // The back button stays disabled from here until pingzhuangComplete's scale tween
            // ends.
            SMMainUI.Instance.backBtn.interactable = false;
            // The model overshoots to scale 4 in 0.3 s, then settles to 3 in 0.4 s with an OutBack
            // ease of overshoot 8 before the completion delegate runs.
            ModelZhuzhuang.transform.DOScale(new Vector3(4, 4, 4), 0.3f).OnComplete(()=>
            {
                ModelZhuzhuang.transform.DOScale(new Vector3(3,3,3), 0.4f).SetEase(Ease.OutBack,8).OnComplete(()=> 
                {
                    pzFinisd();
                });
            });
        }
        /// <summary>
        /// 主模型旋转解锁
        /// </summary>
        /// <param name="isXuanzhuan"></param>
        public void rotationallock(bool isXuanzhuan)
        {
            // Game_Main must carry a LeanTouchRotateX component, or GetComponent returns null and
            // this line throws.
            Game_Main.GetComponent<LeanTouchRotateX>().enabled = isXuanzhuan;
        }
        public void Assembly()
        {
            pingzhuang.SetActive(false);
            IsRotation = true;
            RecttransForm.transform.DOLocalMoveX(0, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
            {
                for (int i = 0; i < btn1.Length; i++)
                {
                    // Each button shakes on X only, for 0.6 s with strength 100, vibrato 10 and
                    // randomness 90, fading out, to draw attention once the panel has arrived.
                    btn1[i].transform.DOShakePosition(0.6f, new Vector3(100, 0, 0), 10, 90, false, true);
                }
            }); ;
        }
        public void PlayAni(string _Name,float _speed)
        {
            // This only changes the state's speed and does not start playback by itself.
            Anim_Donghua[_Name].speed = _speed;
        }
        public void PlayAni1()
        {
            Anim_Donghua.Play("组装动画");
        }
        public void PlayInvoke(string _Name,float _speed,System.Action _callback)
        {
            PlayAni(_Name,_speed);
            aCallBack = _callback;
            // Invoke finds the method by its name string, so renaming AnimCallBack would stop the
            // rewind from ever firing.
            Invoke("AnimCallBack",Anim_Donghua[_Name].length);
        }
        void CallBack()
        {
            for (int i = 0; i < Game_Model.Length; i++)
            {
                // The parts switch to the transparent assembly material before the stored callback
                // runs.
                Game_Model[i].GetComponent<MeshRenderer>().material = Mate_Zhuzhuang;
            }
            aCallBack();
        }
        void AnimCallBack()
        {
            // The clip jumps to its end and plays at speed -3, which rewinds it at triple speed.
            // For example, a 3 s clip rewinds in about 1 s, and CallBack is queued for 1 s later.
            Anim_Donghua["组装动画"].time = Anim_Donghua["组装动画"].clip.length;
            Anim_Donghua["组装动画"].speed = -3;
            Anim_Donghua.Play("组装动画");
            Invoke("CallBack",1);
        }
        /// <summary>
        /// 组装界面初始化
        /// </summary>
        public void ZhuzhuangInitialize()
        {
            // Pending callbacks are cancelled first so that a queued rewind cannot reopen the
            // panel after the reset.
            CancelInvoke();
            SMPlaneController.Instance.OnRestData();
            ModelPlay.SetActive(true);
            ModelZhuzhuang.SetActive(false);
            rotationallock(true);
            wancheng.SetActive(false);
            pingzhuang.SetActive(true);
            isZuzhuang = false;
            // Moves the parts panel off to X 2000 and scales the completion panel to zero, which
            // matches the starting positions that Assembly and pingzhuangComplete expect.
            RecttransForm.transform.DOLocalMoveX(2000, 0.1f).SetEase(Ease.Linear);
            for (int i = 0; i < Game_Model.Length; i++)
            {
                Game_Model[i].GetComponent<MeshRenderer>().material = Mate_ModelPlay;
            }

            wancheng.transform.DOScale(new Vector3(0, 0, 0), 0.1f);

            Panl_Mesh.SetActive(false);
        }
        /// <summary>
        /// 组装再来一次
        /// </summary>
        public void ZhuzhuangZaiLaiyichi()
        {
            for (int i = 0; i < Game_Model.Length; i++)
            {
                Game_Model[i].GetComponent<MeshRenderer>().material = Mate_Zhuzhuang;
            }
        }
        /// <summary>
        /// 自己拼装
        /// </summary>
        public void zhijiPingzhuang()
        {
            CancelInvoke();
            IsRotation = true;
            Anim_Donghua.Play("组装动画");
            // The clip runs at speed -8 for a fast reverse; Update then waits for it to stop.
            Anim_Donghua["组装动画"].speed = -8;
            isZuzhuang = true;
            for (int i = 0; i < Game_Model.Length; i++)
            {
                Game_Model[i].GetComponent<MeshRenderer>().material = Mate_Zhuzhuang;
            }
        }
        public void Update()
        {
            if (isZuzhuang)
            {
                // Once the clip is no longer playing, the panel slides in and the flag is cleared,
                // so this happens once per call to zhijiPingzhuang.
                if (!Anim_Donghua.IsPlaying("组装动画"))
                {
                    RecttransForm.transform.DOLocalMoveX(0, 0.5f).SetEase(Ease.Linear).OnComplete(() =>
                    {
                        for (int i = 0; i < btn1.Length; i++)
                        {
                            btn1[i].transform.DOShakePosition(0.6f, new Vector3(100, 0, 0), 10, 90, false, true);
                        }
                    });
                    isZuzhuang = false;
                }
            }
        }
    }
}
