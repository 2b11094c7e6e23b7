/*
 * Opens and closes the panel of AssembleUIItem entries by scaling its width. Once the open
 * animation ends, it wires each item's startDrag and endDrag to AssembleController's StartDrag and
 * EndDrag; closing unwires them.
 */
using DG.Tweening;
using DALVIDOR.Assemble.Model;
using System;
using UnityEngine;

namespace DALVIDOR.Assemble.UI
{
    public class AssembleUIPanel : MonoBehaviour
    {
        public AssembleUIItem[] uiItems;

        private void InitItem()
        {
            // Items set in the inspector are kept; the scene is searched only when the array is
            // empty.
            if (uiItems.Length > 0)
                return;
            uiItems = FindObjectsOfType<AssembleUIItem>();
        }

        /// <summary>
        /// 显示UI
        /// </summary>
        public void Show()
        {
            //初始化数据
            InitItem();
            // 开启动画
            transform.DOScaleX(1, 0.5f).OnComplete(() =>
           {
               for (int i = 0; i < uiItems.Length; i++)
               {
                   uiItems[i].Shake();
                   // 通过UI控制UI显示隐藏
                   uiItems[i].IsVisible = true;
                   // Each Show adds one more subscription per item, and Hide removes one.
                   uiItems[i].startDrag += AssembleController.Instance.StartDrag;
                   uiItems[i].endDrag += AssembleController.Instance.EndDrag;
               }
           });

        }

        /// <summary>
        /// 隐藏UI
        /// </summary>
        public void Hide(System.Action callBack = null)
        {
            if (uiItems.Length > 0)
            {
                for (int i = 0; i < uiItems.Length; i++)
                {
                    //解除事件绑定
                    uiItems[i].startDrag -= AssembleController.Instance.StartDrag;
                    uiItems[i].endDrag -= AssembleController.Instance.EndDrag;
                }
            }
            //开启动画
            transform.DOScaleX(0, 0.1f).OnComplete(
                  () =>
                  {
                      // This runs only after the 0.1-second close animation has finished.
                      if (callBack != null)
                      {
                          callBack();
                      }
                  }
                );
        }
    }
}
