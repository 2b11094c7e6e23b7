/*****************************************************************************
// File Name :  CompareHeatOperatePanel.cs
// Version :    1.0.0
// Date :       2023.02.08
// Description :物理 - 物理 -  物理操作页面
*****************************************************************************/
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using DRASALOR.Core;
namespace DRASALOR.App
{
    /// <summary>
    /// Operate panel with two choice buttons. Clicking either one hides both and sends its own
    /// message, 6078 for btn1 and 6079 for btn2, so only one choice goes out until Show1/Show2 or
    /// InitPanel enable the buttons again. OnStart registers both handlers and hides the panel.
    /// </summary>
    public class CompareHeatOperatePanel : PhysicsUIBase
    {
        [Core.Foldout("OperatePanel", true)]
        public Button btn1;
        public Button btn2;
        /// <summary>
        /// isShow defaults to true; pass false to hide btn1 alone.
        /// </summary>
        public void Show1(bool isShow = true)
        {
            SetObjActive(btn1, isShow);
        }
        public void Show2(bool isShow = true)
        {
            SetObjActive(btn2, isShow);
        }
        public override void InitPanel(params object[] objs)
        {
            SetObjActive(btn1, true);
            SetObjActive(btn2, true);
        }
        protected override void OnStart()
        {
            AddBtnClickEvent(btn1, () =>
            {
                SetObjActive(btn1, false);
                SetObjActive(btn2, false);
                SendMsg(6078);
            });
            AddBtnClickEvent(btn2, () =>
            {
                SetObjActive(btn1, false);
                SetObjActive(btn2, false);
                SendMsg(6079);
            });
            // The panel starts hidden and is shown from outside, for example by the controller's
            // OpenPanel call.
            SetActive(false);
        }
    }
}
