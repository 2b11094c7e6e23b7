/*
 * Base class for the chemistry characters. On Awake it registers itself with CharacterMgr under
 * its GameObject name, caches its starting scale and rotation, derives the pinch scale limits,
 * binds a fixed set of message IDs and registers for them. ProcessEvent then routes each message
 * it receives in one of three ways: to built-in handling (toggling the pinch and swipe components,
 * rotating, or resetting scale and rotation), to virtual hooks such as TrackingFound,
 * ClickIntroduce and ClickBtnLeft that subclasses override, or, for any other ID, to HandleEvent.
 * CommonProgress lets subclasses step from one experiment object to the next.
 */
using DG.Tweening;
using HedgehogTeam.EasyTouch;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;


namespace DRASALOR.App
{
    /// <summary>
    /// 化学角色类
    /// </summary>
    public abstract class ChemistryCharacterBase : PhysicsCharacterBase
    {
        /// <summary>
        /// 通用的实验步骤
        /// </summary>
        protected void CommonProgress(GameObject previous, GameObject next, bool isScale = true)
        {
            // Because the hide comes before the show, passing the same object as both previous and
            // next leaves it shown.
            SetObjActive(previous, false);
            SetObjActive(next, true);
            // The swap of objects always happens, and only the DOShowCharacter call depends on
            // isScale.
            if (isScale)
            {
                DOShowCharacter(1, 0.5f, true);
            }
        }


        protected override void Awake()
        {
            //挂载到角色管理器中
            if (CharacterMgr.Instance)
            {
                // Registration is keyed by the GameObject name, and it is skipped when no
                // CharacterMgr instance exists.
                CharacterMgr.Instance.AddCharacter(name, this);
            }

          
            // These values are what ResetScale and ResetRotate in ProcessEvent restore, so they
            // hold the transform as it was at Awake.
            m_OriginalScale = Transform.localScale;
            m_OriginalRot = Transform.localRotation;
            // Both limits are derived from the x component alone; for example, an original x of 2
            // with factors of 1.5 and 0.5 gives a max of 3 and a min of 1.
            m_ClampScaleMax = m_OriginalScale.x * m_BaseAttr.ScaleClampMaxFactor;
            m_ClampScaleMin = m_OriginalScale.x * m_BaseAttr.ScaleClampMinFactor;
            //获取组件
            m_Pinch = this.GetT<QuickPinch>();
            m_Swipe = this.GetT<QuickSwipe>();

            //子类可以订阅的消息,由SendMsg发送，不建议订阅常规消息
            Bind(
                (ushort) EventMsgEnum.DisableSwipeAndPinch
               ,(ushort) EventMsgEnum.EnableSwipeAndPinch
               ,(ushort) EventMsgEnum.DisablePinch
               ,(ushort) EventMsgEnum.EnablePinch
               ,(ushort) EventMsgEnum.DisableSwipe
               ,(ushort) EventMsgEnum.EnableSwipe
               ,(ushort) GlobalMsgEnum.AddRotate
               ,(ushort) GlobalMsgEnum.ResetScale
               ,(ushort) GlobalMsgEnum.ResetRotate
               ,(ushort) GlobalMsgEnum.TrackingFound
               ,(ushort) GlobalMsgEnum.TrackingLost
               ,(ushort)GlobalMsgEnum.ClickIntroduce
               ,(ushort)GlobalMsgEnum.ClickConcept
               ,(ushort)GlobalMsgEnum.ClickApp
               ,(ushort)GlobalMsgEnum.ClickBtnLeft
               ,(ushort)GlobalMsgEnum.ClickBtnRight
                );

            // OnAwake runs after the base Bind and before RegistSelf, so any subclass setup
            // happens before m_MsgIds is registered.
            OnAwake();

            RegistSelf(this,m_MsgIds);

        }



        /// <summary>
        /// 处理内部角色的消息事件
        /// </summary>
        public override void ProcessEvent(MsgBase msg)
        {

            // Each case handles one of the bound IDs, and every other ID, including any a subclass
            // binds, goes to HandleEvent.
            switch (msg.MsgId)
            {
                case (ushort) EventMsgEnum.DisableSwipeAndPinch:
                    DisableSwipeAndPinch();
                    break;
                case (ushort) EventMsgEnum.EnableSwipeAndPinch:
                    EnableSwipeAndPinch();
                    break;
                case (ushort) EventMsgEnum.DisablePinch:
                    SetMonoEnabled(m_Pinch,false);
                    break;
                case (ushort) EventMsgEnum.EnablePinch:
                    SetMonoEnabled(m_Pinch, true);
                    break;
                case (ushort) EventMsgEnum.DisableSwipe:
                    SetMonoEnabled(m_Swipe, false);
                    break;
                case (ushort) EventMsgEnum.EnableSwipe:
                    SetMonoEnabled(m_Swipe, true);
                    break;
                   
                case (ushort) GlobalMsgEnum.AddRotate:
                    // Only a MsgFloat payload rotates the character: its value is added to the
                    // local Y angle over TagRotateCharacterDuration, or over 0.3 seconds when
                    // m_BaseAttr is null.
                    if (msg is MsgFloat msgFloat)
                    {
                        Transform.DOLocalRotate(new Vector3(0, msgFloat.Value, 0), m_BaseAttr?.TagRotateCharacterDuration??0.3f, RotateMode.LocalAxisAdd);
                    }
                    break;
                case (ushort) GlobalMsgEnum.ResetScale:
                    SetScale(m_OriginalScale);
                    break;
                case (ushort) GlobalMsgEnum.ResetRotate:
                    SetLocalRotate(m_OriginalRot);
                    break;
                case (ushort) GlobalMsgEnum.TrackingFound:
                    TrackingFound();
                    break;
                case (ushort) GlobalMsgEnum.TrackingLost:
                    OnTrackingLost();
                    break;
                case (ushort) GlobalMsgEnum.ClickIntroduce:
                    ClickIntroduce();
                    break;
                case (ushort) GlobalMsgEnum.ClickConcept:
                    ClickConcept();
                    break;
                case (ushort) GlobalMsgEnum.ClickApp:
                    ClickApp();
                    break;
                case (ushort)GlobalMsgEnum.ClickBtnLeft:
                    // The button hooks need a MsgParam<BtnState, int> carrying the state and
                    // progress step, and a message of any other type is dropped without calling
                    // them.
                    if (msg is MsgParam<BtnState, int> msgParam)
                    {
                        ClickBtnLeft(msgParam.Value1, msgParam.Value2);
                    }

                    break;
                case (ushort)GlobalMsgEnum.ClickBtnRight:
                    if (msg is MsgParam<BtnState, int> msgParam2)
                    {
                        ClickBtnRight(msgParam2.Value1, msgParam2.Value2);
                    }

                    break;
                default:
                    HandleEvent(msg.MsgId, msg);
                    break;
            }
        }

        
    }

}
