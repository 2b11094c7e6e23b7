/*
 * Drives a polyhedron-classification lesson with three stages: an introduction, a concept sequence
 * that steps through anim1..anim6 as the left/right buttons report a progress value, and an
 * interactive app stage. In the app stage the m1/m2 toggles pick one of two groups of shapes
 * (mian1 or mian2), the MIToggle add/sub buttons cycle a shared index through the chosen group,
 * and confirm plays the selected shape's clip through the DD coroutine. The fields _IsM1, _Index
 * and _AnimName carry that selection from M1/M2/Add/Sub into QueDing and DD. ClickApp must run
 * before any app input, because it resets that state and shows the first shape.
 */
using System.Collections;
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.Events;

namespace DRASALOR.App
{
    public class PolyhedralClassificationController : MathCharacterBase
    {
        /// <summary>
        /// True while the mian1 group is active and false for mian2; it picks both the array and
        /// the wrap bound used by Add, Sub, QueDing and DD.
        /// </summary>
        private bool _IsM1 = true;
        /// <summary>
        /// Written by QueDing from the selected object's name and read by DD as the animation clip
        /// name.
        /// </summary>
        private string _AnimName = "";

        [Foldout("对象", true)] public GameObject anim1;
        public GameObject anim2;
        public GameObject anim3;
        public GameObject anim4;
        public GameObject anim5;
        public GameObject anim6;
        public GameObject app;

        [Foldout("app", true)] public MIToggle toggle;
        public TToggle m1;
        public TToggle m2;
        public GameObject o1;
        public GameObject o2;
        /// <summary>
        /// Add and Sub wrap the index at fixed bounds, so mian1 needs at least 6 entries and mian2
        /// at least 3.
        /// </summary>
        public GameObject[] mian1;
        public GameObject[] mian2;
        /// <summary>
        /// One index shared by both groups, which is why M1 and M2 reset it to 0 when switching.
        /// </summary>
        private int _Index;

        /// <summary>
        /// Switches to the mian1 group: any running animation is stopped, both groups are hidden,
        /// and only mian1[0] is shown under o1.
        /// </summary>
        public void M1()
        {
            _Index = 0;
            _IsM1 = true;
            StopAllAnim();
            SetObjActive(o2, false);
            SetObjsActive(mian1, false);
            SetObjsActive(mian2, false);
            SetObjActive(o1, true);
            SetObjActive(mian1[0], true);
        }

        /// <summary>
        /// Mirror of M1 for the mian2 group under o2.
        /// </summary>
        public void M2()
        {
            _Index = 0;
            _IsM1 = false;
            StopAllAnim();
            SetObjActive(o1, false);
            SetObjsActive(mian1, false);
            SetObjsActive(mian2, false);
            SetObjActive(o2, true);
            SetObjActive(mian2[0], true);
        }

        /// <summary>
        /// Steps back one shape and wraps below zero to the last slot, which is 5 in group one and
        /// 2 in group two (0 → 5 or 0 → 2). The whole array is hidden first so exactly one shape
        /// stays visible.
        /// </summary>
        public void Sub()
        {
            if (_IsM1)
            {
                _Index--;
                if (_Index < 0)
                {
                    _Index = 5;
                }

                SetObjsActive(mian1, false);
                SetObjActive(mian1[_Index], true);
            }
            else
            {
                _Index--;
                if (_Index < 0)
                {
                    _Index = 2;
                }

                SetObjsActive(mian2, false);
                SetObjActive(mian2[_Index], true);
            }
        }

        /// <summary>
        /// Steps forward with wrap-around: in group one, 5 → 0; in group two, 2 → 0.
        /// </summary>
        public void Add()
        {
            if (_IsM1)
            {
                _Index++;
                if (_Index > 5)
                {
                    _Index = 0;
                }

                SetObjsActive(mian1, false);
                SetObjActive(mian1[_Index], true);
            }
            else
            {
                _Index++;
                if (_Index > 2)
                {
                    _Index = 0;
                }

                SetObjsActive(mian2, false);
                SetObjActive(mian2[_Index], true);
            }
        }

        /// <summary>
        /// Hides every shape, records the selected shape's name as the clip to play, and starts DD.
        /// </summary>
        public void QueDing()
        {
            if (_IsM1)
            {
                SetObjsActive(mian1, false);
                _AnimName = mian1[_Index].name;

                StartCoroutine(nameof(DD));
            }
            else
            {
                SetObjsActive(mian2, false);
                _AnimName = mian2[_Index].name;
                StartCoroutine(nameof(DD));
            }

            // StartCoroutine runs DD up to its first yield right away, so PlayAnim has already
            // started when the panels close here; DD reopens the tip after 2.5 s and the operate
            // panel at the end.
            CloseUIViews(UIPanelName.TipPanel, UIPanelName.OperatePanel);
        }


