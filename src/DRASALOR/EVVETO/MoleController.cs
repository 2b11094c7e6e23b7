/*
 * Drives a Unity lesson scene with introduce, concept and app modes by toggling groups of
 * Transforms, setting progress flags and playing named clips on the Animation found on anim.
 * OnStart plays the opening clip and wires end events so that clips chain. In app mode,
 * _Mole110-180 ends in tuozhuai, which switches to dragging; FinishAllDrag then plays _Mole40-110,
 * whose end runs showSlider to start _MolePart4. Update reads ispart2, ispart4 and addSliderfla
 * every frame to keep the two sliders in step with clip playback, so each mode entry point must
 * set those flags along with the objects it shows.
 */
using DG.Tweening;
using DRASALOR.App;
using UnityEngine;
using UnityEngine.UI;
using DRASALOR.Core;

namespace DRASALOR.EVVETO
{
    public class MoleController : PhysicsEXPCharacterBase
    {
        [Foldout("Evveto", true)]
        public Transform anim;
        public Animation animtion;

        public Transform[] _tagkongqi;//气

        public Transform[] _tagjin;
        public Transform[] _tagshui;

        public Transform tagKong;//空气
        public Transform tagTan;//碳
        public Transform tagWater;//水
        public Transform tagLiuSuan;//硫酸
        public Transform tagGold;
        public Transform tagQian;
        public Transform slider;
        public Transform upShaobei;//烧杯上
        public Transform downShaobei;
        public Transform gold;
        public Transform qian;
        public Transform liangtong_shui;
        public Transform liangtong_liusuan;
        public Transform fire;

        public Transform[] boliban;
        public Transform[] jinshukuai;
        public Transform[] jiujingdeng;
        public Transform[] liangtong;
        public Transform appSlider;
        public Transform[] shuifenzi;

        float animationLength;
        /// <summary>
        /// True during the _Moleshui step; Update then hides appSlider every frame and mirrors that
        /// clip's normalized time onto slider.
        /// </summary>
        private bool ispart2;
        /// <summary>
        /// Set false by the start event and true by the end event of _Moleshui, so slider stops
        /// tracking once that clip has finished.
        /// </summary>
        bool animationOver;
        /// <summary>
        /// True in app mode; Update then hides slider, copies _MolePart4's normalized time to
        /// appSlider and reapplies the constraints on the two needForzen bodies.
        /// </summary>
        private bool ispart4;
        /// <summary>
        /// Needs at least two entries that carry Rigidbody components, since Update indexes 0 and 1
        /// while ispart4 is set.
        /// </summary>
        public Transform[] needForzen;
        public Transform partLiangtong;

        public Transform[] first_tag;
        public Transform[] second_Tag;
        public Transform[] third_tag;
        public Transform liangbei;
        public Transform[] part4Obj;
        /// <summary>
        /// Only showSlider sets this true. While it is false, Update hides appSlider every frame,
        /// so any other code that shows appSlider is undone on the next frame.
        /// </summary>
        bool addSliderfla;
        /// <summary>
        /// Listener on appSlider: dragging it scrubs _MolePart4 by writing the slider value into
        /// the clip's normalized time, where 0 is the start and 1 the end of one pass.
        /// </summary>
        void change(float arg0)
        {
            animtion["_MolePart4"].normalizedTime = appSlider.GetComponent<Slider>().value;
        }
        public void OpenUIFollow(Transform name, bool b = true)
        {
        }

        /// <summary>
        /// Sets the speed on the clip's state before Play so the rate applies to this playback; a
        /// name with no state in the Animation makes the indexer return null and the speed
        /// assignment throw.
        /// </summary>
        public void playAnima(string name, float speed = 1)
        {
            var a = anim.GetComponent<Animation>();
            a[name].speed = speed;
            a.Play(name);
        }
        /// <summary>
        /// Same as playAnima with a default speed of 0.2; the step handlers mostly pass their own
        /// speed, for example 0.69 for _Moleshui.
        /// </summary>
        public void playAnimaOO(string name, float speed = 0.2f)
        {
            var a = anim.GetComponent<Animation>();
            a[name].speed = speed;
            a.Play(name);
        }

