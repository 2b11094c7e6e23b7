/*
 * Runs a two-stage operate panel. Btn1 is shown first; clicking it hides Btn1, shows Btn2 and
 * sends bool message 6073 with false. Btn2 toggles an animated scale of its BG child. The slider
 * inside Btn2 sends every raw value as message 6078, with no snapping. InitPanel returns the panel
 * to the Btn1 stage.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DRASALOR.App
{
    public class LNuclearFissionOperatePanel : PhysicsUIBase
    {
        private bool _Btn2Flag = false;
        private Button _Btn1;
        private Button _Btn2;
        private Transform _Btn2Bg;
        private Slider _S;
        
        public override void InitPanel(params object[] objs)
        {
            DOKill(_Btn2Bg);
            _Btn2Flag = false;
            SetScale(_Btn2Bg, Vector3.zero);
            SetSlider(_S, 0);
            SetObjActive(_Btn1, true);
            SetObjActive(_Btn2, false);
        }


        protected override void OnStart()
        {
            _Btn1 = this.GetAssignChildT<Button>("Btn1", true);
            _Btn2 = this.GetAssignChildT<Button>("Btn2", true);
            // The BG child and the slider are looked up only under Btn2, so both stay null if Btn2
            // is missing.
            if (_Btn2)
            {
                _Btn2Bg = _Btn2.transform.GetAssignChild("BG");
                _S = _Btn2.GetComponentInChildren<Slider>(true);
            }

            AddBtnClickEvent(_Btn2, () => {
                _Btn2Flag = !_Btn2Flag;
                DOKill(_Btn2Bg);
                if (_Btn2Flag)
                {
                    SetScale(_Btn2Bg, Vector3.zero);
                    DOScale(_Btn2Bg, 1f, 0.4f, 0).SetEase(Ease.OutBack);
                }
                else
                {
                    DOScale(_Btn2Bg, 0f, 0.4f, 0).SetEase(Ease.InBack);
                }
            });
            AddBtnClickEvent(_Btn1, () => {
                SetObjActive(_Btn1, false);
                SetObjActive(_Btn2, true);
                SendBoolMsg(6073, false);
            });
            // Unlike the fusion panel, this sends each value unchanged, so the receiver sees the
            // full drag.
            AddSliderChangedEvent(_S, (f) => {
                SendFloatMsg(6078, f);
            });
            // The panel starts hidden and waits for an OpenPanel call.
            SetActive(false);
        }
    }
}
