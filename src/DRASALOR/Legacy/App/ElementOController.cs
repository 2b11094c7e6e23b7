/*
 * Drives a model in stages picked by Progress (0 to 3): it pops in with a jump and scale tween,
 * then bobs m_Character in an endless DOTween loop. In stage 2 the user drags one piece, m_Drag,
 * onto m_Character. In stage 3 drag1 and drag2 must each be dragged on, and _IsHasOne marks the
 * first arrival. StartDrag saves the start position and sets a flag, Update checks distances each
 * frame and snaps a close piece into place, and EndDrag returns a piece only if its flag is still
 * set. ClickFeature opens a separate view whose animation step Water picks from an input value.
 */
namespace DRASALOR.Legacy.App
{
    using System.Collections;
    using DG.Tweening;
    using UnityEngine;

    /// <summary>
    /// 氧.cs的描述
    /// </summary>
    public class ElementOController : ElementCharacterBase
    {
        /// <summary>
        /// 游离
        /// </summary>
        public Transform drag1;

        /// <summary>
        /// 游离
        /// </summary>
        public Transform drag2;

        /// <summary>
        /// The h position 1
        /// </summary>
        public Transform hPos1;

        /// <summary>
        /// The h position 2
        /// </summary>
        public Transform hPos2;

        /// <summary>
        /// The e position 1
        /// </summary>
        public Transform ePos1;

        /// <summary>
        /// The e position 2
        /// </summary>
        public Transform ePos2;

        /// <summary>
        /// 游离电子
        /// </summary>
        public GameObject dianzi1;

        /// <summary>
        /// The dianzi2
        /// </summary>
        public GameObject dianzi2;

        /// <summary>
        /// The fog
        /// </summary>
        public GameObject fog;

        /// <summary>
        /// The is has one
        /// </summary>
        private bool _IsHasOne;

        /// <summary>
        /// 是否正在拖拽1
        /// </summary>
        private bool _IsDrag1;

        /// <summary>
        /// 是否正在拖拽2
        /// </summary>
        private bool _IsDrag2;

        /// <summary>
        /// The distance check //拖拽检测距离
        /// </summary>
        [Space(10)]
        public float dragCheckDistancePow = 0.08f;

        /// <summary>
        /// The guide panel
        /// </summary>
        private LegacyShowGuidePathPanel _GuidePanel;

        /// <summary>
        /// The other
        /// </summary>
        private Transform _Other;

        /// <summary>
        /// The drag1 and drag2 move
        /// </summary>
        public float drag1AndDrag2Move = 0.02f;

        /// <summary>
        /// The drag1 and drag2 move duration
        /// </summary>
        public float drag1AndDrag2MoveDuration = 0.8f;

        /// <summary>
        /// Resets the character.
        /// </summary>
        protected override void ResetCharacter()
        {
            // Clears the drag flags and the first-arrival marker, so a reset in the middle of
            // stage 3 cannot let a single later arrival finish the two-piece bond.
            _IsHasOne = false;
            _IsDrag1 = false;
            _IsDrag2 = false;

            // Every stage setup makes this same call with m_Container and m_Drag before zeroing
            // positions, because Update may have parented m_Drag under m_Character after a bond.
            SetChildOrParent(m_Container, m_Drag);
            SetLocalPos(drag1, Vector3.zero);
            SetLocalPos(drag2, Vector3.zero);

            // Both two-piece handles and their electrons start hidden; only the stage 3 paths in
            // InitElementCharacter and ShowStruRight show them again.
            SetObjActive(drag1, false);
            SetObjActive(drag2, false);

            SetObjActive(dianzi1, false);
            SetObjActive(dianzi2, false);

            // _Other and fog belong to the view opened by ClickFeature and driven by Water, so
            // they are hidden before the base reset runs.
            SetObjActive(_Other, false);
            SetObjActive(fog, false);

            base.ResetCharacter();
        }

        /// <summary>
        /// Opens the animation.
        /// </summary>
        protected override void OpenAnim()
        {
            // Starts from zero scale so the DOScale below grows the model in; the jump runs at the
            // same time, held back by m_OpenAnimJumpDelay.
            SetScale(Vector3.zero);

            transform.DOLocalJump(m_OriginalPos, m_OpenAnimJumpY, 1, m_OpenAnimJumpDuration)
                .SetDelay(m_OpenAnimJumpDelay);
            // OutBack overshoots the original scale slightly before settling; the electrons and
            // the pinch and swipe gestures come on only after this scale tween finishes.
            transform.DOScale(m_OriginalScale, m_OpenAnimDuration)
                .SetEase(Ease.OutBack)
                .OnComplete(() =>
                {
                    SetObjActive(m_DianZi, true);
                    SetObjActive(dianzi1, true);
                    SetObjActive(dianzi2, true);

                    SetPinchActive(true);
                    SetSwipeActive(true);
                    // Bob loop: up by m_OpenAnimUpDown, back to 0, down by the same amount, back
                    // to 0, each leg m_OpenAnimUpDownDuration long, repeated forever by
                    // SetLoops(-1). With a 0.5 s leg, one full cycle takes 2 s. It is kept in
                    // m_OpenAnim so the drag methods can Rewind it while a piece is held and
                    // Restart it afterwards.
                    if (m_Character)
                    {
                        m_OpenAnim = DOTween.Sequence()
                                .Append(m_Character.DOLocalMoveY(m_OpenAnimUpDown, m_OpenAnimUpDownDuration)
                                        .SetEase(Ease.Linear))
                                .Append(m_Character.DOLocalMoveY(0, m_OpenAnimUpDownDuration)
                                        .SetEase(Ease.Linear))
                                .Append(m_Character.DOLocalMoveY(-m_OpenAnimUpDown, m_OpenAnimUpDownDuration)
                                        .SetEase(Ease.Linear))
                                .Append(m_Character.DOLocalMoveY(0, m_OpenAnimUpDownDuration)
                                        .SetEase(Ease.Linear))
                                .SetLoops(-1);
                    }
                });
        }

