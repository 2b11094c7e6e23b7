/*
 * Runs a three-mode lesson scene: an intro, a series of concept steps, and an app mode where a
 * part is moved to one of two spots and a handle is then dragged along a track. Button clicks
 * choose an animation step from the progress index. In app mode, boolean messages handled by
 * EvvetoIEvent and EvvetoIIEvent tween lazhuguding to gudingA or gudingB; when the tween
 * completes, the drag handle lazhudrag is enabled at dragA or dragB. The shared flags _IsExcute,
 * _IsWeiZhiA and _IsWeiZhiB record which spot is live, and Update and the drag callbacks read them
 * to hold the handle on its line. InitCharacter resets this state and is called first by every
 * mode entry, and OnStart must run before any of it to fetch the panel and wire the drag events.
 */
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.Events;

namespace DRASALOR.App
{
    public class ExplorePlaneMirrorImagingController : PhysicsCharacterBase
    {
        [Foldout("对象")]
        public GameObject heiban;

        public GameObject qicai;

        public GameObject xiaoren;

        public Transform lazhuguding;

        public Transform lazhudrag;

        /// <summary>
        /// Allowed local z range for lazhudrag; both spot branches of the drag callback and Update
        /// clamp to it, and the constructor sets it to 0.03 to 0.11.
        /// </summary>
        public FloatRange laA;

        public FloatRange laB;

        /// <summary>
        /// Drag component for the handle, enabled only after a move to a spot has completed and
        /// disabled again on reset or when the part returns.
        /// </summary>
        public QuickDrag drag;

        /// <summary>
        /// Collider switched together with drag, so the handle can only be grabbed while a spot is
        /// live.
        /// </summary>
        public Collider box;

        /// <summary>
        /// Set only in a move tween's completion callback and cleared as soon as any move starts,
        /// so Update leaves the handle alone while the part is travelling.
        /// </summary>
        private bool _IsExcute;

        /// <summary>
        /// Marks spot A as active; it is checked before _IsWeiZhiB in Update and in the drag
        /// callbacks, so A takes precedence if both flags are set.
        /// </summary>
        private bool _IsWeiZhiA;

        private bool _IsWeiZhiB;

        /// <summary>
        /// Fetched in OnStart and possibly null, which is why every use is guarded.
        /// </summary>
        private PulleyOperatePanel _OperatePanel;

        /// <summary>
        /// Target local positions of lazhuguding for spots A and B, set in the constructor.
        /// </summary>
        private Vector3 gudingA;

        private Vector3 gudingB;

        /// <summary>
        /// Local positions where the handle is placed when spot A or B becomes active.
        /// </summary>
        private Vector3 dragA;

        private Vector3 dragB;

        /// <summary>
        /// Rest position of lazhuguding, restored by ClickApp and by both "false" message branches.
        /// </summary>
        private Vector3 lazhuOriginalPos;

        /// <summary>
        /// Replays a concept step when stepping back: progress N selects clip stepN+1, for example
        /// progress 3 runs resetstep4 and then plays step4 with 0.5. Steps 4 to 6 snap to a reset
        /// pose first, so a clip interrupted midway does not start from a leftover pose.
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
                            StopAllAnim();

                            PlayAnim("step1", 0.8f);
                            break;
                        case 1:
                            StopAllAnim();

                            PlayAnim("step2", 0.5f);
                            break;
                        case 2:
                            StopAllAnim();

                            PlayAnim("step3", 0.5f);
                            break;

                        case 3:
                            StopAllAnim();

                            ResetAnim("resetstep4");

                            PlayAnim("step4", 0.5f);
                            break;
                        case 4:
                            StopAllAnim();

                            // The board is hidden when returning to step5, and case 5 makes it
                            // visible again for step6.
                            SetObjActive(heiban, false);

                            ResetAnim("resetstep5");

                            PlayAnim("step5", 0.5f);
                            break;
                        case 5:
                            StopAllAnim();

                            SetObjActive(heiban, true);

