/*
 * Slides the tray of piece tiles in and out by tweening its X scale, and wires each tile's drag
 * events to LockManager. Show subscribes after the 0.5 s opening tween ends. Hide unsubscribes at
 * once and then closes over 0.1 s.
 */
using DG.Tweening;
using System;
using UnityEngine;

namespace DALVIDOR
{
    public class LockUIMoldelPanel : MonoBehaviour
    {

        public LockUIModelItem[] items;
        /// <summary>
        /// 绑定ui
        /// </summary>
        private void InitItem()
        {
            // Tiles are looked up in the scene only when none were assigned in the Inspector.
            if (items.Length != 0) return;
            items = FindObjectsOfType<LockUIModelItem>();
        }
        /// <summary>
        /// 设置面板的显示
        /// </summary>
        public void Show()
        {
            InitItem();
            transform.DOScaleX(1, 0.5f).OnComplete(delegate (){
                for (int i = 0; i < items.Length; i++)
                {
                    items[i].Shake();
                    items[i].IsVisible(true);
                    // Each Show adds one pair of handlers and each Hide removes one, so calls must
                    // alternate or a tile would call LockManager more than once per drag.
                    items[i].onStartDarg += LockManager.Instance.StartDrag;
                    items[i].onEndDarg += LockManager.Instance.EndDrag;
                }
            });
            
            
        }
        /// <summary>
        /// 隐藏
        /// </summary>
        public void Hide(Action _action = null)
        {
            if (items.Length != 0)
            {
                for (int i = 0; i < items.Length; i++)
                {
                    items[i].onStartDarg -= LockManager.Instance.StartDrag;
                    items[i].onEndDarg -= LockManager.Instance.EndDrag;
                }
            }
            transform.DOScaleX(0, 0.1f).OnComplete(delegate() {

                if (_action != null) _action();
            });
        }

    }
}