        /// <summary>
        /// Inits the element character.
        /// </summary>
        public override void InitElementCharacter()
        {
            // StopAllCoroutines cancels a pending Step4. DOTween.RewindAll rewinds every tween,
            // not only this model's, back to its start values before the state below is rebuilt.
            StopAllCoroutines();
            DOTween.RewindAll();

            // m_CurrentScale is the scale ClickFeature saved, so returning from the feature view
            // keeps the user's pinch zoom.
            SetScale(m_CurrentScale);
            SetLocalRotate(m_OriginalRot);

            SetObjActive(m_Character, true);
            SetObjActive(m_Test, false);
            SetObjActive(_Other, false);
            SetObjActive(fog, false);

            StopAllAnim();
            PlayAnim("idle");

            ClosePanel(LegacyUIPanelName.FeaturePanel);
            ShowPanel(LegacyUIPanelName.InfoPanel);

            // Progress picks the stage to rebuild: 0 is full alpha, 1 is low alpha, 2 is the
            // single-piece bond and 3 is the two-piece bond. Any other value gets only the shared
            // setup above and the message at the end.
            switch (Progress)
            {
                case 0:
                    Alpha = m_AlphaMax;
                    if (m_OpenAnim != null)
                        m_OpenAnim.Restart();
                    SwitchTagSeq(0);
                    break;
                case 1:
                    // Stage 1 only lowers alpha and restarts the bob loop; no tag switch happens
                    // here.
                    Alpha = m_AlphaMin;
                    if (m_OpenAnim != null)
                        m_OpenAnim.Restart();
                    break;
                case 2:
                    SetObjActive(m_Drag, true);

                    // m_IsFenZi is set by Update once a bond has finished. If it is set, the stage
                    // is shown completed with gestures on; otherwise the pieces are laid out again
                    // for dragging.
                    if (m_IsFenZi)
                    {
                        SetSwipeActive(true);
                        SetPinchActive(true);

                        if (m_OpenAnim != null)
                            m_OpenAnim.Restart();

                        SwitchTagSeq(1);
                    }
                    else
                    {
                        SetSwipeActive(false);
                        SetPinchActive(false);

                        // Rebuilds the start of stage 2 as the stage 2 setups leave it:
                        // m_Character and m_Drag sit m_CharacterAndDragMove apart on either side
                        // of centre, and only collider 0 is on.
                        SetChildOrParent(m_Container, m_Drag);
                        SetColliderEnabled(m_SphereColl[0], true);

                        SetLocalPos(m_Character, new Vector3(-m_CharacterAndDragMove, 0, 0));
                        SetLocalPos(m_Drag, new Vector3(m_CharacterAndDragMove, 0, 0));

                        SetObjActive(m_DianZi, true);
                        SetObjActive(m_DianZiD, true);

                        // m_DragAnim exists only after a stage 2 setup has finished its slide;
                        // restarting it resumes the piece's bobbing.
                        if (m_DragAnim != null)
                            m_DragAnim.Restart();

                        if (m_OpenAnim != null)
                            m_OpenAnim.Restart();
                    }
                    break;
                case 3:
                    SetObjActive(drag2, true);
                    SetObjActive(drag1, true);

                    if (m_IsFenZi)
                    {
                        SetSwipeActive(true);
                        SetPinchActive(true);

                        if (m_OpenAnim != null)
                            m_OpenAnim.Restart();

                        SwitchTagSeq(2);
                    }
                    else
                    {
                        // The unfinished stage 3 is laid out from scratch, so an earlier first
                        // arrival is dropped and both pieces must be dragged in again.
                        _IsHasOne = false;

                        SetSwipeActive(false);
                        SetPinchActive(false);

                        SetChildOrParent(m_Container, m_Drag);
                        // Colliders 1 and 2 belong to drag1 and drag2. Both start on so either
                        // piece can be grabbed first.
                        SetColliderEnabled(m_SphereColl[1], true);
                        SetColliderEnabled(m_SphereColl[2], true);

                        // Places the pieces symmetrically: with the default 0.02, drag1 sits at x
                        // = -0.02 and drag2 at x = 0.02, the same spots ShowStruRight step 3
                        // tweens them to.
                        SetLocalPos(drag1, new Vector3(-drag1AndDrag2Move, 0, 0));
                        SetLocalPos(drag2, new Vector3(drag1AndDrag2Move, 0, 0));

                        SetObjActive(m_DianZi, true);
                        SetObjActive(dianzi1, true);
                        SetObjActive(dianzi2, true);

                        if (m_OpenAnim != null)
                            m_OpenAnim.Restart();
                    }
                    break;
            }

            // Sent on every path, whatever Progress holds.
            SendBoolMsg(MsgEvents.LegacyGapDashedActive, true);
        }

