/*
 * Base for the math model controllers. Awake registers the object with CharacterMgr, records its
 * original scale and rotation, derives the pinch scale limits, finds the pinch and swipe
 * components and binds a fixed set of message ids. It then calls OnAwake and finally RegistSelf.
 * ProcessEvent routes each bound id to an overridable hook such as ClickIntroduce or ClickBtnLeft,
 * and sends any other id to HandleEvent.
 */
using UnityEngine;

using DG.Tweening;
using HedgehogTeam.EasyTouch;
using DRASALOR.Core;

namespace DRASALOR.App
{
	public abstract class MathCharacterBase : PhysicsCharacterBase
	{
		/// <summary>
		/// Hides previous, shows next and, unless isScale is false, plays DOShowCharacter.
		/// </summary>
		protected void CommonProgress(GameObject previous, GameObject next, bool isScale = true)
		{
			SetObjActive(previous, false);
			SetObjActive(next, true);
			if (isScale)
			{
				DOShowCharacter();
			}
		}

		protected override void Awake()
		{
			// Registered under the GameObject name. This step is skipped when no CharacterMgr
			// instance exists.
			if (CharacterMgr.Instance) CharacterMgr.Instance.AddCharacter(name, this);

			m_OriginalScale = Transform.localScale;
			m_OriginalRot = Transform.localRotation;
			// Both limits come from the x scale only. For example, an x scale of 2 with factors
			// 1.5 and 0.5 gives a max of 3 and a min of 1. m_BaseAttr is dereferenced here, so it
			// must be assigned before Awake runs.
			m_ClampScaleMax = m_OriginalScale.x * m_BaseAttr.ScaleClampMaxFactor;
			m_ClampScaleMin = m_OriginalScale.x * m_BaseAttr.ScaleClampMinFactor;

			m_Pinch = this.GetT<QuickPinch>(true);
			m_Swipe = this.GetT<QuickSwipe>(true);

			Bind(
				ConstHotFixMsgIds.kTipPanel_DisableSwipeAndPinch,
				ConstHotFixMsgIds.kTipPanel_EnableSwipeAndPinch,
				ConstHotFixMsgIds.kTipPanel_DisablePinchAndSwipe,
				ConstHotFixMsgIds.kTipPanel_EnablePinchAndSwipe,
				ConstHotFixMsgIds.kTipPanel_DisableSwipeAndRightBtn,
				ConstHotFixMsgIds.kTipPanel_EnableSwipeAndRightBtn,
				(ushort)LogicMsg.TAG_ROTATE,
				(ushort)LogicMsg.RESET_SCALE,
				(ushort)LogicMsg.RESET_ROTATE,
				(ushort)LogicMsg.TRACKING_FOUND,
				(ushort)LogicMsg.TRACKING_LOST,
				(ushort)LogicMsg.CLICK_BTN_INTRODUCE,
				(ushort)LogicMsg.CLICK_BTN_CONCEPT,
				(ushort)LogicMsg.CLICK_BTN_APP,
				(ushort)LogicMsg.OPERATE_PANEL_LEFT_BTN_CLICK,
				(ushort)LogicMsg.OPERATE_PANEL_RIGHT_BTN_CLICK);

			// Runs after Bind and before RegistSelf, so any subclass setup done in OnAwake is in
			// place when m_MsgIds is registered.
			OnAwake();

			RegistSelf(this, m_MsgIds);
		}

		public override void ProcessEvent(MsgBase msg)
		{
			ushort msgId = msg.MsgId;

			switch (msgId)
			{
				case ConstHotFixMsgIds.kTipPanel_DisableSwipeAndPinch:
					DisableSwipeAndPinch();
					break;
				case ConstHotFixMsgIds.kTipPanel_EnableSwipeAndPinch:
					EnableSwipeAndPinch();
					break;
				case ConstHotFixMsgIds.kTipPanel_DisablePinchAndSwipe:
					// This enable/disable pair toggles only m_Pinch, and the SwipeAndRightBtn pair
					// below toggles only m_Swipe.
					SetMonoEnabled(m_Pinch, false);
					break;
				case ConstHotFixMsgIds.kTipPanel_EnablePinchAndSwipe:
					SetMonoEnabled(m_Pinch, true);
					break;
				case ConstHotFixMsgIds.kTipPanel_DisableSwipeAndRightBtn:
					SetMonoEnabled(m_Swipe, false);
					break;
				case ConstHotFixMsgIds.kTipPanel_EnableSwipeAndRightBtn:
					SetMonoEnabled(m_Swipe, true);
					break;
				case (ushort)LogicMsg.TAG_ROTATE:
					// Adds msgFloat.Value degrees about local Y as a tween. The duration falls
					// back to 0.3 s when m_BaseAttr is null. A payload that is not a MsgFloat is
					// ignored.
					if (msg is MsgFloat msgFloat) Transform.DOLocalRotate(new Vector3(0, msgFloat.Value, 0), m_BaseAttr?.TagRotateCharacterDuration ?? 0.3f, RotateMode.LocalAxisAdd);
					break;
				case (ushort)LogicMsg.RESET_SCALE:
					SetScale(m_OriginalScale);
					break;
				case (ushort)LogicMsg.RESET_ROTATE:
					SetLocalRotate(m_OriginalRot);
					break;
				case (ushort)LogicMsg.TRACKING_FOUND:
					TrackingFound();
					break;
				case (ushort)LogicMsg.TRACKING_LOST:
					OnTrackingLost();
					break;
				case (ushort)LogicMsg.CLICK_BTN_INTRODUCE:
					ClickIntroduce();
					break;
				case (ushort)LogicMsg.CLICK_BTN_CONCEPT:
					ClickConcept();
					break;
				case (ushort)LogicMsg.CLICK_BTN_APP:
					ClickApp();
					break;
				case (ushort)LogicMsg.OPERATE_PANEL_LEFT_BTN_CLICK:
					// Both button messages need a MsgParam<BtnState, int> payload; any other
					// payload is dropped without a call.
					if (msg is MsgParam<BtnState, int> p1) ClickBtnLeft(p1.Value1, p1.Value2);
					break;
				case (ushort)LogicMsg.OPERATE_PANEL_RIGHT_BTN_CLICK:
					if (msg is MsgParam<BtnState, int> p2) ClickBtnRight(p2.Value1, p2.Value2);
					break;
				default:
					// Ids bound by subclasses beyond the list in Awake end up here.
					HandleEvent(msg.MsgId, msg);
					break;
			}
		}
	}
}
