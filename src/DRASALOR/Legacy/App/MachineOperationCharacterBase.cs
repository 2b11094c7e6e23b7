/*
 * Base for machine characters. Awake registers a fixed list of message ids. ProcessEvent casts
 * each payload and either turns or rescales the machine itself, or calls an empty virtual hook
 * (steps, structure view, drags, pack, operate, model click) for subclasses to fill. Start
 * snapshots the character, wires rotate and scale input, runs OnStart, then hides the machine with
 * pinch and swipe off.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

namespace DRASALOR.Legacy.App
{
    /// <summary>
    /// 机械操作角色基类：a machine ("character") that is taken apart (pack) and put together again
    /// by dragging its parts, and then operated. The messages are those of VinciCharacterBase: the
    /// info panel's steps (6011 back, 6012 on), the assemble panel's drags (6022/6023 with the
    /// part's name), a part put in place (6038), a click on the model (6024), pack start (6035).
    /// </summary>
    public abstract class MachineOperationCharacterBase : LegacyCharacterBase
    {
        /// <summary>
        /// The ids match ElementCharacterBase's. Here, though, 6022 and 6023 carry a string (the
        /// part's name) instead of an int, so the sender's payload type must match the receiving
        /// base.
        /// </summary>
        private const ushort TransformMsgId = 6005;
        private const ushort ReplaceMsgId = 6006;
        private const ushort ShowStruLeftMsgId = 6011;
        private const ushort ShowStruRightMsgId = 6012;
        private const ushort ShowStruMsgId = 6013;
        private const ushort DragStartMsgId = 6022;
        private const ushort DragEndMsgId = 6023;
        private const ushort ClickModelMsgId = 6024;
        private const ushort ClickOperateMsgId = 6029;
        private const ushort ClickPackMsgId = 6030;
        private const ushort PackStartMsgId = 6035;
        private const ushort PackFinishMsgId = 6038;

        protected virtual void ClickPack() { }
        protected virtual void PackStart() { }
        protected virtual void PackFinish(string name) { }
        protected virtual void DragStart(string name) { }
        protected virtual void DragEnd(string name) { }
        protected virtual void ClickOperate() { }
        protected virtual void ClickModel(int id) { }
        protected virtual void ShowStru() { }
        protected virtual void ShowStruLeft(int step) { }
        protected virtual void ShowStruRight(int step) { }
        protected virtual void OnStart() { }

        protected override void OnAwake()
        {
            // Only listed ids reach ProcessEvent.
            m_MsgIds = new List<ushort>
            {
                TransformMsgId, ReplaceMsgId, ShowStruLeftMsgId, ShowStruRightMsgId, ShowStruMsgId, DragStartMsgId,
                DragEndMsgId, ClickModelMsgId, ClickOperateMsgId, ClickPackMsgId, PackStartMsgId, PackFinishMsgId,
            };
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
                // No step is stored here. The step value is only passed to the hook.
                case ShowStruLeftMsgId:
                    ShowStruLeft(((LegacyMsgInt)msg).Value);
                    break;
                case ShowStruRightMsgId:
                    ShowStruRight(((LegacyMsgInt)msg).Value);
                    break;
                case ShowStruMsgId:
                    ShowStru();
                    break;
                case DragStartMsgId:
                    // A non-string payload throws InvalidCastException.
                    DragStart(((LegacyMsgString)msg).Value);
                    break;
                case DragEndMsgId:
                    DragEnd(((LegacyMsgString)msg).Value);
                    break;
                case ClickModelMsgId:
                    ClickModel(((LegacyMsgInt)msg).Value);
                    break;
                case ClickOperateMsgId:
                    ClickOperate();
                    break;
                case ClickPackMsgId:
                    ClickPack();
                    break;
                // Pack start carries no payload. Pack finish names the part that was put in place.
                case PackStartMsgId:
                    PackStart();
                    break;
                case PackFinishMsgId:
                    PackFinish(((LegacyMsgString)msg).Value);
                    break;
            }
        }

        /// <summary>
        /// The machine starts hidden with pinch and swipe off, until the scene shows it.
        /// </summary>
        protected virtual void Start()
        {
            // The sequence is the same as in ElementCharacterBase.Start, without the test snapshot
            // or shell alpha.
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
            // The object is deactivated last, after OnStart has run.
            SetActive(false);
        }
    }
}