        /// <summary>
        /// Clicks the feature.
        /// </summary>
        protected override void ClickFeature()
        {
            // The current scale is saved before the root shrinks to zero, so the pop-in tween
            // below grows back to it and InitElementCharacter can restore it later.
            m_CurrentScale = transform.localScale;
            DOTween.RewindAll();
            SetLocalRotate(m_OriginalRot);

            SetSwipeActive(true);
            SetPinchActive(true);

            // Switches to the feature view: _Other and m_Test are shown, with m_Test at zero scale
            // until Water picks a step, while the body and every drag piece are hidden.
            SetObjActive(_Other, true);
            SetObjActive(m_Test, true);
            SetScale(m_Test, Vector3.zero);

            SetObjActive(m_Character, false);
            SetObjActive(m_Drag, false);
            SetObjActive(drag1, false);
            SetObjActive(drag2, false);
            SetScale(Vector3.zero);

            transform.DOScale(m_CurrentScale, m_OpenAnimDuration).SetEase(Ease.OutBack);

            OpenPanel(LegacyUIPanelName.FeaturePanel);
            ClosePanel(LegacyUIPanelName.GuidePathPanel);
            HidePanel(LegacyUIPanelName.InfoPanel);

            SendBoolMsg(MsgEvents.LegacyGuidePanel, true);

            SwitchTagSeq(-1);
            PlayAnim("idle");
        }

        /// <summary>
        /// Waters the specified v.
        /// </summary>
        /// <param name="v">The v.</param>
        protected override void Water(float v)
        {
            // The input is scaled by 140 and split into bands. For example, v = 0.3 gives V = 42,
            // the step1 band, played at speed 1 + 42/20 = 3.1, and v = 0.5 gives V = 70, step2 at
            // 1 + 70/40 = 2.75. V <= 0 matches no band and changes nothing. V = 138 exactly lands
            // in the step3 band, whose inclusive bound is checked first.
            float V = v * 140;
            if (V > 0 && V <= 40)
            {
                // The lowest band shows _Other again and cancels a Step4 that is waiting to show
                // the fog. Stopping by name works because Step4 is started by name further down.
                StopCoroutine("Step4");
                SetObjActive(_Other, true);
                SetScale(m_Test, Vector3.zero);
                SetObjActive(fog, false);
                SetObjActive(m_Test, false);
            }
            else if (V > 40 && V <= 60)
            {
                SetObjActive(fog, false);
                SetObjActive(_Other, false);
                SetScale(m_Test, m_TestPRS.Scale);
                SetObjActive(m_Test, true);
                // Every middle band also cancels Step4, so leaving the top band before step4 ends
                // never shows the fog.
                StopCoroutine("Step4");
                PlayAnim("step1", 1 + V / 20);
            }
            else if (V > 60 && V <= 100)
            {
                SetObjActive(fog, false);
                SetObjActive(_Other, false);
                SetScale(m_Test, m_TestPRS.Scale);
                SetObjActive(m_Test, true);
                StopCoroutine("Step4");
                PlayAnim("step2", 1 + V / 40);
            }
            else if (V > 100 && V <= 138)
            {
                SetObjActive(fog, false);
                SetObjActive(_Other, false);
                SetScale(m_Test, m_TestPRS.Scale);
                SetObjActive(m_Test, true);
                StopCoroutine("Step4");
                PlayAnim("step3", 1 + V / 40);
            }
            else if (V >= 138)
            {
                // In the top band fog is left as it is, so once Step4 has shown it, it stays while
                // the value remains in this band.
                SetObjActive(_Other, false);
                SetScale(m_Test, m_TestPRS.Scale);
                SetObjActive(m_Test, true);

                // Repeated calls while step4 runs do nothing, so neither the clip nor its
                // coroutine is restarted on every call.
                if (IsPlaying("step4"))
                    return;

                // Once Step4 has moved on to step5, further calls replay step5 at double speed.
                // Otherwise step4 starts and Step4 waits out its length.
                if (IsPlaying("step5"))
                    PlayAnim("step5", 2);
                else
                {
                    PlayAnim("step4");
                    StartCoroutine("Step4");
                }
            }
        }

