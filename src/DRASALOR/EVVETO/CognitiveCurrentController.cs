/*
 * Drives an animated Unity scene by playing named Animation clips, showing and hiding object
 * groups, and tweening the opacity of _Daoti's material as the user moves between the
 * introduction, numbered concept steps and an application step. OnStart must run first, because it
 * registers end-of-clip and timed callbacks that chain clips, so one playAnima call can set off a
 * whole sequence. ClickBtnLeft and ClickBtnRight choose a concept step by progress, and each step
 * sets the visible state itself. The application path ends in a drag mode, after which FinishDrag
 * plays a clip named for the dragged object. Update reads two flags, isdrg and iscase2, every
 * frame.
 */
using DG.Tweening;
using DRASALOR.App;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DRASALOR.EVVETO
{
    /// <summary>
    /// Builds on PhysicsEXPCharacterBase helpers such as SetObjActive, SetObjsActive,
    /// AddAnimEndEvent and the m_Character, m_Drag and m_Replace objects, and overrides its click,
    /// drag and animation hooks.
    /// </summary>
    public class CognitiveCurrentController : PhysicsEXPCharacterBase
    {
        /// <summary>
        /// Set to true by jiechu when drag mode starts. While it is true, Update rewrites two
        /// Rigidbody constraints on every frame.
        /// </summary>
        bool isdrg;

        /// <summary>
        /// Holds the Animation component that playAnima drives. Every scene clip named in this
        /// class is looked up on it.
        /// </summary>
        [Foldout("Evveto", true)] public Transform anim;

        /// <summary>
        /// 移出附件动画播放器
        /// </summary>
        public Animation app_anima;

        /// <summary>
        /// Used only to preset the speed of _huanMove2 and _huanMove3 in jixu2 and jixu3.
        /// </summary>
        public Animation last;

        /// <summary>
        /// First, Second and Third are object groups that are swapped as wholes: the introduction
        /// shows First, the concept steps show Second, and concept step 4 shows Third.
        /// </summary>
        public Transform[] First;
        public Transform[] Second;
        public Transform[] Third;
        public Transform Bulb;
        public Transform bulbCarame;
        public Transform bulbTexturre;
        public Transform[] tag_First;

        //case2
        bool iscase2 = true;
        public Transform _Daoti;
        public Transform _DaoXian;
        public Transform[] _waike;
        /// <summary>
        /// Update hides these on every frame while iscase2 is true, so they can stay visible only
        /// after concept step 3 clears that flag.
        /// </summary>
        public Transform[] UIJiantou;

        //case1
        public Transform maopi;
        public Transform xiangjiaobang;
        public Transform[] caozuo;
        public Transform[] jinshu;
        public Transform zhanshiban;
        public Transform xjb;

        public Transform[] yandianqi;

        public Transform shiyanqicai2;

        public Transform jinshubangapp;
        public Transform shiyanqicai1;
        public Transform appdaxian;
        /// <summary>
        /// Shown by concept step 3 and hidden by the introduction, concept and app entries and by
        /// the neighbouring steps.
        /// </summary>
        public Transform[] fangxiang;

        void huanMove3()
        {
            playAnima("_huanMove3", 1.6f);
        }

        /// <summary>
        /// Presets the speed of _huanMove2 on last, then plays the clip whose end triggers
        /// huanMove3.
        /// </summary>
        void jixu3()
        {
            last["_huanMove3"].speed = 1.6f;
            playAnima("_Cogn40-93", 1f);
        }

        void huanMove2()
        {
            playAnima("_huanMove2", 1.3f);
        }

        void jixu2()
        {
            last["_huanMove2"].speed = 1.3f;
            playAnima("_Cogn40-92", 1f);
        }

        void huanMove1()
        {
            playAnima("_huanMove1", 1f);
        }

        void jixu1()
        {
            playAnima("_Cogn40-91", 1f);
        }

        void showTag()
        {
            SetObjsActive(tag_First);
        }


        /// <summary>
        /// Runs when _Cogn70-150 ends, which closes the chain that ClickApp starts. It switches
        /// from the character to the drag and replace objects and sets isdrg, so Update begins
        /// pinning the Rigidbodies.
        /// </summary>
        void jiechu()
        {
            isdrg = true;
            app_anima.Play("congAppIdel");
            SetObjActive(m_Character, false);
            SetObjActive(m_Drag, true);
            SetObjActive(m_Replace, true);
            ShowDrag(0.03f);
        }

        void moca()
        {
            playAnima("_Cogn70-150", 0.35f);
        }

        void huanMove()
        {
            playAnima("_huanMove", 1f);
        }

        void fadeDaoxian()
        {
            // DOFade tweens the material's alpha to 0.15 over one second, which leaves _Daoti
            // faint. The calls elsewhere that pass 1 restore it to fully opaque.
            _Daoti.GetComponent<MeshRenderer>().material.DOFade(0.15f, 1);
        }

        void leftMove()
        {
            playAnima("_Cogn90-120", 0.35f);
        }

        void waikeFa()
        {
            SetObjsActive(_waike, false);
            _Daoti.GetComponent<MeshRenderer>().material.DOFade(0.15f, 1);
        }


        void Update()
        {
            if (isdrg == true)
            {
                // ~FreezeRotationY sets every constraint bit except Y rotation, so xjb can only
                // turn about Y. ~None sets all bits, which freezes every position and rotation
                // axis of jinshubangapp.
                xjb.GetComponent<Rigidbody>().constraints = ~RigidbodyConstraints.FreezeRotationY;
                jinshubangapp.GetComponent<Rigidbody>().constraints = ~RigidbodyConstraints.None;
            }

            if (iscase2)
            {
                // Runs on every frame, so any other code that shows UIJiantou is undone on the
                // next frame for as long as iscase2 is true.
                SetObjsActive(UIJiantou, false);
            }
        }

        /// <summary>
        /// 开启uifollow跟随
        /// </summary>
        /// <param name="name"></param>
        /// <param name="b"></param>
        public void OpenUIFollow(Transform name, bool b = true)
        {
            // The transform needs a UIFollow component. If it has none, GetComponent returns null
            // and setting enabled throws.
            name.GetComponent<UIFollow>().enabled = b;
        }

        public void playAnima(string name, float speed = 0.35f)
        {
            // Looks up the clip's state by name before playing it. A name missing from the
            // component gives a null state, and setting its speed then throws. The speed stays on
            // that state, so later plays of the same clip keep it unless it is set again.
            var an1 = anim.GetComponent<Animation>();
            an1[name].speed = speed;
            an1.Play(name);
        }

        void j()
        {
            playAnima("_Cogn40-90", 1f);
        }

        public void BtnFunc(Button button, UnityAction FuncName)
        {
            // Each call adds one more listener, so registering the same action twice makes it run
            // twice per click.
            button.onClick.AddListener(FuncName);
        }

        /// <summary>
        /// Registers the callbacks that chain clips. Timed events, such as CongFirst at 0.2 and
        /// _Cgon4dianchi at 1.2, fire partway through a clip, not at its end.
        /// </summary>
        protected override void OnStart()
        {
            SetObjsActive(First);
            SetObjsActive(Second, false);
            SetObjsActive(Third, false);
            playAnima("CongFirst", 0.35f);
            AddAnimEndEvent("_Cogn0-30", waikeFa);
            AddAnimEvent("CongFirst", 0.2f, showTag);
            AddAnimEndEvent("_Cognbihe", leftMove);
            AddAnimEvent("_Cgon4dianchi", 1.2f, fadeDaoxian);
            // Forms a loop: _Cogn40-90 ends, then _huanMove plays at 1x, then _Cogn40-91, then
            // _huanMove1 at 1x, then _Cogn40-92, then _huanMove2 at 1.3x, then _Cogn40-93, then
            // _huanMove3 at 1.6x, and finally j plays _Cogn40-90 again.
            AddAnimEndEvent("_Cogn40-90", huanMove);
            AddAnimEndEvent("_Cogn30-60", moca);
            // Ends the app chain: _Cogn30-60 leads to moca, which plays _Cogn70-150, and its end
            // calls jiechu.
            AddAnimEndEvent("_Cogn70-150", jiechu);
            AddAnimEndEvent("_huanMove", jixu1);

            AddAnimEndEvent("_Cogn40-91", huanMove1);
            AddAnimEndEvent("_huanMove1", jixu2);

            AddAnimEndEvent("_Cogn40-92", huanMove2);
            AddAnimEndEvent("_huanMove2", jixu3);

            AddAnimEndEvent("_Cogn40-93", huanMove3);
            AddAnimEndEvent("_huanMove3", j);
        }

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
                        // Each step sets the shared objects itself instead of relying on the
                        // previous step. Step 0 turns Bulb's UI follow on, and step 1 turns it off
                        // again.
                        case 0:
                            SetObjActive(zhanshiban, true);
                            SetObjsActive(UIJiantou, false);
                            OpenUIFollow(_DaoXian, false);
                            OpenUIFollow(_Daoti, false);
                            OpenUIFollow(Bulb);
                            playAnima("_Cogn0-170");
                            SetObjsActive(Second);
                            SetObjsActive(First, false);
                            SetObjsActive(Third, false);
                            SetObjActive(_DaoXian, false);
                            SetObjsActive(_waike);
                            _Daoti.GetComponent<MeshRenderer>().material.DOFade(1, 1);
                            break;
                        case 1:
                            SetObjActive(zhanshiban, false);
                            _Daoti.GetComponent<MeshRenderer>().material.DOFade(1, 1);
                            SetObjsActive(_waike);
                            SetObjsActive(UIJiantou, false);
                            OpenUIFollow(_DaoXian, false);
                            OpenUIFollow(_Daoti, false);
                            playAnima("_Cogn0-30");
                            OpenUIFollow(Bulb, false);
                            SetObjActive(_DaoXian);
                            SetObjActive(bulbTexturre, false);
                            SetObjsActive(Second);
                            SetObjsActive(First, false);
                            SetObjsActive(Third, false);
                            break;
                        // Sets iscase2 again so Update resumes hiding UIJiantou, and hides
                        // fangxiang, which step 3 showed.
                        case 2:
                            SetObjsActive(fangxiang, false);
                            playAnima("_Cognbihe");
                            iscase2 = true;
                            SetObjsActive(UIJiantou, false);
                            OpenUIFollow(_DaoXian, false);
                            OpenUIFollow(_Daoti, false);
                            break;
                        case 3:
                            SetObjsActive(fangxiang);
                            SetObjsActive(Third, false);
                            SetObjsActive(Second);
                            _Daoti.GetComponent<MeshRenderer>().material.DOFade(0.15f, 1);
                            SetObjsActive(_waike, false);
                            iscase2 = false;
                            break;
                        // Also leaves drag mode: the character is shown and the drag and replace
                        // objects are hidden. jinshu must hold at least two entries. Playing
                        // _Cogn40-90 starts the loop registered in OnStart.
                        case 4:
                            SetObjActive(appdaxian);
                            SetObjActive(m_Character);
                            SetObjActive(m_Drag, false);
                            SetObjActive(m_Replace, false);
                            SetObjsActive(Third);
                            SetObjsActive(Second, false);
                            _Daoti.GetComponent<MeshRenderer>().material.DOFade(0.15f, 1);
                            SetObjsActive(_waike, false);
                            SetObjsActive(UIJiantou, false);
                            OpenUIFollow(_DaoXian, false);
                            OpenUIFollow(_Daoti, false);
                            SetObjsActive(tag_First, false);
                            OpenUIFollow(jinshu[0], false);
                            OpenUIFollow(jinshu[1], false);
                            playAnima("_Cogn40-90", 1f);
                            SetObjsActive(caozuo, false);
                            SetObjActive(shiyanqicai2);

                            break;
                    }

                    break;
            }
        }

        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            // Closes the tag panel that ClickIntroduce or OpenAnimEnd opens.
                            CloseUIView(UIPanelName.TagPanel);
                            SetObjActive(zhanshiban, true);
                            SetObjsActive(Second);
                            SetObjsActive(First, false);
                            SetObjsActive(Third, false);
                            playAnima("_Cogn0-170");
                            break;
                        case 1:
                            SetObjActive(zhanshiban, false);
                            SetObjsActive(UIJiantou, false);
                            OpenUIFollow(_DaoXian, false);
                            OpenUIFollow(_Daoti, false);
                            playAnima("_Cogn0-30");
                            OpenUIFollow(Bulb, false);
                            SetObjActive(_DaoXian);
                            SetObjActive(bulbTexturre, false);
                            SetObjsActive(Second);
                            SetObjsActive(First, false);
                            SetObjsActive(Third, false);
                            break;
                        case 2:
                            _Daoti.GetComponent<MeshRenderer>().material.DOFade(0.15f, 1);

                            SetObjsActive(_waike, false);
                            SetObjsActive(UIJiantou, false);
                            OpenUIFollow(_DaoXian, false);
                            OpenUIFollow(_Daoti, false);
                            playAnima("_Cognbihe");
                            break;
                        case 3:
                            SetObjsActive(fangxiang);

                            _Daoti.GetComponent<MeshRenderer>().material.DOFade(0.15f, 1);

                            SetObjsActive(_waike, false);
                            // Clearing iscase2 stops Update from forcing UIJiantou hidden.
                            iscase2 = false;
                            playAnima("_Cognbihe");

                            break;
                        case 4:
                            SetObjsActive(fangxiang, false);
                            SetObjsActive(Third);
                            SetObjsActive(Second, false);
                            _Daoti.GetComponent<MeshRenderer>().material.DOFade(0.15f, 1);
                            SetObjsActive(_waike, false);
                            SetObjsActive(UIJiantou, false);
                            OpenUIFollow(_DaoXian, false);
                            OpenUIFollow(_Daoti, false);
                            // Starts the _Cogn40-90 loop, as left step 4 does, but leaves the drag
                            // objects as they are.
                            playAnima("_Cogn40-90", 1f);
                            break;
                    }

                    break;

                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// Resets the scene to its opening state: character shown, drag objects hidden, iscase2
        /// set, the First group shown and _Daoti opaque. It then replays CongFirst, whose event at
        /// 0.2 shows tag_First again.
        /// </summary>
        protected override void ClickIntroduce()
        {
            SetObjsActive(fangxiang, false);

            OpenUIView(UIPanelName.TagPanel);
            SetObjActive(appdaxian, false);
            InitCharacter();
            SetObjActive(shiyanqicai2);

            SetObjActive(m_Character);
            SetObjActive(m_Drag, false);
            SetObjActive(m_Replace, false);
            SetObjsActive(yandianqi);
            SetObjActive(maopi, false);
            SetObjActive(xiangjiaobang, false);
            iscase2 = true;
            SetObjsActive(UIJiantou, false);
            OpenUIFollow(_DaoXian, false);
            OpenUIFollow(_Daoti, false);
            SetObjActive(bulbTexturre, false);
            playAnima("CongFirst");
            SetObjActive(_DaoXian, false);
            SetObjsActive(Second, false);
            SetObjsActive(_waike);

            SetObjsActive(First);
            SetObjsActive(Third, false);
            _Daoti.GetComponent<MeshRenderer>().material.DOFade(1, 1);
        }

        /// <summary>
        /// Performs much the same reset as ClickIntroduce but lands on the concept step 0 view: the
        /// tag panel is closed, Second and the display board are shown, and _Cogn0-170 plays.
        /// </summary>
        protected override void ClickConcept()
        {
            SetObjsActive(fangxiang, false);
            CloseUIView(UIPanelName.TagPanel);
            SetObjActive(zhanshiban);
            InitCharacter();
            SetObjActive(shiyanqicai2);
            SetObjActive(m_Character);
            SetObjActive(m_Drag, false);
            SetObjActive(m_Replace, false);
            SetObjsActive(yandianqi);
            SetObjActive(maopi, false);
            SetObjActive(xiangjiaobang, false);
            iscase2 = true;
            SetObjsActive(UIJiantou, false);
            OpenUIFollow(_DaoXian, false);
            OpenUIFollow(_Daoti, false);
            SetObjActive(_DaoXian, false);
            SetObjsActive(tag_First, false);
            SetObjsActive(Second);
            SetObjsActive(_waike);
            SetObjsActive(First, false);
            SetObjsActive(Third, false);
            _Daoti.GetComponent<MeshRenderer>().material.DOFade(1, 1);
            playAnima("_Cogn0-170");
        }

        /// <summary>
        /// Hides both equipment objects and shows caozuo, then plays _Cogn30-60. That clip sets off
        /// the chain that ends in jiechu and drag mode.
        /// </summary>
        protected override void ClickApp()
        {
            SetObjsActive(fangxiang, false);
            CloseUIView(UIPanelName.TagPanel);
            SetObjsActive(UIJiantou, false);
            OpenUIFollow(_DaoXian, false);
            OpenUIFollow(_Daoti, false);
            SetObjActive(appdaxian, false);
            InitCharacter();
            SetObjActive(shiyanqicai1, false);
            SetObjActive(shiyanqicai2, false);
            SetObjsActive(Third, false);
            SetObjsActive(yandianqi);
            SetObjsActive(caozuo);
            playAnima("_Cogn30-60");
        }

        /// <summary>
        /// Receives the dragged object's name. The match is case-sensitive, and any name other than
        /// these two does nothing.
        /// </summary>
        protected override void FinishDrag(string name)
        {
            switch (name)
            {
                case "Xiangjiaobang":
                    app_anima.Play("congAppFirst");
                    break;
                case "jinshubang":
                    app_anima.Play("congAppSecond");
                    break;
            }
        }

        /// <summary>
        /// Opens the tag panel once the opening animation ends. The concept and app entries close
        /// it again.
        /// </summary>
        protected override void OpenAnimEnd()
        {
            OpenUIView(UIPanelName.TagPanel);
        }
    }
}
