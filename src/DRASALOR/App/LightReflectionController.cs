/*
 * Plays numbered animation clips for Introduce and Concept. For App, it holds the "guang" clip at
 * a set point, and guang(f) positions it from outside. The panel opens once the show tween
 * completes. OnStart puts "open" and "close" on layer 1 and "guang" on layer 2, so StopSameLayer
 * on those clips leaves base-layer clips running. ClickBtnII picks "open" or "close" from a bool.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.App
{
	public class LightReflectionController : PhysicsCharacterBase
	{
		/// <summary>
		/// The value is inverted: f = 0 sets normalized time 1 (the clip's end, the same pose
		/// ClickApp sets), and f = 1 sets time 0.
		/// </summary>
		public void guang(float f)
		{
			PlayAnim("guang", 0f, PlayMode.StopSameLayer);
			SetAnimNormalizedTime("guang", 1f - f);
		}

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
							PlayAnim("step1", 0.15f, PlayMode.StopSameLayer);
							break;
						case 1:
							PlayAnim("step2", 0.15f, PlayMode.StopSameLayer);
							break;
						case 2:
							PlayAnim("step3", 0.15f, PlayMode.StopSameLayer);
							break;
						case 3:
							// Progress 3 resets first, which also closes OperatePanel, before
							// step4 plays.
							InitCharacter();
							PlayAnim("step4", 0.15f, PlayMode.StopSameLayer);
							break;
					}
					break;
			}
		}

		protected override void ClickBtnRight(BtnState btnState, int progress)
		{
			switch (btnState)
			{
				case BtnState.Concept:
					switch (progress)
					{
						case 0:
							PlayAnim("step1", 0.15f, PlayMode.StopSameLayer);
							break;
						case 1:
							PlayAnim("step2", 0.15f, PlayMode.StopSameLayer);
							break;
						case 2:
							PlayAnim("step3", 0.15f, PlayMode.StopSameLayer);
							break;
						case 3:
							PlayAnim("step4", 0.15f, PlayMode.StopSameLayer);
							break;
					}
					break;
				case BtnState.App:
					ClickApp();
					break;
			}
		}

		public override void InitCharacter()
		{
			DOKill(m_Character);
			CloseUIView(UIPanelName.OperatePanel);
			StopAllAnim();
			ResetAnim("idle");
		}

		protected override void ClickIntroduce()
		{
			InitCharacter();
			PlayAnim("normal", 0.15f, PlayMode.StopSameLayer);
			DOShowCharacter(1, 0.5f);
		}

		protected override void ClickConcept()
		{
			InitCharacter();
			PlayAnim("step1", 0.15f, PlayMode.StopSameLayer);
			DOShowCharacter(1, 0.5f);
		}

		protected override void ClickApp()
		{
			InitCharacter();
			PlayAnim("guang", 0f, PlayMode.StopSameLayer);
			SetAnimNormalizedTime("guang", 1);
			// If DOShowCharacter returns null, no callback is registered and OperatePanel does not
			// open.
			DOShowCharacter(1, 0.5f)?.OnComplete(() =>
			{
				OpenUIView(UIPanelName.OperatePanel);
			});
		}

		protected override void OpenAnim()
		{
			PlayAnim("normal", 0.15f, PlayMode.StopSameLayer);
			base.OpenAnim();
		}

		/// <summary>
		/// true plays "open" and false plays "close", each with a 1-second fade on layer 1.
		/// </summary>
		protected override void ClickBtnII(bool b)
		{
			if (b)
			{
				PlayAnim("open", 1, PlayMode.StopSameLayer);
			}
			else
			{
				PlayAnim("close", 1, PlayMode.StopSameLayer);
			}
		}

		protected override void OnStart()
		{
			SetAnimLayer("open", 1);
			SetAnimLayer("close", 1);
			SetAnimLayer("guang", 2);
		}
	}
}
