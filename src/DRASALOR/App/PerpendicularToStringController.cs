/*
 * Drives a model with an intro animation, a stepwise concept sequence and an app exercise. In the
 * app, one of three cases is picked at random and the matching clip "a1" to "a3" is frozen. The
 * CircleSlider scrubs that clip, and Check turns the mesh green and shows gs while the rounded z
 * angle of t hits the case's target pair. On release, Up repeats that test. A hit starts the
 * coroutine S, which restarts the exercise with a new case after 8 s. A near miss opens TipPanel
 * with a hint index from 1 to 4.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.App
{
	public class PerpendicularToStringController : MathCharacterBase
	{
		[Foldout("对象", true)]
		public Transform t;

		public GameObject anim;

		public CircleSlider s;

		public GameObject[] gs;

		public MeshRenderer mesh;

		/// <summary>
		/// speed[0] drives anim1, and speed[p + 1] drives anim{p + 2} for concept step p. For
		/// example, step 3 plays anim5 at speed[4], so six entries cover steps up to 4.
		/// </summary>
		public float[] speed = new float[6];

		private int _Index;

		protected override void ClickBtnLeft(BtnState btnState, int progress)
		{
			switch (btnState)
			{
				case BtnState.Introduce:
					ClickIntroduce();
					break;
				case BtnState.Concept:
					if (progress == 4)
					{
						InitCharacter();
					}
					PlayAnim("anim" + (progress + 2), speed[progress + 1]);
					DOShowCharacter(1f, 0.5f);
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
						PlayAnim("anim" + (progress + 2), speed[progress + 1]);
						DOShowCharacter(1f, 0.5f);
					}
					break;
				case BtnState.App:
					ClickApp();
					break;
			}
		}

		public override void InitCharacter()
		{
			// Cancels a pending S, so an 8-second restart cannot fire after leaving the app or
			// restarting it.
			StopAllCoroutines();
			DOKill(m_Character, false);
			SetSharedMaterialColor(mesh, Color.blue);
			CloseUIViews(UIPanelName.OperatePanel, UIPanelName.TipPanel);
		}

		protected override void ClickIntroduce()
		{
			InitCharacter();
			PlayAnim("anim1", speed[0]);
			DOShowCharacter(1f, 0.5f, false);
		}

		protected override void ClickConcept()
		{
			InitCharacter();
			PlayAnim("anim2", speed[1]);
			DOShowCharacter(1f, 0.5f, false);
		}

		protected override void ClickApp()
		{
			InitCharacter();
			s.Init();
			// The int overload excludes the upper bound, so _Index is 1, 2 or 3, matching the
			// cases in Up and Check.
			_Index = Random.Range(1, 4);
			SetObjsActive(gs, false);
			// Speed 0 plus normalized time 0 holds the clip at its first frame, so only the slider
			// moves it afterwards.
			PlayAnim("a" + _Index, 0f);
			SetAnimNormalizedTime("a" + _Index, 0f);
			DOShowCharacter(1f, 0.5f, false)?.OnComplete(() =>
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
			SetMaterialColor(mesh, Color.blue);
			if (anim) m_Animation = anim.GetComponent<Animation>();
			if (s)
			{
				s.onValueChanged.AddListener(Check);
				s.onPointerUp.AddListener(Up);
			}
		}

		private void Up()
		{
			SetObjsActive(gs, false);
			SetSharedMaterialColor(mesh, Color.blue);
			// The angle is rounded to whole degrees, so 89.6 counts as 90. A value of 359.6 rounds
			// to 360, which the 330–360 ranges below include.
			int angle = Mathf.RoundToInt(Mathf.Clamp(t.localEulerAngles.z, 0f, 360f));
			switch (_Index)
			{
				case 1:
					// Targets are 90/270 here. Angles within 60 degrees on either side get hint 1
					// to 4, so 60 gives hint 3 and 120 gives hint 4. Angles farther away, such as
					// 10, open no tip.
					if (angle == 90 || angle == 270)
					{
						SetObjsActive(gs, true);
						SetSharedMaterialColor(mesh, Color.green);
						// The coroutine is started by name, so a renamed S would no longer run.
						StartCoroutine("S");
					}
					else if (angle > 30 && angle < 90)
					{
						OpenUIView(UIPanelName.TipPanel, 3);
					}
					else if (angle > 210 && angle < 270)
					{
						OpenUIView(UIPanelName.TipPanel, 1);
					}
					else if (angle > 90 && angle < 150)
					{
						OpenUIView(UIPanelName.TipPanel, 4);
					}
					else if (angle > 270 && angle < 330)
					{
						OpenUIView(UIPanelName.TipPanel, 2);
					}
					break;
				case 2:
					if (angle == 30 || angle == 210)
					{
						SetObjsActive(gs, true);
						SetSharedMaterialColor(mesh, Color.green);
						StartCoroutine("S");
					}
					else if ((angle >= 0 && angle < 30) || (angle > 330 && angle <= 360))
					{
						OpenUIView(UIPanelName.TipPanel, 3);
					}
					else if (angle > 150 && angle < 210)
					{
						OpenUIView(UIPanelName.TipPanel, 1);
					}
					else if (angle > 30 && angle < 90)
					{
						OpenUIView(UIPanelName.TipPanel, 4);
					}
					else if (angle > 210 && angle < 270)
					{
						OpenUIView(UIPanelName.TipPanel, 2);
					}
					break;
				case 3:
					if (angle == 150 || angle == 330)
					{
						SetObjsActive(gs, true);
						SetSharedMaterialColor(mesh, Color.green);
						StartCoroutine("S");
					}
					else if (angle > 90 && angle < 150)
					{
						OpenUIView(UIPanelName.TipPanel, 3);
					}
					else if (angle > 270 && angle < 330)
					{
						OpenUIView(UIPanelName.TipPanel, 1);
					}
					else if ((angle >= 0 && angle < 30) || (angle > 330 && angle <= 360))
					{
						OpenUIView(UIPanelName.TipPanel, 2);
					}
					else if (angle > 150 && angle < 210)
					{
						OpenUIView(UIPanelName.TipPanel, 4);
					}
					break;
			}
		}

		private System.Collections.IEnumerator S()
		{
			CloseUIView(UIPanelName.OperatePanel);
			OpenUIView(UIPanelName.TipPanel, 0);
			yield return new WaitForSeconds(8f);
			ClickApp();
		}

		/// <summary>
		/// Slider handler: it seeks the frozen clip to the slider value f, then applies the same
		/// target test as Up but only recolours, with no tips and no restart.
		/// </summary>
		private void Check(float f)
		{
			PlayAnim("a" + _Index, 0f);
			SetAnimNormalizedTime("a" + _Index, f);
			SetObjsActive(gs, false);
			SetSharedMaterialColor(mesh, Color.blue);
			int angle = Mathf.RoundToInt(Mathf.Clamp(t.localEulerAngles.z, 0f, 360f));
			switch (_Index)
			{
				case 1:
					if (angle == 90 || angle == 270)
					{
						SetObjsActive(gs, true);
						SetSharedMaterialColor(mesh, Color.green);
					}
					break;
				case 2:
					if (angle == 30 || angle == 210)
					{
						SetObjsActive(gs, true);
						SetSharedMaterialColor(mesh, Color.green);
					}
					break;
				case 3:
					if (angle == 150 || angle == 330)
					{
						SetObjsActive(gs, true);
						SetSharedMaterialColor(mesh, Color.green);
					}
					break;
			}
		}
	}
}
