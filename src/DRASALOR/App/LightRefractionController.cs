/*
 * Steps through numbered animation clips and switches between the ping and xiang objects.
 * Introduction shows ping; Concept and App show xiang. InitCharacter stops tweens and animations,
 * closes OperatePanel and returns to "idle", and every entry point calls it first. App opens
 * OperatePanel once the show tween completes. "guang" sits on layer 1, and guang(f) sets its
 * position.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.App
{
	public class LightRefractionController : PhysicsCharacterBase
	{
		[Foldout("light", true)]
		public GameObject ping;
		public GameObject xiang;

		/// <summary>
		/// f maps directly to the clip's normalized time: f = 0 sets the start, f = 1 sets the end.
		/// </summary>
		public void guang(float f)
		{
			PlayAnim("guang", 0f, PlayMode.StopSameLayer);
			SetAnimNormalizedTime("guang", f);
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
							PlayAnim("step1", 0.25f, PlayMode.StopSameLayer);
							break;
						case 1:
							PlayAnim("step2", 0.25f, PlayMode.StopSameLayer);
							break;
						case 2:
							PlayAnim("step3", 0.25f, PlayMode.StopSameLayer);
							break;
						case 3:
							PlayAnim("step4", 0.25f, PlayMode.StopSameLayer);
							break;
						case 4:
							// Progress 4 resets and closes OperatePanel, then makes sure xiang is
							// shown instead of ping before step5.
							InitCharacter();
							SetObjActive(ping, false);
							SetObjActive(xiang, true);
							PlayAnim("step5", 0.25f, PlayMode.StopSameLayer);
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
							// Progress 0 swaps ping for xiang, because introduction left ping
							// visible.
							SetObjActive(ping, false);
							SetObjActive(xiang, true);
							PlayAnim("step1", 0.25f, PlayMode.StopSameLayer);
							break;
						case 1:
							PlayAnim("step2", 0.25f, PlayMode.StopSameLayer);
							break;
						case 2:
							PlayAnim("step3", 0.25f, PlayMode.StopSameLayer);
							break;
						case 3:
							PlayAnim("step4", 0.25f, PlayMode.StopSameLayer);
							break;
						case 4:
							PlayAnim("step5", 0.25f, PlayMode.StopSameLayer);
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

		/// <summary>
		/// Introduction plays no clip; after the reset it only swaps xiang for ping and runs the
		/// show tween.
		/// </summary>
		protected override void ClickIntroduce()
		{
			InitCharacter();
			SetObjActive(xiang, false);
			SetObjActive(ping, true);
			DOShowCharacter(1, 0.5f);
		}

		protected override void ClickConcept()
		{
			InitCharacter();
			SetObjActive(ping, false);
			SetObjActive(xiang, true);
			PlayAnim("step1", 0.25f, PlayMode.StopSameLayer);
			DOShowCharacter(1, 0.5f);
		}

		protected override void ClickApp()
		{
			InitCharacter();
			SetObjActive(ping, false);
			SetObjActive(xiang, true);
			// If DOShowCharacter returns null, no callback is registered and OperatePanel does not
			// open.
			DOShowCharacter(1, 0.5f)?.OnComplete(() =>
			{
				OpenUIView(UIPanelName.OperatePanel);
			});
		}

		protected override void OnStart()
		{
			// Only xiang is hidden at startup; ping keeps whatever state the scene gives it.
			SetObjActive(xiang, false);
			SetAnimLayer("guang", 1);
		}
	}
}
