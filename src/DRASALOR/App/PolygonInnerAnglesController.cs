/*
 * Steps through an introduce and concept sequence of eight anim objects with the left and right
 * buttons, and in the App state runs an interactive part whose choices are clips of the Animation
 * component taken from the app object. Two toggles pick a mode: h (m1, o1) or s (m2, o2). Add and
 * subtract cycle an index from 0 to 4 and play the clip named by the prefix and the index plus
 * one, while confirm plays the matching hc or sc clip and starts DD. After six seconds DD restores
 * the idle clip and the chosen preview. InitCharacter is the reset that each state entry calls
 * first.
 */
using DG.Tweening;
using System.Collections;
using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.App
{
    /// <summary>
    /// 多边形内角
    /// </summary>
    public class PolygonInnerAnglesController : MathCharacterBase
    {
        /// <summary>
        /// anim1 is shown by introduce and anim2 to anim8 by the concept steps; app holds the
        /// interactive part and its Animation component.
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
        /// toggle raises the add, subtract and confirm events; m1 and m2 choose the h or s mode,
        /// shown by o1 or o2.
        /// </summary>
        [Foldout("app", true)] public MIToggle toggle;
        public TToggle m1;
        public TToggle m2;
        public GameObject o1;
        public GameObject o2;


        /// <summary>
        /// Selected index per mode, from 0 to 4, turned into clip names as index plus one; _IsM1
        /// says which mode the handlers act on.
        /// </summary>
        private int _Index1;
        private int _Index2;
        private bool _IsM1=true;

        /// <summary>
        /// For concept progress k it hides anim(k+3) and shows anim(k+2), so stepping back at
        /// progress 2 hides anim5 and leaves anim4. Introduce re-runs ClickIntroduce.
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
                            DOShowCharacter();
                            break;
                        case 2:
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
                            // At the last step everything is reset before anim8 is shown.
                            InitCharacter();
                            SetObjActive(anim8);
                            DOShowCharacter();
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// For concept progress k it hides anim(k+1) and shows anim(k+2), the same step
        /// ClickBtnLeft lands on for that progress; App enters the interactive part.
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
                            SetObjActive(anim3, false);
                            SetObjActive(anim4);
                            DOShowCharacter();
                            break;
                        case 3:
                            SetObjActive(anim4, false);
                            SetObjActive(anim5);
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
        /// Shared reset: stopping coroutines cancels a pending DD, tweens on m_Character are
        /// killed, every step and the app part are hidden, and both panels are closed.
        /// </summary>
        public override void InitCharacter()
        {
            StopAllCoroutines();
            DOKill(m_Character);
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
        /// Enters the interactive part in h mode with both indices at 0 and the animation stopped
        /// on hidle. The operate panel opens when the entrance tween completes, and does not open
        /// if DOShowCharacter returns null.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            SetObjActive(app);
            SetObjActive(o1, false);
            SetObjActive(o2, false);
            _IsM1 = true;
            _Index1 = 0;
            _Index2 = 0;
            toggle.Init(false);
            m1.Init(true);
            m2.Init(false);
            SetObjActive(o1);
            StopAllAnim();
            ResetAnim("hidle");
           var t= DOShowCharacter(isKill: false);
            t?.OnComplete(() => { OpenUIView(UIPanelName.OperatePanel); });
        }

        /// <summary>
        /// Stores the app object's Animation component in m_Animation before wiring the handlers.
        /// Listeners are added only for components that are assigned.
        /// </summary>
        protected override void OnStart()
        {
            if (app)
            {
                m_Animation = app.GetComponent<Animation>();
            }
            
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

            // Hides steps anim2 to anim6, the app part and both mode objects at start.
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(app, false);
            SetObjActive(o1, false);
            SetObjActive(o2, false);
        }

        /// <summary>
        /// Switches to h mode: the index goes back to 0, o1 is shown in place of o2, and the
        /// animation is stopped and set to hidle.
        /// </summary>
        private void M1()
        {
            _Index1 = 0;
            _IsM1 = true;
            SetObjActive(o2, false);
            SetObjActive(o1);
            StopAllAnim();
            ResetAnim("hidle");
        }
        /// <summary>
        /// Switches to s mode: the index goes back to 0, o2 is shown in place of o1, and the
        /// animation is set to sidle.
        /// </summary>
        private void M2()
        {
            _Index2 = 0;
            _IsM1 = false;
            SetObjActive(o1, false);
            SetObjActive(o2);
            ResetAnim("sidle");
        }
 
        /// <summary>
        /// Steps the index back with wraparound in 0 to 4 and plays its preview clip. For example,
        /// _Index1 at 0 becomes -1, wraps to 4, and plays h5.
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
                PlayAnim("h" + (_Index1 + 1));
            }
            else
            {
                _Index2--;
                if (_Index2 < 0)
                {
                    _Index2 = 4;
                }
                PlayAnim("s" + (_Index2 + 1));
            }
        }

        /// <summary>
        /// Forward step: _Index2 at 4 becomes 5, wraps to 0, and plays s1.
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
                PlayAnim("h" + (_Index1 + 1));
            }
            else
            {
                _Index2++;
                if (_Index2 > 4)
                {
                    _Index2 = 0;
                }
                PlayAnim("s" + (_Index2 + 1));
            }
        }


        /// <summary>
        /// Closes the operate panel and plays the confirm clip for the current index, such as hc3
        /// when _Index1 is 2, then starts DD by name to restore the view afterward.
        /// </summary>
        private void QueDing()
        {
            if (_IsM1)
            {
                CloseUIView(UIPanelName.OperatePanel);
                PlayAnim("hc" + (_Index1 + 1));
                StartCoroutine("DD");
            }
            else
            {
                CloseUIView(UIPanelName.OperatePanel);
                PlayAnim("sc" + (_Index2 + 1));
                StartCoroutine("DD");
            }
        }

        /// <summary>
        /// Shows a tip chosen by the index and waits six seconds while the confirm clip plays. It
        /// then reopens the operate panel, resets to the mode's idle clip and replays the chosen
        /// preview so the selection stays visible. In h mode, indices 3 and 4 use tip 2 and the
        /// rest use tip 0.
        /// </summary>
        IEnumerator DD()
        {
            
            if (_IsM1)
            {
                if (_Index1==3|| _Index1 == 4)
                {
                    OpenUIView(UIPanelName.TipPanel, 2);
                }
                else
                {
                    OpenUIView(UIPanelName.TipPanel, 0);
                }
                yield return new WaitForSeconds(6f);
                OpenUIView(UIPanelName.OperatePanel);
                StopAllAnim();
                ResetAnim("hidle");//播放完，复原
                PlayAnim("h" + (_Index1 + 1));
            }
            else
            {
                // s mode tips: indices 0 and 1 use tip 0, index 4 uses tip 2, and 2 or 3 use tip
                // 1.
                if (_Index2==0 || _Index2 == 1)
                {
                    OpenUIView(UIPanelName.TipPanel,0);
                }
                else if (_Index2==4)
                {
                    OpenUIView(UIPanelName.TipPanel, 2);
                }
                else
                {
                    OpenUIView(UIPanelName.TipPanel, 1);
                }
                yield return new WaitForSeconds(6f);
                OpenUIView(UIPanelName.OperatePanel);
                StopAllAnim();
                ResetAnim("sidle");
                PlayAnim("s" + (_Index2 + 1));
            }
        }
    }
}
