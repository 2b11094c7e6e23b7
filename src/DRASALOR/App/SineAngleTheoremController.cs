/*
 * Plays intro and concept animations like the other controllers and runs an app exercise driven by
 * an ArcSlider. The slider scrubs clip "a" in reverse, and Check reads the z angle of t, limited
 * to 30–120. Check writes that angle to both labels and turns m90 or m45 green at exactly 90 or
 * 45. When the slider is released, the angle picks one of three tips.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.App
{
	public class SineAngleTheoremController : MathCharacterBase
	{
		[Foldout("对象", true)]
		public GameObject anim;

		[Foldout("App", true)]
		public Transform t;

		public ArcSlider s;

		public TextMesh t1;

		public TextMesh t2;

		public MeshRenderer m90;

		public MeshRenderer m45;

		public float[] speed = new float[6];

		protected override void ClickBtnLeft(BtnState btnState, int progress)
		{
			switch (btnState)
			{
				case BtnState.Introduce:
					ClickIntroduce();
					break;
				case BtnState.Concept:
					SwitchTagBack();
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
					SwitchTagSeq();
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
			DOKill(m_Character, false);
			SetSharedMaterialColor(m90, Color.blue);
			SetSharedMaterialColor(m45, Color.blue);
			SwitchTagSeq();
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
			PlayAnim("a", 0f);
			// Normalized time 1 corresponds to slider value 0 under the 1 - f mapping in OnStart,
			// which matches the initial 30° labels.
			SetAnimNormalizedTime("a", 1f);
			SetText(t1, "30°");
			SetText(t2, "30°");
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

		protected override void OpenAnimEnd()
		{
			OpenUIView(UIPanelName.TagPanel);
		}

		protected override void OnStart()
		{
			SetMaterialColor(m45, Color.blue);
			SetMaterialColor(m90, Color.blue);
			if (anim) m_Animation = anim.GetComponent<Animation>();
			s.onValueChanged.AddListener(delegate (float f)
			{
				PlayAnim("a", 0f);
				// The slider runs opposite to the clip. For example, f = 0.25 seeks the clip to
				// 0.75.
				SetAnimNormalizedTime("a", 1f - f);
				Check();
			});
			s.onPointerUp.AddListener(delegate
			{
				int angle = Check();
				// Exactly 45 or 90 gives tip 2, and any angle between them, such as 60, gives tip
				// 0. Others, such as 30 or 100, give tip 1.
				if (angle == 45 || angle == 90)
				{
					OpenUIView(UIPanelName.TipPanel, 2);
				}
				else if (angle > 45 && angle < 90)
				{
					OpenUIView(UIPanelName.TipPanel, 0);
				}
				else
				{
					OpenUIView(UIPanelName.TipPanel, 1);
				}
			});
		}

		private int Check()
		{
			// Clamping keeps the result in 30–120. A raw 350 reads as 120 and a raw 10 as 30. The
			// value is rounded, so 89.6 counts as 90.
			int angle = Mathf.RoundToInt(Mathf.Clamp(t.localEulerAngles.z, 30f, 120f));
			SetText(t1, angle + "°");
			SetText(t2, angle + "°");
			SetSharedMaterialColor(m90, (angle == 90) ? Color.green : Color.blue);
			SetSharedMaterialColor(m45, (angle == 45) ? Color.green : Color.blue);
			return angle;
		}
	}
}
