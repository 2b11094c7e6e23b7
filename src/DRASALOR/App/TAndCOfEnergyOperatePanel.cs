/*
 * Holds a circular slider and a toggle button, Btn1, whose BG child scales in and out. OnStart
 * finds the button and BG, wires the toggle and hides the panel; InitPanel resets the toggle to
 * closed with BG at scale zero and reinitialises the slider.
 */
using DRASALOR.Core;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.App
{
    public class TAndCOfEnergyOperatePanel : PhysicsUIBase
    {
        public CircleClickSlider slider;
        /// <summary>
        /// 转的展开按钮
        /// </summary>
        private bool _Btn1Flag;
        /// <summary>
        /// 转的展开按钮
        /// </summary>
        private Button _Btn1;
        /// <summary>
        /// 转的展开按钮的左边的背景
        /// </summary>
        Transform _Btn1Bg;

        #region 初始化
        public override void InitPanel(params object[] objs)
        {
            DOKill(_Btn1Bg);
            _Btn1Flag = false;
            SetScale(_Btn1Bg, Vector3.zero);
            slider.Init();
            SetObjActive(_Btn1);
        }

        protected override void OnStart()
        {

            _Btn1 = this.GetAssignChildT<Button>("Btn1");
            if (_Btn1)
            {
                _Btn1Bg = _Btn1.transform.GetAssignChild("BG");
            }

            AddBtnClickEvent(_Btn1, () =>
            {
               
                // Killing the running tween first lets a quick second tap reverse a half-finished
                // scale.
                _Btn1Flag = !_Btn1Flag;
                DOKill(_Btn1Bg);
                if (_Btn1Flag)
                {
                    // Opening always restarts from zero before growing to 1 over 0.4 seconds.
                    SetScale(_Btn1Bg, Vector3.zero);
                    DOScale(_Btn1Bg, 1f, 0.4f)?.SetEase(Ease.OutBack);
                }
                else
                {
                    DOScale(_Btn1Bg, 0f, 0.4f)?.SetEase(Ease.InBack);
                }
            });
            SetActive(false);
        }
        #endregion

    }
}
