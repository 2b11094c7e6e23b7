/*
 * Shows a panel whose six value texts appear one at a time as int messages numbered 1 to 6 arrive,
 * with a summary text that changes once all six distinct numbers have been received. Start caches
 * the child elements and records the scene's content position and background height, then hides
 * everything; OpenPanel and InitPanel depend on those cached values. OpenPanel plays a
 * line-split-then-expand tween, and the mask only reacts to clicks after the scroll view has
 * finished fading in. Clicking the mask plays the reverse tween and hides the panel. _IsCanClick
 * is shared between the open tween and the click handler and blocks re-entry.
 */
using System.Collections.Generic;
using UnityEngine;
using DRASALOR.Core;
using UnityEngine.UI;
using DRASALOR.App.Client;
using DG.Tweening;
using UnityEngine.EventSystems;

namespace DRASALOR.App
{
    public class MagneticStrengthShowPanel : UIBase
    {
        //是否可以点击
        private bool _IsCanClick;
        /// <summary>
        /// Original local position of the list content, captured in Start and restored on every
        /// OpenPanel so the list always starts unscrolled.
        /// </summary>
        protected Vector3 m_LocalPos;
        //已吸引的次数
        private int _Count;
        //总背景的长度
        private float _BGHeight;
        //标题文本
        private Text _HeadTxt;
        //总结文本
        private Text _SummaryTxt;
        //标题文本
        private Text _TitleTxt;
        //第一个参数值文本
        private Text _T1;
        //第二个参数值文本
        private Text _T2;
        //第三个参数值文本
        private Text _T3;
        //第四个参数值文本
        private Text _T4;
        //第五个参数值文本
        private Text _T5;
        //第六个参数值文本
        private Text _T6;
        //第一个参数说明文本
        private Text _Title1;
        //第二个参数说明文本
        private Text _Title2;
        //第三个参数说明文本
        private Text _Title3;

        //面板CanvasGroup组件
        private CanvasGroup _CanvasGroup;
        //遮罩布局
        private RectTransform _Mask;
        //总背景布局
        private RectTransform _BG;
        //线左边背景布局
        private RectTransform _Left;
        //线右边背景布局
        private RectTransform _Right;
        //线布局
        private RectTransform _Line;
        //滚动列表节点
        private Transform _ScrollView;
        //滚动列表的CanvasGroup组件
        protected CanvasGroup m_ScrollViewCG;

        //打开面板组合动画
        private Sequence _OpenSeq;
        //关闭面板组合动画
        private Sequence _CloseSeq;

        //数量已经填了的数字列表
        private List<int> _NumList = new List<int>(6);

        //数据树文本数据类
        private PhysicsTextData _TextData;

        //列表中心临时移动节点
        protected RectTransform m_Content;

