/*
 * Operate panel for the rated voltage lesson. OnStart finds Btn1 and its BG child, wires them and
 * the slider, then hides the panel; InitPanel resets the button and slider each time it opens.
 * Button toggles go out as bool message 6073 and slider changes go out as float message 6078.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DRASALOR.Core;

namespace DRASALOR.App
{
    public class RatedVoltageAndRatedPowerOperatePanel : PhysicsUIBase
    {
        private bool _Btn1Flag = false;
        public Slider slider;
        private Button _Btn1;
        private Transform _Btn1Bg;
        public override void InitPanel(params object[] objs)
        {
            // Kills any pending scale tween before snapping BG to zero, so a running animation
            // cannot regrow it.
            DOKill(_Btn1Bg);
            _Btn1Flag = false;
            SetScale(_Btn1Bg,Vector3.zero);
            SetSlider(slider, 0);
            SetObjActive(_Btn1,true);
        }

        protected override void OnStart()
        {
            _Btn1 = this.GetAssignChildT<Button>("Btn1");
            if (_Btn1)
            {
                _Btn1Bg = _Btn1.transform.GetAssignChild("BG");
            }
            
            AddBtnClickEvent(_Btn1,()=>{
                _Btn1Flag=!_Btn1Flag;

                DOKill(_Btn1Bg);

                if (_Btn1Flag)
                {
                    SetScale(_Btn1Bg,Vector3.zero);
                    DOScale(_Btn1Bg,1,0.4f)?.SetEase(Ease.OutBack);
                }
                else
                {
                    DOScale(_Btn1Bg,0,0.4f)
                        ?.SetEase(Ease.InBack);
                }
                SendBoolMsg(6073, _Btn1Flag);
            });

            AddSliderChangedEvent(slider, f => { SendFloatMsg(6078, f); });
            
            SetActive(false);
        }
    }
}
