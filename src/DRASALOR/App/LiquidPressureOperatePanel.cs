/*
 * Runs a three-button panel whose third button toggles a background and holds a slider, reporting
 * slider changes as message 6078. Show1 to Show3 let outside code reveal single buttons. Buttons 1
 * and 2 hide all three, rewind the slider to 0 and only then send their bool message. InitPanel
 * starts with button 1 hidden and the background open.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DRASALOR.App
{
    public class LiquidPressureOperatePanel : PhysicsUIBase
    {
        /// <summary>
        /// 启动结束按钮
        /// </summary>
        private Button _Btn1;

        private Button _Btn2;

        private Button _Btn3;

        /// <summary>
        /// 启动结束按钮背景
        /// </summary>
        private Transform _Btn3Bg;

        private Slider _S;


        /// <summary>
        /// Starts true, matching _Btn3Bg at full scale after InitPanel. Each click on _Btn3 flips
        /// it and tweens the background to match.
        /// </summary>
        private bool _Btn3Flag = true;

        public void Show1()
        {
            SetObjActive(_Btn1, true);
        }

        public void Show2()
        {
            SetObjActive(_Btn2, true);
        }

        public void Show3()
        {
            SetObjActive(_Btn3, true);
        }

        public override void InitPanel(params object[] objs)
        {
            DOKill(_S);
            DOKill(_Btn3Bg);
            _Btn3Flag = true;
            SetScale(_Btn3Bg, Vector3.one);
            SetSlider(_S, 0);

            SetObjActive(_Btn1, false);
            SetObjActive(_Btn2, true);
            SetObjActive(_Btn3, true);
        }


        /// <summary>
        /// The base close runs first, then any slider rewind still in progress is stopped.
        /// </summary>
        public override void ClosePanel(params object[] objs)
        {
            base.ClosePanel(objs);
            DOKill(_S);
        }

        protected override void OnStart()
        {
            _Btn1 = this.GetAssignChildT<Button>("Btn1");
            _Btn2 = this.GetAssignChildT<Button>("Btn2");
            _Btn3 = this.GetAssignChildT<Button>("Btn3");
            if (_Btn3)
            {
                _Btn3Bg = _Btn3.transform.GetAssignChild("BG");
                _S = _Btn3.GetComponentInChildren<Slider>(true);
            }

            AddBtnClickEvent(_Btn3, () =>
            {
                _Btn3Flag = !_Btn3Flag;
                DOKill(_Btn3Bg);
                if (_Btn3Flag)
                {
                    SetScale(_Btn3Bg, Vector3.zero);
                    var tweener = DOScale(_Btn3Bg, 1f, 0.4f);
                    tweener?.SetEase(Ease.OutBack);
                }
                else
                {
                    var tweener = DOScale(_Btn3Bg, 0, 0.4f);
                    tweener?.SetEase(Ease.InBack);
                }
            });
            AddBtnClickEvent(_Btn1, () =>
            {
                SetObjActive(_Btn1, false);
                SetObjActive(_Btn2, false);
                SetObjActive(_Btn3, false);
                // The rewind lasts 2.5 seconds per unit of slider value: 0.4 takes 1 second, and a
                // value of 0 gives a zero-length tween. Message 6073 goes out only once the value
                // reaches 0.
                _S.DOValue(0, _S.value * 2.5f)?.SetEase(Ease.Linear)?.OnComplete(() =>
                {
                    SendBoolMsg(6073, false);
                });
            });
            AddBtnClickEvent(_Btn2, () =>
            {
                SetObjActive(_Btn1, false);
                SetObjActive(_Btn2, false);
                SetObjActive(_Btn3, false);
                _S.DOValue(0, _S.value * 2.5f)?.SetEase(Ease.Linear)?.OnComplete(() =>
                {
                    SendBoolMsg(6074, false);
                });
            });
            // Each slider value change is sent on as float message 6078.
            AddSliderChangedEvent(_S, f => { SendFloatMsg(6078, f); });
            SetActive(false);
        }
    }
}
