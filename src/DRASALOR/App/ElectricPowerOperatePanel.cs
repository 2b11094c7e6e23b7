/*
 * Operate panel with two mutually exclusive toggle buttons and two open/close button pairs, each
 * reporting its state through SendBoolMsg. OnStart looks up the children under Btn1 and Btn2,
 * wires the click handlers and hides the panel. InitPanel later clears both flags, kills and
 * collapses the BG tweens, and shows the open button of each pair. Turning one toggle on pops its
 * BG in and shrinks the other's BG away.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine.UI;

namespace DRASALOR.App
{
    public class ElectricPowerOperatePanel : PhysicsUIBase
    {
        bool _Btn1Flag;
        bool _Btn2Flag;
        Button _Btn1;
        Button _Btn2;
        Button _OpenBtn1;
        Button _CloseBtn1;
        Button _OpenBtn2;
        Button _CloseBtn2;
        UnityEngine.Transform _Btn1Bg;
        UnityEngine.Transform _Btn2Bg;

        /// <summary>
        /// Tweens are killed before the scale is set, so an unfinished grow cannot overwrite the
        /// zero scale afterwards.
        /// </summary>
        public override void InitPanel(params object[] objs)
        {
            DOKill(_Btn1Bg, false);
            DOKill(_Btn2Bg, false);

            _Btn1Flag = false;
            _Btn2Flag = false;

            SetScale(_Btn1Bg, UnityEngine.Vector3.zero);
            SetScale(_Btn2Bg, UnityEngine.Vector3.zero);

            SetObjActive(_Btn1, true);
            SetObjActive(_Btn2, true);
            SetObjActive(_OpenBtn2, true);
            SetObjActive(_CloseBtn2, false);
            SetObjActive(_OpenBtn1, true);
            SetObjActive(_CloseBtn1, false);
        }

        protected override void OnStart()
        {
            _Btn1 = GetAssignChildT<Button>("Btn1", true);
            _Btn2 = GetAssignChildT<Button>("Btn2", true);
            // If Btn1 or Btn2 is not found, its BG and open/close fields stay null.
            if (_Btn1)
            {
                _Btn1Bg = _Btn1.transform.GetAssignChild("BG");
                _CloseBtn1 = _Btn1.transform.GetAssignChildT<Button>("CloseBtn", true);
                _OpenBtn1 = _Btn1.transform.GetAssignChildT<Button>("OpenBtn", true);
            }
            if (_Btn2)
            {
                _Btn2Bg = _Btn2.transform.GetAssignChild("BG");
                _CloseBtn2 = _Btn2.transform.GetAssignChildT<Button>("CloseBtn", true);
                _OpenBtn2 = _Btn2.transform.GetAssignChildT<Button>("OpenBtn", true);
            }

            // DOKill comes first so a half-finished grow or shrink does not fight the new tween.
            // When switching on, the scale is reset to zero so the OutBack pop always starts from
            // nothing. If Btn2 was on, it is switched off and shrunk, but only 6073 is sent,
            // carrying Btn1's new value.
            AddBtnClickEvent(_Btn1, () =>
            {
                _Btn1Flag = !_Btn1Flag;
                DOKill(_Btn1Bg, false);
                if (_Btn1Flag)
                {
                    SetScale(_Btn1Bg, UnityEngine.Vector3.zero);
                    DOScale(_Btn1Bg, 1f, 0.4f).SetEase(Ease.OutBack);
                    if (_Btn2Flag)
                    {
                        _Btn2Flag = false;
                        DOKill(_Btn2Bg, false);
                        DOScale(_Btn2Bg, 0f, 0.4f).SetEase(Ease.InBack);
                    }
                }
                else
                {
                    DOScale(_Btn1Bg, 0f, 0.4f).SetEase(Ease.InBack);
                }

                SendBoolMsg(6073, _Btn1Flag);
            });

            // Same as Btn1 with the roles swapped; only 6074 is sent, even when Btn1 is switched
            // off here.
            AddBtnClickEvent(_Btn2, () =>
            {
                _Btn2Flag = !_Btn2Flag;
                DOKill(_Btn2Bg, false);
                if (_Btn2Flag)
                {
                    SetScale(_Btn2Bg, UnityEngine.Vector3.zero);
                    DOScale(_Btn2Bg, 1f, 0.4f).SetEase(Ease.OutBack);
                    if (_Btn1Flag)
                    {
                        _Btn1Flag = false;
                        DOKill(_Btn1Bg, false);
                        DOScale(_Btn1Bg, 0f, 0.4f).SetEase(Ease.InBack);
                    }
                }
                else
                {
                    DOScale(_Btn2Bg, 0f, 0.4f).SetEase(Ease.InBack);
                }

                SendBoolMsg(6074, _Btn2Flag);
            });

            // Each pair keeps exactly one of its two buttons visible. Opening sends 6078 true and
            // closing sends 6078 false; the second pair does the same under 6079.
            AddBtnClickEvent(_OpenBtn1, () =>
            {
                SetObjActive(_CloseBtn1, true);
                SetObjActive(_OpenBtn1, false);
                SendBoolMsg(6078, true);
            });
            AddBtnClickEvent(_CloseBtn1, () =>
            {
                SetObjActive(_OpenBtn1, true);
                SetObjActive(_CloseBtn1, false);
                SendBoolMsg(6078, false);
            });

            AddBtnClickEvent(_OpenBtn2, () =>
            {
                SetObjActive(_CloseBtn2, true);
                SetObjActive(_OpenBtn2, false);
                SendBoolMsg(6079, true);
            });
            AddBtnClickEvent(_CloseBtn2, () =>
            {
                SetObjActive(_OpenBtn2, true);
                SetObjActive(_CloseBtn2, false);
                SendBoolMsg(6079, false);
            });

            // The panel starts hidden and is shown when it is opened.
            SetActive(false);
        }
    }
}