                            ResetAnim("resetstep6");

                            PlayAnim("step6", 0.5f);
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Advances the concept sequence. Progress 0 swaps the intro figure for the desk and
        /// equipment and re-shows the character; progress 6 (step7) exists only on this side. App
        /// enters app mode.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            StopAllAnim();

                            SetObjActive(xiaoren, false);
                            SetObjActive(qicai, true);
                            SetObjActive(m_Desk, true);

                            PlayAnim("step1", 0.8f);

                            DOShowCharacter(1f, 0.5f, true);
                            break;
                        case 1:
                            StopAllAnim();
                            PlayAnim("step2", 0.5f);
                            break;
                        case 2:
                            StopAllAnim();
                            PlayAnim("step3", 0.5f);
                            break;
                        case 3:
                            StopAllAnim();
                            ResetAnim("resetstep4");
                            PlayAnim("step4", 0.5f);
                            break;

                        case 4:
                            StopAllAnim();
                            ResetAnim("resetstep5");
                            PlayAnim("step5", 0.5f);
                            break;

                        case 5:
                            StopAllAnim();
                            SetObjActive(heiban, true);

                            ResetAnim("resetstep6");
                            PlayAnim("step6", 0.5f);
                            break;
                        case 6:
                            StopAllAnim();
                            ResetAnim("resetstep7");
                            PlayAnim("step7", 0.5f);
                            break;
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// Kills tweens on the character and on lazhuguding before clearing the flags, so that a
        /// move started by a message is stopped before the reset is applied.
        /// </summary>
        public override void InitCharacter()
        {
            DOKill(m_Character);
            DOKill(lazhuguding);

            // Drag, collider and handle are all turned off, so nothing stays grabbable after the
            // reset.
            SetMonoEnabled(drag, false);

            SetColliderEnabled(box, false);

            SetObjActive(qicai, false);
            SetObjActive(heiban, false);
            SetObjActive(m_Desk, false);
            SetObjActive(qicai, false);
            SetObjActive(xiaoren, false);
            SetObjActive(lazhudrag, false);

            // With every flag false, Update returns at once and the drag callbacks do nothing.
            _IsExcute = false;
            _IsWeiZhiA = false;
            _IsWeiZhiB = false;

            if (_OperatePanel)
            {
                _OperatePanel.ClosePanel();
            }
            CloseUIViews(UIPanelName.GuidePanel,UIPanelName.TipPanel);
            StopAllAnim();
            ResetAnim("idle");
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();

            SetObjActive(xiaoren, true);

            DOShowCharacter();
        }

        protected override void ClickConcept()
        {
            InitCharacter();

            SetObjActive(m_Desk, true);
            SetObjActive(qicai, true);

            PlayAnim("step1", 0.5f);

            DOShowCharacter();
        }

        /// <summary>
        /// Enters app mode with the part back at its rest position. The operate panel opens only in
        /// the completion callback of the character-show tween; the ?. means no panel opens if no
        /// tween is returned.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();

            SetObjActive(m_Desk, true);
            SetObjActive(qicai, true);
            SetObjActive(lazhudrag, false);
            if (lazhuguding)
            {
                lazhuguding.localPosition = lazhuOriginalPos;
            }
            DOShowCharacter()?.OnComplete(()=>OpenUIView(UIPanelName.OperatePanel));
        }

