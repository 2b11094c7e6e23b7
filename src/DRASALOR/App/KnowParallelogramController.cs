/*
 * Drives a parallelogram lesson's animation from left and right button presses in three modes:
 * introduction, concept steps and an interactive app mode. Concept steps play clip
 * "anim{progress+2}" at speed[progress+1], so each speed slot sits one behind its clip number. App
 * mode steps through clips a0 to a7 on the toggle's add and subtract events, wrapping at both
 * ends, and sets the tip panel by whether step four is current.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.Events;

namespace DRASALOR.App
{
	public class KnowParallelogramController : MathCharacterBase
	{
		[Foldout("对象", true)]
		public GameObject anim;

		public MIToggle t1;
		
		/// <summary>
		/// speed[0] goes with anim1 and speed[1] with anim2; concept progress 3 plays anim5 at
		/// speed[4].
		/// </summary>
		public float[] speed = new float[9];


		private int _Index;
		protected override void ClickBtnLeft(BtnState btnState, int progress)
		{
			switch (btnState)
			{
				case BtnState.Introduce:
					ClickIntroduce();
					break;
				case BtnState.Concept:
					// Progress 7 first kills tweens and closes panels, then plays anim9 at
					// speed[8], the last of the nine slots.
					if (progress == 7)
					{
						InitCharacter();
					}
					
					PlayAnim($"anim{progress + 2}", speed[progress + 1]);
					
					DOShowCharacter( 1, 0.5f);
					break;
			}
		}

		protected override void ClickBtnRight(BtnState btnState, int progress)
		{
			switch (btnState)
			{
				case BtnState.Concept:
					if (progress == 0)
					{
						ClickConcept();
					}
					else
					{
						PlayAnim($"anim{progress + 2}", speed[progress + 1]);
						
						DOShowCharacter( 1, 0.5f);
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
			CloseUIViews(UIPanelName.OperatePanel, UIPanelName.TipPanel);
		}

		protected override void ClickIntroduce()
		{
			InitCharacter();
			PlayAnim("anim1", speed[0]);
			DOShowCharacter(1, 0.5f, false);
		}

		protected override void ClickConcept()
		{
			InitCharacter();
			PlayAnim("anim2", speed[1]);
			DOShowCharacter(1, 0.5f, false);
		}

		protected override void ClickApp()
		{
			InitCharacter();

			// Restarts the toggle's stepping from clip a0 each time app mode opens.
			_Index = 0;
			PlayAnim("a0");
			
			DOShowCharacter(1, 0.5f,false)?.OnComplete(() =>
			{
				OpenUIView(UIPanelName.OperatePanel);
			});
		}

		protected override void OpenAnim()
		{
			PlayAnim("anim1", speed[0]);
			base.OpenAnim();
		}

		protected override void OnStart()
		{
			if (anim)
			{
				m_Animation = anim.GetComponent<Animation>();
			}

			if (t1)
			{
				t1.onAddHandler.AddListener(() =>
				{
					_Index++;

					// Stepping forward past a7 wraps to a0; the subtract handler wraps a0 back to
					// a7.
					if (_Index > 7)
					{
						_Index = 0;
					}
					
					PlayAnim($"a{_Index}");
					SH();
				});
				
				t1.onSubHandler.AddListener(() =>
				{
					_Index--;

					if (_Index < 0)
					{
						_Index = 7;
					}
					
					PlayAnim($"a{_Index}");
					SH();
				});
			}
		}

		private void SH()
		{
			// Step a4 gets tip state 0; every other step gets state 1.
			if (_Index == 4)
			{
				OpenUIView(UIPanelName.TipPanel, 0);
			}
			else
			{
				OpenUIView(UIPanelName.TipPanel, 1);
			}
		}
	}
}
