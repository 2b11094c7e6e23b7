/*
 * A panel with one toggle button whose BG child pops in and out, plus an OpenBtn and CloseBtn pair
 * that swap with each other. Each click sends a message id, and InitPanel puts everything back to
 * closed.
 */
using UnityEngine;
using UnityEngine.UI;

using DRASALOR.Core;
using DG.Tweening;

namespace DRASALOR.App {
    public class KnowVoltmeterOperatePanel : PhysicsUIBase {
        private bool _Btn1Flag;
        private Button _Btn1;
        private Button _OpenBtn;
        private Button _CloseBtn;
        private Transform _Btn1Bg;

        public override void InitPanel(params object[] objs) {
            // BG tweens are killed before its scale is zeroed, so a running tween cannot undo it.
            DOKill(_Btn1Bg, false);
            _Btn1Flag = false;
            SetScale(_Btn1Bg, Vector3.zero);
            SetObjActive(_Btn1, true);
            SetObjActive(_OpenBtn, true);
            SetObjActive(_CloseBtn, false);
        }

        /**************自定义函数**************/
        protected override void OnStart() {
            _Btn1 = GetAssignChildT<Button>("Btn1");
            // Children are looked up only when Btn1 exists; otherwise they stay null.
            if (_Btn1) {
                _Btn1Bg = _Btn1.transform.GetAssignChild("BG");
                _CloseBtn = _Btn1.transform.GetAssignChildT<Button>("CloseBtn");
                _OpenBtn = _Btn1.transform.GetAssignChildT<Button>("OpenBtn");
            }
            AddBtnClickEvent(_Btn1, () => {
                _Btn1Flag = !_Btn1Flag;
                DOKill(_Btn1Bg, false);
                if (_Btn1Flag) {
                    SetScale(_Btn1Bg, Vector3.zero);
                    // Opening restarts from scale zero, while closing shrinks from the current
                    // scale. The ?. skips the ease when DOScale returns null.
                    DOScale(_Btn1Bg, 1, 0.4f, 0)?.SetEase(Ease.OutBack);
                }
                else {
                    DOScale(_Btn1Bg, 0, 0.4f, 0)?.SetEase(Ease.InBack);
                }
                SendBoolMsg(6073, _Btn1Flag);
            });
            AddBtnClickEvent(_OpenBtn, () => {
                SetObjActive(_OpenBtn, false);
                SetObjActive(_CloseBtn);
                SendMsg(6071);
            });
            AddBtnClickEvent(_CloseBtn, () => {
                SetObjActive(_CloseBtn, false);
                SetObjActive(_OpenBtn);
                SendMsg(6072);
            });
            SetActive(false);
        }
    }
}
