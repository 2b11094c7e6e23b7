/*
 * Runs a slider from 0 to 1 at a steady rate over time seconds, pauses the run while the user
 * holds the slider and resumes it from the released position, and toggles a button's background
 * with a scale animation. OnStart wires the button, pointer and slider events and hides the panel;
 * InitPanel then restarts the run from zero. Button state goes out as bool message 6073 and slider
 * changes go out as float message 6078.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DRASALOR.Core;

namespace DRASALOR.App
{
    public class JouleLawOperatePanel : PhysicsUIBase
    {
        public float time = 180;
        public Slider slider;
        private bool _Btn1Flag = false;
        private Button _Btn1;
        private Transform _Btn1Bg;

        /// <summary>
        /// The running fill tween. It is killed before any new one starts so two tweens never write
        /// Value at once.
        /// </summary>
        private Tweener _VT;
        private float _Value;
        public float Value
        {
            get { return _Value; }
            set { 
                _Value = value;
                slider.value = _Value;
            }
        }

        public override void InitPanel(params object[] objs)
        {
            _VT?.Kill();
            Value = 0;
            
            DOKill(_Btn1Bg);
            _Btn1Flag = false;
            SetScale(_Btn1Bg,Vector3.zero);
            SetObjActive(_Btn1,true);

            _VT = DOTween.To(() => Value,
                    v => Value = v,
                    1,
                    time)
                ?.SetEase(Ease.Linear);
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
                        DOScale(_Btn1Bg,1,0.4f)
                            ?.SetEase(Ease.OutBack);
                    }
                    else
                    {
                        DOScale(_Btn1Bg,0,0.4f)
                            ?.SetEase(Ease.InBack);
                    }
                    SendBoolMsg(6073, _Btn1Flag);
                });
            
            // Stops the tween so it does not pull the handle away while the user drags.
            AddPointerDownEvent(slider.transform,(e)=>{
                Value = slider.value;

                _VT?.Kill();
            });
            // Resumes at the same speed by scaling the duration to what is left: with time 180 and
            // a release at 0.25, the tween runs for 135 seconds.
            AddPointerUpEvent(slider.transform,(e)=>{
                Value = slider.value;
                _VT = DOTween.To(() => Value,
                        v => Value = v,
                        1,
                        (1-slider.value)*time)
                    ?.SetEase(Ease.Linear);
  
            });

            AddSliderChangedEvent(slider, f => { SendFloatMsg(6078, f); });
            
            SetActive(false);
        }
    }
}
