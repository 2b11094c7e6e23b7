/*
 * Drives a lesson scene in steps: the left and right buttons, given a button state and a progress
 * number, swap which of the eight anim objects is visible and replay the character entrance, while
 * the App state opens an interactive part. In that part, m1 and m2 choose between two models: o1
 * with bian1 and animation a1, or o2 with bian2 and a2. The add and subtract events of an MIToggle
 * cycle an index through the chosen array, and confirm starts the DD coroutine. DD plays a clip
 * named after the selected object and brings the operate panel back when it ends. InitCharacter is
 * the common reset that each state entry runs first, and it also cancels that coroutine.
 */
using DG.Tweening;
using System.Collections;
using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.App
{
    /// <summary>
    /// 认识多边形
    /// </summary>
    public class KnowPolygonController : MathCharacterBase
    {
        /// <summary>
        /// Step objects: anim1 is shown by introduce and anim2 to anim8 by the concept steps, while
        /// app holds the interactive part.
        /// </summary>
        [Foldout("对象", true)] public GameObject anim1;
        public GameObject anim2;
        public GameObject anim3;
        public GameObject anim4;
        public GameObject anim5;
        public GameObject anim6;
        public GameObject anim7;
        public GameObject anim8;
        public GameObject app;


        /// <summary>
        /// toggle raises the add, subtract and confirm events; m1 and m2 pick the model, and o1 and
        /// o2 are the model objects they show.
        /// </summary>
        [Foldout("app", true)] public MIToggle toggle;
        public TToggle m1;
        public TToggle m2;
        public GameObject o1;
        public GameObject o2;

        public Animation a1;
        public Animation a2;

        /// <summary>
        /// Candidate objects per model. Their GameObject names are also passed as clip names to a1
        /// and a2, so each name must match a clip. bian1 needs at least five entries and bian2 at
        /// least six, the ranges that Add and Sub cycle through.
        /// </summary>
        public GameObject[] bian1;
        public GameObject[] bian2;

        /// <summary>
        /// Selected entry in bian1 and bian2, and which model the handlers act on; ClickApp, M1 and
        /// M2 reset these.
        /// </summary>
        private int _Index1;
        private int _Index2;
        private bool _IsM1=true;

        /// <summary>
        /// For a concept step with progress k, this shows anim(k+2) and hides anim(k+3), the step
        /// after it. For example, progress 2 hides anim5 and shows anim4.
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
                            SetObjActive(anim3,false);
                            SetObjActive(anim2);
                            DOShowCharacter();
                            break;
                        case 1:
                            SetObjActive(anim4, false);
                            SetObjActive(anim3);
                            // ShadowPlane is off only while anim4 is the shown step, so stepping
                            // back to anim3 turns it on again, the same as the right-hand path.
                            SetObjActive(ShadowPlane,true);
                            DOShowCharacter();
                            break;
                        case 2:
                            SetObjActive(ShadowPlane, false);
                            SetObjActive(anim5, false);
                            SetObjActive(anim4);
                            DOShowCharacter();
                            break;
                        case 3:
                            SetObjActive(anim6, false);
                            SetObjActive(anim5);
                            DOShowCharacter();
                            break;
                        case 4:
                            SetObjActive(anim7, false);
                            SetObjActive(anim6);
                            DOShowCharacter();
                            break;
                        case 5:
                            SetObjActive(anim8, false);
                            SetObjActive(anim7);
                            DOShowCharacter();
                            break;
                        case 6:
                            // At the last step the full reset runs first, hiding every step and
                            // the app part and turning the shadow plane on, before anim8 is shown
                            // again.
                            InitCharacter();
                            SetObjActive(anim8);
                            DOShowCharacter();
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Mirror of ClickBtnLeft: for concept progress k it hides anim(k+1), the previous step,
        /// and shows anim(k+2), so both handlers land on the same step for the same progress. For
        /// example, progress 0 hides anim1 from the introduction and shows anim2.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            SetObjActive(anim1, false);
                            SetObjActive(anim2);
                            DOShowCharacter();
                            break;
                        case 1:
                            SetObjActive(anim2, false);
                            SetObjActive(anim3);
                            DOShowCharacter();
                            break;
                        case 2:
                            // Entering anim4 hides the shadow plane, and moving forward to anim5
                            // at progress 3 shows it again.
                            SetObjActive(ShadowPlane,false);
                            SetObjActive(anim3, false);
                            SetObjActive(anim4);
                            DOShowCharacter();
                            break;
                        case 3:
                            SetObjActive(anim4, false);
                            SetObjActive(anim5);
                            SetObjActive(ShadowPlane,true);
                            DOShowCharacter();
                            break;
                        case 4:
                            SetObjActive(anim5, false);
                            SetObjActive(anim6);
                            DOShowCharacter();
                            break;
                        case 5:
                            SetObjActive(anim6, false);
                            SetObjActive(anim7);
                            DOShowCharacter();
                            break;
                        case 6:
                            SetObjActive(anim7, false);
                            SetObjActive(anim8);
                            DOShowCharacter();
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
        /// Common reset run before entering any state: stopping coroutines cancels a running DD
        /// mid-wait, tweens on m_Character are killed, the shadow plane is turned back on, every
        /// step and the app part are hidden, and both panels are closed.
        /// </summary>
        public override void InitCharacter()
        {
            StopAllCoroutines();
            DOKill(m_Character);
            SetObjActive(ShadowPlane);
            SetObjActive(anim1, false);
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(anim7, false);
            SetObjActive(anim8, false);
            SetObjActive(app, false);
            CloseUIViews(UIPanelName.TipPanel, UIPanelName.OperatePanel);
        }


        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(anim1);
            DOShowCharacter(isKill: false);
        }
        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim2);
            DOShowCharacter(isKill: false);
        }
        /// <summary>
        /// Enters the interactive part in its start state: model 1 selected, both indices at 0,
        /// only bian1[0] showing, and a1 reset to its idle clip.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            SetObjActive(app);
            SetObjActive(o1, false);
            SetObjActive(o2, false);
            SetObjsActive(bian1, false);
            SetObjsActive(bian2, false);
            _IsM1 = true;
            _Index1 = 0;
            _Index2 = 0;
            // Init is called with false for toggle, true for m1 and false for m2, matching _IsM1
            // being set to true above.
            toggle.Init(false);
            m1.Init(true);
            m2.Init(false);
            SetObjActive(o1);
            SetObjActive(bian1[0]);
            StopAllAnim(a1);
            ResetAnim(a1,"idle");
           var t= DOShowCharacter(isKill: false);
            // The operate panel opens only when the entrance tween finishes; if DOShowCharacter
            // returns null, the panel is not opened here.
            t?.OnComplete(() => { OpenUIView(UIPanelName.OperatePanel); });
        }

        /// <summary>
        /// Listeners are attached only for components that are assigned. After that, steps anim2 to
        /// anim6, the app part and all model objects are hidden.
        /// </summary>
        protected override void OnStart()
        {
            if (toggle)
            {
                toggle.onAddHandler.AddListener(Add);
                toggle.onSubHandler.AddListener(Sub);
                toggle.onConfirmHandler.AddListener(QueDing);
            }
            if (m1)
            {
                m1.onBtnClick.AddListener(M1);
            }
            if (m2)
            {
                m2.onBtnClick.AddListener(M2);
            }

            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(app, false);
            SetObjActive(o1, false);
            SetObjActive(o2, false);
            SetObjsActive(bian1, false);
            SetObjsActive(bian2, false);
        }

        /// <summary>
        /// Switches to model 1: resets its index to 0, hides model 2 and every candidate, shows o1
        /// with bian1[0], and returns a1 to idle. _Index2 is left as is, because M2 resets it when
        /// switching.
        /// </summary>
        private void M1()
        {
            _Index1 = 0;
            _IsM1 = true;
            SetObjActive(o2, false);
            SetObjsActive(bian1, false);
            SetObjsActive(bian2, false);
            SetObjActive(o1);
            SetObjActive(bian1[0]);
            StopAllAnim(a1);
            ResetAnim(a1,"idle");
        }
        private void M2()
        {
            _Index2 = 0;
            _IsM1 = false;
            SetObjActive(o1, false);
            SetObjsActive(bian1, false);
            SetObjsActive(bian2, false);
            SetObjActive(o2);
            SetObjActive(bian2[0]);
            StopAllAnim(a2);
            ResetAnim(a2,"idle");
        }

        /// <summary>
        /// Steps the current model's index back with wraparound: bian1 cycles 0 to 4 and bian2
        /// cycles 0 to 5. For example, _Index1 at 0 becomes -1, wraps to 4, and only bian1[4] is
        /// shown.
        /// </summary>
        private void Sub()
        {
            if (_IsM1)
            {
                _Index1--;
                if (_Index1<0)
                {
                    _Index1 = 4;
                }
                SetObjsActive(bian1, false);
                SetObjActive(bian1[_Index1]);
            }
            else
            {
                _Index2--;
                if (_Index2 < 0)
                {
                    _Index2 = 5;
                }
                SetObjsActive(bian2, false);
                SetObjActive(bian2[_Index2]);
            }
        }

        /// <summary>
        /// Forward counterpart of Sub. For example, _Index2 at 5 becomes 6, wraps to 0, and only
        /// bian2[0] is shown.
        /// </summary>
        private void Add()
        {
            if (_IsM1)
            {
                _Index1++;
                if (_Index1 > 4)
                {
                    _Index1 = 0;
                }
                SetObjsActive(bian1, false);
                SetObjActive(bian1[_Index1]);
            }
            else
            {
                _Index2++;
                if (_Index2 > 5)
                {
                    _Index2 = 0;
                }
                SetObjsActive(bian2, false);
                SetObjActive(bian2[_Index2]);
            }
        }
        
        /// <summary>
        /// Hides the current model's candidates and starts DD by name; the StopAllCoroutines call
        /// in InitCharacter cancels it if the state changes during its wait.
        /// </summary>
        private void QueDing()
        {
            if (_IsM1)
            {
                SetObjsActive(bian1, false);
                StartCoroutine("DD");
            }
            else
            {
                SetObjsActive(bian2, false);
                StartCoroutine("DD");
            }
        }

        /// <summary>
        /// Plays the confirmed choice. For model 1 it closes the operate panel, shows tip 1 and
        /// plays the a1 clip named after the chosen object. After 6.66 seconds it reopens the
        /// panel, shows the object again and resets a1 to idle.
        /// </summary>
        IEnumerator DD()
        {
            
            if (_IsM1)
            {
                CloseUIView(UIPanelName.OperatePanel);
                OpenUIView(UIPanelName.TipPanel,1);
                PlayAnim(a1,bian1[_Index1].name);
                yield return new WaitForSeconds(6.66f);
                OpenUIView(UIPanelName.OperatePanel);
                SetObjActive(bian1[_Index1]);
                StopAllAnim(a1);
                ResetAnim(a1, "idle");//播放完，复原
            }
            else
            {
                // For model 2, only objects named cd or de are played, with tip 0 and a 7.5 second
                // wait. Any other choice is shown again at once with tip 2, and the operate panel
                // is left open.
                var s = bian2[_Index2].name;
                if (s == "cd" || s=="de")
                {
                    CloseUIView(UIPanelName.OperatePanel);
                    OpenUIView(UIPanelName.TipPanel,0);
                    PlayAnim(a2, bian2[_Index2].name);
                    yield return new WaitForSeconds(7.5f);
                    OpenUIView(UIPanelName.OperatePanel);
                    SetObjActive(bian2[_Index2]);
                    StopAllAnim(a2);
                    ResetAnim(a2, "idle");
                }
                else
                {
                    SetObjActive(bian2[_Index2]);
                    OpenUIView(UIPanelName.TipPanel,2);
                }
            }
        }
    }
}
