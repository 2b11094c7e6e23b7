/*
 * Base for the app's panels. Start caches the panel's CanvasGroup, makes it visible and clickable,
 * then calls the OnStart hook that subclasses use in place of Start. The open, close, hide, show,
 * enable and disable methods all set that CanvasGroup's alpha and blocksRaycasts, and each first
 * kills tweens on it so an earlier fade cannot overwrite the new state. Opening activates the
 * panel, runs InitPanel, then fades in over m_OpenDuration. SwitchExtendTxt and SwitchAppTxt send
 * message 3008 with a BtnState and an index through one reused parameter object.
 */
using UnityEngine;
using UnityEngine.Events;
using DG.Tweening;

using DRASALOR.Core;

#pragma warning disable CS0436

namespace DRASALOR.App
{
    public abstract class PhysicsUIBase : UIBase
    {
        private const ushort SwitchTextMsgId = 3008;

        #region Events

        [SerializeField]
        protected UnityEvent m_OnOpenPanel;
        [SerializeField]
        protected UnityEvent m_OnClosePanel;

        #endregion

        #region Params

        [Foldout("Base Params", true)]
        [SerializeField]
        protected float m_OpenDuration = .4f;

        #endregion

        #region Components

        protected CanvasGroup m_CanvasGroup;

        #endregion

        #region Memebers

        /// <summary>
        /// Created on first use and reused for every later text-switch message.
        /// </summary>
        protected MsgParam<BtnState, int> m_MsgP;

        protected virtual PhysicsTextData m_TextData => MgrSingletonBase<PhysicsTextData>.Instance;

        #endregion

        #region APIs

        public override void OpenPanel(params object[] objs)
        {
            SetActive(true);
            // InitPanel runs after activation and before the fade starts, so subclasses reset
            // their state while the panel is still transparent.
            InitPanel(objs);
            if (m_CanvasGroup)
            {
                m_CanvasGroup.DOKill();
                m_CanvasGroup.alpha = 0f;
                m_CanvasGroup.blocksRaycasts = false;
                // Raycasts stay off until the fade completes, so the panel cannot be clicked while
                // it fades in.
                m_CanvasGroup.DOFade(1f, m_OpenDuration).OnComplete(() => m_CanvasGroup.blocksRaycasts = true);
            }
            m_OnOpenPanel?.Invoke();
        }

        
        public override void ClosePanel(params object[] objs)
        {
            if (m_CanvasGroup)
            {
                m_CanvasGroup.DOKill();
                m_CanvasGroup.alpha = 0f;
                m_CanvasGroup.blocksRaycasts = false;
            }
            m_OnClosePanel?.Invoke();
            SetActive(false);
        }

        /// <summary>
        /// Makes the panel invisible and unclickable but keeps it active, unlike ClosePanel.
        /// </summary>
        public override void HidePanel(params object[] objs)
        {
            if (m_CanvasGroup)
            {
                m_CanvasGroup.DOKill();
                m_CanvasGroup.alpha = 0f;
                m_CanvasGroup.blocksRaycasts = false;
            }
        }

        public override void ShowPanel(params object[] objs)
        {
            if (m_CanvasGroup)
            {
                m_CanvasGroup.DOKill();
                m_CanvasGroup.alpha = 1f;
                m_CanvasGroup.blocksRaycasts = true;
            }
        }

        /// <summary>
        /// Leaves the panel fully visible but unclickable; EnablePanel and ShowPanel both return it
        /// to visible and clickable.
        /// </summary>
        public override void DisablePanel(params object[] objs)
        {
            if (m_CanvasGroup)
            {
                m_CanvasGroup.DOKill();
                m_CanvasGroup.alpha = 1f;
                m_CanvasGroup.blocksRaycasts = false;
            }
        }

        public override void EnablePanel(params object[] objs)
        {
            if (m_CanvasGroup)
            {
                m_CanvasGroup.DOKill();
                m_CanvasGroup.alpha = 1f;
                m_CanvasGroup.blocksRaycasts = true;
            }
        }

        protected void SwitchExtendTxt(int index = 0)
        {
            if(m_MsgP is null)
            {
                m_MsgP = new MsgParam<BtnState, int>();
            }
            SendParamMsg(m_MsgP, SwitchTextMsgId, BtnState.Extend, index);
        }

        protected void SwitchAppTxt(int index = 0)
        {
            if (m_MsgP is null)
            {
                m_MsgP = new MsgParam<BtnState, int>();
            }
            SendParamMsg(m_MsgP, SwitchTextMsgId, BtnState.App, index);
        }

        #endregion

        #region MonoBehaviour

        protected virtual void OnStart() { }

        protected virtual void Start()
        {
            m_CanvasGroup = this.GetT<CanvasGroup>(true);
            if (m_CanvasGroup)
            {
                m_CanvasGroup.interactable = true;
                m_CanvasGroup.blocksRaycasts = true;
                m_CanvasGroup.alpha = 1;
            }
            // OnStart runs after the CanvasGroup is cached, so overrides can use m_CanvasGroup.
            OnStart();
        }

        #endregion
    }
}
