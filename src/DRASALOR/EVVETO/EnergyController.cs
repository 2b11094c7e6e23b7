/*
 * Drives a heating demonstration built around one Animation component. An intro clip plays at
 * start, the Concept steps play a series of explanation clips, and the App step lets the user drag
 * parts into place and then light or put out the lamp. A slider mirrors the time of the long
 * "_Energy0-640" heating clip. Update keeps slider and clip in step, and the fields jilu,
 * animatime, lastSyncedTime and the static showTip decide which one leads. The ignite and
 * extinguish clips end in handlers that restart the heating clip from the slider time captured
 * when the fire panel was opened: forwards after igniting, backwards after extinguishing.
 */
using DRASALOR.App;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DRASALOR.EVVETO
{
    /// <summary>
    /// Overrides the step hooks of PhysicsEXPCharacterBase; m_Character, m_Drag and m_Replace,
    /// which the step methods toggle, are inherited rather than declared here.
    /// </summary>
    public class EnergyController : PhysicsEXPCharacterBase
    {
        /// <summary>
        /// 部件
        /// </summary>
        [Foldout("Evveto", true)]
        public Transform anim, par_reqi
            ,
        //引导UI
        introduce_guo
            , concept_dongneng
            , concept_shineng
            , concept_jiujingdeng
            ,concept_fire
            ,
        //介绍UI
        uif_dongneng
            ,
        uif_shineng
            ,
        uif_neineng;
        public Transform desk, tag_dongneng, chooseFirePanel;
        /// <summary>
        /// OnStart wires btnFire to showChoosePanel, btnOpen to _dianhuo and btnClose to _guanhuo;
        /// _dianhuo, _guanhuo and the reset paths show exactly one of btnOpen and btnClose.
        /// </summary>
        public Button btnFire, btnOpen, btnClose;
        public Transform
        //酒精灯
        uif_jiujingdeng
            ,
        //滑动条解释
        uif_slider,
        //介绍UI
        tag_shineng
            , tag_neineng
            , app_slider, tip
            //三脚架引导
            , rigsanjiaojia, rigwenduji, rigshaobei, app_wenduji, app_dengmao, app_praFire, needCloseFire

            ;
        /// <summary>
        /// Tracks whether showChoosePanel last opened chooseFirePanel; every path that hides the
        /// panel also clears it, so the next btnFire press opens the panel again instead of closing
        /// it.
        /// </summary>
        private bool isopen;
        /// <summary>
        /// Read only by wendujiUp: while false, the heating clip is restarted from animatime;
        /// otherwise only its speed is set.
        /// </summary>
        private bool isAnima;

        //记录火焰点燃前的位置
        private float animatime;

        /// <summary>
        /// When true, Update makes the slider follow the heating clip; when false, the slider is
        /// held at lastSyncedTime. _dianhuo and _guanhuo clear it, and the end handlers of their
        /// clips set it again.
        /// </summary>
        private bool jilu = true;
        /// <summary>
        /// Set true only by FinishAllDrag and cleared by the reset paths; while false, Update hides
        /// btnFire every frame, so the lamp cannot be lit before the drag step is finished.
        /// </summary>
        private bool isapp;

        //记录关火之前的火焰的时间，后续点燃会用此数据
        private float lastSyncedTime;

        public Transform sanjiaojia;

        /// <summary>
        /// Static so EnergyOperatePanel can read it. While true, changAnim ignores slider moves and
        /// releasing the slider shows the panel's tip; _dianhuo sets it false, while _guanhuo and
        /// every reset path set it true.
        /// </summary>
        public static bool showTip=true;
        /// <summary>
        /// Runs every frame, so the constraint lock, the btnFire hiding and the slider sync all
        /// override whatever the scene or other code set in between.
        /// </summary>
        private void Update()
        {
            //锁定场上有问题的物体的位置
            rigsanjiaojia.GetComponent<Rigidbody>().constraints = ~RigidbodyConstraints.None;
            rigshaobei.GetComponent<Rigidbody>().constraints = ~RigidbodyConstraints.None;
            rigwenduji.GetComponent<Rigidbody>().constraints = ~RigidbodyConstraints.None;
            //把开关按钮隐藏了，因为要先放酒精灯，再点火，故不通过引导来实操
            if (!isapp)
            {
                SetObjActive(btnFire, false);
            }
            //追踪滑动条和火焰的动画time之间同步，方便工作时刻切换
            if (jilu)
            {
                // Here the animation leads: the slider takes the clip's current time in seconds,
                // and that time is stored so it can be held while the ignite or extinguish clip
                // plays.
                app_slider.GetComponent<Slider>().value = anim.GetComponent<Animation>()["_Energy0-640"].time;
                lastSyncedTime = anim.GetComponent<Animation>()["_Energy0-640"].time;
            }
            // While jilu is false, the slider is pinned to the last recorded time, so it stays put
            // during the ignite or extinguish clip.
            if (!jilu)
            {
                //在动画播放过程中，将滑动条拉回
                app_slider.GetComponent<Slider>().value = lastSyncedTime;
            }
        }


        /// <summary>
        /// Animation 播放方法，配合Dotween可实现动态播放，播放速度speed
        /// </summary>
        public void playAnima(string name, float speed = 0.2f)
        {
            // Assigns the speed before playing, so a caller that needs a different speed must set
            // it after this call, as wendujiUp, wendujiDown and Concept step 4 do.
            Animation anim_anima = anim.GetComponent<Animation>();
            anim_anima[name].speed = speed;
            anim_anima.Play(name);
        }

        /// <summary>
        /// 简化函数,对应按钮事件加载
        /// </summary>
        public void BtnFunc(Button button, UnityAction FuncName)
        {
            // AddListener appends rather than replaces, so wiring the same handler twice would run
            // it twice per click; here only OnStart calls this.
            button.onClick.AddListener(FuncName);
        }

        /// <summary>
        /// 开启界面跟随
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        public void OpenScript(Transform a, bool b)
        {
            // Each target must carry a UIFollow component; the array overload below applies the
            // same switch to every element.
            a.GetComponent<UIFollow>().enabled = b;
        }

        public void OpenScript(Transform[] a, bool b)
        {
            foreach (var item in a)
            {
                item.GetComponent<UIFollow>().enabled = b;
            }
        }
        /// <summary>
        /// 开关Mesh显示模式
        /// </summary>
        public void OpenMesh(Transform[] a, bool b)
        {
            foreach (var item in a)
            {
                // Switches only the renderers, so the objects stay active and keep their colliders
                // and scripts running.
                item.GetComponent<MeshRenderer>().enabled = b;
            }
        }

        /// <summary>
        /// 关火
        /// </summary>
        private void wendujiDown()
        {
            // End handler of "_Energyguanhuo". It resumes syncing, jumps the heating clip to
            // animatime and plays it at -1, which overrides the 0.2 that playAnima set. For
            // example, if btnFire was pressed at slider 300, the heating runs backwards from 300
            // seconds.
            jilu = true;
            anim.GetComponent<Animation>()["_Energy0-640"].time = animatime;
            playAnima("_Energy0-640", 0.2f);
            anim.GetComponent<Animation>()["_Energy0-640"].speed = -1;
        }
        /// <summary>
        /// Slider listener. Only after _dianhuo has cleared showTip does moving the slider seek the
        /// heating clip to that value, in seconds, because OnStart matched the slider maximum to
        /// the clip length.
        /// </summary>
        private void changAnim(float arg0)
        {
            if(showTip==false)
            anim.GetComponent<Animation>()["_Energy0-640"].time = app_slider.GetComponent<Slider>().value;

        }
        private void wendujiUp()
        {

            // End handler of "_Energydianhuo": resumes syncing and runs the heating clip forwards
            // at speed 1 from animatime, the slider value captured at the last btnFire press.
            if (!isAnima)
            {
                jilu = true;
                anim.GetComponent<Animation>()["_Energy0-640"].time = animatime;
                playAnima("_Energy0-640", 0.2f);
                anim.GetComponent<Animation>()["_Energy0-640"].speed = 1;

            }
            else
            {
                // This branch leaves the clip's time and play state unchanged and only restores
                // forward speed.
                jilu = true;
                anim.GetComponent<Animation>()["_Energy0-640"].speed = 1;
            }
        }
        #region 交互UI
        //关火
        private void _guanhuo()
        {
            // Pins the slider until the extinguish clip ends, makes slider moves inert again via
            // showTip, and swaps the visible button back to btnOpen; wendujiDown then plays the
            // heating backwards.
            jilu = false;
            SetObjActive(app_praFire, false);
            showTip = true;
            playAnima("_Energyguanhuo", 0.2f);
            SetObjActive(btnOpen, true);
            SetObjActive(btnClose, false);
            SetObjActive(chooseFirePanel, false);
            isopen = false;

        }
        //点火
        private void _dianhuo()
        {
            // Pins the slider during the ignite clip and clears showTip, so slider drags seek the
            // heating clip once wendujiUp restores syncing; it also shows the slider and swaps the
            // visible button to btnClose.
            jilu = false;
            SetObjActive(app_praFire, true);
            showTip = false;
            OpenScript(uif_slider, true);
            SetObjActive(app_slider, true);
            SetObjActive(btnClose, true);
            SetObjActive(btnOpen, false);
            playAnima("_Energydianhuo", 0.2f);
            SetObjActive(chooseFirePanel, false);
            isopen = false;
        }
        private void showChoosePanel()
        {
            // Captured on every press, opening or closing, so the end handlers of ignite and
            // extinguish resume from the slider time at the most recent btnFire press.
            animatime = app_slider.GetComponent<Slider>().value;
            if (isopen)
            {

                SetObjActive(chooseFirePanel, false);
                isopen = false;
            }
            else
            {
                isopen = true;

                SetObjActive(chooseFirePanel, true);
            }
        }
        //加热返回操作
        private void reqiing()
        {
            // End handler of the intro clip "_Energy0-58": shows par_reqi and moves on to
            // "_Energy50-58".
            SetObjActive(par_reqi, true);

            playAnima("_Energy50-58");
        }
        #endregion
        protected override void OnStart()
        {
            //滑动条最大值与动画时间对应
            app_slider.GetComponent<Slider>().maxValue = anim.GetComponent<Animation>()["_Energy0-640"].length;

            SetObjActive(desk, false);
            playAnima("_Energy0-58");
            // The end events chain the clips: intro leads to reqiing, ignite to wendujiUp and
            // extinguish to wendujiDown, which brings the heating clip back.
            AddAnimEndEvent("_Energy0-58", reqiing);
            AddAnimEndEvent("_Energydianhuo", wendujiUp);
            AddAnimEndEvent("_Energyguanhuo", wendujiDown);
            BtnFunc(btnFire, showChoosePanel);
            BtnFunc(btnOpen, _dianhuo);
            BtnFunc(btnClose, _guanhuo);
            //备用的酒精灯放在桌上隐藏
            SetObjActive(concept_fire, false);
            //滑动条数值监听
            app_slider.GetComponent<Slider>().onValueChanged.AddListener(changAnim);

        }

        /// <summary>
        /// Backward navigation. In Concept, progress is the step being returned to, and each case
        /// restores the objects and clip of that step.
        /// </summary>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                    case BtnState.Concept:
                        switch (progress)
                        {
                            case 0:
                                // Step 0 hides the intro objects, shows the kinetic concept and
                                // resets the tag panel to its first tab.
                                OpenUIView(UIPanelName.TagPanel);
                                SetObjActive(introduce_guo, false);
                                SetObjActive(par_reqi, false);
                                SetObjActive(concept_dongneng, true);
                                playAnima("_Energydongneng");
                                SwitchTagBack(0);
                                SetObjActive(concept_shineng, false);
                                break;
                            case 1:
                                SwitchTagBack(1);
                                SetObjActive(concept_shineng, true);
                                SetObjActive(desk, false);
                                playAnima("_Energyshineng");
                                break;
                            case 2:
                                OpenUIView(UIPanelName.TagPanel);
                                SwitchTagBack(2);
                                SetObjActive(concept_shineng, true);

                                SetObjActive(desk, false);

                                // When an object is set twice in a row, the later call decides:
                                // concept_dongneng ends this step hidden.
                                SetObjActive(concept_jiujingdeng, false);

                                SetObjActive(concept_dongneng, true);

                                SetObjActive(concept_dongneng, false);

                                playAnima("_Energyshineng");
                                break;
                            case 3:
                                SetObjActive(desk, true);
                                SetObjActive(concept_fire, false);
                                playAnima("_Energyjiujingdeng");
                                break;
                            case 4:
                                // Stepping back from App to the flame step: it clears the fire
                                // controls, slider and isapp as the reset paths do. Where an
                                // object is set twice, the later call decides, so uif_slider ends
                                // hidden and app_praFire shown.
                                SetObjActive(needCloseFire, false);
                                SetObjActive(desk, true);
                                SetObjActive(m_Character, true);
                                SetObjActive(m_Drag, false);
                                SetObjActive(m_Replace, false);
                                SetObjActive(app_dengmao, false);
                                SetObjActive(app_praFire, true);
                                showTip = true;
                                SetObjActive(concept_jiujingdeng, true);
                                SetObjActive(uif_slider, true);
                                isapp = false;
                                SetObjActive(m_Character, true);
                                SetObjActive(m_Drag, false);
                                SetObjActive(m_Replace, false);
                                SetObjActive(uif_slider, false);
                                SetObjActive(app_slider, false);
                                SetObjActive(app_praFire, true);
                                SetObjActive(sanjiaojia, true);
                                isopen = false;
                                SetObjActive(chooseFirePanel, false);
                                SetObjActive(btnClose, false);
                                SetObjActive(btnOpen, true);
                                SetObjActive(concept_dongneng, false);
                                SetObjActive(concept_shineng, false);
                                SetObjActive(concept_fire, true);
                                playAnima("_Energyfirejiujing");
                                // Set after playAnima, because playAnima would otherwise leave
                                // this clip at its default 0.2.
                                anim.GetComponent<Animation>()["_Energyfirejiujing"].speed = 1.6f;
                                break;

                        }
                        break;
            }
        }

        /// <summary>
        /// Forward navigation. Concept steps 0 to 4 each play one explanation clip, step 5 does
        /// nothing, and the App button enters the drag stage through ClickApp.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            OpenUIView(UIPanelName.TagPanel);
                            SetObjActive(desk, false);
                            SetObjActive(introduce_guo, false);
                            SetObjActive(par_reqi, false);
                            SetObjActive(concept_dongneng, true);
                            playAnima("_Energydongneng");
                            break;
                        case 1:
                            SwitchTagSeq(1);
                            SetObjActive(desk, false);
                            SetObjActive(concept_dongneng, false);
                            SetObjActive(concept_shineng, true);
                            playAnima("_Energyshineng");
                            break;
                        case 2:
                            SwitchTagSeq(2);
                            playAnima("_Energyshineng");
                            break;
                        case 3:
                            // Step 3 is the first Concept step without the tag panel; it shows the
                            // desk and the lamp explanation.
                            CloseUIView(UIPanelName.TagPanel);

                            SetObjActive(desk, true);
                            SetObjActive(concept_dongneng, false);
                            SetObjActive(concept_dongneng, false);
                            SetObjActive(concept_shineng, false);
                            SetObjActive(concept_jiujingdeng, true);
                            playAnima("_Energyjiujingdeng");
                            break;
                        case 4:
                            SetObjActive(desk, true);
                            SetObjActive(concept_dongneng, false);
                            SetObjActive(concept_shineng, false);
                            SetObjActive(concept_fire, true);
                            playAnima("_Energyfirejiujing");
                            // Set after playAnima for the same reason as in ClickBtnLeft step 4.
                            anim.GetComponent<Animation>()["_Energyfirejiujing"].speed = 1.6f;
                            break;
                        case 5:
                            break;
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// Resets every fire, slider and App state to defaults, then replays the intro clip; its
        /// end event runs reqiing again.
        /// </summary>
        protected override void ClickIntroduce()
        {
            SetObjActive(needCloseFire, false);
            CloseUIView(UIPanelName.TagPanel);
            SetObjActive(m_Character, true);
            SetObjActive(m_Drag, false);
            SetObjActive(m_Replace, false);
            SetObjActive(uif_slider, false);
            SetObjActive(app_slider, false);
            SetObjActive(app_praFire, true);
            showTip = true;
            SetObjActive(app_dengmao, false);
            isapp = false;
            isopen = false;
            SetObjActive(btnFire, false);
            OpenScript(uif_jiujingdeng, false);
            SetObjActive(chooseFirePanel, false);
            SetObjActive(btnClose, false);
            SetObjActive(btnOpen, true);
            SetObjActive(app_wenduji, false);
            //概念介绍的部分操作
            SetObjActive(desk, false);
            SetObjActive(introduce_guo, true);
            playAnima("_Energy0-58");
            SetObjActive(concept_dongneng, false);
            SetObjActive(concept_jiujingdeng, false);
            SetObjActive(concept_shineng, false);
            SetObjActive(concept_fire, false);
        }

        /// <summary>
        /// Applies the same resets as ClickIntroduce, then opens the tag panel on tab 0 and plays
        /// the kinetic concept clip, matching Concept step 0.
        /// </summary>
        protected override void ClickConcept()
        {
            SetObjActive(needCloseFire, false);
            OpenUIView(UIPanelName.TagPanel);
            SwitchTagBack(0);
            SetObjActive(m_Character, true);
            SetObjActive(m_Drag, false);
            SetObjActive(m_Replace, false);
            SetObjActive(uif_slider, false);
            SetObjActive(app_slider, false);
            SetObjActive(app_praFire, true);
            showTip = true;
            SetObjActive(app_dengmao, false);
            isapp = false;
            SetObjActive(btnFire, false);
            OpenScript(uif_jiujingdeng, false);
            isopen = false;
            SetObjActive(chooseFirePanel, false);
            SetObjActive(btnClose, false);
            SetObjActive(btnOpen, true);
            SetObjActive(concept_jiujingdeng, false);
            SetObjActive(app_wenduji, false);
            //概念介绍部分操作
            SetObjActive(concept_fire, false);
            SetObjActive(desk, false);
            SetObjActive(introduce_guo, false);
            
            SetObjActive(par_reqi, false);

            SetObjActive(concept_dongneng, true);

            SetObjActive(concept_fire, false);

            playAnima("_Energydongneng");

        }

        /// <summary>
        /// Resets the fire controls and hides every concept object, then enters drag mode: the desk
        /// and the drag and replace objects are shown and m_Character is hidden. isapp stays false
        /// until FinishAllDrag.
        /// </summary>
        protected override void ClickApp()
        {
            SetObjActive(needCloseFire, false);
            CloseUIView(UIPanelName.TagPanel);
            SetObjActive(uif_slider, false);
            SetObjActive(app_slider, false);
            SetObjActive(app_praFire, true);
            showTip = true;
            isopen = false;
            isapp = false;
            SetObjActive(btnFire, false);
            OpenScript(uif_jiujingdeng, false);
            SetObjActive(chooseFirePanel, false);
            SetObjActive(btnClose, false);
            SetObjActive(btnOpen, true);
            InitCharacter();

            SetObjActive(introduce_guo, false);

            SetObjActive(concept_dongneng, false);
            SetObjActive(concept_fire, false);
            SetObjActive(concept_jiujingdeng, false);
            SetObjActive(concept_shineng, false);

            SetObjActive(par_reqi, false);
            //应用部分操作
            SetObjActive(desk, true);
            SetObjActive(m_Character, false);
            SetObjActive(m_Drag, true);
            SetObjActive(m_Replace, true);
            SetObjActive(app_dengmao, false);
        }

        /// <summary>
        /// Leaves drag mode and sets isapp, so Update stops hiding btnFire. It also shows the
        /// thermometer and lamp-cap objects and turns on UIFollow for uif_jiujingdeng.
        /// </summary>
        protected override void FinishAllDrag()
        {
            SetObjActive(app_dengmao, true);
            SetObjActive(m_Character, true);
            SetObjActive(m_Drag, false);
            SetObjActive(m_Replace, false);
            SetObjActive(concept_jiujingdeng, true);
            SetObjActive(app_wenduji, true);
            isapp = true;
            SetObjActive(btnFire, true);
            playAnima("_EnergyIII");
            OpenScript(uif_jiujingdeng, true);
        }

    }

    /// <summary>
    /// Holds the clip names. EnergyController writes the same names as string literals, so renaming
    /// a clip needs both places changed.
    /// </summary>
    internal class EnergyAnimName
    {
        //引导页
        public const string introduc01 = "_Energy0-58",
        //加热中
        ing = "_Energy50-58",
        //动能介绍进入
        Introduce01 = "_Energydongneng",
        //势能介绍进入
        Introduce02 = "_Energyshineng",
        //酒精灯介绍进入
        Introduce03 = "_Energyjiujingdeng",
        //火焰介绍进入
        Introduce04 = "_Energyfirejiujing",


        Add01 = "_Energydianhuo",
        ADDa = "_Energyguanhuo"
        , ADDb = "_Energy0-640";

    }
}
