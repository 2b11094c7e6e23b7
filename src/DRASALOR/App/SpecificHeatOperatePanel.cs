/*
 * Advances a slider from 0 to 1 at a constant rate over `time` seconds and reports every slider
 * change as a SpecificHeatControllerChange float message. Pressing the slider stops the run, and
 * releasing it resumes from the released value at the same rate. InitPanel rewinds to 0 and starts
 * over. The panel also has a toggle button that pops a background open or shut and broadcasts
 * UIActive.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace DRASALOR.App
{
    /// <summary>
    /// 比热容 操作UI
    /// </summary>
    public class SpecificHeatOperatePanel : PhysicsUIBase
    {
        /// <summary>
        /// Seconds for a full run from 0 to 1. It also sets the rate used when a run resumes.
        /// </summary>
        public float time = 180;
        public Slider slider;

        #region UI组件
        /// <summary>
        /// Btn1 开关标记
        /// </summary>
        bool _Btn1Flag;

        Button _Btn1;
        Transform _Btn1Bg;

        #endregion

        Tweener _VT;
        float _Value;
        /// <summary>
        /// The tween moves the slider through this setter, which writes slider.value.
        /// </summary>
        public float Value
        {
            get { return _Value; }
            set
            {
                _Value = value;
                slider.value = _Value;
            }
        }

        public override void InitPanel(params object[] objs)
        {
            // The old tween is killed before Value is zeroed so it cannot push the slider forward
            // again.
            _VT?.Kill();
            Value = 0;
            DOKill(_Btn1Bg);
            _Btn1Flag = false;
            SetScale(_Btn1Bg, Vector3.zero);

            SetObjActive(_Btn1, true);
            _VT = DOTween.To(() => Value, v => Value = v, 1, time)?.SetEase(Ease.Linear);
        }

        protected override void OnStart()
        {
            #region 获取固定UI
            _Btn1 = this.GetAssignChildT<Button>("Btn1");
            if (_Btn1)
            {
                _Btn1Bg = _Btn1.transform.GetAssignChild("BG");
            }
            #endregion

            AddBtnClickEvent(_Btn1, () =>
            {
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
                SendBoolMsg(PhysicsClientEvent.UIActive, _Btn1Flag);
            });
            // Stopping the tween on press keeps it from fighting the user's drag.
            AddPointerDownEvent(slider.transform, (PointerEventData e) => 
            {
                Value = slider.value;
                _VT?.Kill();
            });
            AddPointerUpEvent(slider.transform, (PointerEventData e) => 
            {
                Value = slider.value;
                // The duration is the remaining fraction times time. With time 180 and a release
                // at 0.25, the run lasts 135 s, which keeps the rate at 1/180 per second. A
                // release at 1 gives a zero-length run.
                _VT = DOTween.To(() => Value, v => Value = v, 1, (1 - slider.value)* time)?.SetEase(Ease.Linear);
            });
            AddSliderChangedEvent(slider, (float f) => 
            {
                SendFloatMsg(PhysicsClientEvent.SpecificHeatControllerChange, f);
            });
            SetActive(false);
        }
    }
}
