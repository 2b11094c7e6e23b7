using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace DRASALOR.Legacy.App
{
    /// <summary>
    /// 太空探索角色基类：a flight told in numbered steps. The feature button (6014) starts it;
    /// each step's button sends the step to go to (6012, as the info panels' "on").
    /// </summary>
    public abstract class SpaceExploreCharacterBase : LegacyCharacterBase
    {
        private const ushort TransformMsgId = 6005;
        private const ushort ReplaceMsgId = 6006;
        private const ushort LaunchingMsgId = 6012;
        private const ushort ClickFeatureMsgId = 6014;

        protected virtual void ClickFeature() { }
        protected virtual void Launching(int step) { }
        protected virtual void OnStart() { }

        protected override void OnAwake()
        {
            m_MsgIds = new List<ushort> { TransformMsgId, ReplaceMsgId, LaunchingMsgId, ClickFeatureMsgId };
            RegistSelf(this, m_MsgIds);
        }

        public override void ProcessEvent(LegacyMsgBase msg)
        {
            switch (msg.MsgId)
            {
                case TransformMsgId:
                    transform.DOLocalRotate(new Vector3(0, ((LegacyMsgFloat)msg).Value, 0), m_TagRotateCharacterDuration, RotateMode.LocalAxisAdd);
                    break;
                case ReplaceMsgId:
                    SetScale(m_OriginalScale);
                    break;
                case LaunchingMsgId:
                    Launching(((LegacyMsgInt)msg).Value);
                    break;
                case ClickFeatureMsgId:
                    ClickFeature();
                    break;
            }
        }

        /// <summary>
        /// The craft starts hidden with pinch and swipe off, until the scene shows it.
        /// </summary>
        protected virtual void Start()
        {
            m_Character = GetChild(LegacyObjName.character);
            if (m_Character)
            {
                m_CharacterPRS = new LegacyRecordPRS(m_Character);
                m_Animation = m_Character.GetComponentEx<Animation>(true);
            }
            AddRotateLocalYEvent(m_Character);
            AddScaleEvent(null);
            OnStart();
            SetPinchActive(false);
            SetSwipeActive(false);
            SetActive(false);
        }
    }
}
