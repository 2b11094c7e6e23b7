/*
 * Runs a panel of three toggle buttons where at most one is on at a time. Turning one on grows its
 * background with a bouncing tween, shrinks any other background that is on, and sends a boolean
 * message carrying the clicked button's id. Each toggle also holds a pair of open and close child
 * buttons that only swap which of the two is visible. OnStart finds the children, wires the
 * handlers and hides the panel. InitPanel puts every flag, tween and visibility back to the off
 * state, using the fields OnStart fills.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Image = UnityEngine.UI.Image;

namespace DRASALOR.App
{
    public class SeriesAndParallelOperatePanel : PhysicsUIBase
    {
        /// <summary>
        /// True while the matching background is shown or growing; the click handlers keep at most
        /// one of the three flags true.
        /// </summary>
        private bool _Btn1Flag;
        
        private bool _Btn2Flag;
        
        private bool _Btn3Flag;
        
        /// <summary>
        /// Found by child name in OnStart; each one's BG, OpenBtn and CloseBtn children are looked
        /// up under it.
        /// </summary>
        private Button _Btn1;
        
        private Button _Btn2;
       
        private Button _Btn3;
        
        
        
        /// <summary>
        /// In each pair exactly one button is active, with the open button active after InitPanel.
        /// </summary>
        private Button _Btn1_OpenBtn;
        
        private Button _Btn1_CloseBtn;
        
        private Button _Btn2_OpenBtn;
        
        private Button _Btn2_CloseBtn;
        
        private Button _Btn3_OpenBtn;
        
        private Button _Btn3_CloseBtn;
        
        /// <summary>
        /// Scaled to zero when its toggle is off and to one when it is on.
        /// </summary>
        private Transform _Btn1Bg;
        
        private Transform _Btn2Bg;
        
        private Transform _Btn3Bg;
        
        
        /// <summary>
        /// Ignores objs. Tweens are killed before the scale is zeroed so that a running tween
        /// cannot go on changing the scale after the reset.
        /// </summary>
        public override void InitPanel(params object[] objs)
        {
            _Btn1Flag = false;
            _Btn2Flag = false;
            _Btn3Flag = false;
            DOKill(_Btn1Bg);
            DOKill(_Btn2Bg);
            DOKill(_Btn3Bg);
            SetScale(_Btn1Bg, Vector3.zero);
            SetScale(_Btn2Bg, Vector3.zero);
            SetScale(_Btn3Bg, Vector3.zero);
            SetObjActive(_Btn1_OpenBtn, true);
            SetObjActive(_Btn1_CloseBtn, false);
            SetObjActive(_Btn2_OpenBtn, true);
            SetObjActive(_Btn2_CloseBtn, false);
            SetObjActive(_Btn3_OpenBtn, true);
            SetObjActive(_Btn3_CloseBtn, false);
            SetObjActive(_Btn1, true);
            SetObjActive(_Btn2, true);
            SetObjActive(_Btn3, true);
        }
        protected override void OnStart()
        {
            _Btn1 = GetAssignChildT<Button>("Btn1", true);
            _Btn2 = GetAssignChildT<Button>("Btn2", true);
            _Btn3 = GetAssignChildT<Button>("Btn3", true);
            // The child lookups run only when the parent button was found; otherwise these fields
            // stay unset.
            if (_Btn1)
            {
                _Btn1Bg = _Btn1.transform.GetAssignChild("BG");
                _Btn1_CloseBtn= _Btn1.transform.GetAssignChildT<Button>("CloseBtn",true);
                _Btn1_OpenBtn= _Btn1.transform.GetAssignChildT<Button>("OpenBtn",true);
            }
            if (_Btn2)
            {
                _Btn2Bg = _Btn2.transform.GetAssignChild("BG");
                _Btn2_CloseBtn= _Btn2.transform.GetAssignChildT<Button>("CloseBtn",true);
                _Btn2_OpenBtn= _Btn2.transform.GetAssignChildT<Button>("OpenBtn",true);
            }
            if (_Btn3)
            {
                _Btn3Bg = _Btn3.transform.GetAssignChild("BG");
                _Btn3_CloseBtn= _Btn3.transform.GetAssignChildT<Button>("CloseBtn",true);
                _Btn3_OpenBtn= _Btn3.transform.GetAssignChildT<Button>("OpenBtn",true);
            }
            // DOKill runs before the new tween so that a shrink or grow still in progress does not
            // fight it. When turned on, the background snaps to zero and grows to 1 over 0.4 s
            // with an overshooting ease. When turned off, it shrinks from its current scale. For
            // example, clicking Btn1 while Btn3 is on sets _Btn1Flag true and _Btn3Flag false,
            // shrinks Btn3's background, and sends 6073 with true; no message goes out with 6075.
            AddBtnClickEvent(_Btn1, () =>
            {
                _Btn1Flag = !_Btn1Flag;
                DOKill(_Btn1Bg);
                if (_Btn1Flag)
                {
                    SetScale(_Btn1Bg, Vector3.zero);
                    // The null-conditional skips setting the ease when DOScale returns no tween.
                    DOScale(_Btn1Bg, 1f, 0.4f)?.SetEase(Ease.OutBack);
                    if (_Btn2Flag)
                    {
                        _Btn2Flag = false;
                        DOKill(_Btn2Bg);
                        // Only the clicked button's message is sent; a toggle switched off here
                        // sends none of its own.
                        DOScale(_Btn2Bg, 0f, 0.4f)?.SetEase(Ease.InBack);
                    }
                    if (_Btn3Flag)
                    {
                        _Btn3Flag = false;
                        DOKill(_Btn3Bg);
                        DOScale(_Btn3Bg, 0f, 0.4f)?.SetEase(Ease.InBack);
                    }
                }
                else
                {
                    DOScale(_Btn1Bg, 0f, 0.4f)?.SetEase(Ease.InBack);
                }
                // The message carries the flag's new value, so the receiver sees true on turning
                // on and false on turning off.
                SendBoolMsg(6073, _Btn1Flag);
            });
            // Works the same way as the Btn1 handler, but clears Btn1 and Btn3 and sends id 6074.
            AddBtnClickEvent(_Btn2, () =>
            {
                _Btn2Flag = !_Btn2Flag;
                DOKill(_Btn2Bg);
                if (_Btn2Flag)
                {
                    SetScale(_Btn2Bg, Vector3.zero);
                    DOScale(_Btn2Bg, 1f, 0.4f)?.SetEase(Ease.OutBack);
                    if (_Btn1Flag)
                    {
                        _Btn1Flag = false;
                        DOKill(_Btn1Bg);
                        DOScale(_Btn1Bg, 0f, 0.4f)?.SetEase(Ease.InBack);
                    }
                    if (_Btn3Flag)
                    {
                        _Btn3Flag = false;
                        DOKill(_Btn3Bg);
                        DOScale(_Btn3Bg, 0f, 0.4f)?.SetEase(Ease.InBack);
                    }
                }
                else
                {
                    DOScale(_Btn2Bg, 0f, 0.4f)?.SetEase(Ease.InBack);
                }
                SendBoolMsg(6074, _Btn2Flag);
            });
            // Works the same way as the Btn1 handler, but clears Btn1 and Btn2 and sends id 6075.
            AddBtnClickEvent(_Btn3, () =>
            {
                _Btn3Flag = !_Btn3Flag;
                DOKill(_Btn3Bg);
                if (_Btn3Flag)
                {
                    SetScale(_Btn3Bg, Vector3.zero);
                    DOScale(_Btn3Bg, 1f, 0.4f)?.SetEase(Ease.OutBack);
                    if (_Btn1Flag)
                    {
                        _Btn1Flag = false;
                        DOKill(_Btn1Bg);
                        DOScale(_Btn1Bg, 0f, 0.4f)?.SetEase(Ease.InBack);
                    }
                    if (_Btn2Flag)
                    {
                        _Btn2Flag = false;
                        DOKill(_Btn2Bg);
                        DOScale(_Btn2Bg, 0f, 0.4f)?.SetEase(Ease.InBack);
                    }
                }
                else
                {
                    DOScale(_Btn3Bg, 0f, 0.4f)?.SetEase(Ease.InBack);
                }
                SendBoolMsg(6075, _Btn3Flag);
            });
            // The open and close pairs only swap their own visibility; they leave the toggle
            // flags, tweens and messages untouched.
            AddBtnClickEvent(_Btn1_OpenBtn, () =>
            {
                SetObjActive(_Btn1_CloseBtn, true);
                SetObjActive(_Btn1_OpenBtn, false);
            });
            AddBtnClickEvent(_Btn1_CloseBtn, () =>
            {
                SetObjActive(_Btn1_CloseBtn, false);
                SetObjActive(_Btn1_OpenBtn, true);
            });
            AddBtnClickEvent(_Btn2_OpenBtn, () =>
            {
                SetObjActive(_Btn2_CloseBtn, true);
                SetObjActive(_Btn2_OpenBtn, false);
            });
            AddBtnClickEvent(_Btn2_CloseBtn, () =>
            {
                SetObjActive(_Btn2_CloseBtn, false);
                SetObjActive(_Btn2_OpenBtn, true);
            });
            AddBtnClickEvent(_Btn3_OpenBtn, () =>
            {
                SetObjActive(_Btn3_CloseBtn, true);
                SetObjActive(_Btn3_OpenBtn, false);
            });
            AddBtnClickEvent(_Btn3_CloseBtn, () =>
            {
                SetObjActive(_Btn3_CloseBtn, false);
                SetObjActive(_Btn3_OpenBtn, true);
            });
            
            // The panel stays hidden once its handlers are wired, until something else shows it.
            SetActive(false);
        }
    }
}
