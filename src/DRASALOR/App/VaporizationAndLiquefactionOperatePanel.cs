/*
 * Shows and hides the two buttons of the vaporization operate panel. The controller reveals each
 * button from its clip-end callbacks, and a click on either hides both and sends a bool message,
 * so only one action can be taken until the next clip finishes.
 */
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.App
{
    public class VaporizationAndLiquefactionOperatePanel : PhysicsUIBase
    {
        private Button _Btn1;
        private Button _Btn2;

        public override void InitPanel(params object[] objs)
        {
            SetObjActive(_Btn1, false);
            SetObjActive(_Btn2, false);
        }

        public void Btn1(bool isShow = true)
        {
            SetObjActive(_Btn1, isShow);
        }

        public void Btn2(bool isShow = true)
        {
            SetObjActive(_Btn2, isShow);
        }

        protected override void OnStart()
        {
            _Btn1 = this.GetAssignChildT<Button>("Btn1");
            _Btn2 = this.GetAssignChildT<Button>("Btn2");

            AddBtnClickEvent(_Btn1, () =>
            {
                SetObjActive(_Btn1, false);
                SetObjActive(_Btn2, false);
                this.SendBoolMsg(UIMsg.VaporizationAndLiquefactionController_app3, true);
            });
            AddBtnClickEvent(_Btn2, () =>
            {
                SetObjActive(_Btn1, false);
                SetObjActive(_Btn2, false);
                this.SendBoolMsg(UIMsg.VaporizationAndLiquefactionController_app4, true);
            });
            // Keeps the panel hidden from startup until it is opened.
            SetActive(false);
        }
    }
}
