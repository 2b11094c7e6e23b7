/*
 * Gives UI panels a fade-in on open and an instant hide, show and close through an optional
 * CanvasGroup on the same object, with UnityEvents raised on open and close. Start fetches the
 * group, makes it fully visible and interactive, then calls the OnStart hook. Before Start the
 * group is null, and every panel method skips the fade part. The text helpers prefix paragraphs
 * with two full-width spaces.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using DRASALOR.Core;

namespace DRASALOR.App
{
    public abstract class CommonUIBase : UIBase
    {
        [Foldout("Base Params", true)]
        [SerializeField]
        protected float m_OpenDuration = 0.4f;
        [SerializeField]
        protected UnityEvent m_OnOpenPanel, m_OnClosePanel;

        protected CanvasGroup m_CanvasGroup;

        /// <summary>
        /// Raycasts stay blocked while alpha fades from 0 to 1 over m_OpenDuration, and are allowed
        /// again only when the fade completes. DOKill first stops any earlier fade, so its
        /// completion cannot fire later.
        /// </summary>
        public override void OpenPanel(params object[] objs)
        {
            SetActive(true);
            InitPanel(objs);
            if (m_CanvasGroup)
            {
                m_CanvasGroup.DOKill();
                m_CanvasGroup.alpha = 0;
                m_CanvasGroup.blocksRaycasts = false;
                m_CanvasGroup.DOFade(1, m_OpenDuration).OnComplete(() =>
                {
                    m_CanvasGroup.blocksRaycasts = true;
                }); ;
            }
            m_OnOpenPanel?.Invoke();
        }

        /// <summary>
        /// Resets the group to hidden before raising m_OnClosePanel and deactivating, so listeners
        /// run while the object is still active.
        /// </summary>
        public override void ClosePanel(params object[] objs)
        {
            if (m_CanvasGroup)
            {
                m_CanvasGroup.DOKill();
                m_CanvasGroup.alpha = 0;
                m_CanvasGroup.blocksRaycasts = false;
            }
            m_OnClosePanel?.Invoke();
            SetActive(false);
        }

        /// <summary>
        /// Hides the panel visually without deactivating it or raising events; ShowPanel reverses
        /// this instantly.
        /// </summary>
        public override void HidePanel(params object[] objs)
        {
            if (m_CanvasGroup)
            {
                m_CanvasGroup.DOKill();
                m_CanvasGroup.alpha = 0;
                m_CanvasGroup.blocksRaycasts = false;
            }
        }

        public override void ShowPanel(params object[] objs)
        {
            if (m_CanvasGroup)
            {
                m_CanvasGroup.DOKill();
                m_CanvasGroup.alpha = 1;
                m_CanvasGroup.blocksRaycasts = true;
            }
        }

        protected virtual void OnStart() { }

        protected virtual void Start()
        {
            m_CanvasGroup = this.GetT<CanvasGroup>();
            if (m_CanvasGroup)
            {
                m_CanvasGroup.interactable = true;
                m_CanvasGroup.blocksRaycasts = true;
                m_CanvasGroup.alpha = 1;
            }
            OnStart();
        }

        protected void SetFirstLine()
        {
            var txt = this.GetAssignChildT<Text>("DetailsTxt");
            SetText(txt, "　　" + txt.text);
        }

        protected void SetFirstLine(Text txt)
        {
            SetText(txt, "　　" + txt.text);
        }

        /// <summary>
        /// Prefixes every entry in place and returns the array length, or 0 for a null or empty
        /// array.
        /// </summary>
        protected int SetStrArrFirstLine(string[] strArr)
        {
            int length = 0;
            if (!strArr.IsNullOrEmpty())
            {
                length = strArr.Length;
                for (int i = 0; i < length; i++)
                {
                    strArr[i] = "　　" + strArr[i];
                }
            }
            return length;
        }

        protected int SetStrArrFirstLine(string[] strArr, params int[] index)
        {
            int length = 0;
            if (!strArr.IsNullOrEmpty())
            {
                length = strArr.Length;
                for (int i = 0; i < length; i++)
                {
                    if (index.Contain(i))
                    {
                        strArr[i] = strArr[i].Replace("\\n", "\n");
                    }
                    else
                    {
                        strArr[i] = "　　" + strArr[i];
                    }
                }
            }
            return length;
        }
    }
}
