/*
 * Operate panel with a popup selector and a start button. The popup under _Btn1 holds two
 * exclusive choices, L1 and L2, whose images mark which one is selected, and the start button
 * sends the current choice. Every control click sends a message. The choice clicks and the start
 * click also hide both main buttons until ShowBtn is called from outside.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.App
{
    public class TheEffectOfResistanceOperatePanel : PhysicsUIBase
    {
        /// <summary>
        /// Order matters: TheEffectOfResistanceController casts a received byte back to this type,
        /// so maojin is 0, mianbu 1 and muban 2.
        /// </summary>
        public enum SelectObj : byte
        {
            maojin,
            mianbu,
            muban
        }

        /// <summary>
        /// normal marks an unselected choice image; replace marks the selected one.
        /// </summary>
        [Foldout("ShowPanel", true)]
        public Sprite normal;
        public Sprite replace;
        /// <summary>
        /// _Btn1Flag tracks whether the popup BG is open. _IsL1 and _IsL2 are never both true, and
        /// _Select follows them: L1 gives maojin, L2 gives mianbu, and neither gives muban.
        /// </summary>
        bool _Btn1Flag = false;
        bool _IsL1 = false;
        bool _IsL2 = false;
        private Button _Btn1;
        private Button _Btn2;
        private Button _L1;
        private Button _L2;
        private Image _L1Img;
        private Image _L2Img;
        private Transform _Btn1Bg;
        private SelectObj _Select = SelectObj.muban;

        public void ShowBtn()
        {
            SetObjActive(_Btn1, true);
            SetObjActive(_Btn2, true);
        }
 
        /// <summary>
        /// Resets the popup to closed at scale zero, turns both choices off with normal images,
        /// selects muban and shows both buttons.
        /// </summary>
        public override void InitPanel(params object[] objs)
        {
            _Btn1Bg.DOKill();
            _IsL1 = false;
            _IsL2 = false;
            _Btn1Flag = false;
            _Select = SelectObj.muban;
            SetScale(_Btn1Bg, Vector3.zero);
            SetImg(_L1Img, normal);
            SetImg(_L2Img, normal);
            SetObjActive(_Btn1, true);
            SetObjActive(_Btn2, true);
        }

        protected override void OnStart()
        {
            _Btn1 = GetAssignChildT<Button>("xuan");
            _Btn2 = GetAssignChildT<Button>("btn");

            // The popup parts are looked up only under _Btn1; if _Btn1 is missing, they stay null.
            if(_Btn1)
            {
                _Btn1Bg = _Btn1.transform.GetAssignChild("BG");
                _L1 = _Btn1.transform.GetAssignChildT<Button>("L1");
                _L2 = _Btn1.transform.GetAssignChildT<Button>("L2");
                _L1Img = _Btn1.transform.GetAssignChildT<Image>("L1Img");
                _L2Img = _Btn1.transform.GetAssignChildT<Image>("L2Img");
            }

            // Toggles the popup. DOKill runs first, so a fast second click replaces the running
            // 0.4 s scale tween. Opening restarts from zero with OutBack, and closing shrinks with
            // InBack.
            AddBtnClickEvent(_Btn1, () => {
                _Btn1Flag = !_Btn1Flag;
                _Btn1Bg.DOKill();
                if (_Btn1Flag)
                {
                    SetScale(_Btn1Bg, Vector3.zero);
                    DOScale(_Btn1Bg, 1f, 0.4f, 0f)?.SetEase(Ease.OutBack);
                }
                else
                {
                    DOScale(_Btn1Bg, 0f, 0.4f, 0f)?.SetEase(Ease.InBack);
                }
                SendBoolMsg(6073, _Btn1Flag);
            });
            // Start: collapses the popup at once, hides both buttons until ShowBtn, and sends 6080
            // with the selection as a byte.
            AddBtnClickEvent(_Btn2, () => {
                _Btn1Bg.DOKill();
                _Btn1Flag = false;
                SetScale(_Btn1Bg, Vector3.zero);
                SetObjActive(_Btn1, false);
                SetObjActive(_Btn2, false);
                SendIntMsg(6080, (byte)_Select);
            });

            // Choosing L1 hides both buttons until ShowBtn and clears L2. For example, with L2
            // chosen, a click sets _IsL1, sets _Select to maojin and swaps the images; a second
            // click goes back to muban.
            AddBtnClickEvent(_L1, () => {
                SetObjActive(_Btn1, false);
                SetObjActive(_Btn2, false);
                _IsL1 = !_IsL1;
                _IsL2 = false;
                if (_IsL1)
                {
                    _Select = SelectObj.maojin;
                    SetImg(_L1Img, replace);
                    SetImg(_L2Img, normal);
                }
                else
                {
                    _Select = SelectObj.muban;
                    SetImg(_L1Img, normal);
                    SetImg(_L2Img, normal);
                }
                SendBoolMsg(6078, _IsL1);
            });
            // Same as L1 but for mianbu, clearing L1.
            AddBtnClickEvent(_L2, () => {
                SetObjActive(_Btn1, false);
                SetObjActive(_Btn2, false);
                _IsL2 = !_IsL2;
                _IsL1 = false;
                if (_IsL2)
                {
                    _Select = SelectObj.mianbu;
                    SetImg(_L1Img, normal);
                    SetImg(_L2Img, replace);
                }
                else
                {
                    _Select = SelectObj.muban;
                    SetImg(_L2Img, normal);
                    SetImg(_L1Img, normal);
                }
                SendBoolMsg(6079, _IsL2);
            });

            // The panel starts hidden until it is opened.
            SetActive(false);
        }
    }
}
