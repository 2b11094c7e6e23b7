/*
 * Runs a collapsible operation panel. Clicking Btn1 flips a flag, animates its BG child open or
 * shut and broadcasts the new flag. OpenBtn and CloseBtn are found under Btn1 and swap visibility,
 * so only one shows at a time, and each sends its own message. OnStart wires the three click
 * handlers and then hides the panel. InitPanel later returns it to the collapsed state with
 * OpenBtn visible.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DRASALOR.Core;

namespace DRASALOR.App
{
    /// <summary>
    /// 电磁感应物理实验操作面板脚本。
    /// </summary>
    public class ElectromagneticInductionOperatePanel : PhysicsUIBase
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
        public override void InitPanel(params object[] objs)
        {
            // Running tweens are killed first so that a half-finished expand or collapse cannot
            // override the zero scale set just below.
            DOKill(_Btn1Bg);
            _Btn1Flag = false;
            SetScale(_Btn1Bg, Vector3.zero);
            SetObjActive(_Btn1, true);
            SetObjActive(_OpenBtn, true);
            SetObjActive(_CloseBtn, false);
        }
        #endregion

        #region 重写方法
        protected override void OnStart()
        {
            _Btn1 = this.GetAssignChildT<Button>("Btn1");
            if (_Btn1)
            {
                // Children are looked up only under Btn1, so if Btn1 is missing the background and
                // both buttons stay null.
                _Btn1Bg = _Btn1.transform.GetAssignChild("BG");

                _CloseBtn = _Btn1.transform.GetAssignChildT<Button>("CloseBtn");
                _OpenBtn = _Btn1.transform.GetAssignChildT<Button>("OpenBtn");
            }
            AddBtnClickEvent(_Btn1, () =>
            {
                // The flag flips before the tween starts, so the broadcast value matches the new
                // state: true after expanding, false after collapsing.
                _Btn1Flag = !_Btn1Flag;
                DOKill(_Btn1Bg);
                // Expanding restarts from zero scale and overshoots (OutBack) to 1 over 0.4 s,
                // while collapsing shrinks to 0 with InBack over the same time.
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
                SetObjActive(_CloseBtn, true);
                SetObjActive(_OpenBtn, false);
                SendMsg(DRASALOR.Core.MsgId._6071iou_BtnOpen);
            });
            AddBtnClickEvent(_CloseBtn, () =>
            {
                SetObjActive(_OpenBtn, true);
                SetObjActive(_CloseBtn, false);
                SendMsg(DRASALOR.Core.MsgId._6072ici_BtnClose);
            });
            SetActive(false);
        }
        #endregion
    }
}
