/*
 * Drives the end-of-assembly dialog. Show activates the object and, depending on uIType, opens
 * either the normal panel with a scale pop on the background or the once panel. Both retry buttons
 * and the close button call Hide first and only then raise onceEvent or closedEvent, so
 * subscribers run after the dialog is already gone. Hide tweens the background scale to zero, and
 * the Normal case of Show grows it back from there.
 */
using DG.Tweening;
using DALVIDOR.Assemble.Model;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DALVIDOR.Assemble.UI
{
    public class AssembleFinishUI : MonoBehaviour
    {
        public AssembleFinishedUIType uIType;
        public GameObject normalPanel;
        public GameObject oncePanel;
        public Transform backGround;
        public Button onceBtn;
        public Button onceBtn1;
        public Button closeBtn;
        public Action onceEvent;
        public Action closedEvent;
        void Start()
        {
            onceBtn.onClick.AddListener(OnceEvent);
            onceBtn1.onClick.AddListener(OnceEvent);
            closeBtn.onClick.AddListener(ClosedEvent);
        }
        /// <summary>
        /// 显示事件
        /// </summary>
        public void Show()
        {
            gameObject.SetActive(true);
            switch (uIType)
            {
                case AssembleFinishedUIType.Normal:
                    oncePanel.SetActive(false);
                    normalPanel.SetActive(true);
                    // Overshoots to 1.2 over 0.5 s, then settles back to 1 with an OutBack ease
                    // over 0.3 s; the Once case shows its panel without this animation.
                    backGround.DOScale(1.2f, 0.5f).OnComplete(()=> 
                    {
                        backGround.DOScale(1f, 0.3f).SetEase(Ease.OutBack);
                    });
                    break;
                case AssembleFinishedUIType.Once:
                    oncePanel.SetActive(true);
                    normalPanel.SetActive(false);
                    break;
            }
        }
        /// <summary>
        /// 隐藏事件
        /// </summary>
        public void Hide()
        {
            gameObject.SetActive(false);
            oncePanel.SetActive(false);
            normalPanel.SetActive(false);
            backGround.DOScale(0, 0.1f);
        }
        /// <summary>
        /// 关闭按钮事件
        /// </summary>
        void ClosedEvent()
        {
            Hide();
            if (closedEvent != null)
            {
                closedEvent();
            }
        }
        /// <summary>
        /// 再来一次按钮事件
        /// </summary>
        void OnceEvent()
        {
            Hide();
            if (onceEvent != null)
            {
                onceEvent();
            }
        }
    }
}
