/*
 * Drives the model's animations, part materials and blink coroutines for the UI pages, as a
 * singleton reached through Instance. Most public methods only set flags that Update polls each
 * frame: Update rewinds 运行动画 and, once its time reaches 0, starts the next clip or coroutine.
 * Coroutines are started by name so Initialize can stop each one by the same name. Results go back
 * through MainUI as the 下一步 state, the page text, the rotation flag and the panel slide.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

namespace ZENNOTIA
{
    //拆装Manager
    public class JTMondelManager : MonoBehaviour
    {
        //单例
        public static JTMondelManager Instance;
        //模型组装动画
        public Transform Tran_Model;
        public Animation Anim_Model;
        //UI界面
        public JTMinUI MainUI;
        //材质球
        public GameObject[] Game_Zhi;
        //可调整透明材质球
        public Material[] Mate_Green;
        //旋转模型的主体
        public GameObject Game_Main;
        //转速
        float Speed = 0.5f;
        //拆装完成灯泡
        public GameObject D;
        //灯泡
        public Material Mate;
        //渐变
        private Tweener tween;
        //是否拆装演示
        bool IsYanshi = false;
        //播放动画正向
        bool IsZuzhuang = false;
        //是否点击播放动画,为了开始动画时按钮显示和动画拆装时播放动画
        bool IsPlay = false;
        //判断灯泡是否点亮
        bool Islamp = false;
        //组装动画
        bool IsPingzhuang = false;
        //判断拆装是否完整
        bool IsWancheng = false;

        //初始化
        private void Awake()
        {
            // Only the first instance is kept; a later one does not replace it.
            if (Instance==null)
            {
                Instance = this;
            }
        }

        // Use this for initialization
        void Start()
        {
            //更换Shader
            Mate_Tong[0].shader = Shader.Find("ChuckLee/ARShadow");
            Mate_Tong[1].shader = Shader.Find("MyShader/Lucency");
            Mate_Tong[2].shader = Shader.Find("MyShader/Lucency");
            Mate_Tong[3].shader = Shader.Find("MyShader/Lucency");

            // Finally runs when the plane controller raises _Finally. JTSPlaneController.Instance
            // must already be set when this Start runs.
            JTSPlaneController.Instance._Finally += Finally;
        }

        //可调色
        public Material[] Mate_Tong;

        // Update is called once per frame
        void Update()
        {
            if (IsYanshi)
            {
                // Once OnAnimation's forward play stops, the clip runs backward from its end at
                // double speed, and OnAnimation is invoked after the full clip length. A 4 s clip
                // plays 4 s forward, 2 s back, then rests 2 s.
                if (!Anim_Model.IsPlaying("运行动画"))
                {
                    Anim_Model["运行动画"].time = Anim_Model["运行动画"].clip.length;
                    Anim_Model["运行动画"].speed = -2;
                    Anim_Model.Play("运行动画");
                    IsYanshi = false;
                    Invoke("OnAnimation", Anim_Model["运行动画"].length);
                }
            }
            if (IsPlay)
            {
                // IsZuzhuang re-issues the reverse play each frame from the clip's current time.
                // Once time reaches 0, 组装演示 plays and enumerator enables 下一步 after it.
                if (IsZuzhuang)
                {
                    Anim_Model["运行动画"].speed = -2;
                    Anim_Model.Play("运行动画");
                }
                if (Anim_Model["运行动画"].time == 0)
                {
                    Anim_Model.Play("组装演示");
                    StartCoroutine("enumerator");
                    IsZuzhuang = false;
                    IsPlay = false;
                }
            }
            if (Islamp)
            {
                // Set by step 13 after step 12 reversed the clip at triple speed; at time 0 it
                // continues as the block above.
                if (Anim_Model["运行动画"].time == 0)
                {
                    Anim_Model.Play("组装演示");
                    StartCoroutine("enumerator");
                    Islamp = false;
                }
            }
            if (IsPingzhuang)
            {

                Anim_Model["运行动画"].speed = -2;
                Anim_Model.Play("运行动画");
                
                // When the rewind reaches 0, the hiding coroutine starts and Mate_Green[2] fades
                // to alpha 0.2 over 1 s in Fade mode.
                if (Anim_Model["运行动画"].time == 0)
                {
                    IsPingzhuang = false;
                    StartCoroutine("Enumerator");
                    MateFabe(Mate_Green[2], RenderingMode.Fade, 0.2f, 1f);
                }
            }

        }

        //将材质球还原颜色
        public void ModelStart()
        {
            for (int i = 0; i < Game_Zhi.Length; i++)
            {
                Game_Zhi[i].GetComponent<MeshRenderer>().material = Mate_Green[3];
            }
            MateFabe(Mate_Green[2], RenderingMode.Opaque, 1f, 0.1f);
        }

        //查看是否拆装完成
        public void Finally()
        {
            // Moves the button panel out to X 2000, shows 简单拆装 entry 1 and starts the endless
            // GetEnumerator blink.
            this.MainUI.Assembly(2000f, 0.1f);
            this.MainUI.SetPageInfo(JTMinUIBase.JTMType.简单拆装, 1);
            StartCoroutine("GetEnumerator");
        }

        /// <summary>
        /// Swaps the material between Mate and Mate_Green[1] every second and restarts itself by
        /// name. It loops until StopCoroutine("GetEnumerator") is called, as PingzhuangOnClick and
        /// Initialize do.
        /// </summary>
        IEnumerator GetEnumerator()//拆装完成灯泡提示
        {
            D.GetComponent<MeshRenderer>().material = Mate;
            yield return new WaitForSeconds(1);
            D.GetComponent<MeshRenderer>().material = Mate_Green[1];
            yield return new WaitForSeconds(1);
            StartCoroutine("GetEnumerator");
        }

        //播放组装动画等待几秒后让下一步可用
        IEnumerator enumerator()
        {
            // Keeps 下一步 disabled until the 组装演示 clip has had time to finish.
            yield return new WaitForSeconds(Anim_Model["组装演示"].length);
            MainUI.btn_Xiayibu.interactable = true;
        }

        //灯亮灯灭
        IEnumerator IEnum_lamp()
        {
            // Flashes parts from the last one down to index 1, each for 0.3 s, with 下一步 held
            // disabled. With 9 parts that is 8 flashes over 2.4 s. Part 0 then blinks in
            // IEnum_Lamp1.
            for (int i = Game_Zhi.Length - 1; i >= 1; i--)
            {
                MainUI.btn_Xiayibu.interactable = false;
                Game_Zhi[i].GetComponent<MeshRenderer>().material = Mate_Green[1];
                yield return new WaitForSeconds(.3f);
                Game_Zhi[i].GetComponent<MeshRenderer>().material = Mate_Green[2];
            }
            StartCoroutine("IEnum_Lamp1");
        }

        IEnumerator IEnum_Lamp1()
        {
            // Enables 下一步 and blinks part 0 at 0.5 s on and 0.5 s off, restarting itself by name
            // until step 12 or Initialize stops it.
            MainUI.btn_Xiayibu.interactable = true;
            Game_Zhi[0].GetComponent<MeshRenderer>().material = Mate_Green[1];
            yield return new WaitForSeconds(.5f);
            Game_Zhi[0].GetComponent<MeshRenderer>().material = Mate_Green[2];
            yield return new WaitForSeconds(.5f);
            StartCoroutine("IEnum_Lamp1");
        }

       

        //拆卸模型
        private IEnumerator Enumerator()
        {
            // Hides parts 0 to Length-2, one every 0.5 s. The inner block runs only when Game_Zhi
            // has at least nine entries. At i 7, part 7's renderer has just been hidden, so the
            // block re-enables those renderers but deactivates their objects, gives them and part
            // 8 Mate_Green[0], plays 运行动画2 and stops rotation. Part 7's renderer is then on again,
            // so the block runs once. Afterwards the panel slides back to X 0 and 运行动画1 plays.
            for (int i = 0; i < Game_Zhi.Length - 1; i++)
            {
                Game_Zhi[i].GetComponent<MeshRenderer>().enabled = false;
                yield return new WaitForSeconds(.5f);
                if (!Game_Zhi[7].GetComponent<MeshRenderer>().enabled)
                {

                    for (int j = 0; j < Game_Zhi.Length - 1; j++)
                    {
                        Game_Zhi[j].GetComponent<MeshRenderer>().enabled = true;
                        Game_Zhi[j].SetActive(false);
                        Game_Zhi[j].GetComponent<MeshRenderer>().material = Mate_Green[0];
                        Game_Zhi[8].GetComponent<MeshRenderer>().material = Mate_Green[0];
                        Anim_Model.Play("运行动画2");
                        MainUI.IsRotate = false;

                    }
                    
                }
            }
            MainUI.Assembly(0, 0.5f);
            Anim_Model.Play("运行动画1");
        }

        //循环动画
        IEnumerator AnimIEnu()
        {
            // Plays in reverse from the end at double speed, holds until 8 s have passed, plays
            // forward at normal speed for the clip length, then repeats.
            Anim_Model["运行动画"].time = Anim_Model["运行动画"].clip.length;
            Anim_Model["运行动画"].speed = -2;
            Anim_Model.Play("运行动画");
            yield return new WaitForSeconds(8f);
            Anim_Model["运行动画"].speed = 1;
            Anim_Model.Play("运行动画");
            yield return new WaitForSeconds(Anim_Model["运行动画"].length);
            StartCoroutine("AnimIEnu");
        }

        //单个模型组装时点击判断
        public void PingzhuangOnClick()
        {
            // Restores materials and the panel, starts the AnimIEnu loop, stops the blink, and
            // shows the retry button, rotation and 简单拆装 entry 2.
            for (int i = 0; i < Game_Zhi.Length; i++)
            {
                Game_Zhi[i].GetComponent<MeshRenderer>().material = Mate_Green[2];
            }
            MateFabe(Mate_Green[2], RenderingMode.Opaque, 1f, 0.1f);
            this.MainUI.Assembly(2000f, 0.1f);
            StartCoroutine("AnimIEnu");
            StopCoroutine("GetEnumerator");
            this.MainUI.ZailaiyichiFalse(true);
            this.MainUI.IsRotate = true;
            this.MainUI.SetPageInfo(JTMinUIBase.JTMType.简单拆装, 2);
            D.GetComponent<MeshRenderer>().material = Mate;

        }

        //在来一次
        public void ZaiOnClick()
        {
            // Sets IsPingzhuang so Update rewinds and reruns the hiding coroutine, then resets the
            // plane controller and stops AnimIEnu.
            this.MainUI.SetPageInfo(JTMinUIBase.JTMType.简单拆装, 0);
            IsPingzhuang = true;
            JTSPlaneController.Instance.OnRestData();
            D.GetComponent<MeshRenderer>().material = Mate;
            StopCoroutine("AnimIEnu");
        }

        //直接拆卸,将后面设置为直接的平拆
        public void Pingzhuang()
        {
            // CancelInvoke drops a pending OnAnimation from the idle loop, and clearing IsYanshi
            // stops Update from scheduling another.
            CancelInvoke();
            IsYanshi = false;
            IsPingzhuang = true;
            for (int i = 0; i < Game_Zhi.Length; i++)
            {
                Game_Zhi[i].GetComponent<MeshRenderer>().material = Mate_Green[2];
            }
        }

        //初始化
        public void Initialize()
        {
            // Clears the flags and restarts the idle loop. It then makes every part active,
            // visible and Mate_Green[3], slides the panel out and stops each named coroutine.
            CancelInvoke();
            IsZuzhuang = false;
            IsPingzhuang = false;
            IsPlay = false;
            OnAnimation();
            for (int i = 0; i < Game_Zhi.Length; i++)
            {

                Game_Zhi[i].SetActive(true);
                Game_Zhi[i].GetComponent<MeshRenderer>().enabled = true;
                Game_Zhi[i].GetComponent<MeshRenderer>().material = Mate_Green[3];
            }
            MateFabe(Mate_Green[2], RenderingMode.Opaque, 1f, 0.1f);
            JTSPlaneController.Instance.OnRestData();
            D.GetComponent<MeshRenderer>().material = Mate;
            this.MainUI.Assembly(2000f, 0.1f);
            StopCoroutine("IEnum_Lamp1");
            StopCoroutine("AnimIEnu");
            StopCoroutine("Enumerator");
            StopCoroutine("enumerator");
            StopCoroutine("GetEnumerator");
            StopCoroutine("IEnum_lamp");
        }

        //材质球渐变β
        public void MateFabe(Material material, RenderingMode mode, float f1, float f2)
        {
            // Switches the material's rendering mode first, then tweens its alpha to f1 over f2
            // seconds; tween holds only the latest tween.
            UtilsRenderingSetting.SetMaterialRenderingMode(material,mode);
            tween = material.DOFade(f1, f2);
        }

        //播放动画
        public void OnAnimation()
        {
            MateFabe(Mate_Green[2], RenderingMode.Opaque, 1f, 0.1f);
            IsYanshi = true;
            Anim_Model["运行动画"].speed = 1;
            Anim_Model.Play("运行动画");
        }

        //旋转模型
        public void Yanshi()
        {
            // Turns 0.5 degrees about the local down axis per call.
            Tran_Model.Rotate(Vector3.down * Speed, Space.Self);
        }

        //组装时判断是否会停止演示
        public void ZuzhuangYanshi(bool isPlay)
        {
            // With isPlay false, IsYanshi is left as is and the play flags are cleared, so the
            // call only cancels pending invokes and resets the materials.
            if (isPlay)
            {
                IsYanshi = false;
            }
            CancelInvoke();
            for (int i = 0; i < Game_Zhi.Length; i++)
            {
                Game_Zhi[i].GetComponent<MeshRenderer>().material = Mate_Green[2];
            }
            IsPlay = isPlay;
            IsZuzhuang = isPlay;
        }

        //判断旋转是否开启
        public void RtateMain(bool IsRotate)
        {
            Game_Main.GetComponent<LeanTouchRotateX>().enabled = IsRotate;
        }

        //组装模型步骤
        public void Caizhuang(ModelType type)
        {
            // Steps 1 to 10 play named clips. Step 11 starts the part flashes, step 12 stops part
            // 0 blinking and reverses 运行动画 from its end at triple speed, and step 13 sets Islamp
            // so Update plays the assembly clip once the rewind is done.
            Debug.Log("第几步:" + type.ToString());
            switch (type)
            {
                case ModelType.第1步:
                    Anim_Model.Play("C木块");
                    break;
                case ModelType.第2步:
                    Anim_Model.Play("B1木块");
                    break;
                case ModelType.第3步:
                    Anim_Model.Play("B2木块");
                    break;
                case ModelType.第4步:
                    Anim_Model.Play("A1木块");
                    break;
                case ModelType.第5步:
                    Anim_Model.Play("A2木块");
                    break;
                case ModelType.第6步:
                    Anim_Model.Play("A3木块");
                    break;
                case ModelType.第7步:
                    Anim_Model.Play("D木块");
                    break;
                case ModelType.第8步:
                    Anim_Model.Play("A4木块");
                    break;
                case ModelType.第9步:
                    Anim_Model.Play("A5木块");
                    break;
                case ModelType.第10步:
                    Anim_Model.Play("完成");                 
                    break;
                case ModelType.第11步:
                    StartCoroutine("IEnum_lamp");                  
                    break;
                case ModelType.第12步:
                    StopCoroutine("IEnum_Lamp1");
                    Game_Zhi[0].GetComponent<MeshRenderer>().material = Mate_Green[2];
                    Anim_Model["运行动画"].time = Anim_Model["运行动画"].clip.length;
                    Anim_Model["运行动画"].speed = -3;
                    Anim_Model.Play("运行动画");
                    break;
                case ModelType.第13步:
                    Islamp = true;
                    break;
            }
        }

    }
}