        public void BtnFunc(Button button, UnityEngine.Events.UnityAction FuncName)
        {
            button.onClick.AddListener(FuncName);
        }
        /// <summary>
        /// End event of _Mole40-110: sets addSliderfla first so Update stops hiding appSlider, then
        /// shows the molecule objects and appSlider and starts _MolePart4 at normal speed.
        /// </summary>
        void showSlider()
        {
            addSliderfla = true;
            SetObjsActive(shuifenzi, true);
            SetObjActive(appSlider, true);
            playAnima("_MolePart4", 1f);
        }

        /// <summary>
        /// End event of _Mole110-180: swaps the character for the drag and replacement objects and
        /// calls ShowDrag with 0.03, leaving control with the drag interaction until FinishAllDrag.
        /// </summary>
        void tuozhuai()
        {
            SetObjActive(m_Character, false);
            SetObjActive(m_Drag, true);
            SetObjActive(m_Replace, true);
            ShowDrag(0.03f);
        }
        void startAnimation()
        {
            animationOver = false;
        }
        void endAnimation()
        {
            animationOver = true;
        }
        void Update()
        {
            if (ispart2)
            {
                SetObjActive(appSlider, false);
                if (!animationOver)
                {
                    // Mirrors only while the clip plays; after the end event the slider keeps its
                    // last value.
                    slider.GetComponent<Slider>().value = animtion["_Moleshui"].normalizedTime;
                }
            }

            if (!addSliderfla)
            {
                SetObjActive(appSlider, false);

            }

            if (ispart4)
            {
                SetObjActive(slider, false);
                appSlider.GetComponent<Slider>().value = animtion["_MolePart4"].normalizedTime;
                // ~FreezeRotationY sets every constraint flag except rotation about Y, so X, Y and
                // Z position and X and Z rotation are frozen and each body can only spin about Y;
                // this is reapplied every frame while ispart4 holds.
                needForzen[0].GetComponent<Rigidbody>().constraints = ~RigidbodyConstraints.FreezeRotationY;
                needForzen[1].GetComponent<Rigidbody>().constraints = ~RigidbodyConstraints.FreezeRotationY;
            }
        }
        void shaobeiUIFollwo(bool a = true)
        {
            OpenUIFollow(upShaobei, a);
            OpenUIFollow(downShaobei, a);
        }
        void shuiliusuanUIfollow(bool a = true)
        {
            OpenUIFollow(liangtong_liusuan, a);
            OpenUIFollow(liangtong_shui, a);
        }
        /// <summary>
        /// Registers the clip event chain and the appSlider listener before any clip that needs
        /// them can end, and caches the length of _Moleshui in animationLength.
        /// </summary>
        protected override void OnStart()
        {
            animationLength = anim.GetComponent<Animation>().GetClip("_Moleshui").length;
            SetObjsActive(boliban, true);
            playAnima("_Mole0-80", 1);
            AddAnimEndEvent("_Moleshui", endAnimation);
            AddAnimStartEvent("_Moleshui", startAnimation);
            AddAnimEndEvent("_Mole110-180", tuozhuai);
            AddAnimEndEvent("_Mole40-110", showSlider);
            appSlider.GetComponent<Slider>().onValueChanged.AddListener(change);
        }
        /// <summary>
        /// Left button: for each Concept progress value it rebuilds that step's whole state
        /// (visibility, flags, tag and clip) rather than undoing one change. Progress 0 returns to
        /// the _Moleshui step with slider shown; progress 3 clears the app-mode objects and flags
        /// and replays _Molefenzi at speed 2.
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
                            SetObjActive(slider, true);
                            OpenUIFollow(gold, false);
                            OpenUIFollow(qian, false);
                            SetObjsActive(jinshukuai, false);
                            SetObjActive(appSlider, false);
                            SwitchTagBack(1);
                            ispart2 = true;
                            SetObjsActive(boliban, false);
                            SetObjsActive(liangtong, true);
                            playAnimaOO("_Moleshui", 0.69f);
                            SetObjsActive(jinshukuai, false);
                            break;
                        case 1:
                            OpenUIView(UIPanelName.TagPanel);
                            SwitchTagBack(2);
                            SetObjsActive(jinshukuai, true);
                            SetObjActive(slider, false);
                            OpenUIFollow(gold, true);
                            OpenUIFollow(qian, true);
                            ispart2 = false;
                            SetObjsActive(liangtong, false);
                            shuiliusuanUIfollow(false);
                            playAnimaOO("_MoleJinshu", 0.81f);
                            SetObjsActive(jiujingdeng, false);
                            SetObjActive(appSlider, false);
                            break;
                        case 2:
                            SetObjActive(fire, false);
                            playAnimaOO("_Molefenzi", 0.28f);
                            break;
                        case 3:
                            // Clearing addSliderfla and ispart4 stops Update from showing
                            // appSlider and from driving the Rigidbody constraints.
                            addSliderfla = false;
                            SetObjsActive(part4Obj, false);
                            OpenUIFollow(partLiangtong, false);
                            SetObjActive(appSlider, false);
                            SetObjsActive(liangtong, false);
                            SetObjActive(m_Character, true);
                            SetObjActive(m_Drag, false);
                            SetObjActive(m_Replace, false);
                            SetObjsActive(shuifenzi, true);
                            ispart4 = false;
                            OpenUIFollow(gold, false);
                            OpenUIFollow(qian, false);
                            SetObjsActive(jinshukuai, false);
                            SetObjsActive(jiujingdeng, true);
                            SetObjActive(fire, true);
                            playAnimaOO("_Molefenzi", 2f);
                            break;
                        default:
                            break;
                    }
                    break;
                default:
                    break;
            }

        }

        /// <summary>
        /// Right button: Concept steps advance the tag with SwitchTagSeq and apply fewer changes
        /// than the matching left cases, building on the state the previous step left; BtnState.App
        /// enters app mode through ClickApp.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            SwitchTagSeq(1);
                            SetObjActive(slider, true);
                            SetObjActive(appSlider, false);
                            ispart2 = true;
                            SetObjsActive(boliban, false);
                            SetObjsActive(liangtong, true);
                            playAnimaOO("_Moleshui", 0.69f);
                            break;
                        case 1:
                            SwitchTagSeq(2);
                            SetObjActive(appSlider, false);
                            SetObjsActive(jinshukuai, true);
                            SetObjActive(slider, false);
                            ispart2 = false;
                            SetObjsActive(liangtong, false);
                            playAnimaOO("_MoleJinshu", 0.81f);
                            break;
                        case 2:
                            CloseUIView(UIPanelName.TagPanel);
                            OpenUIFollow(gold, false);
                            OpenUIFollow(qian, false);
                            SetObjsActive(jinshukuai, false);
                            SetObjsActive(jiujingdeng, true);
                            playAnimaOO("_Molefenzi", 0.28f);
                            break;
                        case 3:
                            ispart4 = false;
                            SetObjActive(fire, true);
                            SetObjsActive(part4Obj, false);
                            OpenUIFollow(partLiangtong, false);
                            SetObjActive(appSlider, false);
                            SetObjsActive(liangtong, false);
                            playAnimaOO("_Molefenzi", 2f);
                            OpenUIFollow(partLiangtong, false);
                            break;
                        default:
                            break;
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Resets to the introduction: clears every mode flag, restores the glass and character
        /// objects, hides the concept and app objects and replays the opening clip at 0.2 speed.
        /// </summary>
        protected override void ClickIntroduce()
        {
            OpenUIView(UIPanelName.TagPanel);
            SwitchTagBack(0);
            addSliderfla = false;
            SetObjActive(appSlider, false);
            SetObjsActive(shuifenzi, true);
            SetObjActive(m_Character, true);
            SetObjActive(m_Drag, false);
            SetObjActive(m_Replace, false);
            SetObjsActive(part4Obj, false);//部分四隐藏
            SetObjsActive(jiujingdeng, false);
            ispart4 = false;
            SetObjActive(slider, false);
            ispart2 = false;
            SetObjsActive(boliban, true);
            playAnimaOO("_Mole0-80", 0.2f);

            SetObjsActive(liangtong, false);
            SetObjActive(slider, false);
            // Restores the _Molefenzi state's speed on animtion to 1; the concept steps play that
            // clip at 0.28 or 2.
            animtion["_Molefenzi"].speed = 1;
            SetObjsActive(jinshukuai, false);
        }

        /// <summary>
        /// Enters concept mode at its first step, with the same setup as the Concept progress 0
        /// cases: ispart2 true, slider shown, _Moleshui played at 0.69.
        /// </summary>
        protected override void ClickConcept()
        {
            OpenUIView(UIPanelName.TagPanel, true);
            SwitchTagSeq(1);
            addSliderfla = false;
            SetObjActive(m_Character, true);
            SetObjActive(m_Drag, false);
            SetObjActive(m_Replace, false);
            SetObjsActive(part4Obj, false);
            SetObjsActive(boliban, false);
            SetObjsActive(jinshukuai, false);
            SetObjsActive(jiujingdeng, false);
            SetObjsActive(liangtong, true);
            SetObjsActive(shuifenzi, true);
            ispart4 = false;
            SetObjsActive(jiujingdeng, false);
            SetObjActive(slider, true);
            ispart2 = true;
            SetObjsActive(boliban, false);
            shaobeiUIFollwo(false);
            shuiliusuanUIfollow(true);
            SetObjsActive(liangtong, true);
            playAnimaOO("_Moleshui", 0.69f);
            animtion["_Molefenzi"].speed = 1;
            SetObjsActive(jinshukuai, false);
        }

        /// <summary>
        /// Enters app mode: InitCharacter resets the character, ispart4 turns on appSlider
        /// mirroring and the constraints in Update, and _Mole110-180 starts the chain that leads to
        /// dragging. appSlider stays hidden until showSlider sets addSliderfla.
        /// </summary>
        protected override void ClickApp()
        {
            CloseUIView(UIPanelName.TagPanel);
            addSliderfla = false;
            OpenUIFollow(liangbei, false);
            SetObjActive(appSlider, false);
            SetObjsActive(shuifenzi, false);
            InitCharacter();
            animtion["_Molefenzi"].speed = 1;
            SetObjActive(slider, false);
            SetObjsActive(boliban, false);
            SetObjsActive(jinshukuai, false);
            SetObjsActive(jiujingdeng, false);
            SetObjsActive(liangtong, true);
            SetObjsActive(part4Obj, true);
            shuiliusuanUIfollow(false);
            ispart2 = false;
            ispart4 = true;
            playAnima("_Mole110-180");

        }

        /// <summary>
        /// Ends the drag phase that tuozhuai began by restoring the character and playing
        /// _Mole40-110, whose end event calls showSlider.
        /// </summary>
        protected override void FinishAllDrag()
        {
            SetObjActive(m_Character, true);
            SetObjActive(m_Drag, false);
            SetObjActive(m_Replace, false);
            playAnima("_Mole40-110");

        }

        /// <summary>
        /// Opens the tag panel when the opening animation has ended.
        /// </summary>
        protected override void OpenAnimEnd()
        {
            OpenUIView(UIPanelName.TagPanel);
        }

    }
}
