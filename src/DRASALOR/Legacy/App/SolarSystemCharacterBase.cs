/*
 * Drives a planet model through a child named "character". Each frame the child spins about its
 * own up axis while m_IsCanRotate is set, and the spin pauses while the mouse is held on the
 * sphere collider. Start caches the collider, the character's Animation and SolarSystemAnimEvent,
 * and LegacyRecordPRS snapshots of the three serialized parts, which ResetPRS and InitCharacter
 * later restore. ProcessEvent dispatches the five message ids registered in OnAwake. Subclasses
 * script their part animations by overriding ShowStru, the step-indexed
 * ShowStruLeft/ShowStruRight, and OnStart.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace DRASALOR.Legacy.App
{
    [RequireComponent(typeof(SphereCollider))]
    public class SolarSystemCharacterBase : LegacyCharacterBase
    {
        /// <summary>
        /// Message ids registered in OnAwake and switched on in ProcessEvent;
        /// SolarSystemIntroducePanel sends the same 6013 value.
        /// </summary>
        private const ushort TransformMsgId = 6005;
        private const ushort ReplaceMsgId = 6006;
        private const ushort ShowStruLeftMsgId = 6011;
        private const ushort ShowStruRightMsgId = 6012;
        private const ushort ShowStruMsgId = 6013;

        /// <summary>
        /// Each part that is assigned gets a LegacyRecordPRS snapshot in Start and is re-activated
        /// by InitCharacter.
        /// </summary>
        [SerializeField] protected Transform m_WaiKe;
        [SerializeField] protected Transform m_DiMan;
        [SerializeField] protected Transform m_WaiHe;
        /// <summary>
        /// Cleared by InitCharacter and set by subclasses. The InitSolarSystemCharacter overrides
        /// read it to choose between rewinding "open" and calling InitCharacter directly.
        /// </summary>
        protected bool m_IsOpen;
        /// <summary>
        /// Each snapshot stays null when its serialized part is unassigned, which is why every
        /// Reset*PRS helper null-checks it.
        /// </summary>
        protected LegacyRecordPRS m_WaiKePRS;
        protected LegacyRecordPRS m_DiManPRS;
        protected LegacyRecordPRS m_WaiHePRS;
        protected SphereCollider m_Collider;
        /// <summary>
        /// Looked up on the character child in Start and may be null, so every use is guarded.
        /// </summary>
        protected SolarSystemAnimEvent m_AnimEvent;

        #region 属性

        [Tooltip("星球旋转速度"), Space(20), SerializeField]
        protected float m_RotateSpeed = 30f;

        [SerializeField, Tooltip("星球拆分后旋转动画速度")]
        protected float m_RotateAnimSpeed = 0.2f;

        [SerializeField, Tooltip("调整旋转到zero延迟")]
        protected float m_AdjustRotateDuration = 0.3f;

        [SerializeField, Tooltip("开场动画跳跃高度")]
        protected float m_OpenAnimJumpY = 0.06f;

        [Tooltip("开场动画跳跃时长"), SerializeField]
        protected float m_OpenAnimJumpDuration = 0.3f;

        [Tooltip("开场动画跳跃延时"), SerializeField]
        protected float m_OpenAnimJumpDelay = 0.2f;

        [Tooltip("动画播放完毕后显示标签时间"), SerializeField]
        protected float m_ShowTagTime = 0.5f;

        [Tooltip("火星/月球显示标签3时间"), SerializeField]
        protected float m_ShowTagThreeTime = 0.05f;

        [SerializeField, Tooltip("地球/太阳显示标签4时间")]
        protected float m_ShowTagFourTime = 0.05f;

        [SerializeField, Tooltip("open动画倒放初始化角色时间")]
        protected float m_InitCharacterTime = 0.02f;

        #endregion

        /// <summary>
        /// Gates the per-frame spin in Update. It is cleared by OpenAnim, ShowStru and mouse down,
        /// and set again by OpenAnim's completion, mouse up and InitCharacter.
        /// </summary>
        protected bool m_IsCanRotate = true;

        #region 消息处理

        /// <summary>
        /// Returns the model to its start state. It clears the open and rotate flags, resets the
        /// event helper, stops all clips and rewinds "open", and re-enables the collider that
        /// ShowStru disables. Then it restores the recorded transforms and re-activates all three
        /// parts before the base reset runs.
        /// </summary>
        public override void InitCharacter()
        {
            m_IsOpen = false;
            m_IsCanRotate = true;
            if (m_AnimEvent)
            {
                m_AnimEvent.InitEvent();
            }

            StopAllAnim();
            ResetAnim("open");
            SetColliderEnabled(m_Collider, true);
            ResetPRS();
            SetObjActive(m_DiMan, true);
            SetObjActive(m_WaiKe, true);
            SetObjActive(m_WaiHe, true);
            base.InitCharacter();
        }

        /// <summary>
        /// Hook called by SolarSystemMainPanel.ClickInit. Earth and Mars override it; Jupiter and
        /// Mercury keep this no-op.
        /// </summary>
        public virtual void InitSolarSystemCharacter()
        {
        }

        /// <summary>
        /// Restores each part's recorded transform; a part without a snapshot is skipped.
        /// </summary>
        protected void ResetPRS()
        {
            ResetDiManPRS();
            ResetWaiKePRS();
            ResetWaiHePRS();
        }

        protected void ResetDiManPRS()
        {
            if (m_DiManPRS != null) m_DiManPRS.ResetPRS();
        }

        protected void ResetWaiKePRS()
        {
            if (m_WaiKePRS != null) m_WaiKePRS.ResetPRS();
        }

        protected void ResetWaiHePRS()
        {
            if (m_WaiHePRS != null) m_WaiHePRS.ResetPRS();
        }

        /// <summary>
        /// Pops the model in. Scale tweens from zero to m_OriginalScale with an overshooting
        /// OutBack ease, and a single hop of height m_OpenAnimJumpY lands on m_OriginalPos. With
        /// the defaults the hop starts at 0.2 s and ends at 0.5 s.
        /// </summary>
        protected override void OpenAnim()
        {
            m_IsCanRotate = false;
            SetScale(Vector3.zero);
            // Spinning and the pinch/swipe gestures stay off until the scale tween completes.
            transform.DOScale(m_OriginalScale, m_OpenAnimDuration).SetEase(Ease.OutBack).OnComplete(() =>
            {
                m_IsCanRotate = true;
                SetPinchActive(true);
                SetSwipeActive(true);
            });

            transform.DOLocalJump(m_OriginalPos, m_OpenAnimJumpY, 1, m_OpenAnimJumpDuration)
                .SetDelay(m_OpenAnimJumpDelay);
        }

        /// <summary>
        /// Waits m_ShowTagTime (0.5 s by default) before switching tags forward. Callers run
        /// StopAllCoroutines first, so a delayed switch from an earlier step cannot fire late.
        /// </summary>
        protected IEnumerator ShowTagSeq(int id)
        {
            yield return new WaitForSeconds(m_ShowTagTime);

            SwitchTagSeq(id);
        }

        /// <summary>
        /// Same delay as ShowTagSeq, but switches tags in the backward direction.
        /// </summary>
        protected IEnumerator ShowTagBack(int id)
        {
            yield return new WaitForSeconds(m_ShowTagTime);

            SwitchTagBack(id);
        }

        #endregion

        #region 外部消息

        protected override void OnAwake()
        {
            // Holds all five ids; ProcessEvent has one case for each.
            m_MsgIds = new List<ushort>(5)
            {
                TransformMsgId,
                ReplaceMsgId,
                ShowStruMsgId,
                ShowStruLeftMsgId,
                ShowStruRightMsgId,
            };
            RegistSelf(this, m_MsgIds);
        }

        /// <summary>
        /// Casts the message to the payload type its id carries: a float angle for TransformMsgId,
        /// an int step for the left/right ids. Ids outside the switch are ignored.
        /// </summary>
        public override void ProcessEvent(LegacyMsgBase msg)
        {
            switch (msg.MsgId)
            {
                case TransformMsgId:
                    if (m_Character)
                    {
                        // LocalAxisAdd adds the value to the local Y rotation rather than setting
                        // it, so two messages of 30 turn the model 60 degrees.
                        m_Character.DOLocalRotate(new Vector3(0, ((LegacyMsgFloat)msg).Value, 0),
                            m_TagRotateCharacterDuration, RotateMode.LocalAxisAdd);
                    }

                    break;
                case ReplaceMsgId:
                    SetScale(m_OriginalScale);
                    break;
                case ShowStruLeftMsgId:
                    ShowStruLeft(((LegacyMsgInt)msg).Value);
                    break;
                case ShowStruRightMsgId:
                    ShowStruRight(((LegacyMsgInt)msg).Value);
                    break;
                case ShowStruMsgId:
                    ShowStru();
                    break;
            }
        }

        /// <summary>
        /// Prepares the split view. It stops the spin, disables the collider so the mouse handlers
        /// stop, and tweens the character to zero local rotation so the split clips start from a
        /// fixed facing.
        /// </summary>
        protected virtual void ShowStru()
        {
            m_IsCanRotate = false;
            SetColliderEnabled(m_Collider, false);
            if (m_Character)
            {
                m_Character.DOLocalRotate(Vector3.zero, m_AdjustRotateDuration, RotateMode.Fast);
            }
        }

        /// <summary>
        /// Step hooks for moving through the split view; the base ignores the step.
        /// </summary>
        protected virtual void ShowStruRight(int step)
        {
        }

        protected virtual void ShowStruLeft(int step)
        {
        }

        #endregion

        protected virtual void OnStart()
        {
        }

        protected virtual void OnUpdate()
        {
        }

        /// <summary>
        /// The PRS snapshots are taken here, before any rotation or clip has moved the parts, so
        /// later resets return to this pose. OnStart runs only after the character, Animation and
        /// event helper are cached.
        /// </summary>
        protected virtual void Start()
        {
            m_Collider = this.GetT<SphereCollider>(true);
            m_Character = GetChild("character");
            if (m_Character)
            {
                m_CharacterPRS = new LegacyRecordPRS(m_Character);
                m_Animation = m_Character.GetComponentEx<Animation>(true);
                m_AnimEvent = m_Character.GetComponentEx<SolarSystemAnimEvent>(true);
            }

            if (m_WaiKe)
            {
                m_WaiKePRS = new LegacyRecordPRS(m_WaiKe);
            }

            if (m_DiMan)
            {
                m_DiManPRS = new LegacyRecordPRS(m_DiMan);
            }

            if (m_WaiHe)
            {
                m_WaiHePRS = new LegacyRecordPRS(m_WaiHe);
            }

            AddRotateLocalYEvent(m_Character);
            AddScaleEvent(null);
            OnStart();
            SetPinchActive(false);
            SetSwipeActive(false);
            // Starts hidden with gestures off; OpenAnim turns gestures back on.
            SetActive(false);
        }

        protected virtual void Update()
        {
            if (m_IsCanRotate)
            {
                if (m_Character)
                {
                    // Spins about the negated local up axis at m_RotateSpeed degrees per second.
                    // For example, 30 deg/s at 60 fps is 0.5 degrees per frame.
                    m_Character.Rotate(-m_Character.up * m_RotateSpeed * Time.deltaTime, Space.World);
                }
            }
        }

        /// <summary>
        /// Unity raises the mouse handlers only through a collider, so disabling the required
        /// SphereCollider in ShowStru also stops this pause and resume.
        /// </summary>
        private void OnMouseDown()
        {
            m_IsCanRotate = false;
        }

        private void OnMouseUp()
        {
            m_IsCanRotate = true;
        }
    }
}