        /// <summary>
        /// Handles the spot A toggle: true moves the part to gudingA and activates the handle
        /// there, and false tears down the handle and moves the part back to rest.
        /// </summary>
        protected override void EvvetoIEvent(MsgBase msg)
        {
            switch (msg)
            {
                case MsgBool msgBool when msgBool.Value:
                    // If spot B was live, its handle, collider and guide are shut down before the
                    // handle is reused for A.
                    if (_IsWeiZhiB)
                    {
                        SetColliderEnabled(box, false);
                        SetMonoEnabled(drag, false);
                        SetObjActive(lazhudrag, false);
                        CloseUIView(UIPanelName.GuidePanel);
                    }
                    // Both flags are cleared for the 2.5 s move, so Update and drag ignore the
                    // handle until the tween completes.
                    _IsExcute = false;
                    _IsWeiZhiB = false;
                    if (lazhuguding)
                    {
                        // Once the part arrives, the callback sets the A flags, shows the panel,
                        // places the handle at dragA, enables grabbing, and opens tip 0 and the
                        // guide.
                        lazhuguding.DOLocalMove(gudingA, 2.5f)?.OnComplete(()=>
                        {
                            _IsWeiZhiA = true;
                            _IsExcute = true;
                            if (_OperatePanel)
                            {
                                _OperatePanel.Show();
                            }
                            SetLocalPos(lazhudrag, dragA);
                            SetObjActive(lazhudrag, true);
                            SetColliderEnabled(box, true);
                            SetMonoEnabled(drag, true);
                            OpenUIView(UIPanelName.TipPanel,0);
                            OpenUIView(UIPanelName.GuidePanel);
                        });
                    }
                    break;
                // Any false value shuts down interaction immediately; the panel is shown again
                // only after the 2.5 s return tween completes.
                case MsgBool msgBool:
                    _IsWeiZhiA = false;
                    _IsExcute = false;
                    SetColliderEnabled(box, false);
                    SetMonoEnabled(drag, false);
                    SetObjActive(lazhudrag, false);
                    CloseUIView(UIPanelName.TipPanel);
                    CloseUIView(UIPanelName.GuidePanel);
                    if (lazhuguding)
                    {
                        lazhuguding.DOLocalMove(lazhuOriginalPos, 2.5f)?.OnComplete(()=>
                        {
                            if (_OperatePanel)
                            {
                                _OperatePanel.Show();
                            }
                        });
                    }
                    break;
            }
        }


        /// <summary>
        /// Spot B toggle, the mirror image of EvvetoIEvent, using gudingB, dragB and tip index 1.
        /// </summary>
        protected override void EvvetoIIEvent(MsgBase msg)
        {
            switch (msg)
            {
                case MsgBool msgBool when msgBool.Value:
                    if (_IsWeiZhiA)
                    {
                        SetColliderEnabled(box, false);
                        SetMonoEnabled(drag, false);
                        SetObjActive(lazhudrag, false);
                        CloseUIView(UIPanelName.GuidePanel);
                    }
                    _IsWeiZhiA = false;
                    _IsExcute = false;
                    if (lazhuguding)
                    {
                        // Mirrors the A completion callback: B flags, handle placed at dragB, and
                        // tip index 1.
                        lazhuguding.DOLocalMove(gudingB, 2.5f)?.OnComplete(()=>
                        {
                            _IsWeiZhiB = true;
                            _IsExcute = true;
                            if (_OperatePanel)
                            {
                                _OperatePanel.Show();
                            }
                            SetLocalPos(lazhudrag, dragB);
                            SetObjActive(lazhudrag, true);
                            SetColliderEnabled(box, true);
                            SetMonoEnabled(drag, true);
                            OpenUIView(UIPanelName.TipPanel,1);
                            OpenUIView(UIPanelName.GuidePanel);
                        });
                    }
                    break;
                case MsgBool msgBool:
                    _IsWeiZhiB = false;
                    _IsExcute = false;

                    SetColliderEnabled(box, false);
                    SetMonoEnabled(drag, false);
                    SetObjActive(lazhudrag, false);
                    CloseUIView(UIPanelName.TipPanel);
                    CloseUIView(UIPanelName.GuidePanel);
                    if (lazhuguding)
                    {
                        lazhuguding.DOLocalMove(lazhuOriginalPos, 2.5f)?.OnComplete(()=>
                        {
                            if (_OperatePanel)
                            {
                                _OperatePanel.Show();
                            }
                        });
                    }
                    break;
            }
        }