        /// <summary>
        /// 氧气的动画需要特殊处理
        /// </summary>
        /// <returns>IEnumerator.</returns>
        private IEnumerator Step4()
        {
            // Waits the full step4 clip length, then shows the fog and chains step5 at speed 2.
            // Water dropping to a lower band, or InitElementCharacter, stops it before that.
            yield return new WaitForSeconds(GetAnimLength("step4"));
            SetObjActive(fog, true);
            PlayAnim("step5", 2);
        }

        /// <summary>
        /// Shows the struLeft.
        /// </summary>
        /// <param name="step">The step.</param>
        protected override void ShowStruLeft(int step)
        {
            // Step 0 fades alpha back to m_AlphaMax and hides the effects, step 1 shows the whole
            // model with m_Drag hidden, and step 2 sets up the single-piece bond.
            switch (step)
            {
                case 0:
                    SetObjsActive(m_Effects, false);
                    DOTween.To(() => Alpha, x => Alpha = x, m_AlphaMax, m_ShowOrHideDuration);
                    SwitchTagBack(0);

                    break;
                case 1:
                    DOTween.RewindAll();

                    // Leaving a bond stage clears the completed flag, so InitElementCharacter
                    // would lay that stage out again.
                    m_IsFenZi = false;

                    if (m_OpenAnim != null)
                        m_OpenAnim.Restart();
                    SetPinchActive(true);
                    SetSwipeActive(true);

                    SetChildOrParent(m_Container, m_Drag);
                    SetLocalPos(m_Drag, Vector3.zero);
                    SetLocalPos(m_Character, Vector3.zero);
                    // Collider 0 stays off because m_Drag is hidden in this step, so no drag of it
                    // can start.
                    SetColliderEnabled(m_SphereColl[0], false);
                    SetObjActive(m_DianZi, true);
                    SetObjActive(m_DianZiD, true);
                    SetObjActive(m_Character, true);
                    SetObjActive(m_Replace, false);
                    SetObjActive(m_Drag, false);

                    SetObjsActive(m_Effects, true);

                    SendMsg(MsgEvents.LegacyHideGuidePanel);
                    // The int matches the stage: 0 here, 1 for the single-piece bond and 2 for the
                    // two-piece bond.
                    SendIntMsg(MsgEvents.LegacyHasJudgeCombination, 0);

                    SwitchTagBack(-1);
                    break;
                case 2:
                    DOTween.RewindAll();

                    SendMsg(MsgEvents.LegacyHideGuidePanel);
                    SendIntMsg(MsgEvents.LegacyHasJudgeCombination, 1);

                    // If the bond had been completed, its tag sequence is cleared before the flag
                    // is reset.
                    if (m_IsFenZi)
                        SwitchTagSeq(-1);
                    m_IsFenZi = false;

                    // Each LegacyDraggableItem is re-initialised so no handle keeps state from an
                    // earlier attempt.
                    if (m_DragItems != null && m_DragItems.Length > 0)
                        foreach (LegacyDraggableItem item in m_DragItems) item.Init();

                    SetSwipeActive(false);
                    SetPinchActive(false);

                    SetChildOrParent(m_Container, m_Drag);

                    SetLocalPos(m_Character, Vector3.zero);
                    SetLocalPos(drag1, Vector3.zero);
                    SetLocalPos(drag2, Vector3.zero);
                    SetScale(m_OriginalScale);
                    SetLocalRotate(m_OriginalRot);

                    // All sphere colliders go off during the slide. Collider 0 comes back only
                    // when m_Drag's slide ends, so the piece cannot be grabbed while it is still
                    // moving.
                    SetCollidersEnabled(m_SphereColl, false);

                    // m_DragPRS is built in OnStart only when a child named drag was found, which
                    // is why it is checked here.
                    if (m_DragPRS != null) //m_DragPRS可能为null
                        m_DragPRS.ResetPRS();

                    SetObjActive(m_Character, true);
                    SetObjActive(m_Drag, true);
                    SetObjActive(m_DianZi, true);
                    SetObjActive(m_DianZiD, true);

                    SetObjActive(drag1, false);
                    SetObjActive(drag2, false);

                    SetObjActive(dianzi1, false);
                    SetObjActive(dianzi2, false);

                    SetObjsActive(m_Effects, true);

                    // m_Character and m_Drag slide apart by m_CharacterAndDragMove in opposite
                    // directions over the same duration, and the body resumes bobbing when its
                    // slide ends.
                    if (m_Character)
                        m_Character.DOLocalMoveX(-m_CharacterAndDragMove, m_CharacterAndDragMoveDuration).OnComplete(() =>
                        {
                            if (m_OpenAnim != null)
                                m_OpenAnim.Restart();
                        });

                    // When m_Drag arrives it gets its own endless bob loop with the same four legs
                    // as m_OpenAnim, kept in m_DragAnim so StartDrag can rewind it. The collider
                    // is then enabled and the guide path is pointed at m_Drag.
                    if (m_Drag)
                        m_Drag.DOLocalMoveX(m_CharacterAndDragMove, m_CharacterAndDragMoveDuration)
                        .OnComplete(() =>
                        {
                            if (m_Drag)
                                m_DragAnim = DOTween.Sequence().Append(m_Drag.DOLocalMoveY(m_OpenAnimUpDown, m_OpenAnimUpDownDuration)
                                                                    .SetEase(Ease.Linear))
                                                                    .Append(m_Drag.DOLocalMoveY(0, m_OpenAnimUpDownDuration)
                                                                    .SetEase(Ease.Linear))
                                                                    .Append(m_Drag.DOLocalMoveY(-m_OpenAnimUpDown, m_OpenAnimUpDownDuration)
                                                                    .SetEase(Ease.Linear))
                                                                    .Append(m_Drag.DOLocalMoveY(0, m_OpenAnimUpDownDuration)
                                                                    .SetEase(Ease.Linear)).SetLoops(-1);

                            SetColliderEnabled(m_SphereColl[0], true);

                            OpenPanel(LegacyUIPanelName.GuidePathPanel);

                            if (_GuidePanel)
                                _GuidePanel.ChangeStartTarget(m_Drag);

                            SendMsg(MsgEvents.LegacyStartDash);
                        });
                    break;
            }
        }

