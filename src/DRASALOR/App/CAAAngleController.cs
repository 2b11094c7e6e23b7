/*
 * Runs a lesson on the angles formed where one line crosses two others: a concept mode steps
 * through five animation objects, and a practice mode lets the learner pick two of eight angles
 * and be told how they are related. Left and right buttons dispatch on the button state and
 * progress index. Each mode entry calls InitCharacter first, so coroutines, tweens, animation
 * objects and panels start from the same state. In practice mode, Sub and Add cycle _Index through
 * jiao and hs together, and QueDing toggles the current angle's name in _Match. Once two angles
 * are picked, QueDing shows a tip, and R restores the first selection five seconds later.
 */
using DG.Tweening;
using HighlightPlus;
using DRASALOR.Core;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace DRASALOR.App
{
    // 10.公共边"八字"角（同侧内角）
    public class CAAAngleController : MathCharacterBase
    {
        [Foldout("对象", true)]
        public GameObject anim1;
        public GameObject anim2;
        public GameObject anim3;
        public GameObject anim4;
        public GameObject anim5;
        public GameObject app;

        [Foldout("App", true)]
        public MIToggle toggle;
        public GameObject[] jiao;
        public HighlightEffect[] hs;

        /// <summary>
        /// Position of the angle on show in both jiao and hs. Sub and Add keep it within 0..7, so
        /// each array needs at least eight entries.
        /// </summary>
        int _Index = 0;
        /// <summary>
        /// Name of the angle on show. It is reset to "1" together with _Index 0, so a confirm
        /// before any Sub or Add acts on that name.
        /// </summary>
        string _Current = "1";
        /// <summary>
        /// Names of the angles picked so far, in the order they were picked. Capacity 2 because a
        /// pair triggers evaluation in QueDing and R clears the list afterwards.
        /// </summary>
        List<string> _Match = new List<string>(2);

        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    // Left case k passes the same pair as right case k+1, in reverse order. For
                    // example, left 0 uses (anim3, anim2) where right 1 uses (anim2, anim3). Case
                    // 3 instead rebuilds the scene with anim5 alone.
                    switch (progress)
                    {
                        case 0: CommonProgress(anim3, anim2, true); break;
                        case 1: CommonProgress(anim4, anim3, true); break;
                        case 2: CommonProgress(anim5, anim4, true); break;
                        case 3:
                            InitCharacter();
                            SetObjActive(anim5, true);
                            DOShowCharacter(1f, 0.5f, true);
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
                        case 0: CommonProgress(anim1, anim2, true); break;
                        case 1: CommonProgress(anim2, anim3, true); break;
                        case 2: CommonProgress(anim3, anim4, true); break;
                        case 3: CommonProgress(anim4, anim5, true); break;
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        public override void InitCharacter()
        {
            // Stops a pending R, so it cannot reset practice state after the learner has switched
            // mode.
            StopAllCoroutines();
            DOKill(m_Character);
            SetObjActive(anim1, false);
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(app, false);
            // Both panels start closed. ClickApp reopens OperatePanel only after its show tween
            // completes.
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
            SetObjActive(anim2, true);
            DOShowCharacter(1f, 0.5f);
        }

        protected override void ClickApp()
        {
            InitCharacter();

            _Index = 0;
            _Current = "1";
            _Match.Clear();
            toggle.Init(false);

            SetObjActive(app, true);
            // Every angle is hidden and only the first is shown again, so the display matches
            // _Index 0.
            SetObjsActive(jiao, false);
            SetObjActive(jiao[0], true);
            // All highlights are cleared so that only hs[0] stays lit.
            Hs();
            hs[0].highlighted = true;

            // If DOShowCharacter returns no tween, the null-conditional skips OnComplete and
            // OperatePanel is not opened here.
            DOShowCharacter(1f, 0.5f)?.OnComplete(() =>
            {
                OpenUIView(UIPanelName.OperatePanel);
            });
        }

        protected override void OnStart()
        {
            if (toggle)
            {
                // Cancel and confirm both go to QueDing, which decides from _Match, not from which
                // button fired, whether to add or remove the angle.
                toggle.onSubHandler.AddListener(Sub);
                toggle.onAddHandler.AddListener(Add);
                toggle.onCancelHandler.AddListener(QueDing);
                toggle.onConfirmHandler.AddListener(QueDing);
            }
            Hs();
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(app, false);
            SetObjsActive(jiao, false);
        }

        /// <summary>
        /// Steps back one angle, wrapping from 0 to 7 (0 → -1 → 7). The toggle then offers cancel
        /// if that angle is already picked and confirm otherwise.
        /// </summary>
        void Sub()
        {
            _Index--;
            if (_Index < 0) _Index = 7;
            // Hide runs before the new angle is shown. Picked angles stay visible, and the
            // previous angle disappears unless it was picked.
            Hide();
            SetObjActive(jiao[_Index], true);
            Hs();
            hs[_Index].highlighted = true;
            _Current = jiao[_Index].name;
            if (_Match.Contains(_Current))
            {
                toggle.ActiveCancel();
            }
            else
            {
                toggle.ActiveConfirm();
            }
        }

        /// <summary>
        /// Mirror of Sub: steps forward and wraps from 7 back to 0.
        /// </summary>
        void Add()
        {
            _Index++;
            if (_Index > 7) _Index = 0;
            Hide();
            SetObjActive(jiao[_Index], true);
            Hs();
            hs[_Index].highlighted = true;
            _Current = jiao[_Index].name;
            if (_Match.Contains(_Current))
            {
                toggle.ActiveCancel();
            }
            else
            {
                toggle.ActiveConfirm();
            }
        }

        /// <summary>
        /// Toggles the current angle in or out of _Match and reports the change. The toggle button
        /// flips the opposite way to Sub and Add because the picked state has just changed.
        /// </summary>
        void QueDing()
        {
            if (_Match.Contains(_Current))
            {
                toggle.ActiveConfirm();
                _Match.Remove(_Current);
                OpenUIView(UIPanelName.TipPanel, "取消了∠" + _Current);
            }
            else
            {
                toggle.ActiveCancel();
                _Match.Add(_Current);
                OpenUIView(UIPanelName.TipPanel, "选中了∠" + _Current);
            }

            // The checks run in order and the first match wins. Messages name the angles in the
            // order they were picked, so picking 5 then 3 reads "∠5和∠3互为内错角".
            if (_Match.Count >= 2)
            {
                // Pairs 3–5 and 4–6 are reported as alternate interior angles.
                if ((_Match.Contains("3") && _Match.Contains("5")) || (_Match.Contains("4") && _Match.Contains("6")))
                {
                    OpenUIView(UIPanelName.TipPanel, $"∠{_Match[0]}和∠{_Match[1]}互为内错角");
                }
                else if ((_Match.Contains("3") && _Match.Contains("6")) || (_Match.Contains("4") && _Match.Contains("5")))
                {
                    // Pairs 3–6 and 4–5 are reported as interior angles on the same side.
                    OpenUIView(UIPanelName.TipPanel, $"∠{_Match[0]}和∠{_Match[1]}互为同旁内角");
                }
                else if ((_Match.Contains("1") && _Match.Contains("5")) ||
                    (_Match.Contains("2") && _Match.Contains("6")) ||
                    (_Match.Contains("3") && _Match.Contains("7")) ||
                    (_Match.Contains("4") && _Match.Contains("8")))
                {
                    // Pairs 1–5, 2–6, 3–7 and 4–8 are reported as corresponding angles.
                    OpenUIView(UIPanelName.TipPanel, $"∠{_Match[0]}和∠{_Match[1]}互为同位角");
                }
                else if (_Match.Contains("1") && _Match.Contains("2") ||
                    (_Match.Contains("2") && _Match.Contains("3")) ||
                    (_Match.Contains("3") && _Match.Contains("4")) ||
                    (_Match.Contains("4") && _Match.Contains("1")) ||
                    (_Match.Contains("5") && _Match.Contains("6")) ||
                    (_Match.Contains("6") && _Match.Contains("7")) ||
                    (_Match.Contains("7") && _Match.Contains("8")) ||
                    (_Match.Contains("8") && _Match.Contains("5")) ||
                    (_Match.Contains("1") && _Match.Contains("3")) ||
                    (_Match.Contains("2") && _Match.Contains("4")) ||
                    (_Match.Contains("5") && _Match.Contains("7")) ||
                    (_Match.Contains("6") && _Match.Contains("8")))
                {
                    // Both angles lie within 1–4 or both within 5–8, so the learner is asked to
                    // pick angles at different intersection points. Any other pair, such as 1 and
                    // 7, falls through to "try another two".
                    OpenUIView(UIPanelName.TipPanel, $"请选择不同交点处的两个角");
                }
                else
                {
                    OpenUIView(UIPanelName.TipPanel, $"换两个角试试吧");
                }

                // Highlights go off and OperatePanel closes while the tip is shown.
                // InitCharacter's StopAllCoroutines cancels the scheduled reset if the learner
                // leaves first.
                Hs();
                CloseUIView(UIPanelName.OperatePanel);
                StartCoroutine(nameof(R));
            }
        }

        /// <summary>
        /// Only hides angles; picked angles keep whatever visibility they already had.
        /// </summary>
        void Hide()
        {
            for (int i = 0; i < jiao.Length; i++)
            {
                if (!_Match.Contains(jiao[i].name))
                    SetObjActive(jiao[i], false);
            }
        }

        void Hs()
        {
            for (int i = 0; i < hs.Length; i++)
            {
                hs[i].highlighted = false;
            }
        }

        /// <summary>
        /// After five seconds, repeats ClickApp's practice reset without InitCharacter or the show
        /// tween, and reopens OperatePanel at once.
        /// </summary>
        IEnumerator R()
        {
            yield return new WaitForSeconds(5f);
            OpenUIView(UIPanelName.OperatePanel);
            _Index = 0;
            _Current = "1";
            _Match.Clear();
            toggle.Init(false);
            SetObjsActive(jiao, false);
            SetObjActive(jiao[0], true);
            Hs();
            hs[0].highlighted = true;
        }
    }
}
