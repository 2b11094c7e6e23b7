/*
 * Controls a lesson in which the introduction and concept steps play clips anim1 to anim8 on the
 * anim object, at rates taken from the speed array. It also has an App mode with two add/sub
 * toggles. t1 cycles _Index1 and plays clips l10 to l12 on a, while t2 cycles _Index2 and plays
 * l30 to l32 on another layer of a. After either change, SH shows the one object of _0, _1 or _2
 * that matches both indices and opens the tip for that pair. ClickApp resets both indices to 0 and
 * returns clips, objects and toggles to the matching start state.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.Events;

namespace DRASALOR.App
{
    public class TheoremPiecewiseProportionalityController : MathCharacterBase
    {
        [Foldout("对象", true)]
        public TToggle tt1;
        public TToggle tt2;
        public MIToggle t1;
        public MIToggle t2;
        public GameObject anim;
        public GameObject app;
        /// <summary>
        /// speed[k] is used with clip anim(k+1), so eight entries cover anim1 to anim8.
        /// </summary>
        public float[] speed = new float[8];
        public Animation a;
        /// <summary>
        /// Objects for _Index1 values 0, 1 and 2. Each array is indexed by _Index2 in 0..2, so each
        /// needs at least three entries.
        /// </summary>
        public GameObject[] _0;
        public GameObject[] _1;
        public GameObject[] _2;

        private int _Index1;
        private int _Index2;

        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    // Progress 6 re-enters the last step from outside: the scene is reset and anim
                    // is shown before the clip plays.
                    if (progress == 6)
                    {
                        InitCharacter();
                        DOShowCharacter(1, 0.5f, true);
                        SetObjActive(anim);
                    }

                    // At progress p the left button plays clip anim(p+2) at speed[p+1]; for
                    // example, progress 6 gives anim8 at speed[7].
                    PlayAnim("anim" + (progress + 2), speed[progress + 1]);
                    break;
            }
        }

        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    // Progress 0 restarts at anim2 through ClickConcept. Otherwise, progress 3 for
                    // example plays anim5 at speed[4].
                    if (progress == 0) ClickConcept();
                    else PlayAnim("anim" + (progress + 2), speed[progress + 1]);
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        public override void InitCharacter()
        {
            m_Character.DOKill();
            SetObjActive(anim, false);
            SetObjActive(app, false);
            CloseUIViews(UIPanelName.OperatePanel, UIPanelName.TipPanel);
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(anim);
            PlayAnim("anim1", speed[0]);
            DOShowCharacter(1, 0.5f);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim);
            PlayAnim("anim2", speed[1]);
            DOShowCharacter(1, 0.5f);
        }

        protected override void ClickApp()
        {
            InitCharacter();

            // init obj
            SetObjActive(t1);
            // App mode starts with t1 shown and t2 hidden.
            SetObjActive(t2, false);
            SetObjsActive(_0, false);
            SetObjsActive(_1, false);
            SetObjsActive(_2, false);
            // _0[0] is the object for indices 0,0, which are set just below.
            SetObjActive(_0[0]);
            SetObjActive(app);
            // Clips l10 and l30 return both layers to state 0, matching the indices.
            PlayAnim(a, "l10");
            PlayAnim(a, "l30");

            _Index1 = 0;
            _Index2 = 0;
            // tt1 starts on and tt2 off; each is skipped when unset.
            if (tt1) tt1.Init(true);
            if (tt2) tt2.Init(false);

            // OperatePanel opens only if a tween is returned, once it completes. No tip opens
            // until a toggle changes an index.
            DOShowCharacter(1, 0.5f)?.OnComplete(() =>
            {
                OpenUIView(UIPanelName.OperatePanel);
            });
        }

        protected override void OpenAnim()
        {
            // anim1 is started before the base opening animation runs.
            PlayAnim("anim1", speed[0]);
            base.OpenAnim();
        }

        protected override void OnStart()
        {
            // m_Animation is taken from anim, not from app; the l-clips are always played on a,
            // which is passed explicitly.
            if (app) m_Animation = anim.GetComponent<Animation>();

            // init animation state and layer index
            SetAnimLayer(a, "l10");
            SetAnimLayer(a, "l11");
            SetAnimLayer(a, "l12");
            // l30 to l32 are placed on layer 2, unlike l10 to l12, so the two groups sit on
            // separate layers of a.
            SetAnimLayer(a, "l30", 2);
            SetAnimLayer(a, "l31", 2);
            SetAnimLayer(a, "l32", 2);

            if (t1)
            {
                t1.onAddHandler.AddListener(() =>
                {
                    // Cycles 0 -> 1 -> 2 -> 0 and plays the matching l1 clip; for example, index 2
                    // gives l12.
                    _Index1++;
                    if (_Index1 > 2) _Index1 = 0;
                    PlayAnim(a, "l1" + _Index1);
                    SH();
                });
                t1.onSubHandler.AddListener(() =>
                {
                    _Index1--;
                    if (_Index1 < 0) _Index1 = 2;
                    PlayAnim(a, "l1" + _Index1);
                    SH();
                });
            }

            if (t2)
            {
                t2.onAddHandler.AddListener(() =>
                {
                    _Index2++;
                    if (_Index2 > 2) _Index2 = 0;
                    PlayAnim(a, "l3" + _Index2);
                    SH();
                });
                t2.onSubHandler.AddListener(() =>
                {
                    _Index2--;
                    if (_Index2 < 0) _Index2 = 2;
                    PlayAnim(a, "l3" + _Index2);
                    SH();
                });
            }
        }

        private void SH()
        {
            SetObjsActive(_0, false);
            SetObjsActive(_1, false);
            SetObjsActive(_2, false);
            // The array is chosen by _Index1 and the position by _Index2; for example, 2,1 shows
            // _2[1].
            if (_Index1 == 1) SetObjActive(_1[_Index2]);
            else if (_Index1 == 2) SetObjActive(_2[_Index2]);
            else SetObjActive(_0[_Index2]);

            // Tip by index pair: (0,0) gives 0, (0,1) gives 1, (1,0) gives 3, (1,2) gives 4, (2,1)
            // gives 5 and (2,2) gives 6. The other pairs, (0,2), (1,1) and (2,0), give tip 2.
            if (_Index1 == 0 && _Index2 == 0) OpenUIView(UIPanelName.TipPanel, 0);
            else if (_Index1 == 0 && _Index2 == 1) OpenUIView(UIPanelName.TipPanel, 1);
            else if (_Index1 == 1 && _Index2 == 0) OpenUIView(UIPanelName.TipPanel, 3);
            else if (_Index1 == 1 && _Index2 == 2) OpenUIView(UIPanelName.TipPanel, 4);
            else if (_Index1 == 2 && _Index2 == 1) OpenUIView(UIPanelName.TipPanel, 5);
            else if (_Index1 == 2 && _Index2 == 2) OpenUIView(UIPanelName.TipPanel, 6);
            else OpenUIView(UIPanelName.TipPanel, 2);
        }
    }
}
