/*
 * Operation panel for the relay setup. Btn1 toggles its BG child in and out and broadcasts the
 * flag. OpenBtn and CloseBtn each hide the whole Btn1 and send their own message, and Btn1 stays
 * hidden until EnableBtn is called. The Enable and Disable methods switch whether each button
 * accepts clicks, so one direction can be turned off while the other stays usable.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using DRASALOR.Core;

namespace DRASALOR.App
{
    /// <summary>
    /// 电磁继电器物理实验操作面板脚本。
    /// </summary>
    public class ElectromagneticRelayOperatePanel : PhysicsUIBase
    {
        #region 私有字段
        /// <summary>
        /// 按钮1的状态
        /// ture:展开
        /// false:收起
        /// </summary>
        private bool _Btn1Flag = false;

        /// <summary>
        /// 按钮1对象
        /// </summary>
        private Button _Btn1;

        /// <summary>
        /// 打开按钮
        /// </summary>
        private Button _OpenBtn;

        /// <summary>
        /// 关闭按钮
        /// </summary>
        private Button _CloseBtn;

        /// <summary>
        /// 按钮1底图的位置
        /// </summary>
        private Transform _Btn1Bg;
        #endregion

        #region 公开方法
        public void EnableJia()
        {
            SetInteractable(_OpenBtn, true);
        }

        public void EnableJian()
        {
            SetInteractable(_CloseBtn, true);
        }

        public void DisableJia()
        {
            SetInteractable(_OpenBtn, false);
        }

        public void DisableJian()
        {
            SetInteractable(_CloseBtn, false);
        }

        /// <summary>
        /// Shows Btn1 again after the Open or Close handler has hidden it on click.
        /// </summary>
        public void EnableBtn()
        {
            SetObjActive(_Btn1, true);
        }

        /// <summary>
        /// Resets the panel to collapsed with both buttons clickable. The BG tween is killed before
        /// its scale is zeroed, so a running tween cannot overwrite it.
        /// </summary>
        public override void InitPanel(params object[] objs)
        {
            _Btn1Flag = false;
            SetObjActive(_Btn1, true);
            SetInteractable(_OpenBtn, true);
            SetInteractable(_CloseBtn, true);
            DOKill(_Btn1Bg);
            SetScale(_Btn1Bg, Vector3.zero);
        }
        #endregion

        #region 重写方法
        protected override void OnStart()
        {
            _Btn1 = this.GetAssignChildT<Button>("Btn1");
            if (_Btn1)
            {
                _Btn1Bg = _Btn1.transform.GetAssignChild("BG");

                _CloseBtn = _Btn1.transform.GetAssignChildT<Button>("CloseBtn");
                _OpenBtn = _Btn1.transform.GetAssignChildT<Button>("OpenBtn");
            }
            AddBtnClickEvent(_Btn1, () =>
            {
                // The flag flips before the tween, so the broadcast value is the new state.
                _Btn1Flag = !_Btn1Flag;
                DOKill(_Btn1Bg);
                if (_Btn1Flag)
                {
                    SetScale(_Btn1Bg, Vector3.zero);
                    DOScale(_Btn1Bg, 1, 0.4f)?.SetEase(Ease.OutBack);
                }
                else
                {
                    DOScale(_Btn1Bg, 0, 0.4f)?.SetEase(Ease.InBack);
                }
                SendBoolMsg(DRASALOR.Core.MsgId._6073ici_BtnSwitch, _Btn1Flag);
            });
            AddBtnClickEvent(_OpenBtn, () =>
            {
                // Hiding Btn1 blocks further clicks on either direction until EnableBtn shows it
                // again.
                SetObjActive(_Btn1, false);
                SendMsg(DRASALOR.Core.MsgId._6071iou_BtnOpen);
            });
            AddBtnClickEvent(_CloseBtn, () =>
            {
                SetObjActive(_Btn1, false);
                SendMsg(DRASALOR.Core.MsgId._6072ici_BtnClose);
            });
            SetActive(false);
        }
        #endregion
    }
}
