using DRASALOR.Core;
using UnityEngine.UI;

namespace DRASALOR.App
{
    /// <summary>
    /// 安培定则操作面板：button 1 turns the wire hand (6073), button 2 the coil hand (6074); the
    /// lesson shows the button of the current demo and hides both while a clip plays.
    /// </summary>
    public class AmpereRuleOperatePanel : PhysicsUIBase
    {
        private Button _Btn1;
        private Button _Btn2;

        public void ShowBtn1()
        {
            SetObjActive(_Btn1, true);
            SetObjActive(_Btn2, false);
        }

        public void ShowBtn2()
        {
            SetObjActive(_Btn1, false);
            SetObjActive(_Btn2, true);
        }

        public void HideBtn()
        {
            SetObjActive(_Btn1, false);
            SetObjActive(_Btn2, false);
        }

        public override void InitPanel(params object[] objs)
        {
            ShowBtn1();
        }

        protected override void OnStart()
        {
            _Btn1 = this.GetAssignChildT<Button>("Btn1", false);
            _Btn2 = this.GetAssignChildT<Button>("Btn2", false);
            AddBtnClickEvent(_Btn1, () => SendBoolMsg(MsgIdAppUI.IS, true));
            AddBtnClickEvent(_Btn2, () => SendBoolMsg(MsgIdAppUI.IIS, true));
            SetActive(false);
        }
    }
}