        /// <summary>
        /// Shows the struRight.
        /// </summary>
        /// <param name="step">The step.</param>
        protected override void ShowStruRight(int step)
        {
            // Step 0 resets to the plain model at full alpha, step 1 fades alpha to 0 and shows
            // the effects, step 2 sets up the single-piece bond and step 3 the two-piece bond.
            switch (step)
            {
                case 0:
                    DOTween.RewindAll();

                    m_IsFenZi = false;

                    if (m_OpenAnim != null)
                        m_OpenAnim.Restart();
                    SetPinchActive(true);
                    SetSwipeActive(true);

                    SetLocalPos(m_Character, Vector3.zero);
                    SetLocalPos(drag1, Vector3.zero);
                    SetLocalPos(drag2, Vector3.zero);
                    SetCollidersEnabled(m_SphereColl, false);
                    SetObjActive(m_DianZi, true);
                    SetObjActive(m_DianZiD, true);
                    SetObjActive(m_Character, true);
                    SetObjsActive(m_Effects, false);

                    SetObjActive(drag1, false);
                    SetObjActive(drag2, false);

                    DOTween.To(() => Alpha, x => Alpha = x, m_AlphaMax, m_ShowOrHideDuration);

                    SendMsg(MsgEvents.LegacyHideGuidePanel);
                    SendIntMsg(MsgEvents.LegacyHasJudgeCombination, 0);

                    SwitchTagBack(0);
                    break;
                case 1:
                    SetObjsActive(m_Effects, true);

                    // Tweens Alpha to 0, not to m_AlphaMin, over m_ShowOrHideDuration.
                    DOTween.To(() => Alpha, x => Alpha = x, 0, m_ShowOrHideDuration);

                    SwitchTagSeq(-1);
                    break;
                case 2:
                    DOTween.RewindAll();

                    m_IsFenZi = false;

                    if (m_DragItems != null && m_DragItems.Length > 0)
                        foreach (LegacyDraggableItem item in m_DragItems) item.Init();

                    SetSwipeActive(false);
                    SetPinchActive(false);
                    SetScale(m_OriginalScale);
                    SetLocalRotate(m_OriginalRot);

                    SetLocalPos(m_Character, Vector3.zero);
                    // The shell mesh gets m_AlphaMin at once through its shared material, with no
                    // tween.
                    SetSharedMaterialColor(m_KeMesh, m_AlphaMin);

                    SetObjActive(m_DianZi, true);
                    SetObjActive(m_DianZiD, true);
                    SetObjActive(m_Drag, true);
                    SetObjsActive(m_Effects, true);

                    SetObjActive(drag1, false);
                    SetObjActive(drag2, false);

                    SetObjActive(dianzi1, false);
                    SetObjActive(dianzi2, false);

                    // Same slide-apart and bob start as ShowStruLeft step 2, but here m_Drag is
                    // not passed through the container call first.
                    if (m_Character)
                        m_Character.DOLocalMoveX(-m_CharacterAndDragMove, m_CharacterAndDragMoveDuration).OnComplete(() =>
                        {
                            if (m_OpenAnim != null)
                                m_OpenAnim.Restart();
                        });

                    if (m_Drag)
                        m_Drag.DOLocalMoveX(m_CharacterAndDragMove, m_CharacterAndDragMoveDuration)
                        .OnComplete(() =>
                        {
                            if (m_Drag)
                                m_DragAnim = DOTween.Sequence().Append(m_Drag.DOLocalMoveY(m_OpenAnimUpDown, m_OpenAnimUpDownDuration)
                                                                    .SetEase(Ease.Linear))
                                                                    .Append(m_Drag.DOLocalMoveY(0, m_OpenAnimUpDownDuration)
                                                                    .SetEase(Ease.Linear))
                                                                    .Append(m_Drag.DOLocalMoveY(-m_OpenAnimUpDown, m_OpenAnimUpDownDuration)
                                                                    .SetEase(Ease.Linear))
                                                                    .Append(m_Drag.DOLocalMoveY(0, m_OpenAnimUpDownDuration)
                                                                    .SetEase(Ease.Linear)).SetLoops(-1);

                            SetColliderEnabled(m_SphereColl[0], true);

                            OpenPanel(LegacyUIPanelName.GuidePathPanel);

                            if (_GuidePanel)
                                _GuidePanel.ChangeStartTarget(m_Drag);

                            SendMsg(MsgEvents.LegacyStartDash);
                        });

                    // Sent straight away, while the slide is still running.
                    SendIntMsg(MsgEvents.LegacyHasJudgeCombination, 1);
                    break;
                case 3:
                    DOTween.RewindAll();

                    SendMsg(MsgEvents.LegacyHideGuidePanel);

                    // If the earlier bond had completed, its tag sequence is cleared and m_DianZi,
                    // which Update hides on arrival, is shown again.
                    if (m_IsFenZi)
                    {
                        SwitchTagSeq(-1);
                        SetObjActive(m_DianZi, true);
                    }
                    m_IsFenZi = false;

                    if (m_OpenAnim != null)
                        m_OpenAnim.Restart();

                    if (m_DragItems != null && m_DragItems.Length > 0)
                        foreach (LegacyDraggableItem item in m_DragItems) item.Init();

                    SetSwipeActive(false);
                    SetPinchActive(false);

                    SetChildOrParent(m_Container, m_Drag);

                    SetScale(m_OriginalScale);
                    SetLocalRotate(m_OriginalRot);

                    SetLocalPos(m_Character, Vector3.zero);

                    SetCollidersEnabled(m_SphereColl, false);

                    if (m_DragPRS != null)
                        m_DragPRS.ResetPRS();

                    // m_Drag is hidden in this stage; only drag1, drag2 and their electrons take
                    // part.
                    SetObjActive(m_Drag, false);

                    SetObjActive(drag1, true);
                    SetObjActive(drag2, true);

                    SetObjActive(dianzi1, true);
                    SetObjActive(dianzi2, true);

                    // The pieces slide to -drag1AndDrag2Move and +drag1AndDrag2Move over
                    // drag1AndDrag2MoveDuration (0.02 and 0.8 s by default). Only drag2's
                    // completion enables colliders 1 and 2, and the shared duration keeps drag1
                    // from being grabbed mid-slide.
                    if (drag1)
                        drag1.DOLocalMoveX(-drag1AndDrag2Move, drag1AndDrag2MoveDuration);

                    if (drag2)
                        drag2.DOLocalMoveX(drag1AndDrag2Move, drag1AndDrag2MoveDuration).OnComplete(() =>
                        {
                            SetColliderEnabled(m_SphereColl[1], true);
                            SetColliderEnabled(m_SphereColl[2], true);

                            OpenPanel(LegacyUIPanelName.GuidePathPanel);

                            // The guide path starts at drag2 only, though either piece may be
                            // dragged first.
                            if (_GuidePanel)
                                _GuidePanel.ChangeStartTarget(drag2);

                            SendMsg(MsgEvents.LegacyStartDash);
                        });

                    SendIntMsg(MsgEvents.LegacyHasJudgeCombination, 2);
                    break;
            }
        }