        /// <summary>
        /// 打开面板
        /// </summary>
        public override void OpenPanel(params object[] objs)
        {
            //停止缩小任务
            _OpenSeq?.Kill();
            // Killing both sequences stops any tween still running, so a pending close OnComplete,
            // which calls SetActive(false), cannot hide the panel that is just reopening.
            _CloseSeq?.Kill();
            _OpenSeq = null;
            _CloseSeq = null;
            // Clicks stay blocked until the scroll view fade-in at the end of the open sequence
            // completes.
            _IsCanClick = false;
            //隐藏标题和滚动列表节点
            SetObjActive(_TitleTxt, false);
            SetObjActive(_ScrollView, false);
            SetObjActive(_Line, true);
            //显示遮罩
            SetActive(true);
            //初始化滚动列表中心的位置坐标
            if (m_Content)
                m_Content.localPosition = m_LocalPos;
            // If any of these five is missing, no sequence is built and _IsCanClick is never set
            // true here, so the mask ignores clicks.
            if (_CanvasGroup && _Line && _Left && _Right && _BG)
            {
                //初始化布局和组件
                _Left.anchoredPosition3D = Vector3.zero;
                _Right.anchoredPosition3D = Vector3.zero;
                _Line.anchoredPosition3D = Vector3.zero;
                // Collapsed start state: background height 0 and line width 0, so the sequence
                // grows them back toward the width and the _BGHeight taken in Start.
                _BG.SetSizeDeltaY(0);
                _Line.SetSizeDeltaX(0);
                // Timeline of the sequence below: fade in from 0 to 0.5 s; from 0.5 to 1 s Left
                // and Right slide to minus and plus half the background width while Line widens to
                // full width at height 7; at 1 s Line is hidden; from 1 to 1.5 s the background
                // grows to _BGHeight. For example, a width of 800 sends Left to -400 and Right to
                // +400.
                _CanvasGroup.alpha = 0;
                //执行从线拉开打开所有文本的动画
                _OpenSeq = DOTween.Sequence()
                    .Append(_CanvasGroup.DOFade(1, 0.5f))
                    .Append(_Left.DOAnchorPos3DX(-_BG.sizeDelta.x / 2, 0.5f))
                    .Insert(0.5f, _Right.DOAnchorPos3DX(_BG.sizeDelta.x / 2, 0.5f))
                    .Insert(0.5f, _Line.DOSizeDelta(new Vector2(_BG.sizeDelta.x, 7), 0.5f))
                    .InsertCallback(1, () =>
                    {
                        //隐藏线
                        SetObjActive(_Line, false);
                    })
                    .Append(_BG.DOSizeDelta(new Vector2(_BG.sizeDelta.x, _BGHeight), 0.5f).SetEase(Ease.InSine))
                    .OnComplete(() =>
                    {
                        //显示标题和滚动列表节点
                        SetObjActive(_TitleTxt, true);
                        SetObjActive(_ScrollView, true);
                        // Without a scroll view CanvasGroup the completion callback below never
                        // runs, so _IsCanClick stays false and the panel cannot be closed by
                        // clicking.
                        if (m_ScrollViewCG)
                        {
                            // Alpha is reset before the 0.5 s fade, so the panel becomes clickable
                            // about 2 s after opening.
                            m_ScrollViewCG.alpha = 0;
                            m_ScrollViewCG.DOFade(1, 0.5f).OnComplete(() =>
                            {
                                //开启点击
                                _IsCanClick = true;
                            });
                        }
                    });
            }
            //降低 用户环境音乐的音量
            SetUIEffectVolume(0);
            //关闭 用户环境音乐
            StopUIEffectMusic();
            //播放面板打开音效
            PlayOtherEffectMusic("PhysicsShowPanelOpen");
            // Sent on every open, whether or not the animation was built.
            SendMsg((ushort)InfoEnumPhysics.PhysicsPanelOpen);
        }

        /// <summary>
        /// 初始化面板
        /// </summary>
        public override void InitPanel(params object[] objs)
        {
            // Clearing the count and the list restarts the six-of-six check. _TextData is read
            // without a null check below, so Start must already have run.
            _IsCanClick = false;
            _Count = 0;
            _NumList?.Clear();
            //重置总结文本
            SetText(_SummaryTxt, _TextData.EmptyStr);
            //隐藏所有参数文本
            SetObjActive(_T1, false);
            SetObjActive(_T2, false);
            SetObjActive(_T3, false);
            SetObjActive(_T4, false);
            SetObjActive(_T5, false);
            SetObjActive(_T6, false);
        }

        /// <summary>
        /// 面板唤醒
        /// </summary>
        protected override void OnAwake()
        {
            // Subscribes to the fill message so ProcessEvent receives it.
            BindAndRegist((ushort)InfoEnumPhysics.MagneticStrengthFill);
        }

