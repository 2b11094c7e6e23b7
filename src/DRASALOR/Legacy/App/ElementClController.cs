/*
 * Drives one character element through an intro stage, where the box collider pingziBox gates a
 * tap that swaps the "open" animation for "shajun", and a structure stage, where a child named
 * "drag" is pulled onto the character. The base class routes clicks, structure steps and drag
 * events into the overrides here, which toggle objects, colliders, gesture input and UI panels and
 * send numbered messages. Update watches the drag. Once the drag object is within
 * m_DragCheckDistancePow of the character, it is snapped to the nearer of two anchors through
 * chained DOTween moves and parented to the character, and m_IsFenZi is set. InitElementCharacter
 * rebuilds the view from Progress and that flag.
 */
using System;

using DG.Tweening;

using UnityEngine;
using UnityEngine.UI;

using Vuforia;

namespace DRASALOR.Legacy.App
{
    /// <summary>
    /// Only pingziBox is declared here; the other m_ fields, Alpha and Progress are inherited from
    /// ElementCharacterBase.
    /// </summary>
    public class ElementClController : ElementCharacterBase
    {
        /// <summary>
        /// Enabled after the feature scale-in and by ClickAgain; disabled by ClickModel,
        /// ResetCharacter and InitElementCharacter.
        /// </summary>
        [Space(10f)]
        public BoxCollider pingziBox;

        /// <summary>
        /// Runs its own steps before base.ResetCharacter, because a snap in Update may have
        /// parented the drag object to m_Character; SetChildOrParent is called on it with
        /// m_Container first.
        /// </summary>
        protected override void ResetCharacter()
        {
            SetChildOrParent(m_Container, m_Drag, true);

            SetColliderEnabled(pingziBox, false);

            base.ResetCharacter();
        }

        public override void InitElementCharacter()
        {
            // Stopping coroutines and rewinding every DOTween tween first keeps snap, bob or scale
            // tweens from an earlier pass from moving objects after the rebuild.
            StopAllCoroutines();
            DOTween.RewindAll();
            SetScale(m_CurrentScale);
            SetLocalRotate(m_OriginalRot);

            SetObjActive(m_Character, true);
            SetObjActive(m_Test, false);
            SetColliderEnabled(pingziBox, false);

            ResetAllAnim();

            ClosePanel(LegacyUIPanelName.FeaturePanel);
            ClosePanel(LegacyUIPanelName.GuidePanel);
            ShowPanel(LegacyUIPanelName.InfoPanel);

            // Progress 0 shows the model at m_AlphaMax with tag sequence 0, 1 shows it at
            // m_AlphaMin, and 2 is the drag stage; any other value gets only the common setup and
            // message 3023.
            switch (Progress)
            {
                case 0:
                    Alpha = m_AlphaMax;
                    m_OpenAnim?.Restart();
                    SwitchTagSeq(0);
                    break;
                case 1:
                    Alpha = m_AlphaMin;
                    m_OpenAnim?.Restart();
                    break;
                case 2:
                    SetObjActive(m_Drag, true);
                    // m_IsFenZi true means a snap already finished, so the joined model is shown
                    // with gestures on; otherwise the split drag stage is rebuilt.
                    if (m_IsFenZi)
                    {
                        SetSwipeActive(true);
                        SetPinchActive(true);
                        m_OpenAnim?.Restart();

                        SwitchTagSeq(1);
                    }
                    else
                    {
                        SetSwipeActive(false);
                        SetPinchActive(false);

                        SetChildOrParent(m_Container, m_Drag, true);

                        // m_SphereColl[0] is on only while a drag may start; the snap in Update
                        // and the EndDrag return switch it off.
                        SetColliderEnabled(m_SphereColl[0], true);

                        // Character and drag object sit on opposite sides: with
                        // m_CharacterAndDragMove 0.5 they land at local x -0.5 and +0.5.
                        SetLocalPos(m_Character, new Vector3(-m_CharacterAndDragMove, 0, 0));
                        SetLocalPos(m_Drag, new Vector3(m_CharacterAndDragMove, 0, 0));

                        SetObjActive(m_DianZi, true);
                        SetObjActive(m_DianZiD, true);

                        m_DragAnim?.Restart();
                        m_OpenAnim?.Restart();
                    }
                    break;
            }

            SendBoolMsg(3023, true);
        }

