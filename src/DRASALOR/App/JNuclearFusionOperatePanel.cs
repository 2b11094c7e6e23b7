/*
 * Runs a panel with one toggle button and a slider that can only move forward. Clicking Btn1 flips
 * _Btn1Flag and animates the scale of its BG child in or out. Every slider change is snapped with
 * UnityTool.NearestValue over _Arr, is locked to the highest value reached so far in _F, and is
 * sent as message 6079. Releasing the slider sends 6078 with the locked value. InitPanel clears
 * the lock and the toggle.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace DRASALOR.App
{
    public class JNuclearFusionOperatePanel : PhysicsUIBase
    {
        private float[] _Arr = { 0, 0.25f, 1f };
        private bool _Btn1Flag = false;
        private Button _Btn1;
        private Transform _Btn1Bg;
        private Slider _S;
        /// <summary>
        /// Highest snapped value accepted so far. A slider change that snaps to a lower value is
        /// pushed back to this one.
        /// </summary>
        private float _F;
        
        public override void InitPanel(params object[] objs)
        {
            DOKill(_Btn1Bg);
            _Btn1Flag = false;
            // Clearing _F here is the only way the forward-only lock is released.
            _F = 0;
            SetScale(_Btn1Bg, Vector3.zero);
            SetSlider(_S, 0);
            SetObjActive(_Btn1, true);
        }

        protected override void OnStart()
        {
            _Btn1 = this.GetAssignChildT<Button>("Btn1", true);
            if (_Btn1)
            {
                _Btn1Bg = _Btn1.transform.GetAssignChild("BG");
                _S = _Btn1.GetComponentInChildren<Slider>(true);
            }

            AddBtnClickEvent(_Btn1, () => {
                _Btn1Flag = !_Btn1Flag;
                DOKill(_Btn1Bg);
                if (_Btn1Flag)
                {
                    SetScale(_Btn1Bg, Vector3.zero);
                    DOScale(_Btn1Bg, 1f, 0.4f, 0).SetEase(Ease.OutBack);
                }
                else
                {
                    DOScale(_Btn1Bg, 0f, 0.4f, 0).SetEase(Ease.InBack);
                }
            });
            // Example: with _F at 0.25, a drag that snaps lower resets the slider to 0.25. Because
            // _F is above 0, it also opens TipPanel with argument 2, unless TipPanel is already
            // open. A snap to a higher value becomes the new _F.
            AddSliderChangedEvent(_S, (f) => {
                var result = UnityTool.NearestValue(_Arr, f);
                
                //只允许滑到右侧
                if (result > _F)
                {
                    _F = result;
                    _S.value = result;
                }
                else
                {
                    _S.value = _F;
                    if (_F > 0 && result != _F && !HasItBeenOpened(UIPanelName.TipPanel))
                    {
                        OpenUIView(UIPanelName.TipPanel, 2);
                    }
                }
                SendFloatMsg(6079, _S.value);
            });
            // Forcing the value back to _F on release means 6078 always carries the locked value,
            // not the raw drag position.
            AddPointerUpEvent(_S.transform, (e) => {
                _S.value = _F;
                SendFloatMsg(6078, _S.value);
            });
            SetActive(false);
        }
    }
}
