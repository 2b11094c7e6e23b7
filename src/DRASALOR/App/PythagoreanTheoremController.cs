/*
 * Drives a Pythagorean-theorem lesson scene with three modes reached through inherited button
 * callbacks: an introduction clip, a five-step concept walkthrough over six animation objects, and
 * an interactive app. The left and right buttons move through the concept sequence by progress,
 * pairing neighbouring anim objects through CommonProgress. In app mode, three CountToggle
 * counters feed Add and Sub, which call Patch to relabel and spin one of three transforms. The
 * confirm button checks whether the three counts satisfy a² + b² = c². InitCharacter is the shared
 * reset that each mode entry calls before showing its content.
 */
using DG.Tweening;
using DRASALOR.Core;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.App
{
    public class PythagoreanTheoremController : MathCharacterBase
    {
        #region 字段
        /// <summary>
        /// Lesson clips, one active at a time: anim1 belongs to the introduction and anim2 through
        /// anim6 to the concept steps.
        /// </summary>
        [Foldout("对象", true)]
        public GameObject anim1;
        public GameObject anim2;
        public GameObject anim3;
        public GameObject anim4;
        public GameObject anim5;
        public GameObject anim6;
        public GameObject app;

        /// <summary>
        /// ca, cb and cc hold the side lengths a, b and c; ta, tb and tc are their labels, and ra,
        /// rb and rc are the transforms spun when a count changes.
        /// </summary>
        [Foldout("App", true)]
        public CountToggle ca;
        public CountToggle cb;
        public CountToggle cc;
        public Button QueDing;
        public TextMesh ta;
        public TextMesh tb;
        public TextMesh tc;
        public Transform ra;
        public Transform rb;
        public Transform rc;
        #endregion
        #region 方法
        /// <summary>
        /// The left button steps the concept sequence backwards: progress n pairs anim(n+2) with
        /// anim(n+1), so progress 0 pairs anim3 with anim2. SwitchTagSeq(-1) runs before every
        /// concept step.
        /// </summary>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    SwitchTagSeq(-1);
                    switch (progress)
                    {
                        case 0:
                            CommonProgress(anim3, anim2);
                            break;
                        case 1:
                            CommonProgress(anim4, anim3);
                            break;
                        case 2:
                            CommonProgress(anim5, anim4);
                            break;
                        case 3:
                            CommonProgress(anim6, anim5);
                            break;
                        // At the last progress value the scene is reset and anim6 is shown
                        // directly instead of through CommonProgress.
                        case 4:
                            InitCharacter();
                            SetObjActive(anim6, true);
                            DOShowCharacter(1f, 0.5f, true);
                            break;
                    }
                    break;
                // App mode and any unlisted state ignore the left button.
                default:
                case BtnState.App:
                    break;
            }
        }
        /// <summary>
        /// The right button steps forward: progress n pairs anim(n+1) with anim(n+2), so progress 4
        /// reaches anim6. In app mode it restarts the app.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    break;
                case BtnState.Concept:
                    SwitchTagSeq(-1);
                    switch (progress)
                    {
                        case 0:
                            CommonProgress(anim1, anim2);
                            break;
                        case 1:
                            CommonProgress(anim2, anim3);
                            break;
                        case 2:
                            CommonProgress(anim3, anim4);
                            break;
                        case 3:
                            CommonProgress(anim4, anim5);
                            break;
                        case 4:
                            CommonProgress(anim5, anim6);
                            break;
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }
        /// <summary>
        /// Hides every clip and the app root, clears the tag sequence, and closes the operate and
        /// tip panels, so each mode starts from the same blank state.
        /// </summary>
        public override void InitCharacter()
        {
            DOKill(m_Character, false);
            SetObjActive(anim1, false);
            SetObjActive(anim2, false);
            SetObjActive(anim3, false);
            SetObjActive(anim4, false);
            SetObjActive(anim5, false);
            SetObjActive(anim6, false);
            SetObjActive(app, false);
            SwitchTagSeq(-1);
            CloseUIViews(UIPanelName.OperatePanel, UIPanelName.TipPanel);
        }
        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(anim1, true);
            DOShowCharacter();
        }
        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(anim2, true);
            DOShowCharacter();
        }
        /// <summary>
        /// Resets the app: counters go back to their initial state, labels to "0", and any running
        /// spin is stopped and zeroed before the app root is shown.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            SetObjActive(ta, true);
            SetObjActive(tb, true);
            SetObjActive(tc, true);
            ca.Init();
            cb.Init();
            cc.Init();
            ta.text = "0";
            tb.text = "0";
            tc.text = "0";
            ra.DOKill();
            rb.DOKill();
            rc.DOKill();
            SetLocalRotate(ra, Vector3.zero);
            SetLocalRotate(rb, Vector3.zero);
            SetLocalRotate(rc, Vector3.zero);
            SetObjActive(app, true);
            // The operate panel opens only after the show tween finishes; if no tween is returned,
            // it is not opened.
            Tweener t = DOShowCharacter();
            if (t == null)
                return;
            t.OnComplete(() => OpenUIView(UIPanelName.OperatePanel));
        }
        protected override void OpenAnimEnd()
        {
            OpenUIView(UIPanelName.TagPanel);
        }
        /// <summary>
        /// Increments turn the matching transform by -90 degrees and decrements by +90, so the spin
        /// direction shows which way the count changed.
        /// </summary>
        protected override void OnStart()
        {
            ca.onAddHandler.AddListener((i) =>
            {
                Add(i, Type.a);
            });
            cb.onAddHandler.AddListener((i) =>
            {
                Add(i, Type.b);
            });
            cc.onAddHandler.AddListener((i) =>
            {
                Add(i, Type.c);
            });
            ca.onSubHandler.AddListener((i) =>
            {
                Sub(i, Type.a);
            });
            cb.onSubHandler.AddListener((i) =>
            {
                Sub(i, Type.b);
            });
            cc.onSubHandler.AddListener((i) =>
            {
                Sub(i, Type.c);
            });
            QueDing.AddListener(() =>
            {
                // Killing with completion ends each spin at once, so its OnComplete shows the
                // label again before the result is judged.
                ra.DOKill(true);
                rb.DOKill(true);
                rc.DOKill(true);
                SetLocalRotate(ra, Vector3.zero);
                SetLocalRotate(rb, Vector3.zero);
                SetLocalRotate(rc, Vector3.zero);

                // Checks run in order. Any count of zero or less fails. If a²+b²=c², the counts
                // pass; for example, 3,4,5 gives 9+16=25. If the identity holds only with a or b
                // as the longest side, as with 3,5,4, the tip says c must be the largest value.
                // Anything else fails; for example, 2,3,4 gives 4+9≠16.
                if (ca.Num <= 0 || cb.Num <= 0 || cc.Num <= 0)
                    OpenUIView(UIPanelName.TipPanel, string.Format("{0}、{1}、{2}不是一组勾股数", ca.Num, cb.Num, cc.Num));
                else if (ca.Num * ca.Num + cb.Num * cb.Num == cc.Num * cc.Num)
                    OpenUIView(UIPanelName.TipPanel, string.Format("{0}²+{1}²={2}²，{3}、{4}、{5}是一组勾股数", ca.Num, cb.Num, cc.Num, ca.Num, cb.Num, cc.Num));
                else if (ca.Num * ca.Num + cc.Num * cc.Num == cb.Num * cb.Num || cb.Num * cb.Num + cc.Num * cc.Num == ca.Num * ca.Num)
                    OpenUIView(UIPanelName.TipPanel, "c是三角形斜边，c应该取最大值");
                else
                    OpenUIView(UIPanelName.TipPanel, string.Format("{0}²+{1}²≠{2}²，{3}、{4}、{5}不是一组勾股数", ca.Num, cb.Num, cc.Num, ca.Num, cb.Num, cc.Num));
            });
        }
        void Sub(int i, Type a)
        {
            Patch(i, a, 90);
        }
        void Add(int i, Type a)
        {
            Patch(i, a, -90);
        }
        /// <summary>
        /// Puts the new count i on the label for side a, b or c and hides that label. It then spins
        /// the matching transform about local Y by num degrees over 0.5 s and shows the label again
        /// when the spin completes.
        /// </summary>
        void Patch(int i, Type a, int num)
        {
            switch (a)
            {
                case Type.a:
                    SetText(ta, i.ToString());
                    SetObjActive(ta, false);
                    // Stopping and zeroing first means rapid clicks restart the turn from rest
                    // instead of stacking rotations.
                    ra.DOKill();
                    SetLocalRotate(ra, Vector3.zero);
                    ra.DOLocalRotate(Vector3.up * num, 0.5f).SetEase(Ease.Linear).OnComplete(()=> { SetObjActive(ta, true); });
                    break;
                case Type.b:
                    SetText(tb, i.ToString());
                    SetObjActive(tb, false);
                    rb.DOKill();
                    SetLocalRotate(rb, Vector3.zero);
                    rb.DOLocalRotate(Vector3.up * num, 0.5f).SetEase(Ease.Linear).OnComplete(() => { SetObjActive(tb, true); });
                    break;
                case Type.c:
                    SetText(tc, i.ToString());
                    SetObjActive(tc, false);
                    rc.DOKill();
                    SetLocalRotate(rc, Vector3.zero);
                    rc.DOLocalRotate(Vector3.up * num, 0.5f).SetEase(Ease.Linear).OnComplete(() => { SetObjActive(tc, true); });
                    break;
            }
        }
        #endregion

        /// <summary>
        /// Selects which of the three sides a Patch call updates.
        /// </summary>
        private enum Type : byte
        {
            a = 0,
            b = 1,
            c = 2,
        }
    }
}
