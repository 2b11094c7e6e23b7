/*
 * Shows an experiment panel with an opening animation and hides it again, either at once through
 * ClosePanel or through a reverse animation when the mask is clicked. OnStart caches the child
 * widgets and records the content position and background height that later animations return to.
 * Message 3030, carrying an item index, goes to LabReport, which counts first completions, fills
 * in the summary once all items are done, and moves the reported item to the top. Each open, close
 * or reset first kills any running sequence so that old tweens and callbacks cannot act on the new
 * state.
 */
using DG.Tweening;
using DRASALOR.Core;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace DRASALOR.App
{

	public class ChemistryShowPanel : PhysicsUIBase
	{
		#region Params
		[Foldout("ShowPanel Params", true)]
		//是否有总结UI
		public bool isHasSummary = false;
		/// <summary>
		/// Content's local position as captured in OnStart; OpenPanel puts Content back here so the
		/// list starts at its authored place.
		/// </summary>
		protected Vector3 m_LocalPos;
		//实验项item父物体父物体
		public GameObject expItem;
		//打开界面结束事件
		public UnityEvent onOpenPanelComplete;
		#endregion

		#region Comp

		#endregion

		#region var

		#endregion

		#region AssignFileds
		/// <summary>
		/// 交作业是否可以点击
		/// </summary>
		protected bool m_IsCanClick = false;

		/// <summary>
		/// 完成实验次数
		/// </summary>
		protected int m_Count = 0;

        /// <summary>
        /// 实验项数量
        /// </summary>
        protected int m_ItemLen = 0;

		/// <summary>
		/// 实验生态物体列表
		/// </summary>
		protected List<PhysicsExpItem> m_Items = new List<PhysicsExpItem>();

		/// <summary>
		/// 背景高度
		/// </summary>
		protected float m_BGHeight;

		/// <summary>
		/// 总结标题Txt
		/// </summary>
		protected Text m_HeadTxt;

		/// <summary>
		/// 总结Txt
		/// </summary>
		protected Text m_SummaryTxt;

		/// <summary>
		/// 标题Text
		/// </summary>
		protected Text m_TitleTxt;

		/// <summary>
		/// 遮罩RT
		/// </summary>
		protected RectTransform m_Mask;

		/// <summary>
		/// 背景RT
		/// </summary>
		protected RectTransform m_BG;

		/// <summary>
		/// 左RT
		/// </summary>
		protected RectTransform m_Left;

		/// <summary>
		/// 右RT
		/// </summary>
		protected RectTransform m_Right;

		/// <summary>
		/// 线RT
		/// </summary>
		protected RectTransform m_Line;

		/// <summary>
		/// 总结RT
		/// </summary>
		protected RectTransform m_SumUp;

		protected RectTransform m_Content;

		/// <summary>
		/// ScrollView
		/// </summary>
		protected Transform m_ScrollView;

		/// <summary>
		/// 打开动画
		/// </summary>
		protected Sequence m_OpenSeq;

		/// <summary>
		/// 关闭动画
		/// </summary>
		protected Sequence m_CloseSeq;

		/// <summary>
		/// ScrollViewCanvasGroup
		/// </summary> 
		protected CanvasGroup m_ScrollViewCG;
		#endregion

		#region Function AssignFileds
		#endregion

		#region Assert
		#endregion

		#region Protocal
		public override void OpenPanel(params object[] objs)
		{
			//删除动画
			m_OpenSeq?.Kill();
			// Killing both sequences stops a half-run close from later firing its OnComplete,
			// which would call SetActive(false) on a panel that was just reopened.
			m_CloseSeq?.Kill();
			m_OpenSeq = null;
			m_CloseSeq = null;

			// Mask clicks stay blocked until the scroll view has finished fading in.
			m_IsCanClick = false;

			//判断物体是否存在
			SetObjActive(m_TitleTxt, false);
			SetObjActive(m_ScrollView, false);
			//设置物体显示
			SetObjActive(m_Line, true);
			//设置所有物体显示
			SetActive(true);
			//设置内容显示
			if (m_Content)
			{
				m_Content.localPosition = m_LocalPos;
			}

			//动画
			if (m_CanvasGroup && m_Line && m_Left && m_Right && m_BG)
			{
				// Collapsed start pose: both side pieces at the centre, background height 0, line
				// width 0. The animation only runs when all five references exist.
				m_Left.anchoredPosition3D = Vector3.zero;
				m_Right.anchoredPosition3D = Vector3.zero;
				m_Line.anchoredPosition3D = Vector3.zero;
				m_BG.SetSizeDeltaY(0);
				m_Line.SetSizeDeltaX(0);

				m_CanvasGroup.alpha = 0;
				// Timeline: 0 to 0.5s fade in; 0.5 to 1s Left slides to minus half the background
				// width, Right to plus half, and the line grows to full width at height 7 (width
				// 800 gives -400 and 400); at 1s the line hides; 1 to 1.5s the background grows
				// back to m_BGHeight.
				m_OpenSeq = DOTween.Sequence()
					.Append(m_CanvasGroup.DOFade(1, 0.5f))
					.Append(m_Left.DOAnchorPos3DX(-m_BG.sizeDelta.x / 2, 0.5f))
					.Insert(0.5f, m_Right.DOAnchorPos3DX(m_BG.sizeDelta.x / 2, 0.5f))
					.Insert(0.5f, m_Line.DOSizeDelta(new Vector2(m_BG.sizeDelta.x, 7), 0.5f))
					.InsertCallback(1, () =>
					{
						SetObjActive(m_Line, false);
					})
					.Append(m_BG.DOSizeDelta(new Vector2(m_BG.sizeDelta.x, m_BGHeight), 0.5f).SetEase(Ease.InSine))
					.OnComplete(() =>
					{
						SetObjActive(m_TitleTxt, true);
						SetObjActive(m_ScrollView, true);
						// Clicks are enabled and onOpenPanelComplete is raised only inside this
						// fade, so both depend on the scroll view having a CanvasGroup.
						if (m_ScrollViewCG)
						{
							m_ScrollViewCG.alpha = 0;
							m_ScrollViewCG.DOFade(1, 0.5f).OnComplete(() =>
							{
								m_IsCanClick = true;
								onOpenPanelComplete?.Invoke();
							});
						}
					});
			}

			//背景声音
			SetUIEffectVolume(0);
			// Other UI effects are muted here. InitPanel or the end of the close animation sets
			// the volume back to 1.
			StopUIEffectMusic();
			PlayOtherEffectMusic("PhysicsShowPanelOpen");

			m_OnOpenPanel?.Invoke();
			// Opening sends 6016, and both close paths send 6017.
			SendMsg(6016);
		}
		public override void ClosePanel(params object[] objs)
		{
			// Closes at once: InitPanel kills the tweens, resets state and hides the panel, with
			// no close animation or sound.
			InitPanel();

			m_OnClosePanel?.Invoke();
			SendMsg(6017);
		}
		#endregion

		#region Public
		public override void InitPanel(params object[] objs)
		{
			//删除动画
			m_OpenSeq?.Kill();
			m_CloseSeq?.Kill();
			m_OpenSeq = null;
			m_CloseSeq = null;

			m_IsCanClick = false;
			// Resetting the count lets LabReport start counting first completions again.
			m_Count = 0;
			if (m_CanvasGroup)
			{
				m_CanvasGroup.alpha = 1;
				m_CanvasGroup.interactable = true;
				m_CanvasGroup.blocksRaycasts = true;
			}
			
			//判断是否有总结UI
			if (isHasSummary && m_TextData)
			{
				//总结内容恢复默认
				SetText(m_SummaryTxt, m_TextData.EmptyStr);
			}

			//判断实验项物体是否为空
			if (!m_Items.IsNullOrEmpty())
			{
				//遍历所有实验项，初始化数据
				for (int i = 0; i < m_ItemLen; i++)
				{
					// The loop runs to m_ItemLen, not m_Items.Count, so m_ItemLen must not be
					// larger than the list.
					m_Items[i].Init();
				}
			}
			//禁用物体
			SetActive(false);
			//UIEffect声音恢复
			SetUIEffectVolume(1);
		}
		protected override void OnAwake()
		{
			// Registers for message 3030, which ProcessEvent sends on to LabReport.
			BindAndRegist(3030);
		}
		public override void ProcessEvent(MsgBase msg)
		{
			switch (msg.MsgId)
			{
				case 3030:
					// A 3030 message that is not a MsgInt is ignored.
					if (msg is MsgInt)
					{
						var msgInt = msg as MsgInt;
						LabReport(msgInt.Value);
					}
					break;
			}
		}
		#endregion

		#region MonoBehavior
		protected override void OnStart()
		{
			//获取组件信息
			m_TitleTxt = GetAssignChildT<Text>("TitleTxt");
			m_Content = GetAssignChildT<RectTransform>("Content");
			m_BG = GetAssignChildT<RectTransform>("BG");
			m_Mask = GetAssignChildT<RectTransform>("Mask");
			m_Left = GetAssignChildT<RectTransform>("Left");
			m_Right = GetAssignChildT<RectTransform>("Right");
			m_Line = GetAssignChildT<RectTransform>("Line");
			m_ScrollView = GetAssignChild("ScrollView");
			if (m_ScrollView)
			{
				m_ScrollViewCG = m_ScrollView.CanvasGroup();
				if (m_ScrollViewCG)
				{
					// The scroll view starts transparent and only fades in at the end of
					// OpenPanel.
					m_ScrollViewCG.alpha = 0;
					m_ScrollViewCG.interactable = true;
					m_ScrollViewCG.blocksRaycasts = true;
				}
			}

			if (m_Content)
			{
				m_LocalPos = m_Content.localPosition;
			}
			if (m_BG)
			{
				// This is read before any open, because OpenPanel sets the height to 0 and then
				// animates back to this value.
				m_BGHeight = m_BG.sizeDelta.y;
			}

			//判断是否含有总结
			if (isHasSummary)
			{
				// Summary widgets are looked up only when isHasSummary is set. Otherwise m_HeadTxt
				// and m_SummaryTxt stay unset.
				m_SumUp = GetAssignChildT<RectTransform>("SumUp");
				if (m_SumUp)
				{
					m_HeadTxt = GetAssignChildT<Text>(m_SumUp, "HeadTxt");
					m_SummaryTxt = GetAssignChildT<Text>(m_SumUp, "SummaryTxt");
				}
			}

			//添加事件
			AddPointerClickEvent(m_Mask, ClickMask);

			//判断是否为空
			if (m_TextData)
			{
				//设置显示内容
				SetText(m_TitleTxt, m_TextData.TitleStr);
				if (isHasSummary)
				{
					SetText(m_HeadTxt, m_TextData.SummaryHeadStr);
					SetText(m_SummaryTxt, m_TextData.EmptyStr);
				}
			}

			// The panel starts hidden; OpenPanel shows it.
			SetObjActive(m_TitleTxt, false);
			SetObjActive(m_ScrollView, false);
			SetActive(false);
        }

        /// <summary>
        /// 点击屏幕遮罩
        /// </summary>
        /// <param name="e">点击事件回调接口，获取鼠标位置等信息</param>
        protected virtual void ClickMask(PointerEventData e)
		{
			// The flag is cleared at once, so only the first click after opening has finished
			// starts the close.
			if (m_IsCanClick)
			{
				m_IsCanClick = false;
				//删除动画
				m_OpenSeq?.Kill();
				m_CloseSeq?.Kill();
				m_OpenSeq = null;
				m_CloseSeq = null;

                //判断物体是否存在
                SetObjActive(m_TitleTxt, false);
                SetObjActive(m_ScrollView, false);
                SetObjActive(m_Line, false);

                //动画
                if (m_BG && m_CanvasGroup)
				{
					// Jump to the fully open pose, then reverse it: the background shrinks in 0 to
					// 0.5s, the line shows at 0.5s, the sides and line close in 0.5 to 1s, and the
					// panel fades out in 1 to 1.5s. The sequence is stored in m_OpenSeq, so the
					// kill calls elsewhere stop it.
					m_Left.anchoredPosition3D = new Vector3(-m_BG.sizeDelta.x / 2, 0, 0);
					m_Right.anchoredPosition3D = new Vector3(m_BG.sizeDelta.x / 2, 0, 0);
					m_Line.anchoredPosition3D = Vector3.zero;
					m_BG.SetSizeDeltaY(m_BGHeight);
					m_Line.SetSizeDeltaX(m_BG.sizeDelta.x);

					m_CanvasGroup.alpha = 1;
					m_OpenSeq = DOTween.Sequence()
						.Append(m_BG.DOSizeDelta(new Vector2(m_BG.sizeDelta.x, 0), 0.5f).SetEase(Ease.OutSine))
						.InsertCallback(0.5f, () =>
						{
							SetObjActive(m_Line, true);
						})
						.Append(m_Left.DOAnchorPos3DX(0, 0.5f))
						.Insert(0.5f, m_Right.DOAnchorPos3DX(0, 0.5f))
						.Insert(0.5f, m_Line.DOSizeDelta(new Vector2(0, 7), 0.5f))
						.InsertCallback(1, () =>
						{
							SetObjActive(m_Line, false);
						})
						.Append(m_CanvasGroup.DOFade(0, 0.5f))
						.OnComplete(() =>
						{
							//声音恢复
							SetUIEffectVolume(1);
							SendMsg(6017);
							SetActive(false);
						});
				}

				//背景声音
				PlayOtherEffectMusic("PhysicsShowPanelClose");
				// Listeners are told at once, while deactivation waits for the sequence to
				// complete.
				m_OnClosePanel?.Invoke();
			}
		}

		/// <summary>
		/// 实验项上报
		/// </summary>
		/// <param name="index">实验项索引</param>
		protected virtual void LabReport(int index)
		{
			//判断是否存在实验项
			if (!m_Items.IsNullOrEmpty())
			{
				//遍历数组，判断该实验项是否完成
				var item = m_Items[index];
				if (item)
				{
					//判断是否第一次完成
					if (item.IsNew)
					{
						// m_Count rises only when item.IsNew is true. With m_ItemLen of 3, the
						// summary text replaces the empty text on the third new completion.
						m_Count++;
						if (isHasSummary && m_Count == m_ItemLen)
						{
							SetText(m_SummaryTxt, m_TextData.SummaryStr);
						}
						item.ExpOver();
						//推送实验信息
						SendMsg(3031);
					}
					//将实验项置为第一位
					item.transform.SetAsFirstSibling();
					//遍历物体，设置当前位置
					for (int i = 0; i < m_ItemLen; i++)
					{
						// After the reported item is moved to the first sibling slot, every item's
						// SetIndex is called so each one can update for the new order.
						m_Items[i].SetIndex();
					}
				}
			}
		}
		#endregion
	}
}
