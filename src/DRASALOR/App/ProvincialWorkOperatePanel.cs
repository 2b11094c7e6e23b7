/*
 * Holds two toggle groups and two buttons, each button with a background that pops in and out. The
 * controller calls D1 to D3, E1 to E3 and R to lock or release toggles in the second group, and
 * Show1 and Show2 to show or hide the buttons. A click on a button flips its background between
 * scale 0 and 1 and closes the other, so at most one background is open. OnStart finds the buttons
 * by child name, wires these clicks, and leaves the panel hidden.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.App
{
    /// <summary>
    /// 力的合成与分解_省功 操作面板
    /// </summary>
    public class ProvincialWorkOperatePanel : PhysicsUIBase
    {
        #region 公开变量
        public CToggle[] cs1;
        public CToggle[] cs2;
        /// <summary>
        /// True while button 1's background is open; the two flags are never left true together.
        /// </summary>
        private bool _Btn1Flag;
        private bool _Btn2Flag;
        private Button _Btn1;
        private Button _Btn2;
        private Transform _Btn1Bg;
        private Transform _Btn2Bg;
        #endregion

        #region 公开函数
        /// <summary>
        /// 禁用开关按钮2开关
        /// </summary>
        public void D1()
        {
            // Index 0 is the toggle for F10; the controller locks it while the F10 clip plays, and
            // index 1 and index 2 pair with F20 and F40 the same way.
            cs2[0].SetDisable();
        }

        public void D2()
        {
            cs2[1].SetDisable();
        }

        public void D3()
        {
            cs2[2].SetDisable();
        }


        public void E1()
        {
            // The toggle is turned off before it is enabled, so a released toggle never comes back
            // already selected.
            cs2[0].isOn = false;
            cs2[0].SetEnable();
        }

        public void E2()
        {
            cs2[1].isOn = false;
            cs2[1].SetEnable();
        }

        public void E3()
        {
            cs2[2].isOn = false;
            cs2[2].SetEnable();
        }

        /// <summary>
        /// Clears and enables every toggle in the second group; this runs whenever the hook starts
        /// moving.
        /// </summary>
        public void R()
        {
            cs2.ForEach((i, cs) =>
            {
                cs.IsOn = false;
                cs.SetEnable();
            });
        }

        public void Show1(bool isShow = true)
        {
            SetObjActive(_Btn1, isShow);
        }

        public void Show2(bool isShow = true)
        {
            SetObjActive(_Btn2, isShow);
        }
        #endregion

        #region 公开函数(重写函数)
        /// <summary>
        /// Resets both backgrounds to closed at scale zero and stops their tweens. It turns off
        /// every first-group toggle and runs Init(false) on the second group, and only button 1 is
        /// left visible.
        /// </summary>
        public override void InitPanel(params object[] objs)
        {
            _Btn1Flag = false;
            _Btn2Flag = false;
            _Btn1Bg.DOKill(false);
            _Btn2Bg.DOKill(false);
            cs1.ForEach((i, cs) =>
            {
                cs.IsOn = false;
            });
            cs2.ForEach((i, cs) =>
            {
                cs.Init(false);
            });
            SetScale(_Btn1Bg, Vector3.zero);
            SetScale(_Btn2Bg, Vector3.zero);
            SetObjActive(_Btn1, true);
            SetObjActive(_Btn2, false);
        }

        protected override void OnStart()
        {
            _Btn1 = GetAssignChildT<Button>("Btn1", true);
            _Btn2 = GetAssignChildT<Button>("Btn2", true);
            if (_Btn1)
                _Btn1Bg = _Btn1.transform.GetAssignChild("BG");
            if (_Btn2)
                _Btn2Bg = _Btn2.transform.GetAssignChild("BG");
            AddBtnClickEvent(_Btn1, () =>
            {
                _Btn1Flag = !_Btn1Flag;
                // The tween is killed first, so quick repeated clicks start from the current scale
                // instead of stacking tweens.
                _Btn1Bg.DOKill(false);
                if (_Btn1Flag)
                {
                    SetScale(_Btn1Bg, Vector3.zero);
                    DOScale(_Btn1Bg, 1, 0.4f, 0)?.SetEase(Ease.OutBack);
                    // Opening background 1 closes background 2 if it was open.
                    if (_Btn2Flag)
                    {
                        _Btn2Flag = false;
                        _Btn2Bg.DOKill(false);
                        DOScale(_Btn2Bg, 0, 0.4f, 0)?.SetEase(Ease.InBack);
                    }
                }
                else
                    DOScale(_Btn1Bg, 0, 0.4f, 0)?.SetEase(Ease.InBack);
            });
            AddBtnClickEvent(_Btn2, () =>
            {
                _Btn2Flag = !_Btn2Flag;
                _Btn2Bg.DOKill(false);
                if (_Btn2Flag)
                {
                    SetScale(_Btn2Bg, Vector3.zero);
                    DOScale(_Btn2Bg, 1, 0.4f, 0)?.SetEase(Ease.OutBack);
                    if (_Btn1Flag)
                    {
                        _Btn1Flag = false;
                        _Btn1Bg.DOKill(false);
                        DOScale(_Btn1Bg, 0, 0.4f, 0)?.SetEase(Ease.InBack);
                    }
                }
                else
                    DOScale(_Btn2Bg, 0, 0.4f, 0)?.SetEase(Ease.InBack);
            });
            // The panel starts hidden; the controller opens it from ClickApp.
            SetActive(false);
        }
        #endregion
    }
}
