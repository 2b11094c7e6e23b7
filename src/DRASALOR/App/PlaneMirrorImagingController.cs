/*
 * Runs a plane-mirror exercise in which t1 shows tran1's randomised distance and the user drags
 * tran2 until t2 shows the same value. ClickApp resets everything and puts tran1 at a random z in
 * la1. Only after the character's show tween completes does it enable the drag and set _IsExcute,
 * which starts Update's clamping of tran2. The drag handlers, registered once in OnStart, keep
 * tran2 inside la2 and convert its z into a label value. On release they compare that value with
 * _Z1; a match opens the tip panel and, after a delay, moves tran1 to a new random z. Introduce
 * and concept modes only play clips.
 */
using System;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using HedgehogTeam.EasyTouch;
using DRASALOR.Core;
using UnityEngine;
using Random = UnityEngine.Random;

namespace DRASALOR.App
{
    /// <summary>
    /// 平面镜成像
    /// </summary>
    public class PlaneMirrorImagingController : PhysicsCharacterBase
    {
        [Foldout("平面镜", true)]
        public FloatRange la1 = new FloatRange(0.04f, 0.14f);
        /// <summary>
        /// Allowed local z range for tran2, on the negative side; its Max reads as 2cm, mirroring
        /// la1.
        /// </summary>
        public FloatRange la2 = new FloatRange(-0.14f, -0.04f);
        public TextMesh t1, t2;
        public QuickDrag drag;
        public Transform tran1, tran2;

        /// <summary>
        /// True from the end of ClickApp's show tween until the next InitCharacter; gates the
        /// clamping in Update.
        /// </summary>
        private bool _IsExcute;
        /// <summary>
        /// Label values for tran1 and tran2, truncated to one decimal; the drag-end check compares
        /// them.
        /// </summary>
        private float _Z1, _Z2;

        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch(btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    switch(progress)
                    {
                        case 0:
                            PlayAnim(S1, 0.25f);
                            break;
                        case 1:
                            PlayAnim(S2, 0.25f);
                            break;
                        case 2:
                            InitCharacter();
                            PlayAnim(S3, 0.25f);
                            break;
                    }
                    break;
            }
        }

        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch(btnState)
            {
                case BtnState.Concept:
                    switch(progress)
                    {
                        case 0:
                            // Entering concept step 0 closes the tip panel that introduction
                            // opens.
                            CloseUIView(UIPanelName.TipPanel);
                            PlayAnim(S1, 0.25f);
                            break;
                        case 1:
                            PlayAnim(S2, 0.25f);
                            break;
                        case 2:
                            PlayAnim(S3, 0.25f);
                            break;
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// 初始化角色对象
        /// </summary>
        public override void InitCharacter()
        {
            // Killing tran1's tweens as well as the character's keeps a delayed tran1 move from an
            // earlier round out of the reset state.
            DOKill(tran1, false);
            DOKill(m_Character, false);
            _IsExcute = false;
            _Z1 = 0;
            _Z2 = 0;
            CloseUIView(UIPanelName.GuidePanel);
            CloseUIView(UIPanelName.TipPanel);
            // The drag stays off until ClickApp's show tween completes.
            SetMonoEnabled(drag, false);
            SetTextNull(t1);
            SetTextNull(t2);
            StopAllAnim();
            ResetAnim(AnimIdle);
        }

        /// <summary>
        /// 单击介绍功能()
        /// </summary>
        protected override void ClickIntroduce()
        {
            InitCharacter();
            PlayAnim(AnimNormal, 0.25f);
            OpenUIView(UIPanelName.TipPanel, 1);
            DOShowCharacter(1, 0.5f);
        }

        /// <summary>
        /// 单击概念功能()
        /// </summary>
        protected override void ClickConcept()
        {
            InitCharacter();
            PlayAnim(S1, 0.25f);
            DOShowCharacter(1, 0.5f);
        }

        /// <summary>
        /// 单击应用功能()
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            if (tran1)
            {
                // Puts tran1 at a random z inside la1, bounds included.
                tran1.SetLocalPositionZ(la1.RandomInclusive);
            }
            // Maps tran1's offset from la1.Min onto a 2–13 label. An offset of 0 gives (0*11+2)*10
            // = 20, which is 2.0; a full Range gives 13.0; half gives 7.5. The int cast truncates,
            // so 56.3 becomes 5.6.
            _Z1 = (int)((Mathf.Abs(tran1.localPosition.z - la1.Min) / la1.Range * 11 + 2) * 10) / 10f;
            SetText(t1, _Z1 + "cm");
            // t2 shows 13cm until the first drag update rewrites it.
            SetText(t2, "13cm");
            // Because of the null-conditional, if DOShowCharacter returns no tween the callback
            // never runs and the drag stays disabled.
            DOShowCharacter(1f)?.OnComplete(() =>
            {
                _IsExcute = true;
                SetMonoEnabled(drag, true);
                OpenUIView(UIPanelName.GuidePanel);
            });
        }

        protected override void OpenAnim()
        {
            PlayAnim(AnimNormal, 0.25f);
            base.OpenAnim();
        }

        protected override void OpenAnimEnd()
        {
            OpenUIView(UIPanelName.TipPanel, 1);
        }

        protected override void OnStart()
        {
            if (drag)
            {
                // Swipe and pinch are off while the drag lasts and turned back on in the drag-end
                // handler.
                AddDragStartEvent(drag, g =>
                {
                    DisableSwipeAndPinch();
                    CloseUIView(UIPanelName.GuidePanel);
                });
                AddDragEvent(drag, g =>
                {
                    // On every drag update, x is forced to 0, y is fixed and z is clamped into
                    // la2.
                    tran2.localPosition = new Vector3(0, 0.0009376499f, Mathf.Clamp(tran2.localPosition.z, la2.Min, la2.Max));
                    // Measured from la2.Max, so tran2 at Max reads 2.0 and at a full Range away
                    // reads 13.0, the same scale as tran1.
                    _Z2 = (int)((Mathf.Abs(tran2.localPosition.z - la2.Max) / la2.Range * 11 + 2) * 10) / 10f;
                    SetText(t2, _Z2 + "cm");
                });
                AddDragEndEvent(drag, g =>
                {
                    // Both values go through the same truncation, so positions whose one-decimal
                    // labels match compare equal.
                    if (Mathf.Approximately(_Z1, _Z2))
                    {
                        SetMonoEnabled(drag, false);
                        if (tran1)
                        {
                            // While the drag is off, tran1 waits 2 s and then moves over 0.5 s to
                            // a new random z; on completion _Z1 and t1 are refreshed and the drag
                            // is turned back on.
                            tran1.DOLocalMoveZ(la1.RandomInclusive, 0.5f).OnComplete(() =>
                            {
                                _Z1 = (int)((Mathf.Abs(tran1.localPosition.z - la1.Min) / la1.Range * 11 + 2) * 10) / 10f;
                                SetText(t1, _Z1 + "cm");
                                SetMonoEnabled(drag, true);
                            }).SetDelay(2);
                        }
                        OpenUIView(UIPanelName.TipPanel, 0);
                    }
                    EnableSwipeAndPinch();
                });
                // Registering the handlers leaves the drag disabled until ClickApp enables it.
                SetMonoEnabled(drag, false);
            }
        }

        private void Update()
        {
            // Repeats the drag clamp every frame, so tran2 stays inside la2 whenever the drag
            // handler isn't the one moving it.
            if (_IsExcute)
            {
                tran2.localPosition = new Vector3(0, 0.0009376499f, Mathf.Clamp(tran2.localPosition.z, la2.Min, la2.Max));
            }
        }
    }
}
