/*
 * Shows a tip text that fades in, stays visible for `timer` seconds, then fades out and
 * deactivates itself. OpenPanel sets the text from its first argument, resets the countdown and
 * starts the fade-in. The countdown is armed only when that fade-in completes. Update runs the
 * countdown and starts the fade-out. ProcessEvent can replace the text while the panel is shown,
 * and ClosePanel hides it at once.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.App
{
	public class MathByTimeTipPanel : PhysicsUIBase
	{
		[Foldout("TipPanel Params", true)]
		public float timer = 2.5f;

		/// <summary>
		/// True only from the end of the fade-in until expiry or close. Update counts down only
		/// while it is set.
		/// </summary>
		protected bool m_IsTime;

		protected float m_Timer;

		protected Text m_TipTxt;

		public override void OpenPanel(params object[] objs)
		{
			// Looks up the text child if it is not assigned yet, so that SetText below has a
			// target.
			if (!m_TipTxt) m_TipTxt = this.GetAssignChildT<Text>("TipTxt", true);
			SetActive(true);
			// Only the first argument is used, through ToString. With no arguments the previous
			// text stays.
			if (ArrayEx.IsNullOrEmpty(objs) == false)
			{
				SetText(m_TipTxt, objs[0].ToString());
			}
			m_IsTime = false;
			m_Timer = timer;
			if (m_CanvasGroup)
			{
				// Kills any fade still running, including a fade-out from Update, so that its
				// OnComplete cannot deactivate the panel after it has been reopened.
				m_CanvasGroup.DOKill();
				m_CanvasGroup.alpha = 0f;
				m_CanvasGroup.DOFade(1f, m_OpenDuration).OnComplete(delegate
				{
					m_IsTime = true;
				});
			}
		}

		public override void ClosePanel(params object[] objs)
		{
			m_IsTime = false;
			m_Timer = timer;
			if (m_CanvasGroup)
			{
				m_CanvasGroup.DOKill();
				m_CanvasGroup.alpha = 0f;
			}
			SetActive(false);
		}

		protected override void OnAwake()
		{
			BindAndRegist(ConstHotFixMsgIds.kTipPanel_NotifyTipMsg);
		}

		public override void ProcessEvent(MsgBase msg)
		{
			ushort msgId = msg.MsgId;
			if (msgId == ConstHotFixMsgIds.kTipPanel_NotifyTipMsg && msg is MsgString msgString)
			{
				SetText(m_TipTxt, msgString.Value);
			}
		}

		protected override void Start()
		{
			m_CanvasGroup = this.GetT<CanvasGroup>(true);
			m_TipTxt = this.GetAssignChildT<Text>("TipTxt", true);
			if (m_CanvasGroup)
			{
				m_CanvasGroup.alpha = 0f;
				m_CanvasGroup.blocksRaycasts = false;
				m_CanvasGroup.interactable = false;
			}
			SetActive(false);
		}

		private void Update()
		{
			if (m_IsTime)
			{
				// Example: with timer 2.5 at 60 fps, the fade-out starts about 150 frames after
				// the fade-in ends.
				m_Timer -= Time.deltaTime;
				if (m_Timer <= 0f)
				{
					m_IsTime = false;
					m_Timer = timer;
					if (m_CanvasGroup)
					{
						m_CanvasGroup.DOKill();
						m_CanvasGroup.alpha = 1f;
						m_CanvasGroup.DOFade(0f, m_OpenDuration).OnComplete(delegate
						{
							SetActive(false);
						});
					}
				}
			}
		}
	}
}