        /// <summary>
        /// Starts the drag.
        /// </summary>
        /// <param name="id">The identifier.</param>
        protected override void StartDrag(int id)
        {
            // id 0 is m_Drag, 1 is drag1 and 2 is drag2, matching the indices used for
            // m_SphereColl and m_DragItems.
            switch (id)
            {
                case 0:
                    m_IsDrag = true;
                    // Both loops are rewound so no bob tween moves the piece or the body while the
                    // user holds it.
                    if (m_DragAnim != null)
                        m_DragAnim.Rewind();
                    if (m_OpenAnim != null)
                        m_OpenAnim.Rewind();

                    // m_CurrentDragPos is one field shared by all ids; it holds the start of the
                    // current drag so EndDrag can send the piece back there.
                    m_CurrentDragPos = m_Drag.localPosition;
                    break;
                case 1:
                    _IsDrag1 = true;
                    // Switching off the other piece's collider stops a second drag from starting
                    // and overwriting m_CurrentDragPos.
                    SetColliderEnabled(m_SphereColl[2], false);
                    if (m_OpenAnim != null)
                        m_OpenAnim.Rewind();

                    m_CurrentDragPos = drag1.localPosition;
                    break;
                case 2:
                    _IsDrag2 = true;
                    SetColliderEnabled(m_SphereColl[1], false);
                    if (m_OpenAnim != null)
                        m_OpenAnim.Rewind();

                    m_CurrentDragPos = drag2.localPosition;
                    break;
            }

            SendMsg(MsgEvents.LegacyHideGuidePanel);
        }