        /// <summary>
        /// 事件处理
        /// </summary>
        public override void ProcessEvent(MsgBase msg)
        {
            switch (msg.MsgId)
            {
                //磁矩被吸引
                case (ushort)InfoEnumPhysics.MagneticStrengthFill:
                    // Only int messages are handled. The value selects which of T1 to T6 to show,
                    // and the same value is then checked for uniqueness.
                    if (msg is MsgInt mt)
                    {
                        //显示对应的参数文本
                        switch (mt.Value)
                        {
                            // Showing a text that is already shown has no effect, so repeated
                            // values are harmless here.
                            case 1:
                                SetObjActive(_T1, true);
                                break;
                            case 2:
                                SetObjActive(_T2, true);
                                break;
                            case 3:
                                SetObjActive(_T3, true);
                                break;
                            case 4:
                                SetObjActive(_T4, true);
                                break;
                            case 5:
                                SetObjActive(_T5, true);
                                break;
                            case 6:
                                SetObjActive(_T6, true);
                                break;
                        }
                        //如果已经吸收到的磁矩数字列表不为空值 且 列表中不包含对应序号
                        if (_NumList != null && !_NumList.Contains(mt.Value))
                        {
                            //已吸引的磁矩数量+1
                            _Count++;
                            //列表新增一个磁矩数字
                            _NumList.Add(mt.Value);
                            //如果已经吸引的磁矩数量等于所有磁矩数量
                            if (_Count == 6)
                            {
                                //替换总结文本
                                SetText(_SummaryTxt, _TextData.SummaryStr);
                            }
                            //播放获得效果
                            SendMsg((ushort)InfoEnumPhysics.MagneticStrengthGet);
                        }
                    }
                    // Duplicates neither raise _Count nor resend the get message. For example, the
                    // values 3, 3, 5 give _Count 2 and two get messages.
                    break;
            }
        }

