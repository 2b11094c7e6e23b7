/*
 * Drives one lesson scene in three modes: an introduction, a concept sequence that the left and
 * right buttons step through anim1 to anim6, and two app panels. Each app panel has four
 * selectable variants. Picking a variant shows its object, plays clip 0 and resets a step index.
 * The add and sub handlers then move that index and play the clip named by a prefix plus the
 * index. app1 keeps _Type and _TypeIndex, and app2 keeps _Angle and _AngleIndex. OnStart must run
 * before ClickApp or ClickAppPatch, because it caches the Text labels that Kill1, Kill2 and the
 * label-pulse chains dereference.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.App
{
	public class RotationOfFigureController : MathCharacterBase
	{
		/// <summary>
		/// anim1 to anim6 are the stages the concept buttons move between, and app1 and app2 are
		/// the two panel roots; InitCharacter hides all eight.
		/// </summary>
		[Foldout("对象", true)]
		public GameObject anim1;
		public GameObject anim2;
		public GameObject anim3;
		public GameObject anim4;
		public GameObject anim5;
		public GameObject anim6;
		public GameObject app1;
		public GameObject app2;
		
		[Foldout("App1", true)]
		public MIToggle t1;
		public MIIIToggle to;
		public MIIIToggle tn;
		public MIIIToggle tm;
		public MIIIToggle tp;
		public GameObject o;
		public GameObject n;
		public GameObject m;
		public GameObject p;
		public Animation oA;
		public Animation nA;
		public Animation mA;
		public Animation pA;

		[Foldout("App2", true)]
		public MIToggle t2;
		public MIIIToggle t30;
		public MIIIToggle t45;
		public MIIIToggle t60;
		public MIIIToggle t90;
		public GameObject o30;
		public GameObject o45;
		public GameObject o60;
		public GameObject o90;
		public Animation oa30;
		public Animation oa45;
		public Animation oa60;
		public Animation oa90;
		
		/// <summary>
		/// These labels stay null until OnStart fills them from each toggle's children, and only
		/// for toggles that are assigned.
		/// </summary>
		private Text txto;
		private Text txtn;
		private Text txtm;
		private Text txtp;
		private Text txt30;
		private Text txt45;
		private Text txt60;
		private Text txt90;
		
		/// <summary>
		/// _Type chooses which Animation and clip prefix the t1 add and sub handlers use;
		/// _TypeIndex is the clip suffix and is kept within 0 to 3.
		/// </summary>
		private Type _Type;
		private int _TypeIndex;
		
		/// <summary>
		/// _Angle chooses the Animation, clip prefix and upper bound (11, 7, 5 or 3) used by the t2
		/// handlers; _AngleIndex runs from 0 to that bound.
		/// </summary>
		private Angle _Angle;
		private int _AngleIndex;

		/// <summary>
		/// Each Concept step passes the pair of stages in the reverse order of ClickBtnRight's pair
		/// for the same progress. For example, progress 0 here passes anim3 then anim2, where the
		/// right button passes anim1 then anim2.
		/// </summary>
		protected override void ClickBtnLeft(BtnState btnState, int progress)
		{
			switch (btnState)
			{
				case BtnState.Introduce:
					ClickIntroduce();
					break;
				case BtnState.Concept:
					SwitchTagBack();
					switch (progress)
					{
						case 0:
							CommonProgress(anim3, anim2);
							break;
						case 1:
							CommonProgress(anim4, anim3);
							break;
						case 2:
							CommonProgress(anim5, anim4);
							break;
						case 3:
							CommonProgress(anim6, anim5);
							break;
						// Progress 4 does not go back through CommonProgress. It resets the whole
						// scene, shows anim6 alone and replays the show tween with explicit
						// arguments.
						case 4:
							InitCharacter();
							SetObjActive(anim6, true);
							DOShowCharacter(1f, 0.5f, true);
							break;
					}
					break;

				// Both buttons open a panel from scratch instead of stepping: progress 0 opens
				// app1, and any other value opens app2.
				case BtnState.App:
					if (progress == 0)
					{
						ClickApp();
					}
					else
					{
						ClickAppPatch();
					}
					break;
			}
		}

		/// <summary>
		/// There is no Introduce case, so this button does nothing while the scene is in Introduce.
		/// </summary>
		protected override void ClickBtnRight(BtnState btnState, int progress)
		{
			switch (btnState)
			{
				case BtnState.Concept:
					SwitchTagSeq();
					switch (progress)
					{
						case 0:
							CommonProgress(anim1, anim2);
							break;
						case 1:
							CommonProgress(anim2, anim3);
							break;
						case 2:
							CommonProgress(anim3, anim4);
							break;
						case 3:
							CommonProgress(anim4, anim5);
							break;
						case 4:
							CommonProgress(anim5, anim6);
							break;
					}
					break;
				

				case BtnState.App:
					if (progress == 0)
					{
						ClickApp();
					}
					else
					{
						ClickAppPatch();
					}
					break;
			}
		}

		/// <summary>
		/// Every entry point calls this first so that only the stage it then activates is visible.
		/// It stops tweens on m_Character, hides all stage and panel roots, restores the tag order
		/// and closes both operate panels.
		/// </summary>
		public override void InitCharacter()
		{
			DOKill(m_Character, false);
			SetObjActive(anim1, false);
			SetObjActive(anim2, false);
			SetObjActive(anim3, false);
			SetObjActive(anim4, false);
			SetObjActive(anim5, false);
			SetObjActive(anim6, false);
			SetObjActive(app1, false);
			SetObjActive(app2, false);
			SwitchTagSeq();
			CloseUIViews(UIPanelName.OperatePanelI,UIPanelName.OperatePanelII);
		}

		protected override void ClickIntroduce()
		{
			InitCharacter();
			SetObjActive(anim1, true);
			DOShowCharacter();
		}

		protected override void ClickConcept()
		{
			InitCharacter();
			SetObjActive(anim2, true);
			DOShowCharacter();
		}

		/// <summary>
		/// Kill1 runs before the toggles are reset so that a label pulse left over from an earlier
		/// opening cannot keep changing colour or scale. The add and sub buttons start in the state
		/// the add handler expects at index 0.
		/// </summary>
		protected override void ClickApp()
		{
			InitCharacter();
			Kill1();
			to.Init();
			tn.Init(false);
			tm.Init(false);
			tp.Init(false);
			SetObjActive(app1, true);
			SetObjActive(o, true);
			SetObjActive(n, false);
			SetObjActive(m, false);
			SetObjActive(p, false);
			PlayAnim(oA, "ao0");
			t1.EnableAddBtn();
			t1.DisableSubBtn();
			_TypeIndex = 0;
			_Type = Type.O;
			// The null-conditional means that if DOShowCharacter returns null, the panel is not
			// opened and the labels are not pulsed. Otherwise two chains run side by side over
			// txto, txtn, txtm and txtp in turn, each step lasting 0.5 s. One raises a label's
			// alpha to 1 and drops it back to 150/255. The other scales the label to 1.2 and back
			// to 1. Each label therefore pulses for 1 s, and the whole sequence takes 4 s.
			DOShowCharacter()?.OnComplete(() =>
			{
				OpenUIView(UIPanelName.OperatePanelI);
				txto.DOColor(new Color(0f,1f , 1f, 1f), 0.5f).OnComplete(() =>
				{
					txto.DOColor(new Color(0,1,1,150f/255f), 0.5f).OnComplete(() =>
					{
						txtn.DOColor(new Color(0f, 1f, 1f, 1f), 0.5f).OnComplete(() =>
						{
							txtn.DOColor(new Color(0, 1, 1, 150f / 255f), 0.5f).OnComplete(() =>
							{
								txtm.DOColor(new Color(0f, 1f, 1f, 1f), 0.5f).OnComplete(() =>
								{
									txtm.DOColor(new Color(0, 1, 1, 150f / 255f), 0.5f).OnComplete(() =>
									{
										txtp.DOColor(new Color(0f, 1f, 1f, 1f), 0.5f).OnComplete(() =>
										{
											txtp.DOColor(new Color(0, 1, 1, 150f / 255f), 0.5f);
										});
									});
								});
							});
						});
					});
					
				});
				txto.transform.DOScale(1.2f, 0.5f).OnComplete(() =>
				{
					txto.transform.DOScale(1.0f, 0.5f).OnComplete(() =>
					{
						txtn.transform.DOScale(1.2f, 0.5f).OnComplete(() =>
						{
							txtn.transform.DOScale(1.0f, 0.5f).OnComplete(() =>
							{
								txtm.transform.DOScale(1.2f, 0.5f).OnComplete(() =>
								{
									txtm.transform.DOScale(1.0f, 0.5f).OnComplete(() =>
									{
										txtp.transform.DOScale(1.2f, 0.5f).OnComplete(() =>
										{
											// The colour chain leaves txto at the dim alpha, so
											// this last step sets it back to full alpha and scale
											// 1, the colour Kill1 gives a label whose toggle is
											// on.
											txtp.transform.DOScale(1.0f, 0.5f)?.OnComplete(() =>
											{
												txto.color = new Color(0, 1, 1, 1);
												txto.transform.localScale = Vector3.one;
											});
										});
									});
								});
							});
						});
					});
				});
			});
		}

		/// <summary>
		/// This mirrors ClickApp for the second panel, with t30, o30 and clip "o30_0" as the
		/// starting selection and the same 4 s pulse over txt30 to txt90.
		/// </summary>
		private void ClickAppPatch()
		{
			InitCharacter();
			Kill2();
			t30.Init();
			t45.Init(false);
			t60.Init(false);
			t90.Init(false);
			SetObjActive(app2, true);
			SetObjActive(o30, true);
			SetObjActive(o45, false);
			SetObjActive(o60, false);
			SetObjActive(o90, false);
			PlayAnim(oa30, "o30_0");
			t2.EnableAddBtn();
			t2.DisableSubBtn();
			_AngleIndex = 0;
			_Angle = Angle._30;
			DOShowCharacter()?.OnComplete(() =>
			{
				OpenUIView(UIPanelName.OperatePanelII);
				txt30.DOColor(new Color(0f,1f , 1f, 1f), 0.5f).OnComplete(() =>
				{
					txt30.DOColor(new Color(0,1,1,150f/255f), 0.5f).OnComplete(() =>
					{
						txt45.DOColor(new Color(0f, 1f, 1f, 1f), 0.5f).OnComplete(() =>
						{
							txt45.DOColor(new Color(0, 1, 1, 150f / 255f), 0.5f).OnComplete(() =>
							{
								txt60.DOColor(new Color(0f, 1f, 1f, 1f), 0.5f).OnComplete(() =>
								{
									txt60.DOColor(new Color(0, 1, 1, 150f / 255f), 0.5f).OnComplete(() =>
									{
										txt90.DOColor(new Color(0f, 1f, 1f, 1f), 0.5f).OnComplete(() =>
										{
											txt90.DOColor(new Color(0, 1, 1, 150f / 255f), 0.5f);
										});
									});
								});
							});
						});
					});
					
				});
				txt30.transform.DOScale(1.2f, 0.5f).OnComplete(() =>
				{
					txt30.transform.DOScale(1.0f, 0.5f).OnComplete(() =>
					{
						txt45.transform.DOScale(1.2f, 0.5f).OnComplete(() =>
						{
							txt45.transform.DOScale(1.0f, 0.5f).OnComplete(() =>
							{
								txt60.transform.DOScale(1.2f, 0.5f).OnComplete(() =>
								{
									txt60.transform.DOScale(1.0f, 0.5f).OnComplete(() =>
									{
										txt90.transform.DOScale(1.2f, 0.5f).OnComplete(() =>
										{
											txt90.transform.DOScale(1.0f, 0.5f)?.OnComplete(() =>
											{
												txt30.color = new Color(0, 1, 1, 1);
												txt30.transform.localScale = Vector3.one;
											});
										});
									});
								});
							});
						});
					});
				});
			});
		}

		protected override void OpenAnimEnd()
		{
			OpenUIView(UIPanelName.TagPanel);
		}

		/// <summary>
		/// Each of the eight toggle blocks is skipped when its toggle is unassigned, which also
		/// leaves that label null. t1 and t2 are used without a check.
		/// </summary>
		protected override void OnStart()
		{
			if (to)
			{
				txto = to.GetComponentInChildren<Text>();
				// Each of the four app1 selection listeners hides the other three objects, plays
				// clip 0 of its own Animation and resets the index to 0. It then sets the buttons
				// to the index-0 state, add on and sub off.
				to.onBtnClick.AddListener(() =>
				{
					Kill1();
					SetObjActive(o, true);
					SetObjActive(n, false);
					SetObjActive(m, false);
					SetObjActive(p, false);
					PlayAnim(oA, "ao0");
					_Type = Type.O;
					_TypeIndex = 0;
					t1.DisableSubBtn();
					t1.EnableAddBtn();
				});
			}
			if (tn)
			{
				txtn = tn.GetComponentInChildren<Text>();
				tn.onBtnClick.AddListener(() =>
				{
					Kill1();
					SetObjActive(o, false);
					SetObjActive(n, true);
					SetObjActive(m, false);
					SetObjActive(p, false);
					PlayAnim(nA, "an0");
					_Type = Type.N;
					_TypeIndex = 0;
					t1.DisableSubBtn();
					t1.EnableAddBtn();
				});
			}
			if (tm)
			{
				txtm = tm.GetComponentInChildren<Text>();
				tm.onBtnClick.AddListener(() =>
				{
					Kill1();
					SetObjActive(o, false);
					SetObjActive(n, false);
					SetObjActive(m, true);
					SetObjActive(p, false);
					PlayAnim(mA, "am0");
					_Type = Type.M;
					_TypeIndex = 0;
					t1.DisableSubBtn();
					t1.EnableAddBtn();
				});
			}
			if (tp)
			{
				txtp = tp.GetComponentInChildren<Text>();
				tp.onBtnClick.AddListener(() =>
				{
					Kill1();
					SetObjActive(o, false);
					SetObjActive(n, false);
					SetObjActive(m, false);
					SetObjActive(p, true);
					PlayAnim(pA, "ap0");
					_Type = Type.P;
					_TypeIndex = 0;
					t1.DisableSubBtn();
					t1.EnableAddBtn();
				});
			}
			
			// The index is incremented before the clip is chosen, so the clip that plays is the
			// new step. For example, with _Type N at index 2 the handler plays "an3" and then
			// disables add, because 3 is the top. A value past 3 wraps to 0, which can only happen
			// if the handler fires while add is disabled.
			t1.onAddHandler.AddListener(() =>
			{
				_TypeIndex++;
				if (_TypeIndex > 3)
				{
					_TypeIndex = 0;
				}
				switch (_Type)
				{
					case Type.O:
						PlayAnim(oA, "ao" + _TypeIndex);
						break;
					case Type.N:
						PlayAnim(nA, "an" + _TypeIndex);
						break;
					case Type.M:
						PlayAnim(mA, "am" + _TypeIndex);
						break;
					case Type.P:
						PlayAnim(pA, "ap" + _TypeIndex);
						break;
				}

				if (_TypeIndex == 3)
				{
					t1.EnableSubBtn();
					t1.DisableAddBtn();
				}
				else
				{
					t1.EnableAddBtn();
					t1.EnableSubBtn();
				}
			});
			// This is the mirror of the add handler: the index drops first, and anything below 0
			// wraps to 3. Reaching 0 disables sub.
			t1.onSubHandler.AddListener(() =>
			{
				_TypeIndex--;
				if (_TypeIndex < 0)
				{
					_TypeIndex = 3;
				}
				switch (_Type)
				{
					case Type.O:
						PlayAnim(oA, "ao" + _TypeIndex);
						break;
					case Type.N:
						PlayAnim(nA, "an" + _TypeIndex);
						break;
					case Type.M:
						PlayAnim(mA, "am" + _TypeIndex);
						break;
					case Type.P:
						PlayAnim(pA, "ap" + _TypeIndex);
						break;
				}

				if (_TypeIndex == 0)
				{
					t1.EnableAddBtn();
					t1.DisableSubBtn();
				}
				else
				{
					t1.EnableAddBtn();
					t1.EnableSubBtn();
				}
			});
			if (t30)
			{
				txt30 = t30.GetComponentInChildren<Text>();
				t30.onBtnClick.AddListener(() =>
				{
					Kill2();
					SetObjActive(o30, true);
					SetObjActive(o45, false);
					SetObjActive(o60, false);
					SetObjActive(o90, false);
					PlayAnim(oa30, "o30_0");
					t2.EnableAddBtn();
					t2.DisableSubBtn();
					_AngleIndex = 0;
					_Angle = Angle._30;
				});
			}
			if (t45)
			{
				txt45 = t45.GetComponentInChildren<Text>();
				t45.onBtnClick.AddListener(() =>
				{
					Kill2();
					SetObjActive(o30, false);
					SetObjActive(o45, true);
					SetObjActive(o60, false);
					SetObjActive(o90, false);
					PlayAnim(oa45, "o45_0");
					t2.EnableAddBtn();
					t2.DisableSubBtn();
					_AngleIndex = 0;
					_Angle = Angle._45;
				});
			}
			if (t60)
			{
				txt60 = t60.GetComponentInChildren<Text>();
				t60.onBtnClick.AddListener(() =>
				{
					Kill2();
					SetObjActive(o30, false);
					SetObjActive(o45, false);
					SetObjActive(o60, true);
					SetObjActive(o90, false);
					PlayAnim(oa60, "o60_0");
					t2.EnableAddBtn();
					t2.DisableSubBtn();
					_AngleIndex = 0;
					_Angle = Angle._60;
				});
			}
			if (t90)
			{
				txt90 = t90.GetComponentInChildren<Text>();
				t90.onBtnClick.AddListener(() =>
				{
					Kill2();
					SetObjActive(o30, false);
					SetObjActive(o45, false);
					SetObjActive(o60, false);
					SetObjActive(o90, true);
					PlayAnim(oa90, "o90_0");
					t2.EnableAddBtn();
					t2.DisableSubBtn();
					_AngleIndex = 0;
					_Angle = Angle._90;
				});
			}

			// The bounds passed to AddCheck give 12, 8, 6 and 4 clips for _30, _45, _60 and _90.
			// AddCheck updates _AngleIndex before PlayAnim reads it, so the clip that plays is the
			// new index. The order of the cases has no effect.
			t2.onAddHandler.AddListener(() =>
			{
				switch (_Angle)
				{
					case Angle._30:
						AddCheck(11);
						PlayAnim(oa30, "o30_" + _AngleIndex);
						break;
					case Angle._60:
						AddCheck(5);
						PlayAnim(oa60, "o60_" + _AngleIndex);
						break;
					case Angle._45:
						AddCheck(7);
						PlayAnim(oa45, "o45_" + _AngleIndex);
						break;
					case Angle._90:
						AddCheck(3);
						PlayAnim(oa90, "o90_" + _AngleIndex);
						break;
				} 
			});
			t2.onSubHandler.AddListener(() =>
			{
				switch (_Angle)
				{
					case Angle._30:
						SubCheck(11);
						PlayAnim(oa30, "o30_" + _AngleIndex);
						break;
					case Angle._60:
						SubCheck(5);
						PlayAnim(oa60, "o60_" + _AngleIndex);
						break;
					case Angle._45:
						SubCheck(7);
						PlayAnim(oa45, "o45_" + _AngleIndex);
						break;
					case Angle._90:
						SubCheck(3);
						PlayAnim(oa90, "o90_" + _AngleIndex);
						break;
				} 
			});
		}

		/// <summary>
		/// AddCheck increments _AngleIndex and wraps any value above index to 0. When the result
		/// equals index, it disables add. For example, with index 7 a step from 6 to 7 disables
		/// add, and a further call would give 8, which wraps to 0.
		/// </summary>
		private void AddCheck(int index)
		{
			_AngleIndex++;
			if (_AngleIndex > index)
			{
				_AngleIndex = 0;
			}
			if (_AngleIndex == index)
			{
				t2.EnableSubBtn();
				t2.DisableAddBtn();
			}
			else
			{
				t2.EnableAddBtn();
				t2.EnableSubBtn();
			}
		}
		
		/// <summary>
		/// SubCheck decrements _AngleIndex and wraps a value below 0 up to index. When the result
		/// is 0, sub is disabled and add stays enabled.
		/// </summary>
		private void SubCheck(int index)
		{
			_AngleIndex--;
			if (_AngleIndex < 0)
			{
				_AngleIndex = index;
			}
			if (_AngleIndex == 0)
			{
				t2.EnableAddBtn();
				t2.DisableSubBtn();
			}
			else
			{
				t2.EnableAddBtn();
				t2.EnableSubBtn();
			}
		}

		/// <summary>
		/// Kill2 stops all colour and scale tweens on the four app2 labels without completing them.
		/// Stopping them this way leaves the labels mid-pulse, so Kill2 then sets each label to
		/// alpha 1 if its toggle's IsOn is true or 150/255 otherwise, and sets every scale to 1.
		/// </summary>
		private void Kill2()
		{
			txt30.DOKill(false);
			txt45.DOKill(false);
			txt60.DOKill(false);
			txt90.DOKill(false);
			txt30.transform.DOKill(false);
			txt45.transform.DOKill(false);
			txt60.transform.DOKill(false);
			txt90.transform.DOKill(false);
			txt30.color = t30.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 150f / 255f);
			txt45.color = t45.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 150f / 255f);
			txt60.color = t60.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 150f / 255f);
			txt90.color = t90.IsOn ? new Color(0, 1, 1, 1) : new Color(0, 1, 1, 150f / 255f);
			txt30.transform.localScale = Vector3.one;
			txt45.transform.localScale = Vector3.one;
			txt60.transform.localScale = Vector3.one;
			txt90.transform.localScale = Vector3.one;
		}

		/// <summary>
		/// Kill1 does the same for the four app1 labels and their toggles. It throws if OnStart
		/// left any of these labels null.
		/// </summary>
		private void Kill1()
		{
			txto.DOKill(false);
			txtn.DOKill(false);
			txtm.DOKill(false);
			txtp.DOKill(false);
			txto.transform.DOKill(false);
			txtn.transform.DOKill(false);
			txtm.transform.DOKill(false);
			txtp.transform.DOKill(false);
			txto.color = to.IsOn?new Color(0, 1, 1, 1):new Color(0, 1, 1, 150f / 255f);
			txtn.color = tn.IsOn?new Color(0, 1, 1, 1):new Color(0, 1, 1, 150f / 255f);
			txtm.color = tm.IsOn?new Color(0, 1, 1, 1):new Color(0, 1, 1, 150f / 255f);
			txtp.color = tp.IsOn?new Color(0, 1, 1, 1):new Color(0, 1, 1, 150f / 255f);
			txto.transform.localScale = Vector3.one;
			txtn.transform.localScale = Vector3.one;
			txtm.transform.localScale = Vector3.one;
			txtp.transform.localScale = Vector3.one;
		}
		
		/// <summary>
		/// _Type holds one of these values, and the t1 handlers choose which Animation and prefix
		/// to use by matching it; their declared order is not used.
		/// </summary>
		private enum Type : byte
		{
			O,
			N,
			M,
			P
		}

		/// <summary>
		/// The t2 handlers and OnStart's selection listeners match on these values by name, so
		/// their declared order has no effect.
		/// </summary>
		private enum Angle : byte
		{
			_30,
			_45,
			_60,
			_90
		}
	}
}