        /// <summary>
        /// Plays the clip at 0.25 speed for 2.5 s, freezes it with speed 0 while a tip shows for 3
        /// s, resumes at 0.25 for 2.5 s, then restores the operate panel and the selected shape,
        /// about 8 s in all.
        /// </summary>
        IEnumerator DD()
        {
            PlayAnim(_AnimName, 0.25f);
            yield return new WaitForSeconds(2.5f);
            SetAnimSpeed(_AnimName, 0);
            // Chooses the tip variant: clips "a2" and "a5" in group one get index 2, other
            // group-one clips get 0, and any group-two clip gets 1.
            if (_IsM1)
            {
                if (_AnimName == "a2" || _AnimName == "a5")
                {
                    OpenUIView(UIPanelName.TipPanel, 2);
                }
                else
                {
                    OpenUIView(UIPanelName.TipPanel, 0);
                }
            }
            else
            {
                OpenUIView(UIPanelName.TipPanel, 1);
            }
                
            yield return new WaitForSeconds(3f);
            SetAnimSpeed(_AnimName, 0.25f);
                
            yield return new WaitForSeconds(2.5f);
            OpenUIView(UIPanelName.OperatePanel);
            // Re-shows the shape that QueDing hid, so the user can pick again from the same index.
            SetObjActive(_IsM1 ? mian1[_Index] : mian2[_Index], true);
        }

        /// <summary>
        /// Going back with progress k hides anim(k+3) and shows anim(k+2); for example, progress 1
        /// goes from anim4 back to anim3.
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
                            SetObjActive(anim3, false);
                            SetObjActive(anim2, true);
                            DOShowCharacter(1f, 0.5f, true);

                            break;
                        case 1:
                            SetObjActive(anim4, false);
                            SetObjActive(anim3, true);
                            DOShowCharacter(1f, 0.5f, true);

                            break;
                        case 2:
                            SetObjActive(anim5, false);
                            SetObjActive(anim4, true);
                            DOShowCharacter(1f, 0.5f, true);

                            break;
                        case 3:
                            SetObjActive(anim6, false);
                            SetObjActive(anim5, true);
                            DOShowCharacter(1f, 0.5f, true);

                            break;
                        case 4:
                            // The last step has no later animation to hide, so it resets
                            // everything before showing anim6.
                            InitCharacter();
                            SetObjActive(anim6, true);
                            DOShowCharacter(1f, 0.5f, true);

                            break;
                    }

                    break;
            }
        }

        /// <summary>
        /// Going forward with progress k hides anim(k+1) and shows anim(k+2); for example, progress
        /// 0 goes from anim1 to anim2.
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
                            SetObjActive(anim2, true);
                            DOShowCharacter(1f, 0.5f, true);

                            break;
                        case 1:
                            SetObjActive(anim2, false);
                            SetObjActive(anim3, true);
                            DOShowCharacter(1f, 0.5f, true);

                            break;
                        case 2:
                            SetObjActive(anim3, false);
                            SetObjActive(anim4, true);
                            break;
                        case 3:
                            SetObjActive(anim4, false);
                            SetObjActive(anim5, true);
                            DOShowCharacter(1f, 0.5f, true);

                            break;
                        case 4:
                            SetObjActive(anim5, false);
                            SetObjActive(anim6, true);
                            DOShowCharacter(1f, 0.5f, true);

                            break;
                    }

                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// Common reset before every stage: stops coroutines (including a running DD), kills tweens
        /// on m_Character, hides every animation object and the app root, and closes both panels.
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
            SetObjActive(app, false);
            CloseUIViews(UIPanelName.TipPanel, UIPanelName.OperatePanel);
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(anim1, true);
            DOShowCharacter(1, 0.5f);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim2, true);
            DOShowCharacter(1, 0.5f);
        }

        /// <summary>
        /// Resets the app stage to group one, index 0, with the m1 toggle on and m2 off, and
        /// mian1[0] as the only visible shape.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            SetObjActive(app, true);
            SetObjActive(o1, false);
            SetObjActive(o2, false);
            SetObjsActive(mian1, false);
            SetObjsActive(mian2, false);
            _IsM1 = true;
            _Index = 0;
            _AnimName = "";
            toggle.Init();
            m1.Init(true);
            m2.Init(false);
            SetObjActive(o1, true);
            SetObjActive(mian1[0], true);
            // Because of the null-conditional call, the operate panel opens only if
            // DOShowCharacter returns a tween, and only after that tween completes.
            DOShowCharacter(1, 0.5f)?.OnComplete(() => { OpenUIView(UIPanelName.OperatePanel); });
        }

        /// <summary>
        /// Caches the Animation component of the app root and connects toggle add/sub/confirm to
        /// Add/Sub/QueDing and the m1/m2 clicks to M1/M2; each hookup is skipped when its reference
        /// is unassigned.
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

            // anim1 is not hidden here, so it keeps whatever active state the scene gives it.
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(app, false);
            SetObjActive(o1, false);
            SetObjActive(o2, false);
            SetObjsActive(mian1, false);
            SetObjsActive(mian2, false);
        }
    }
}
