/*****************************************************************************
// File Name :	LiquidPressureAndFlowRateOperatePanel.cs
// Date :		2023.02.28
// Description :__物理OPanel__
*****************************************************************************/
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using DRASALOR.Core;
namespace DRASALOR.App
{
    /// <summary>
    /// Operate panel with a slider and a toggle button. Each click on Btn1 flips _Btn1Flag and
    /// grows or shrinks its BG child. InitPanel returns the slider, the flag and BG to their off
    /// state. OnStart finds Btn1 and BG by child name, registers the click handler and hides the
    /// panel.
    /// </summary>
    public class LiquidPressureAndFlowRateOperatePanel : PhysicsUIBase
    {
        public Slider slider;	//斜面滑块
        bool _Btn1Flag;	//按钮1状态
        Button _Btn1;	//按钮1
        Transform _Btn1Bg;	//按钮1背景
        public override void InitPanel(params object[] objs)
        {
            // Stops any running BG tween so that it cannot overwrite the zero scale set below.
            DOKill(_Btn1Bg);
            if (slider)
                slider.value = 0;
            _Btn1Flag = false;
            // With BG at zero and the flag false, the next click grows BG from nothing.
            SetScale(_Btn1Bg, Vector3.zero);
            SetObjActive(_Btn1, true);
        }
        protected override void OnStart()
        {
            _Btn1= GetAssignChildT<Button>("Btn1");
            if(_Btn1)
                _Btn1Bg = _Btn1.transform.GetAssignChild("BG");
            AddBtnClickEvent(_Btn1, () =>
            {
                _Btn1Flag = !_Btn1Flag;
                // Killing first lets a quick second click reverse a tween already running: on
                // grows BG from zero to 1 with OutBack, and off shrinks it from its current scale
                // to 0 with InBack.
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
            });
            // The panel starts hidden until it is opened from outside.
            SetActive(false);
        }
    }
}
