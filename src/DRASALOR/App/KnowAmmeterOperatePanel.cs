/*
 * Shows a panel whose Btn1 expands or collapses its BG child with a scale tween, and whose Open
 * and Close buttons take turns being visible. Each click sends a numbered message, and Btn1's
 * message carries the new expanded state. OnStart finds the children under Btn1, wires the clicks
 * and hides the panel, and InitPanel returns everything to the collapsed state.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using DRASALOR.Core;

namespace DRASALOR.App{
    public class KnowAmmeterOperatePanel : PhysicsUIBase
    {

        #region PrivateVar

        /// <summary>
        /// True while BG is expanded; it is flipped on each Btn1 click and sent as the payload of
        /// message 6073.
        /// </summary>
        private bool _Btn1Flag;
        private Button _Btn1;
        private Button _OpenBtn;
        private Button _CloseBtn;
        private Transform _Btn1Bg;

        #endregion

        #region PublicFunc

        #endregion

        #region OverrideFunc

        /// <summary>
        /// Kills any running tween before zeroing the scale, so an unfinished expand cannot
        /// overwrite the reset.
        /// </summary>
        public override void InitPanel(params object[] objs)
        {
            DOKill(_Btn1Bg);
            _Btn1Flag = false;
            SetScale(_Btn1Bg, Vector3.zero);
            SetObjActive(_Btn1, true);
            SetObjActive(_OpenBtn, true);
            SetObjActive(_CloseBtn, false);
        }

        protected override void OnStart()
        {
            // The child lookups run only when Btn1 exists; otherwise BG, CloseBtn and OpenBtn stay
            // null.
            _Btn1 = this.GetAssignChildT<Button>("Btn1")!;
            if (_Btn1)
            {
                _Btn1Bg = _Btn1.transform.GetAssignChild("BG");
                _CloseBtn = _Btn1.transform.GetAssignChildT<Button>("CloseBtn")!;
                _OpenBtn = _Btn1.transform.GetAssignChildT<Button>("OpenBtn")!;
            }

            AddBtnClickEvent(_Btn1, () =>
            {
                _Btn1Flag = !_Btn1Flag;
                // Killing the previous tween first lets rapid clicks reverse cleanly instead of
                // two tweens fighting over the scale.
                DOKill(_Btn1Bg);
                if (_Btn1Flag)
                {
                    // Expanding always starts from zero, while collapsing tweens down from
                    // whatever scale BG currently has.
                    SetScale(_Btn1Bg, Vector3.zero);
                    DOScale(_Btn1Bg, 1, 0.4f)?.SetEase(Ease.OutBack);
                }
                else
                {
                    DOScale(_Btn1Bg, 0, 0.4f)?.SetEase(Ease.InBack);
                }
                SendBoolMsg(6073, _Btn1Flag);
            });

            // Open and Close swap visibility, so exactly one of them shows after either click.
            AddBtnClickEvent(_OpenBtn, () =>
            {
                SetObjActive(_OpenBtn, false);
                SetObjActive(_CloseBtn, true);
                SendMsg(6071);
            });

            AddBtnClickEvent(_CloseBtn, () =>
            {
                SetObjActive(_CloseBtn, false);
                SetObjActive(_OpenBtn, true);
                SendMsg(6072);
            });

            // The panel starts hidden until it is opened.
            SetActive(false);
        }

        #endregion


    }

}
