/*
 * Runs a lesson on dividing a segment into equal parts. Concept steps play clips named from
 * "anim2" upward at per-step speeds. A practice mode lets two toggles choose one of six states,
 * shown as a clip and a marker object. t1 flips _Index1 between 0 and 1, and t2 cycles _Index2
 * through 0..2. Each change replays clip "a{_Index1}{_Index2}" on a and calls SH to show the
 * matching entry of _0 or _1, so each of those arrays needs at least three entries.
 */
using DG.Tweening;
using HighlightPlus;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.Events;

namespace DRASALOR.App
{
    // 「6」等分线段定理
    public class EquipartitionSegmentTheoremController : MathCharacterBase
    {
        [Foldout("对象", true)]
        public TToggle tt1;
        public TToggle tt2;
        public MIToggle t1;
        public MIToggle t2;
        public GameObject anim1;
        public GameObject anim;
        public GameObject app;
        public Animation a;
        public GameObject[] _0;
        public GameObject[] _1;

        /// <summary>
        /// speed[k] is the playback speed for concept step k, whose clip is "anim{k+2}". For
        /// example, progress 3 plays "anim5" at speed[3]. Nine slots cover progress 0..8.
        /// </summary>
        public float[] speed = new float[9];

        /// <summary>
        /// Picks the marker array: 0 for _0, 1 for _1. It is also the first digit of the practice
        /// clip name.
        /// </summary>
        int _Index1 = 0;
        /// <summary>
        /// Index within the chosen marker array, and the second digit of the clip name.
        /// </summary>
        int _Index2 = 0;

        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    // At the last step, the scene is rebuilt and anim re-shown, because
                    // InitCharacter hides it. The clip line below still runs for this progress
                    // too.
                    if (progress == 8)
                    {
                        InitCharacter();
                        DOShowCharacter(1f, 0.5f, true);
                        SetObjActive(anim, true);
                    }
                    PlayAnim($"anim{progress + 2}", speed[progress]);
                    break;
            }
        }

        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    // The first right step goes through ClickConcept, which restarts the scene and
                    // plays "anim2" at speed[0]. Later steps play their clip directly.
                    if (progress == 0)
                    {
                        ClickConcept();
                        return;
                    }
                    PlayAnim($"anim{progress + 2}", speed[progress]);
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        public override void InitCharacter()
        {
            DOKill(m_Character);
            SetObjActive(anim1, false);
            SetObjActive(anim, false);
            SetObjActive(app, false);
            CloseUIViews(UIPanelName.OperatePanel, UIPanelName.TipPanel);
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(anim1, true);
            DOShowCharacter(1f, 0.5f);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim, true);
            PlayAnim("anim2", speed[0]);
            DOShowCharacter(1f, 0.5f);
        }

        protected override void ClickApp()
        {
            InitCharacter();
            // Practice starts in state (0,0): t1 shown, t2 hidden, only _0[0] visible and clip
            // "a00" reset, matching the indexes set below.
            SetObjActive(t1, true);
            SetObjActive(t2, false);
            SetObjsActive(_0, false);
            SetObjsActive(_1, false);
            SetObjActive(_0[0], true);
            SetObjActive(app, true);
            _Index1 = 0;
            _Index2 = 0;
            ResetAnim(a, "a00");
            if (tt1)
            {
                tt1.Init();
            }
            if (tt2)
            {
                tt2.Init(false);
            }
            // With _Index1 at 0, only t1's add side is usable. The handlers swap which side is
            // enabled after each flip.
            t1.DisableSubBtn();
            t1.EnableAddBtn();
            DOShowCharacter(1f, 0.5f)?.OnComplete(() =>
            {
                OpenUIView(UIPanelName.OperatePanel);
            });
        }

        protected override void OnStart()
        {
            if (app)
            {
                m_Animation = anim.GetComponent<Animation>();
            }
            if (t1)
            {
                // Add and sub on t1 do the same thing, flipping _Index1. The enabled button then
                // only allows the move back to the other value.
                t1.onAddHandler.AddListener(() =>
                {
                    _Index1 = _Index1 == 0 ? 1 : 0;
                    ResetAnim(a, $"a{_Index1}{_Index2}");
                    SH();
                    if (_Index1 == 0)
                    {
                        t1.DisableSubBtn();
                        t1.EnableAddBtn();
                    }
                    else
                    {
                        t1.EnableSubBtn();
                        t1.DisableAddBtn();
                    }
                });
                t1.onSubHandler.AddListener(() =>
                {
                    _Index1 = _Index1 == 0 ? 1 : 0;
                    ResetAnim(a, $"a{_Index1}{_Index2}");
                    SH();
                    if (_Index1 == 0)
                    {
                        t1.DisableSubBtn();
                        t1.EnableAddBtn();
                    }
                    else
                    {
                        t1.EnableSubBtn();
                        t1.DisableAddBtn();
                    }
                });
            }
            if (t2)
            {
                t2.onAddHandler.AddListener(() =>
                {
                    // Wraps from 2 to 0. For example, state (1,2) plus add becomes (1,0) and plays
                    // "a10".
                    _Index2++;
                    if (_Index2 > 2) _Index2 = 0;
                    ResetAnim(a, $"a{_Index1}{_Index2}");
                    SH();
                });
                t2.onSubHandler.AddListener(() =>
                {
                    // Wraps from 0 to 2.
                    _Index2--;
                    if (_Index2 < 0) _Index2 = 2;
                    ResetAnim(a, $"a{_Index1}{_Index2}");
                    SH();
                });
            }
        }

        /// <summary>
        /// Hides every marker in both arrays, then shows only the one for the current state. With
        /// _Index1 at 1, tip 0 opens; with 0, the tip closes.
        /// </summary>
        void SH()
        {
            SetObjsActive(_0, false);
            SetObjsActive(_1, false);
            if (_Index1 == 1)
            {
                SetObjActive(_1[_Index2], true);
                OpenUIView(UIPanelName.TipPanel, 0);
            }
            else
            {
                SetObjActive(_0[_Index2], true);
                CloseUIView(UIPanelName.TipPanel);
            }
        }
    }
}