        /// <summary>
        /// Ends the drag.
        /// </summary>
        /// <param name="id">The identifier.</param>
        protected override void EndDrag(int id)
        {
            switch (id)
            {
                case 0:
                    // The flag is already false if Update snapped the piece into place, so the
                    // return tween is skipped and does not fight the bond animation.
                    if (!m_IsDrag)
                        break;
                    m_IsDrag = false;
                    // The collider stays off while the piece tweens back, then comes back on
                    // together with the bob loops.
                    if (m_Drag)
                        SetColliderEnabled(m_SphereColl[0], false);

                    if (m_Drag)
                        m_Drag.DOLocalMove(m_CurrentDragPos, m_DragResturePosDuration).OnComplete(() =>
                        {
                            SetColliderEnabled(m_SphereColl[0], true);
                            if (m_DragAnim != null)
                                m_DragAnim.Restart();
                            if (m_OpenAnim != null)
                                m_OpenAnim.Restart();
                        });
                    break;
                case 1:
                    if (!_IsDrag1)
                        break;
                    _IsDrag1 = false;
                    if (drag1)
                        SetColliderEnabled(m_SphereColl[1], false);

                    // Returning either two-piece handle re-enables both colliders, undoing the
                    // lock StartDrag put on the other one.
                    if (drag1)
                        drag1.DOLocalMove(m_CurrentDragPos, m_DragResturePosDuration).OnComplete(() =>
                        {
                            SetColliderEnabled(m_SphereColl[1], true);
                            SetColliderEnabled(m_SphereColl[2], true);
                            if (m_OpenAnim != null)
                                m_OpenAnim.Restart();
                        });
                    break;
                case 2:
                    if (!_IsDrag2)
                        break;
                    _IsDrag2 = false;
                    if (drag2)
                        SetColliderEnabled(m_SphereColl[2], false);

                    if (drag2)
                        drag2.DOLocalMove(m_CurrentDragPos, m_DragResturePosDuration).OnComplete(() =>
                        {
                            SetColliderEnabled(m_SphereColl[1], true);
                            SetColliderEnabled(m_SphereColl[2], true);
                            if (m_OpenAnim != null)
                                m_OpenAnim.Restart();
                        });
                    break;
            }
        }

        /// <summary>
        /// Raises the start event.
        /// </summary>
        protected override void OnStart()
        {
            // _Other and m_Drag are looked up by child name, and m_DragPRS is created only when
            // drag was found.
            _Other = GetChild("other");
            m_Drag = GetChild("drag");

            _GuidePanel = this.GetPanelComponent<LegacyShowGuidePathPanel>(LegacyUIPanelName.GuidePathPanel);

            if (m_Drag)
                m_DragPRS = new LegacyRecordPRS(m_Drag);

            SetObjActive(m_Drag, false);
            SetObjActive(_Other, false);
        }