        /// <summary>
        /// 初始化
        /// </summary>
        protected virtual void Start()
        {
            // Text content comes from the shared singleton. Texts are only filled if it exists.
            _TextData = MgrSingletonBase<PhysicsTextData>.Instance;
            //获取CanvasGroup组件
            _CanvasGroup = this.GetT<CanvasGroup>(true);
            //获取各个文本
            _T1 = this.GetAssignChildT<Text>("T1", true);
            _T2 = this.GetAssignChildT<Text>("T2", true);
            _T3 = this.GetAssignChildT<Text>("T3", true);
            _T4 = this.GetAssignChildT<Text>("T4", true);
            _T5 = this.GetAssignChildT<Text>("T5", true);
            _T6 = this.GetAssignChildT<Text>("T6", true);
            //获取列表中心临时移动节点
            m_Content = this.GetAssignChildT<RectTransform>("Content", true);
            _Title1 = this.GetAssignChildT<Text>("Title1", true);
            _Title2 = this.GetAssignChildT<Text>("Title2", true);
            _Title3 = this.GetAssignChildT<Text>("Title3", true);
            _TitleTxt = this.GetAssignChildT<Text>("TitleTxt", true);
            _HeadTxt = this.GetAssignChildT<Text>("HeadTxt", true);
            _SummaryTxt = this.GetAssignChildT<Text>("SummaryTxt", true);
            //获取背景布局组件
            _BG = this.GetAssignChildT<RectTransform>("BG", true);
            _Mask = this.GetAssignChildT<RectTransform>("Mask", true);
            _Left = this.GetAssignChildT<RectTransform>("Left", true);
            _Right = this.GetAssignChildT<RectTransform>("Right", true);
            _Line = this.GetAssignChildT<RectTransform>("Line", true);
            // The scroll view is fetched as a plain Transform because a CanvasGroup is attached to
            // it next.
            _ScrollView = GetAssignChild("ScrollView");
            //给滚动列表节点添加CanvasGroup组件
            if (_ScrollView)
            {
                // Starts invisible but interactive. OpenPanel fades it in after the background has
                // expanded.
                m_ScrollViewCG = _ScrollView.CanvasGroup(true);
                if (m_ScrollViewCG)
                {
                    m_ScrollViewCG.alpha = 0;
                    m_ScrollViewCG.interactable = true;
                    m_ScrollViewCG.blocksRaycasts = true;
                }
            }
            // This captured position and the background height below define the layout that
            // OpenPanel restores, so editing them in the scene changes the animation targets.
            if (m_Content)
                //获取列表中心临时移动节点坐标
                m_LocalPos = m_Content.localPosition;
            if (_BG)
                //获取背景原始高度值
                _BGHeight = _BG.sizeDelta.y;
            if (_TextData)
            {
                //替换所有文本
                SetText(_Title1, _TextData.OtherTxtArr, 0);
                SetText(_Title2, _TextData.OtherTxtArr, 1);
                SetText(_Title3, _TextData.OtherTxtArr, 2);
                SetText(_T1, _TextData.OtherTxtArr, 3);
                SetText(_T2, _TextData.OtherTxtArr, 4);
                SetText(_T3, _TextData.OtherTxtArr, 5);
                SetText(_T4, _TextData.OtherTxtArr, 6);
                SetText(_T5, _TextData.OtherTxtArr, 7);
                SetText(_T6, _TextData.OtherTxtArr, 8);
                SetText(_TitleTxt, _TextData.TitleStr);
                SetText(_HeadTxt, _TextData.SummaryHeadStr);
                SetText(_SummaryTxt, _TextData.EmptyStr);
            }

            //添加遮罩点击事件
            AddPointerClickEvent(_Mask, (PointerEventData e) =>
            {
                // Clearing the flag first means further clicks during the close animation do
                // nothing.
                if (_IsCanClick)
                {
                    _IsCanClick = false;
                    //停止打开面板组合动画
                    _OpenSeq?.Kill();
                    //停止关闭面板组合动画
                    _CloseSeq?.Kill();
                    _OpenSeq = null;
                    _CloseSeq = null;
                    //隐藏标题和滚动列表节点
                    SetObjActive(_TitleTxt, false);
                    SetObjActive(_ScrollView, false);
                    //隐藏线
                    SetObjActive(_Line, false);
                    // The fully expanded state is set explicitly, so closing works from any point.
                    // The close tween shrinks the background over 0 to 0.5 s, shows Line at 0.5 s,
                    // then slides Left and Right to the centre while Line narrows to 0 over 0.5 to
                    // 1 s. It is stored in _OpenSeq, so the next OpenPanel kills it. If _BG or
                    // _CanvasGroup is missing, the panel is never hidden, because SetActive(false)
                    // runs only in OnComplete.
                    if (_BG && _CanvasGroup)
                    {
                        //初始化布局和组件位置
                        _Left.anchoredPosition3D = new Vector3(-_BG.sizeDelta.x / 2, 0);
                        _Right.anchoredPosition3D = new Vector3(_BG.sizeDelta.x / 2, 0);
                        _Line.anchoredPosition3D = Vector3.zero;
                        _BG.SetSizeDeltaY(_BGHeight);
                        _Line.SetSizeDeltaX(_BG.sizeDelta.x);
                        _CanvasGroup.alpha = 1;
                        //执行关闭面板动画
                        _OpenSeq = DOTween.Sequence()
                            .Append(_BG.DOSizeDelta(new Vector2(_BG.sizeDelta.x, 0), 0.5f).SetEase(Ease.OutSine))
                            .InsertCallback(0.5f, () =>
                            {
                                SetObjActive(_Line, true);
                            })
                            .Append(_Left.DOAnchorPos3DX(0, 0.5f))
                            .Insert(0.5f, _Right.DOAnchorPos3DX(0, 0.5f))
                            .Insert(0.5f, _Line.DOSizeDelta(new Vector2(0, 7), 0.5f))
                            .OnComplete(() =>
                            {
                                //开启 用户环境音乐的音量
                                SetUIEffectVolume(1);
                                //播放 停止物理面板背景音乐的音效
                                SendMsg((ushort)InfoEnumPhysics.PhysicsMusicStop);
                                //隐藏线
                                SetObjActive(_Line, false);
                                //关闭遮罩
                                SetActive(false);
                            });
                    }
                    //播放面板关闭音效
                    PlayOtherEffectMusic("PhysicsShowPanelClose");
                }
            });
            //隐藏标题和滚动列表节点
            SetObjActive(_TitleTxt, false);
            SetObjActive(_ScrollView, false);
            //隐藏所有参数文本
            SetObjActive(_T1, false);
            SetObjActive(_T2, false);
            SetObjActive(_T3, false);
            SetObjActive(_T4, false);
            SetObjActive(_T5, false);
            SetObjActive(_T6, false);
            //隐藏遮罩
            SetActive(false);
        }
    }
}