        protected override void ClickFeature()
        {
            // The scale is saved before SetScale(Vector3.zero) collapses the model, and the
            // OutBack tween grows it back to that saved value over m_OpenAnimDuration.
            m_CurrentScale = transform.localScale;
            DOTween.RewindAll();
            SetLocalRotate(m_OriginalRot);

            SetSwipeActive(true);
            SetPinchActive(true);

            SetObjActive(m_Test, true);
            SetObjActive(m_Character, false);
            SetObjActive(m_Drag, false);

            SetScale(Vector3.zero);
            // pingziBox becomes tappable, "open" plays and the guide panel opens only after the
            // scale-in completes.
            transform.DOScale(m_CurrentScale, m_OpenAnimDuration).SetEase(Ease.OutBack).OnComplete(() =>
            {
                m_IsFirstPlay = false;
                SetColliderEnabled(pingziBox, true);
                PlayAnim("open");
                OpenPanel(LegacyUIPanelName.GuidePanel);
                SendMsg(3015);
            });

            OpenPanel(LegacyUIPanelName.FeaturePanel);
            HidePanel(LegacyUIPanelName.InfoPanel);
            ClosePanel(LegacyUIPanelName.GuidePathPanel);

            SwitchTagSeq(-1);
            SendBoolMsg(3001, true);
        }


        /// <summary>
        /// Re-arms the tap target and replays "open" without the scale-in that ClickFeature runs.
        /// </summary>
        protected override void ClickAgain()
        {
            SetColliderEnabled(pingziBox, true);
            PlayAnim("open");
        }


        /// <summary>
        /// id is not used; any model tap stops "open", plays "shajun" and disables pingziBox until
        /// ClickAgain re-enables it.
        /// </summary>
        protected override void ClickModel(int id)
        {
            StopAnim("open");
            PlayAnim("shajun");
            SetColliderEnabled(pingziBox, false);

            SendMsg(3008);
            SendMsg(3014);
        }


        protected override void ShowStruLeft(int step)
        {

            switch (step)
            {
                case 0:

                    // Step 0 fades back to full alpha with effects hidden; step 1 returns the drag
                    // stage to the joined layout with positions zeroed and m_IsFenZi cleared.
                    SetObjsActive(m_Effects, false);


                    // DOTween.To reads and writes the Alpha property through these delegates,
                    // tweening from its current value to m_AlphaMax.
                    DOTween.To(delegate { return Alpha; }, delegate (float x) { Alpha = x; }, m_AlphaMax, m_ShowOrHideDuration);
                    SwitchTagBack(0);

                    break;
                case 1:
                    DOTween.RewindAll();
                    m_IsFenZi = false;
                    m_OpenAnim?.Restart();

                    SetLocalPos(m_Drag, Vector3.zero);
                    SetLocalPos(m_Character, Vector3.zero);
                    SetColliderEnabled(m_SphereColl[0], false);
                    SetPinchActive(true);
                    SetSwipeActive(true);
                    SetChildOrParent(m_Container, m_Drag, true);
                    SetObjActive(m_DianZi, true);
                    SetObjActive(m_DianZiD, true);

                    SetObjActive(m_Character, true);
                    SetObjActive(m_Drag, false);

                    SetObjsActive(m_Effects, true);

                    SendMsg(3017);
                    SendIntMsg(3006, 0);
                    SwitchTagBack(-1);
                    break;
            }
        }

