/*
 * Opens and closes the parts panel by tweening its X scale with DOTween.
 */
using DG.Tweening;
using System;
using UnityEngine;

namespace DALVIDOR
{
    /// <summary>
    /// 拼装零件面板：展开时零件按钮抖动提示，收起后回调
    /// </summary>
    public class AssembleUI : MonoBehaviour
    {
        public ModelItemUI[] items;

        /// <summary>
        /// 显示面板
        /// </summary>
        public void Show()
        {
            gameObject.SetActive(true);
            // The part buttons start shaking only after the 0.5-second open has finished, not
            // while the panel is still widening.
            transform.DOScaleX(1, 0.5f).OnComplete(delegate ()
            {
                for (int i = 0; i < items.Length; i++)
                {
                    items[i].Shake();
                }
            });
        }

        /// <summary>
        /// 隐藏面板，收起后执行回调
        /// </summary>
        public void Hide(Action _action = null)
        {
            // Closing only squeezes X to 0 over 0.1 seconds; the object stays active, and _action
            // runs once the squeeze ends.
            transform.DOScaleX(0, 0.1f).OnComplete(delegate ()
            {
                if (_action != null) _action();
            });
        }
    }
}