        protected override void OnStart()
        {

            // Fetches the operate panel once; InitCharacter and the message handlers depend on
            // this reference.
            _OperatePanel = GetUIViewT<PulleyOperatePanel>(UIPanelName.OperatePanel);
            SetAnimLayer("A", 1);

            SetAnimLayer("B", 2);

            // On grab, swipe and pinch are disabled so that dragging the handle does not also move
            // the view, and the guide closes.
            AddDragStartEvent(drag, g =>
            {
                DisableSwipeAndPinch();
                CloseUIView(UIPanelName.GuidePanel);
            });
            // Pins x and y to fixed values per spot (negative x for A, positive x for B) and
            // clamps z to laA; for example, a z of 0.15 becomes 0.11.
            AddDragEvent(drag,g =>
            {
                if (_IsWeiZhiA)
                {
                    lazhudrag.localPosition = new Vector3(-0.01889832f,
                        0.0007032373f, Mathf.Clamp(lazhudrag.localPosition.z, laA.Min, laA.Max));
                }
                else if (_IsWeiZhiB)
                {
                    lazhudrag.localPosition = new Vector3(0.01889832f,
                        0.0007032373f, Mathf.Clamp(lazhudrag.localPosition.z, laA.Min, laA.Max));
                }
            });
            // On release at a live spot, a z that passes the WithinBounds check snaps to the fixed
            // value for that spot (0.097 for A, 0.057 for B), plays the spot's clip and sends
            // message 3030 with the spot index 0 or 1. Swipe and pinch are re-enabled in every
            // case.
            AddDragEndEvent(drag,g =>
            {
                if (_IsWeiZhiA)
                {
                    if (lazhudrag.localPosition.z.WithinBounds(0.098f, 0.094f))
                    {
                        lazhudrag.SetLocalPositionZ(0.097f);
                        PlayAnim("A");
                        
                        SendIntMsg(3030,0);
                    }
                }
                else if (_IsWeiZhiB)
                {
                    if (lazhudrag.localPosition.z.WithinBounds(0.058f, 0.054f))
                    {
                        lazhudrag.SetLocalPositionZ(0.057f);
                        PlayAnim("B");
                        SendIntMsg(3030,1);
                    }
                }
                EnableSwipeAndPinch();
            });

            // Starts non-interactive; only a spot message can enable the handle.
            SetMonoEnabled(drag, false);

            SetColliderEnabled(box, false);

            SetObjActive(qicai, false);
            SetObjActive(heiban, false);
            SetObjActive(lazhudrag, false);
            SetObjActive(m_Desk, false);
        }

        /// <summary>
        /// Re-applies the same pin and clamp every frame while a spot is live, covering any handle
        /// movement outside the drag callback; for example, at spot B a z of 0.01 becomes 0.03.
        /// </summary>
        private void Update()
        {
            if (!_IsExcute)
                return;
            if (_IsWeiZhiA)
            {
                lazhudrag.localPosition = new Vector3(-0.01889832f, 0.0007032373f,
                    Mathf.Clamp(lazhudrag.localPosition.z, laA.Min, laA.Max));
            }
            else if (_IsWeiZhiB)
            {
                lazhudrag.localPosition = new Vector3(0.01889832f, 0.0007032373f,
                    Mathf.Clamp(lazhudrag.localPosition.z, laA.Min, laA.Max));
            }
        }



        /// <summary>
        /// Sets default spot positions: A uses negative x and B positive x, and the two differ in z
        /// (-0.0975 and -0.057748).
        /// </summary>
        public ExplorePlaneMirrorImagingController()
        {
            gudingA = new Vector3(-0.018722f, 0.00070324f, -0.0975f);
            gudingB = new Vector3(0.018898f, 0.00070324f, -0.057748f);
            dragA = new Vector3(-0.018898f, 0.00070324f, 0.03f);
            dragB = new Vector3(0.018898f, 0.00070324f, 0.03f);
            lazhuOriginalPos = new Vector3(0.1066f, 0.0007f, 0.0008f);
            laA = new FloatRange(0.03f, 0.11f);
            laB = new FloatRange(0.03f, 0.1f);
        }
    }
}
