/*
 * Base for atom-model characters. Awake registers a fixed list of message ids. ProcessEvent casts
 * each message's payload and sends it either to a built-in action (turn, rescale) or to an empty
 * virtual hook that subclasses override. Start takes position/rotation/scale snapshots, sets the
 * shell to full alpha, wires the rotate and scale input, runs OnStart, and hides the object.
 * OpenAnim later shows it. ResetCharacter puts back step 0. Alpha writes straight to the shell
 * renderer, so tweening it fades the shell.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace DRASALOR.Legacy.App
{
    /// <summary>
    /// 元素角色基类：the atom model ("character") with its shell (m_KeMesh, whose alpha is Alpha),
    /// the electron to drag ("drag") and the demo ("test"). The info panel's steps (6011 back,
    /// 6012 on) set Progress and call ShowStruLeft/Right; drags, clicks and the feature panel's
    /// buttons arrive as character messages.
    /// </summary>
    [RequireComponent(typeof(SphereCollider))]
    public abstract class ElementCharacterBase : LegacyCharacterBase
    {
        /// <summary>
        /// These ids are shared with other character bases (6005, 6006, 6011, 6012, 6022, 6023 and
        /// 6024 also appear in MachineOperationCharacterBase). Senders must use the payload type
        /// this class casts to.
        /// </summary>
        private const ushort TransformMsgId = 6005;
        private const ushort ReplaceMsgId = 6006;
        private const ushort ShowStruLeftMsgId = 6011;
        private const ushort ShowStruRightMsgId = 6012;
        private const ushort ClickFeatureMsgId = 6014;
        private const ushort ClickAgainMsgId = 6015;
        private const ushort StartDragMsgId = 6022;
        private const ushort EndDragMsgId = 6023;
        private const ushort ClickModelMsgId = 6024;
        private const ushort ChongMsgId = 6031;
        private const ushort FangMsgId = 6032;
        private const ushort ExplodeMsgId = 6033;
        private const ushort SlowFlyMsgId = 6034;
        private const ushort QuickFlyMsgId = 6068;
        private const ushort WaterMsgId = 6069;
        private const ushort InitElementMsgId = 6070;

        [SerializeField] protected Transform m_Container;
        [SerializeField] protected Transform m_Pos1;
        [SerializeField] protected Transform m_Pos2;
        [SerializeField] protected Transform m_EffectPos1;
        [SerializeField] protected Transform m_EffectPos2;
        [SerializeField] protected Transform m_Test;
        [SerializeField] protected Transform m_Replace;
        [SerializeField] protected Transform m_DianZi;
        [SerializeField] protected Transform m_DianZiD;
        [SerializeField] protected Collider[] m_SphereColl;
        [SerializeField] protected ParticleSystem m_Effect;
        [SerializeField] protected Component[] m_Effects;
        [SerializeField] protected Renderer m_KeMesh;
        [SerializeField] protected LegacyDraggableItem[] m_DragItems;
        [SerializeField] protected Vector3 m_MovePos1;
        [SerializeField] protected Vector3 m_MovePos2;

        /// <summary>
        /// The alpha values use the 0–255 scale, not 0–1. m_AlphaMax is used both at Start and on
        /// reset.
        /// </summary>
        [Tooltip("外壳透明度 (0-255)"), SerializeField] protected float m_AlphaMax = 255f;
        [SerializeField] protected float m_AlphaMin = 60f;
        [SerializeField] protected float m_ShowOrHideDuration = 0.5f;
        [SerializeField] protected float m_CharacterAndDragMove = 0.5f;
        [SerializeField] protected float m_CharacterAndDragMoveDuration = 0.5f;
        [SerializeField] protected float m_DragMoveDuration1 = 0.3f;
        [SerializeField] protected float m_DragMoveDuration2 = 0.3f;
        [SerializeField] protected float m_DragPauseFactor = 0.1f;
        [SerializeField] protected float m_DragMoveCenterDuration = 0.5f;
        [SerializeField] protected float m_DragMoveCenterDelay = 0.2f;
        [SerializeField] protected float m_DragResturePosDuration = 0.3f;
        [SerializeField] protected float m_DragCheckDistancePow = 0.08f;
        [SerializeField] protected float m_OpenAnimUpDown = 0.02f;
        [SerializeField] protected float m_OpenAnimUpDownDuration = 1f;
        [SerializeField] protected float m_OpenAnimJumpY = 0.06f;
        [SerializeField] protected float m_OpenAnimJumpDuration = 0.3f;
        [SerializeField] protected float m_OpenAnimJumpDelay = 0.2f;

        /// <summary>
        /// Not assigned in this class. ResetCharacter only deactivates it.
        /// </summary>
        protected Transform m_Drag;
        protected Sequence m_OpenAnim;
        protected Sequence m_DragAnim;
        protected LegacyRecordPRS m_DragPRS;
        protected LegacyRecordPRS m_TestPRS;
        protected bool m_IsFenZi;
        protected bool m_IsDrag;
        protected Vector3 m_CurrentScale;
        protected Vector3 m_CurrentDragPos;

        /// <summary>
        /// Backing value only. Write through Alpha so the renderer is updated too.
        /// </summary>
        private float _Alpha;

        /// <summary>
        /// 外壳透明度 on the 0-255 scale of SetSharedMaterialColor.
        /// </summary>
        public float Alpha
        {
            get { return _Alpha; }
            set
            {
                _Alpha = value;
                // Each set goes to m_KeMesh at once, so a tween on Alpha animates the shell frame
                // by frame.
                SetSharedMaterialColor(m_KeMesh, value);
            }
        }

        /// <summary>
        /// 当前步骤 of the info panel.
        /// </summary>
        public int Progress { get; protected set; }

        /// <summary>
        /// Every hook is empty here. A subclass overrides only the messages it cares about; the
        /// rest are received and ignored.
        /// </summary>
        public virtual void InitElementCharacter() { }
        protected virtual void ClickFeature() { }
        protected virtual void ClickAgain() { }
        protected virtual void ClickModel(int id) { }
        protected virtual void Chong() { }
        protected virtual void Fang() { }
        protected virtual void Explode() { }
        protected virtual void SlowFly(int value) { }
        protected virtual void QuickFly(int value) { }
        protected virtual void Water(float value) { }
        protected virtual void ShowStruLeft(int step) { }
        protected virtual void ShowStruRight(int step) { }
        protected virtual void StartDrag(int id) { }
        protected virtual void EndDrag(int id) { }
        protected virtual void OnStart() { }

        /// <summary>
        /// Back to the atom at step 0: the electron, demo and effects hidden, the shell opaque.
        /// </summary>
        protected override void ResetCharacter()
        {
            Progress = 0;
            m_IsFenZi = false;
            m_IsDrag = false;
            // The snapshots may be missing. m_TestPRS exists only when m_Test was set at Start,
            // and m_DragPRS is not created in this class.
            if (m_DragPRS != null) m_DragPRS.ResetPRS();
            if (m_TestPRS != null) m_TestPRS.ResetPRS();
            // The bobbing loop moves m_Character on local Y, so this puts it back at the local
            // origin.
            SetLocalPos(m_Character, Vector3.zero);
            SetObjActive(m_Character, true);
            SetObjActive(m_Drag, false);
            SetObjActive(m_Test, false);
            SetObjsActive(m_Effects, false);
            SetCollidersEnabled(m_SphereColl, false);
            // Goes through the property so the shell material becomes opaque again at once.
            Alpha = m_AlphaMax;
        }

        /// <summary>
        /// The atom pops up from zero scale while it jumps onto its place, then bobs up and down
        /// (m_OpenAnim) until something rewinds it.
        /// </summary>
        protected override void OpenAnim()
        {
            // Scale starts at zero so the DOScale below grows the atom from nothing.
            SetScale(Vector3.zero);
            // The jump and the scale run together. The jump waits m_OpenAnimJumpDelay (0.2 s by
            // default), while the scale starts at once and eases OutBack, which overshoots a
            // little before settling.
            transform.DOLocalJump(m_OriginalPos, m_OpenAnimJumpY, 1, m_OpenAnimJumpDuration).SetDelay(m_OpenAnimJumpDelay);
            transform.DOScale(m_OriginalScale, m_OpenAnimDuration).SetEase(Ease.OutBack).OnComplete(() =>
            {
                // Pinch and swipe come on only after the scale-up ends, so the user cannot resize
                // or turn the atom while it pops in.
                SetPinchActive(true);
                SetSwipeActive(true);
                if (m_Character)
                {
                    // One cycle is four linear legs: up by m_OpenAnimUpDown, back to 0, down by
                    // the same, back to 0. With defaults that is 0.02 over 4 × 1 s = 4 s.
                    // SetLoops(-1) repeats it without end.
                    m_OpenAnim = DOTween.Sequence()
                        .Append(m_Character.DOLocalMoveY(m_OpenAnimUpDown, m_OpenAnimUpDownDuration).SetEase(Ease.Linear))
                        .Append(m_Character.DOLocalMoveY(0, m_OpenAnimUpDownDuration).SetEase(Ease.Linear))
                        .Append(m_Character.DOLocalMoveY(-m_OpenAnimUpDown, m_OpenAnimUpDownDuration).SetEase(Ease.Linear))
                        .Append(m_Character.DOLocalMoveY(0, m_OpenAnimUpDownDuration).SetEase(Ease.Linear))
                        .SetLoops(-1);
                }
            });
        }

        protected override void OnAwake()
        {
            // Only ids in this list are delivered. An id handled in ProcessEvent but missing here
            // never arrives.
            m_MsgIds = new List<ushort>
            {
                TransformMsgId, ReplaceMsgId, ShowStruLeftMsgId, ShowStruRightMsgId, ClickFeatureMsgId, ClickAgainMsgId,
                StartDragMsgId, EndDragMsgId, ClickModelMsgId, ChongMsgId, FangMsgId, ExplodeMsgId, SlowFlyMsgId,
                QuickFlyMsgId, WaterMsgId, InitElementMsgId,
            };
            RegistSelf(this, m_MsgIds);
        }

        /// <summary>
        /// The cast must match the id: 6005 and Water carry a float, the steps, drags, clicks and
        /// flights an int.
        /// </summary>
        public override void ProcessEvent(LegacyMsgBase msg)
        {
            // A payload of the wrong type throws InvalidCastException. Ids not listed here are
            // ignored.
            switch (msg.MsgId)
            {
                case TransformMsgId:
                    // LocalAxisAdd turns by the value relative to the current rotation. A value of
                    // 90 adds a quarter turn over m_TagRotateCharacterDuration, and two quick
                    // messages add up.
                    transform.DOLocalRotate(new Vector3(0, ((LegacyMsgFloat)msg).Value, 0), m_TagRotateCharacterDuration, RotateMode.LocalAxisAdd);
                    break;
                case ReplaceMsgId:
                    // Restores the original scale and undoes any pinch scaling.
                    SetScale(m_OriginalScale);
                    break;
                case ShowStruLeftMsgId:
                    // Progress is stored before the hook runs, so an override sees the new step
                    // both as its argument and in Progress.
                    Progress = ((LegacyMsgInt)msg).Value;
                    ShowStruLeft(Progress);
                    break;
                case ShowStruRightMsgId:
                    Progress = ((LegacyMsgInt)msg).Value;
                    ShowStruRight(Progress);
                    break;
                case ClickFeatureMsgId:
                    ClickFeature();
                    break;
                case ClickAgainMsgId:
                    ClickAgain();
                    break;
                case StartDragMsgId:
                    StartDrag(((LegacyMsgInt)msg).Value);
                    break;
                case EndDragMsgId:
                    EndDrag(((LegacyMsgInt)msg).Value);
                    break;
                case ClickModelMsgId:
                    ClickModel(((LegacyMsgInt)msg).Value);
                    break;
                case ChongMsgId:
                    Chong();
                    break;
                case FangMsgId:
                    Fang();
                    break;
                case ExplodeMsgId:
                    Explode();
                    break;
                case SlowFlyMsgId:
                    SlowFly(((LegacyMsgInt)msg).Value);
                    break;
                case QuickFlyMsgId:
                    QuickFly(((LegacyMsgInt)msg).Value);
                    break;
                case WaterMsgId:
                    Water(((LegacyMsgFloat)msg).Value);
                    break;
                case InitElementMsgId:
                    InitElementCharacter();
                    break;
            }
        }

        /// <summary>
        /// The snapshots are taken here, before OnStart; the character starts hidden with pinch
        /// and swipe off, until the scene shows it (OpenAnim).
        /// </summary>
        protected virtual void Start()
        {
            // Looked up by name. If the child is missing, m_CharacterPRS and m_Animation are left
            // unset.
            m_Character = GetChild(LegacyObjName.character);
            if (m_Character)
            {
                m_CharacterPRS = new LegacyRecordPRS(m_Character);
                m_Animation = m_Character.GetComponentEx<Animation>(true);
            }
            if (m_Test)
            {
                m_TestPRS = new LegacyRecordPRS(m_Test);
            }
            // The current scale starts at the original scale, and the shell starts opaque.
            m_CurrentScale = m_OriginalScale;
            Alpha = m_AlphaMax;
            AddRotateLocalYEvent(m_Character);
            AddScaleEvent(null);
            // Runs after the snapshots and Alpha are set, and before the object is hidden, so
            // subclasses can rely on both.
            OnStart();
            // The input handlers stay wired up but are switched off until OpenAnim finishes.
            SetPinchActive(false);
            SetSwipeActive(false);
            SetActive(false);
        }
    }
}
