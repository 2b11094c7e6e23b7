/*
 * Plays intro and concept animations on the Animation `a` and runs an app exercise with two
 * steppers, t1 and t2. Only one stepper is shown at a time, selected by the toggles m1 and m2
 * through _IsM. Add and Sub step the active index through 0–3 and play clip z{n} or y{n}. Check
 * then enables or disables the end buttons. Confirming opens tip 0 when both indices are equal and
 * tip 1 otherwise.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.App
{
	public class RegularPolygonsAndCircleController : MathCharacterBase
	{
		[Foldout("对象", true)]
		public GameObject anim;

		public GameObject app;

		[Foldout("app", true)]
		public MIToggle t1;

		public MIToggle t2;

		public TToggle m1;

		public TToggle m2;

		public Animation a;

		public float[] speed = new float[6];

		/// <summary>
		/// True while t1, _Index1 and the z clips are edited; false while t2, _Index2 and the y
		/// clips are edited.
		/// </summary>
		private bool _IsM = true;

		/// <summary>
		/// Starts at 3 to match what ClickApp sets up for t2: the sub button enabled, the add
		/// button disabled, and clip y3 playing.
		/// </summary>
		private int _Index2 = 3;

		private int _Index1;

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
						SetObjActive(anim, true);
					}
					if (progress == 0 || progress == 1 || progress == 2)
					{
						SwitchTagBack(progress);
					}
					// These concept clips play on the field `a`, while the z and y clips go to
					// m_Animation, which OnStart takes from `app`.
					PlayAnim(a, "anim" + (progress + 2), speed[progress + 1]);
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
					if (progress == 0 || progress == 1 || progress == 2)
					{
						SwitchTagSeq(progress);
					}
					if (progress == 0)
					{
						ClickConcept();
					}
					else
					{
						PlayAnim(a, "anim" + (progress + 2), speed[progress + 1]);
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
			SetObjActive(anim, false);
			SetObjActive(app, false);
			SwitchTagSeq();
			CloseUIViews(UIPanelName.OperatePanel, UIPanelName.TipPanel);
		}

		protected override void ClickIntroduce()
		{
			InitCharacter();
			SetObjActive(anim, true);
			PlayAnim(a, "anim1", speed[0]);
			DOShowCharacter(1f, 0.5f, false);
		}

		protected override void ClickConcept()
		{
			InitCharacter();
			SetObjActive(anim, true);
			PlayAnim(a, "anim2", speed[1]);
			SwitchTagSeq(0);
			DOShowCharacter(1f, 0.5f, false);
		}

		protected override void ClickApp()
		{
			InitCharacter();
			t1.Init();
			t2.Init();
			m1.Init(true);
			m2.Init();
			_IsM = true;
			_Index1 = 0;
			_Index2 = 3;
			t1.DisableSubBtn();
			t1.EnableAddBtn();
			t2.EnableSubBtn();
			t2.DisableAddBtn();
			SetObjActive(t1, true);
			SetObjActive(t2, false);
			SetObjActive(app, true);
			// One z clip and one y clip are started together. OnStart gave y0–y3 layer 1, and the
			// z clips were not given a layer.
			PlayAnim("z0", 1f);
			PlayAnim("y3", 1f);
			DOShowCharacter(1f, 0.5f, false)?.OnComplete(() =>
			{
				OpenUIView(UIPanelName.OperatePanel);
			});
		}

		protected override void OpenAnim()
		{
			PlayAnim(a, "anim1", speed[0]);
			base.OpenAnim();
		}

		protected override void OpenAnimEnd()
		{
			OpenUIView(UIPanelName.TagPanel);
		}

		protected override void OnStart()
		{
			if (app) m_Animation = app.GetComponent<Animation>();
			SetAnimLayer("y0", 1);
			SetAnimLayer("y1", 1);
			SetAnimLayer("y2", 1);
			SetAnimLayer("y3", 1);
			if (t1)
			{
				t1.onAddHandler.AddListener(Add);
				t1.onSubHandler.AddListener(Sub);
				t1.onConfirmHandler.AddListener(QueDing);
			}
			if (t2)
			{
				t2.onAddHandler.AddListener(Add);
				t2.onSubHandler.AddListener(Sub);
				t2.onConfirmHandler.AddListener(QueDing);
			}
			if (m1) m1.onBtnClick.AddListener(M1);
			if (m2) m2.onBtnClick.AddListener(M2);
		}

		private void M1()
		{
			_IsM = true;
			SetObjActive(t1, true);
			SetObjActive(t2, false);
			// Switching steppers closes any open tip, so feedback from the other stepper does not
			// linger.
			if (HasItBeenOpened(UIPanelName.TipPanel))
			{
				CloseUIView(UIPanelName.TipPanel);
			}
		}

		private void M2()
		{
			_IsM = false;
			SetObjActive(t1, false);
			SetObjActive(t2, true);
			if (HasItBeenOpened(UIPanelName.TipPanel))
			{
				CloseUIView(UIPanelName.TipPanel);
			}
		}

		private void Sub()
		{
			if (_IsM)
			{
				_Index1--;
				// Wraps from 0 to 3. Check disables the sub button at 0 and the add button at 3,
				// so button use alone keeps the index in 0–3 without wrapping.
				if (_Index1 < 0)
				{
					_Index1 = 3;
				}
				PlayAnim("z" + _Index1, 1f);
			}
			else
			{
				_Index2--;
				if (_Index2 < 0)
				{
					_Index2 = 3;
				}
				PlayAnim("y" + _Index2, 1f);
			}
			Check();
		}

		private void Add()
		{
			if (_IsM)
			{
				_Index1++;
				if (_Index1 > 3)
				{
					_Index1 = 0;
				}
				PlayAnim("z" + _Index1, 1f);
			}
			else
			{
				_Index2++;
				if (_Index2 > 3)
				{
					_Index2 = 0;
				}
				PlayAnim("y" + _Index2, 1f);
			}
			Check();
		}

		/// <summary>
		/// Updates only the buttons of the stepper being edited, then closes any open tip so that
		/// an earlier verdict does not stay shown after a change.
		/// </summary>
		private void Check()
		{
			if (_IsM)
			{
				if (_Index1 == 0)
				{
					t1.DisableSubBtn();
					t1.EnableAddBtn();
				}
				else if (_Index1 == 3)
				{
					t1.DisableAddBtn();
					t1.EnableSubBtn();
				}
				else
				{
					t1.EnableAddBtn();
					t1.EnableSubBtn();
				}
			}
			else if (_Index2 == 0)
			{
				t2.DisableSubBtn();
				t2.EnableAddBtn();
			}
			else if (_Index2 == 3)
			{
				t2.DisableAddBtn();
				t2.EnableSubBtn();
			}
			else
			{
				t2.EnableAddBtn();
				t2.EnableSubBtn();
			}
			if (HasItBeenOpened(UIPanelName.TipPanel))
			{
				CloseUIView(UIPanelName.TipPanel);
			}
		}

		private void QueDing()
		{
			// With both indices in 0–3 this is the same as _Index1 == _Index2. For example, 2 and
			// 2 give tip 0, while 1 and 3 give tip 1.
			if ((_Index1 == 0 && _Index2 == 0) || (_Index1 == 1 && _Index2 == 1) || (_Index1 == 2 && _Index2 == 2) || (_Index1 == 3 && _Index2 == 3))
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
