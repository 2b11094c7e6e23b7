/*
 * Controls a river model and an assembly model through material parameters, legacy Animation clips
 * and DOTween moves. ModelInitialize and WaterOperationStep set the water material to an initial
 * state or one of four flow levels, each paired with a Shuinian clip speed. The assembly side
 * plays named clips on Anim_Zhuznag and swaps every Game_Model material between Mate_Zhuzhuang and
 * Mate_ModelPlay. Follow-ups use Invoke: AAAAA raises pzFinisd and CallBack runs a stored Action.
 * Several methods call CancelInvoke to drop whatever is pending.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace ZENNOTIA
{
    public class Suinian_ModelManager : MonoBehaviour
    {

        /// <summary>
        /// Set by the first instance to run Awake; later instances leave it unchanged.
        /// </summary>
        public static Suinian_ModelManager Instance;
        //所有的河道模型对象
        public GameObject[] Game_Hedao_Water;

        //材质球
        public Material Mate_Model;
        public Material Mate_Zhuzhuang;
        public Material Mate_ModelPlay;

        public Animation Anim_Model;
        public Animation Anim_Zhuznag;

        public GameObject[] Game_Model;

        public GameObject ModelPlay;
        public GameObject ModelZhuzhuang;

        public GameObject[] Game_Zhujian;
        public GameObject Main;

        public delegate void PinzhuangFinish();
        /// <summary>
        /// Raised by AAAAA after the He clip's length; the handler is attached in Start.
        /// </summary>
        public PinzhuangFinish pzFinisd;

        public Material[] Mate_Model1;

        private void Awake()
        {
            if (Instance == null)
            {
                Instance = this;
            }
            // Renderer.material gives this renderer its own instance, so the parameter changes
            // below affect only Game_Hedao_Water[0].
            this.Mate_Model = this.Game_Hedao_Water[0].GetComponent<MeshRenderer>().material;
        }
        // Use this for initialization
        void Start()
        {
            //构建模型加载动画
            Anim_Model["Shuinian"].time = Anim_Model["Shuinian"].clip.length;

            // Assigns shaders by name; Mate_Model1 needs four entries, and the last two get the
            // same shader.
            Mate_Model1[0].shader = Shader.Find("ChuckLee/ARShadow");
            Mate_Model1[1].shader = Shader.Find("AUXShader/River");
            Mate_Model1[2].shader = Shader.Find("MyShader/Lucency");
            Mate_Model1[3].shader = Shader.Find("MyShader/Lucency");

            // Requires MainUISuinian.Instance to be set before this Start runs.
            pzFinisd += MainUISuinian.Instance.pingzhuangComplete;
        }

        //初始化
        public void ModelInitialize()
        {
            // Drops any pending AAAAA or CallBack, so a reset cancels an unfinished assembly
            // follow-up.
            CancelInvoke();
            //启动材质背景
            this.Mate_Model = this.Game_Hedao_Water[0].GetComponent<MeshRenderer>().material;
            // Sets the initial wave values, which differ from all four WaterOperationStep levels.
            this.Mate_Model.SetVector("_FlowSpeed", new Vector4(4, 4, 4, 30));
            this.Mate_Model.SetVector("_GAmplitude", new Vector4(0.03f, 0.03f, 0.03f, 0.03f));
            this.Mate_Model.SetFloat("_Distortion1", 0.3f);
            this.Mate_Model.SetFloat("_Distortion2", 0.02f);
            this.Mate_Model.SetVector("_GFrequency", new Vector4(4f, 5f, 6, 10));
            this.Mate_Model.SetVector("_GSteepness", new Vector4(0, 0.05f, -0.05f, 0.06f));
            this.Mate_Model.SetVector("_GSpeed", new Vector4(-3, -1, -1, -2));
            this.Mate_Model.SetVector("_GDirectionAB", new Vector4(0.5f, 1, -1, 1));
            this.Mate_Model.SetVector("_GDirectionCD", new Vector4(0.1f, 2, 0f, 3));
            //构建模型加载动画
            Anim_Model["Shuinian"].time = Anim_Zhuznag["Shuinian"].clip.length;
            // The Shuinian state's time was just set to the length of Anim_Zhuznag's Shuinian
            // clip. Speed -1.5 plays it backward from there at one and a half times normal rate.
            Anim_Model["Shuinian"].speed = -1.5f;
            Anim_Model.Play("Shuinian");
            //动画
            Game_Hedao_Water[0].transform.DOLocalMoveY(-0.2f,0.5f);
        }

        //拆解初始化
        public void ModelJieGou(bool isJiegou)
        {
            // true stops Anim_Model and hides every water object. false resets through
            // ModelInitialize, then shows them again.
            if (isJiegou)
            {
                Anim_Model.Stop();
                for (int i = 0; i < Game_Hedao_Water.Length; i++)
                {
                    Game_Hedao_Water[i].SetActive(false);
                }
            }
            else
            {
                ModelInitialize();
                for (int i = 0; i < Game_Hedao_Water.Length; i++)
                {
                    Game_Hedao_Water[i].SetActive(true);
                }
            }
        }

        //第一步水操作
        public void WaterOperation()
        {
            // Calmest level: slowest flow, smallest amplitude, lowest water height of -0.25, every
            // wave vector zeroed and Shuinian frozen at speed 0.
            this.Mate_Model.SetVector("_FlowSpeed", new Vector4(2, 2, 2, 30));
            this.Mate_Model.SetVector("_GAmplitude", new Vector4(0.01f, 0.01f, 0.01f, 0.01f));
            Game_Hedao_Water[0].transform.DOLocalMoveY(-0.25f, 0.5f);
            this.Mate_Model.SetFloat("_Distortion1", 0.2f);
            this.Mate_Model.SetFloat("_Distortion2", 0.02f);
            this.Mate_Model.SetVector("_GFrequency", new Vector4(0, 0, 0, 0));
            this.Mate_Model.SetVector("_GSteepness", new Vector4(0, 0, 0, 0));
            this.Mate_Model.SetVector("_GSpeed", new Vector4(0, 0, 0, 0));
            this.Mate_Model.SetVector("_GDirectionAB", new Vector4(0, 0, 0, 0));
            this.Mate_Model.SetVector("_GDirectionCD", new Vector4(0, 0, 0, 0));
            Anim_Model["Shuinian"].speed = 0;
        }

        //四段水操作
        public void WaterOperationStep(int Index)
        {
            // Levels 1 to 4 raise flow speed (2, 5, 7, 10), amplitude (0.01 to 0.04), water height
            // (-0.25, -0.217, -0.2, -0.15) and backward Shuinian speed (0, -1, -2, -4). Other
            // values change nothing. Each level sets every parameter, so levels can be applied in
            // any order.
            if (Index == 1)
            {
                WaterOperation();
            }

            if (Index == 2)
            {
                this.Mate_Model.SetVector("_FlowSpeed", new Vector4(5, 5, 5, 30));
                this.Mate_Model.SetVector("_GAmplitude", new Vector4(0.02f, 0.02f, 0.02f, 0.02f));
                Game_Hedao_Water[0].transform.DOLocalMoveY(-0.217f, 0.5f);
                this.Mate_Model.SetFloat("_Distortion1", 0.3f);
                this.Mate_Model.SetFloat("_Distortion2", 0.03f);
                this.Mate_Model.SetVector("_GFrequency", new Vector4(0.01f, 0.01f, 0.01f, 1));
                this.Mate_Model.SetVector("_GSteepness", new Vector4(0.05f, 0.05f, 0.05f, 0.05f));
                this.Mate_Model.SetVector("_GSpeed", new Vector4(0.01f, 0.01f, 0.01f, 1));
                this.Mate_Model.SetVector("_GDirectionAB", new Vector4(0.02f, 0.02f, 0.02f, 0.02f));
                this.Mate_Model.SetVector("_GDirectionCD", new Vector4(0.02f, 0.02f, 0.02f, 0.02f));
                Anim_Model["Shuinian"].speed = -1;
            }
            if (Index == 3)
            {
                this.Mate_Model.SetVector("_FlowSpeed", new Vector4(7, 7, 7, 30));
                this.Mate_Model.SetVector("_GAmplitude", new Vector4(0.03f, 0.03f, 0.03f, 0.03f));
                Game_Hedao_Water[0].transform.DOLocalMoveY(-0.2f, 0.5f);
                this.Mate_Model.SetFloat("_Distortion1", 0.5f);
                this.Mate_Model.SetFloat("_Distortion2", 0.05f);
                this.Mate_Model.SetVector("_GFrequency", new Vector4(0.01f, 0.01f, 0.01f, 3));
                this.Mate_Model.SetVector("_GSteepness", new Vector4(1, 1, 1, 1));
                this.Mate_Model.SetVector("_GSpeed", new Vector4(0.01f, 0.01f, 0.01f, 3));
                this.Mate_Model.SetVector("_GDirectionAB", new Vector4(0.02f, 0.02f, 0.02f, 0.02f));
                this.Mate_Model.SetVector("_GDirectionCD", new Vector4(0.02f, 0.02f, 0.02f, 0.02f));
                Anim_Model["Shuinian"].speed = -2;
            }
            if (Index == 4)
            {
                this.Mate_Model.SetVector("_FlowSpeed", new Vector4(10, 10, 10, 30));
                this.Mate_Model.SetVector("_GAmplitude", new Vector4(0.04f, 0.04f, 0.04f, 0.04f));
                Game_Hedao_Water[0].transform.DOLocalMoveY(-0.15f, 0.5f);
                this.Mate_Model.SetFloat("_Distortion1", 0.7f);
                this.Mate_Model.SetFloat("_Distortion2", 0.07f);
                this.Mate_Model.SetVector("_GFrequency", new Vector4(5, 5, 5, 8));
                this.Mate_Model.SetVector("_GSteepness", new Vector4(0.1f, 0.1f, 0.1f, 0.1f));
                this.Mate_Model.SetVector("_GSpeed", new Vector4(5, 5, 5, 8));
                this.Mate_Model.SetVector("_GDirectionAB", new Vector4(0.1f, 0.1f, 0.1f, 0.1f));
                this.Mate_Model.SetVector("_GDirectionCD", new Vector4(0.1f, 0.1f, 0.1f, 0.1f));
                Anim_Model["Shuinian"].speed = -4;
            }
        }

        //驻装
        public void Zhuzhuang()
        {
            // Hides every water object; PlayInvoke calls this before playing an assembly clip.
            for (int i = 0; i < Game_Hedao_Water.Length; i++)
            {
                Game_Hedao_Water[i].SetActive(false);
            }
        }

        //指纪，粽子
        public void zhijiPingzhuang()
        {
            // Cancels pending follow-ups, sets Caifeng to four times speed without calling Play
            // and gives every Game_Model the assembly material.
            CancelInvoke();
            Anim_Zhuznag["Caifeng"].speed = 4;

            for (int i = 0; i < Game_Model.Length; i++)
            {
                Game_Model[i].GetComponent<MeshRenderer>().material = Mate_Zhuzhuang;
            }
        }

        //评装
        public void PingZhuangModel(string _name, int index)
        {
            // Index 0 applies Mate_Zhuzhuang and 1 applies Mate_ModelPlay; any other value keeps
            // the current materials.
            CancelInvoke();
            Anim_Zhuznag.Play(_name);
            if (index == 0)
            {
                for (int i = 0; i < Game_Model.Length; i++)
                {
                    Game_Model[i].GetComponent<MeshRenderer>().material = Mate_Zhuzhuang;
                }
            }
            else if (index == 1)
            {
                for (int i = 0; i < Game_Model.Length; i++)
                {
                    Game_Model[i].GetComponent<MeshRenderer>().material = Mate_ModelPlay;
                }
            }
            // Only He schedules AAAAA, after the He state's length in seconds; other names raise
            // nothing.
            if (_name == "He")
            {
                Invoke("AAAAA", Anim_Zhuznag[_name].length);
            }
        }

        /// <summary>
        /// Disables the UI back button before the closing He run; nothing in this class enables it
        /// again.
        /// </summary>
        public void PingZhuangComplete()
        {
            //动画页面
            MainUISuinian.Instance.backBtn.interactable = false;
            //评装被打开状态
            //打开动画
            this.Anim_Zhuznag["He"].time = this.Anim_Zhuznag["He"].clip.length;
            // He starts from its end at speed -1 so it runs backward. PingZhuangModel then applies
            // Mate_ModelPlay and schedules AAAAA.
            this.Anim_Zhuznag["He"].speed = -1;
            //关闭动画
            PingZhuangModel("He", 1);
        }

        public void AAAAA()
        {
            // Raises pzFinisd, which carries the handler attached in Start.
            pzFinisd();
        }

        //暂停指纪，粽子
        public void zuzhuangStop()
        {
            // Cancels pending follow-ups and holds Caifeng by setting its speed to 0.
            CancelInvoke();
            Anim_Zhuznag["Caifeng"].speed = 0;
        }


        //播放指定动画
        public void PlayAni(string _Name, float _speed)
        {
            Anim_Zhuznag.Play(_Name);
            // Speed is set after Play on the same state, and negative values play backward.
            Anim_Zhuznag[_Name].speed = _speed;
        }
        //播放动画并且回掉
        public Action aCallBack;
        /// <summary>
        /// aCallBack holds only the latest callback. CancelInvoke in other methods drops a pending
        /// CallBack but leaves the stored Action in place.
        /// </summary>
        public void PlayInvoke(string _Name, float _speed, Action _callback)
        {
            Zhuzhuang();
            PlayAni(_Name, _speed);
            aCallBack = _callback;
            // The delay is the state's length in seconds and is not scaled by _speed.
            Invoke(nameof(CallBack), Anim_Zhuznag[_Name].length);
        }

        void CallBack()
        {
            // Restores the assembly material on every Game_Model before running the stored
            // callback.
            for (int i = 0; i < Game_Model.Length; i++)
            {
                Game_Model[i].GetComponent<MeshRenderer>().material = Mate_Zhuzhuang;
            }
            aCallBack();
        }

        //拼装完成动画
        public void piangzhuangAccomplis()
        {
            // Grows to 1.5 over 0.3 seconds, then to 3 over 0.4 seconds with OutBack overshoot 8.
            // Rotation locks at once, not after the tween.
            ModelZhuzhuang.transform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), 0.3f).OnComplete(() =>
              {
                  ModelZhuzhuang.transform.DOScale(new Vector3(3, 3, 3), 0.4f).SetEase(Ease.OutBack, 8);
              });
            rotationallock(false);
        }

        //锁住旋转
        public void rotationallock(bool isXuanzhuan)
        {
            // true lets touch rotate Main, and false locks it.
            Main.GetComponent<LeanTouchRotateX>().enabled = isXuanzhuan;
        }

        //制作初始化
        public void ZhuzhuangInitialize(bool isPlay)
        {
            // true shows ModelPlay with Mate_ModelPlay on every Game_Model. false shows
            // ModelZhuzhuang and leaves materials as they are.
            if (isPlay)
            {
                ModelPlay.SetActive(true);
                ModelZhuzhuang.SetActive(false);
                for (int i = 0; i < Game_Model.Length; i++)
                {
                    Game_Model[i].GetComponent<MeshRenderer>().material = Mate_ModelPlay;
                }
            }
            else
            {
                ModelPlay.SetActive(false);
                ModelZhuzhuang.SetActive(true);
            }
        }
    }
}