        protected override void ShowStruRight(int step)
        {
            switch (step)
            {
                // Step 0 matches ShowStruLeft step 1 except that effects stay hidden and alpha
                // fades to m_AlphaMax.
                case 0:
                    {
                        DOTween.RewindAll();
                        m_IsFenZi = false;
                        m_OpenAnim?.Restart();

                        SetLocalPos(m_Drag, Vector3.zero);
                        SetLocalPos(m_Character, Vector3.zero);
                        SetColliderEnabled(m_SphereColl[0], false);
                        SetChildOrParent(m_Container, m_Drag, true);
                        SetPinchActive(true);
                        SetSwipeActive(true);
                        SetObjActive(m_DianZi, true);
                        SetObjActive(m_DianZiD, true);

                        SetObjActive(m_Character, true);
                        SetObjActive(m_Drag, false);

                        SetObjsActive(m_Effects, false);

                        DOTween.To(delegate { return Alpha; }, delegate (float x) { Alpha = x; }, m_AlphaMax, m_ShowOrHideDuration);

                        SendMsg(3017);
                        SendIntMsg(3006, 0);
                        SwitchTagBack(0);
                    }
                    break;
                case 1:
                    {
                        SetObjsActive(m_Effects, true);

                        // Step 1 fades Alpha to 0 with effects shown.
                        DOTween.To(delegate { return Alpha; }, delegate (float x) { Alpha = x; }, 0f, m_ShowOrHideDuration);
                        SwitchTagSeq(-1);
                    }
                    break;
                case 2:
                    {
                        // Step 2 starts the drag stage from the original scale and rotation with
                        // the shell mesh color set to m_AlphaMin.
                        DOTween.RewindAll();

                        // Gestures stay off here; they come back only when a snap in Update
                        // completes.
                        SetSwipeActive(false);
                        SetPinchActive(false);
                        SetScale(m_OriginalScale);
                        SetLocalRotate(m_OriginalRot);
                        SetLocalPos(m_Character, Vector3.zero);

                        SetSharedMaterialColor(m_KeMesh, m_AlphaMin);

                        SetObjActive(m_Drag, true);

                        SetObjsActive(m_Effects, true);

                        if (m_Character)
                        {
                            // Both slide apart in opposite directions over the same duration; only
                            // the drag object's callback arms dragging and opens the guide path
                            // panel.
                            m_Character.DOLocalMoveX(-m_CharacterAndDragMove, m_CharacterAndDragMoveDuration).OnComplete(delegate ()
                            {
                                m_OpenAnim?.Restart();
                            });
                        }

                        if (m_Drag)
                        {
                            m_Drag.DOLocalMoveX(m_CharacterAndDragMove, m_CharacterAndDragMoveDuration).OnComplete(delegate ()
                            {
                                // Rechecked because the Unity object may be destroyed while the
                                // slide tween runs.
                                if (m_Drag)
                                {
                                    // Endless bob: up by m_OpenAnimUpDown, back, down by the same
                                    // amount, back, each leg m_OpenAnimUpDownDuration, so one loop
                                    // takes four durations; stored so StartDrag can rewind it.
                                    m_DragAnim = DOTween.Sequence()
                                        .Append(m_Drag.DOLocalMoveY(m_OpenAnimUpDown, m_OpenAnimUpDownDuration).SetEase(Ease.Linear))
                                        .Append(m_Drag.DOLocalMoveY(0, m_OpenAnimUpDownDuration).SetEase(Ease.Linear))
                                        .Append(m_Drag.DOLocalMoveY(-m_OpenAnimUpDown, m_OpenAnimUpDownDuration).SetEase(Ease.Linear))
                                        .Append(m_Drag.DOLocalMoveY(0, m_OpenAnimUpDownDuration).SetEase(Ease.Linear))
                                        .SetLoops(-1);
                                }

                                SetColliderEnabled(m_SphereColl[0], true);
                                OpenPanel(LegacyUIPanelName.GuidePathPanel);

                                SendMsg(3016);
                                SendBoolMsg(3023, true);
                            });
                        }

                        SendIntMsg(3006, 1);
                    }
                    break;
            }
        }

        protected override void StartDrag(int id)
        {
            // Update only runs its snap check while m_IsDrag is true.
            m_IsDrag = true;
            m_DragAnim?.Rewind();
            m_OpenAnim?.Rewind();
            // The local position at pick-up is the target EndDrag tweens back to when the drop
            // misses the character.
            m_CurrentDragPos = m_Drag.localPosition;

            SendMsg(3017);
        }


        protected override void EndDrag(int id)
        {
            // Update clears m_IsDrag when the snap starts; the snap tweens then own the object.
            if (!m_IsDrag)
            {
                return;
            }
            m_IsDrag = false;
            if (m_Drag)
            {
                // Collider 0 stays off during the return tween; the completion callback re-enables
                // it and restarts both idle animations.
                SetColliderEnabled(m_SphereColl[0], false);

                m_Drag.DOLocalMove(m_CurrentDragPos, m_DragResturePosDuration).OnComplete(delegate ()
                {
                    SetColliderEnabled(m_SphereColl[0], true);
                    m_DragAnim?.Restart();
                    m_OpenAnim?.Restart();
                });
            }
        }