        /// <summary>
        /// Updates this instance.
        /// </summary>
        private void Update()
        {
            // Each frame, a held drag1 counts as arrived once LegacyUnityTool.DistancePow to
            // m_Character is at most dragCheckDistancePow (0.08 by default). The m_Drag check
            // further down uses the inherited m_DragCheckDistancePow instead.
            if (_IsDrag1 && drag1 && m_Character && LegacyUnityTool.DistancePow(drag1.position, m_Character.position) <= dragCheckDistancePow)
            {
                // Clearing the flag first makes the snap run only once and makes a later
                // EndDrag(1) do nothing.
                _IsDrag1 = false;

                if (m_DragItems != null && m_DragItems[1] != null)
                    m_DragItems[1].Init();
                SetColliderEnabled(m_SphereColl[1], false);
                // Two-leg snap: first an OutSine move to a point m_DragPauseFactor away from hPos1
                // along the line the piece came from, then an InBack move onto hPos1, which pulls
                // back slightly before landing. With the piece 1 unit left of hPos1 and a factor
                // of 0.1, it first stops 0.1 left of hPos1.
                drag1.DOMove(hPos1.position + (drag1.position - hPos1.position).normalized * m_DragPauseFactor, m_DragMoveDuration1).SetEase(Ease.OutSine)
                .OnComplete(() =>
                {
                    drag1.DOMove(hPos1.position, m_DragMoveDuration2).SetEase(Ease.InBack).OnComplete(() =>
                    {
                        SetObjActive(m_DianZi, false);
                        SetObjActive(dianzi1, false);
                        // StartDrag(1) switched collider 2 off; turning it back on lets drag2 be
                        // grabbed now.
                        SetColliderEnabled(m_SphereColl[2], true);

                        if (m_Effect)
                        {
                            m_Effect.transform.position = ePos1.position;
                            m_Effect.Play();
                        }

                        // _IsHasOne records the first landing. The second landing, from either
                        // piece, clears it, marks the bond done and switches to tag sequence 2.
                        if (_IsHasOne)
                        {
                            _IsHasOne = false;
                            m_IsFenZi = true;

                            SetPinchActive(true);
                            SetSwipeActive(true);

                            if (m_OpenAnim != null)
                                m_OpenAnim.Restart();

                            SwitchTagSeq(2);
                        }
                        else
                        {
                            _IsHasOne = true;
                            if (m_OpenAnim != null)
                                m_OpenAnim.Restart();
                        }
                    });
                });
            }

            if (_IsDrag2 && drag2 && m_Character && LegacyUnityTool.DistancePow(drag2.position, m_Character.position) <= dragCheckDistancePow)
            {
                // Mirror of the drag1 branch, using hPos2 and ePos2 and re-enabling collider 1.
                _IsDrag2 = false;
                if (m_DragItems != null && m_DragItems[2] != null)
                    m_DragItems[2].Init();
                SetColliderEnabled(m_SphereColl[2], false);
                drag2.DOMove(hPos2.position + (drag2.position - hPos2.position).normalized * m_DragPauseFactor, m_DragMoveDuration1).SetEase(Ease.OutSine)
                .OnComplete(() =>
                {
                    drag2.DOMove(hPos2.position, m_DragMoveDuration2).SetEase(Ease.InBack).OnComplete(() =>
                    {
                        SetObjActive(m_DianZi, false);
                        SetObjActive(dianzi2, false);
                        SetColliderEnabled(m_SphereColl[1], true);

                        if (m_Effect)
                        {
                            m_Effect.transform.position = ePos2.position;
                            m_Effect.Play();
                        }

                        if (_IsHasOne)
                        {
                            _IsHasOne = false;
                            m_IsFenZi = true;

                            SetPinchActive(true);
                            SetSwipeActive(true);

                            if (m_OpenAnim != null)
                                m_OpenAnim.Restart();

                            SwitchTagSeq(2);
                        }
                        else
                        {
                            _IsHasOne = true;
                            if (m_OpenAnim != null)
                                m_OpenAnim.Restart();
                        }
                    });
                });
            }

            if (m_IsDrag && m_Drag && m_Character && LegacyUnityTool.DistancePow(m_Drag.position, m_Character.position) <= m_DragCheckDistancePow)
            {
                m_IsDrag = false;

                if (m_DragItems != null && m_DragItems[0] != null)
                    m_DragItems[0].Init();
                SetColliderEnabled(m_SphereColl[0], false);

                // Snaps to whichever of m_Pos1 and m_Pos2 is nearer. On a tie the comparison is
                // false and m_Pos1 is chosen.
                if (LegacyUnityTool.DistancePow(m_Drag.position, m_Pos1.position) > LegacyUnityTool.DistancePow(m_Drag.position, m_Pos2.position))
                {
                    m_Drag.DOMove(m_Pos2.position + (m_Drag.position - m_Pos2.position).normalized * m_DragPauseFactor, m_DragMoveDuration1).SetEase(Ease.OutSine)
                    .OnComplete(() =>
                    {
                        m_Drag.DOMove(m_Pos2.position, m_DragMoveDuration2).SetEase(Ease.InBack).OnComplete(() =>
                        {
                            // After landing, m_Drag is parented under m_Character so it follows
                            // the body's move to m_MovePos2; the stage setups pair it with
                            // m_Container again.
                            m_Drag.parent = m_Character;
                            SetObjActive(m_DianZi, false);
                            SetObjActive(m_DianZiD, false);

                            if (m_Effect)
                            {
                                m_Effect.transform.position = m_EffectPos2.position;
                                m_Effect.Play();
                            }

                            // The body moves after m_DragMoveCenterDelay, and only when that move
                            // ends is the bond marked done and tag sequence 1 shown.
                            m_Character.DOLocalMove(m_MovePos2, m_DragMoveCenterDuration).SetDelay(m_DragMoveCenterDelay).OnComplete(() =>
                                {
                                    m_IsFenZi = true;

                                    SetPinchActive(true);
                                    SetSwipeActive(true);

                                    if (m_OpenAnim != null)
                                        m_OpenAnim.Restart();

                                    SwitchTagSeq(1);
                                });
                        });
                    });
                }
                else
                {
                    m_Drag.DOMove(m_Pos1.position + (m_Drag.position - m_Pos1.position).normalized * m_DragPauseFactor, m_DragMoveDuration1).SetEase(Ease.OutSine)
                    .OnComplete(() =>
                    {
                        m_Drag.DOMove(m_Pos1.position, m_DragMoveDuration2).SetEase(Ease.InBack).OnComplete(() =>
                        {
                            // Same landing steps as the m_Pos2 branch, using m_Pos1, m_EffectPos1
                            // and m_MovePos1.
                            m_Drag.parent = m_Character;
                            SetObjActive(m_DianZi, false);
                            SetObjActive(m_DianZiD, false);

                            if (m_Effect)
                            {
                                m_Effect.transform.position = m_EffectPos1.position;
                                m_Effect.Play();
                            }

                            m_Character.DOLocalMove(m_MovePos1, m_DragMoveCenterDuration).SetDelay(m_DragMoveCenterDelay).OnComplete(() =>
                                {
                                    m_IsFenZi = true;

                                    SetPinchActive(true);
                                    SetSwipeActive(true);

                                    if (m_OpenAnim != null)
                                        m_OpenAnim.Restart();

                                    SwitchTagSeq(1);
                                });
                        });
                    });
                }
            }
        }

    }

}