        protected override void OnStart()
        {
            // The drag object is found by child name, its position, rotation and scale are
            // recorded in m_DragPRS when found, and it is hidden until the drag stage.
            m_Drag = GetChild("drag");
            if (m_Drag)
            {
                m_DragPRS = new LegacyRecordPRS(m_Drag);
            }
            SetObjActive(m_Drag, false);
        }


        private void Update()
        {
            // The snap test runs every frame, but only while a drag is active and both transforms
            // exist.
            if (m_IsDrag
                && m_Drag
                && m_Character
                && LegacyUnityTool.DistancePow(m_Drag.position, m_Character.position) <= m_DragCheckDistancePow)
            {
                // Cleared at once so this block runs once per drop and EndDrag returns early
                // instead of pulling the object back.
                m_IsDrag = false;

                // Item 0 is reset as the snap starts; a null array or null first slot is skipped.
                if (m_DragItems != null && m_DragItems[0] != null)
                {
                    m_DragItems[0].Init();
                }

                SetColliderEnabled(m_SphereColl[0], false);

                // Picks the anchor with the smaller DistancePow from the drag object: m_Pos2 if it
                // is strictly closer, so ties go to m_Pos1.
                if (LegacyUnityTool.DistancePow(m_Drag.position, m_Pos1.position) > LegacyUnityTool.DistancePow(m_Drag.position, m_Pos2.position))
                {
                    // Two-leg snap: a linear move to a point m_DragPauseFactor units out from the
                    // anchor along the current approach (factor 0.1 stops 0.1 units short), then
                    // an InBack move onto the anchor.
                    m_Drag.DOMove(m_Pos2.position + (m_Drag.position - m_Pos2.position).normalized * m_DragPauseFactor, m_DragMoveDuration1).SetEase(Ease.Linear).OnComplete(delegate ()
                    {
                        m_Drag.DOMove(m_Pos2.position, m_DragMoveDuration2).SetEase(Ease.InBack).OnComplete(delegate ()
                        {
                            // Parenting to m_Character makes the drag object move with the
                            // character's following DOLocalMove.
                            m_Drag.parent = m_Character;
                            SetObjActive(m_DianZi, false);
                            SetObjActive(m_DianZiD, false);
                            if (m_Effect)
                            {
                                m_Effect.transform.position = m_EffectPos2.position;
                                m_Effect.Play();
                            }

                            // m_IsFenZi and gestures switch on only once the character reaches
                            // m_MovePos2 after m_DragMoveCenterDelay; InitElementCharacter reads
                            // that flag to choose the joined layout.
                            m_Character.DOLocalMove(m_MovePos2, m_DragMoveCenterDuration).SetDelay(m_DragMoveCenterDelay).OnComplete(delegate ()
                            {
                                m_IsFenZi = true;
                                SetPinchActive(true);
                                SetSwipeActive(true);
                                m_OpenAnim?.Restart();
                                SwitchTagSeq(1);
                            });
                        });
                    });
                }
                else
                {
                    // Mirror of the branch above, using m_Pos1, m_EffectPos1 and m_MovePos1.
                    m_Drag.DOMove(m_Pos1.position + (m_Drag.position - m_Pos1.position).normalized * m_DragPauseFactor, m_DragMoveDuration1).SetEase(Ease.Linear).OnComplete(delegate ()
                    {
                        m_Drag.DOMove(m_Pos1.position, m_DragMoveDuration2).SetEase(Ease.InBack).OnComplete(delegate ()
                        {
                            m_Drag.parent = m_Character;
                            SetObjActive(m_DianZi, false);
                            SetObjActive(m_DianZiD, false);
                            if (m_Effect)
                            {
                                m_Effect.transform.position = m_EffectPos1.position;
                                m_Effect.Play();
                            }

                            m_Character.DOLocalMove(m_MovePos1, m_DragMoveCenterDuration).SetDelay(m_DragMoveCenterDelay).OnComplete(delegate ()
                            {
                                m_IsFenZi = true;
                                SetPinchActive(true);
                                SetSwipeActive(true);
                                m_OpenAnim?.Restart();
                                SwitchTagSeq(1);
                            });
                        });
                    });
                }
            }
        }
    }
}
