/*
 * Runs the operate panel of the circuit scene and keeps its own copy of the switch and lamp
 * selection state. OnStart finds child widgets by name, fills titles from PhysicsTextData, wires
 * click handlers that toggle local flags and send numbered messages, then deactivates the panel.
 * The public methods show or hide three groups: a draining percentage (Dian), a filling percentage
 * (Sun) and the two switch buttons with their lamp toggles (Kai). InitPanel hides all three. The
 * Enable methods kill their group's tweens and reset it before starting, so OnStart must already
 * have run to set the fields.
 */
using DG.Tweening;
using DRASALOR;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.App
{
    public class CircuitOperatePanel : PhysicsUIBase
    {
        #region Property
        [Foldout("OperatePanel", true)]
        public float dianDuration = 500;
        /// <summary>
        /// Seconds for the one-time fill from 0 to 1, which starts sunDelay seconds after
        /// EnableSun; with the defaults the readout shows 50% at 1.1 + 7.5 = 8.6 s.
        /// </summary>
        public float sunDuration = 15;
        public float sunDelay = 1.1f;
        /// <summary>
        /// normal is the unselected look of both lamp images; replace marks the selected one.
        /// </summary>
        public Sprite normal;
        public Sprite replace;

        /// <summary>
        /// Each pair is kept exclusive by the click handlers: at most one lamp toggle and at most
        /// one switch button is on at a time.
        /// </summary>
        private bool _IsL1;
        private bool _IsL2;
        private bool _Btn1Flag;
        private bool _Btn2Flag;

        private Button _Btn1;
        private Button _Btn2;

        private Button _L1;
        private Button _L2;
        private Image _L1Img;
        private Image _L2Img;

        private Button _OpenBtn;
        private Button _CloseBtn;

        private Image _DianImg;
        private Text _DianTxt;
        private Image _SunImg;
        private Text _SunTxt;

        private Transform _Btn1Bg;
        private Transform _Btn2Bg;
        private Transform _Dian;
        private Transform _Sun;
        private Transform _L1T;
        private Transform _L2T;
        #endregion

        #region Api
        public void EnableDian()
        {
            SetObjActive(_Dian, true);
            if (_DianImg)
            {
                // Killing the existing tween first stops a repeat call from stacking a second
                // looping tween on the same image.
                _DianImg.DOKill();
                _DianImg.fillAmount = 1;
                SetText(_DianTxt, "100%");
                // The OnUpdate truncates the fill to a whole percent, so 0.567 shows "56%".
                // SetLoops(-1) repeats the drain until DOKill.
                _DianImg.DOFillAmount(0, dianDuration).OnUpdate(() => { SetText(_DianTxt, (int)(_DianImg.fillAmount * 100) + "%"); }).SetLoops(-1).SetEase(Ease.Linear);
            }
        }
        public void DisableDian()
        {
            SetObjActive(_Dian, false);
            if (_DianImg)
            {
                _DianImg.DOKill();
                _DianImg.fillAmount = 1;
                SetText(_DianTxt, "100%");
            }
        }
        public void EnableSun()
        {
            SetObjActive(_Sun, true);
            if (_SunImg)
            {
                _SunImg.DOKill();
                _SunImg.fillAmount = 0;
                SetText(_SunTxt, "0%");
                // Runs once with no loops, so the readout stays at 100% after it completes.
                _SunImg.DOFillAmount(1, sunDuration).OnUpdate(() => { SetText(_SunTxt, (int)(_SunImg.fillAmount * 100) + "%"); }).SetDelay(sunDelay).SetEase(Ease.Linear);
            }
        }
        public void DisableSun()
        {
            SetObjActive(_Sun, false);
            if (_SunImg)
            {
                _SunImg.DOKill();
                _SunImg.fillAmount = 0;
                SetText(_SunTxt, "0%");
            }
        }
        /// <summary>
        /// Both EnableKai and DisableKai reset the flags, BG scales and lamp images and show
        /// OpenBtn rather than CloseBtn; EnableKai shows the buttons and lamp labels, and
        /// DisableKai hides them.
        /// </summary>
        public void EnableKai()
        {
            _Btn1Bg.DOKill();
            _Btn2Bg.DOKill();
            _Btn1Flag = false;
            _Btn2Flag = false;
            _IsL1 = false;
            _IsL2 = false;
            SetScale(_Btn1Bg, Vector3.zero);
            SetScale(_Btn2Bg, Vector3.zero);
            SetImg(_L1Img, normal);
            SetImg(_L2Img, normal);
            SetObjActive(_Btn1, true);
            SetObjActive(_Btn2, true);
            SetObjActive(_L1T, true);
            SetObjActive(_L2T, true);
            SetObjActive(_CloseBtn, false);
            SetObjActive(_OpenBtn, true);
        }
        public void DisableKai()
        {
            _Btn1Bg.DOKill();
            _Btn2Bg.DOKill();
            _IsL1 = false;
            _IsL2 = false;
            _Btn1Flag = false;
            _Btn2Flag = false;
            SetScale(_Btn1Bg, Vector3.zero);
            SetScale(_Btn2Bg, Vector3.zero);
            SetImg(_L1Img, normal);
            SetImg(_L2Img, normal);
            SetObjActive(_L1T, false);
            SetObjActive(_L2T, false);
            SetObjActive(_Btn1, false);
            SetObjActive(_Btn2, false);
            SetObjActive(_CloseBtn, false);
            SetObjActive(_OpenBtn, true);
        }
        /// <summary>
        /// The objs arguments are not used.
        /// </summary>
        public override void InitPanel(params object[] objs)
        {
            DisableKai();
            DisableSun();
            DisableDian();
        }
        #endregion

        #region Event
        protected override void OnStart()
        {
            // Widgets are found by child name; the sub-lookups below run only when their parent
            // was found.
            _Btn1 = this.GetAssignChildT<Button>("Btn1", true);
            _Btn2 = this.GetAssignChildT<Button>("Btn2", true);
            _Dian = GetAssignChild("Dian");
            _Sun = GetAssignChild("Sun");
            _L1T = GetAssignChild("l1");
            _L2T = GetAssignChild("l2");
            if (_Dian)
            {
                _DianImg = _Dian.GetAssignChildT<Image>("Img", true);
                _DianTxt = _Dian.GetAssignChildT<Text>("Txt", true);
                // OtherTxtArr indices 0 to 3 supply, in order, the Dian title, the Sun title, the
                // L1 label and the L2 label.
                SetText(_Dian.GetAssignChildT<Text>("Title", true), MgrSingletonBase<PhysicsTextData>.Instance.OtherTxtArr[0]);
            }
            if (_Sun)
            {
                _SunImg = _Sun.GetAssignChildT<Image>("Img", true);
                _SunTxt = _Sun.GetAssignChildT<Text>("Txt", true);
                SetText(_Sun.GetAssignChildT<Text>("Title", true), MgrSingletonBase<PhysicsTextData>.Instance.OtherTxtArr[1]);
            }

            if (_Btn1)
            {
                _Btn1Bg = _Btn1.transform.GetAssignChild("BG");
                _CloseBtn = _Btn1.transform.GetAssignChildT<Button>("CloseBtn", true);
                _OpenBtn = _Btn1.transform.GetAssignChildT<Button>("OpenBtn", true);
            }

            if (_Btn2)
            {
                _Btn2Bg = _Btn2.transform.GetAssignChild("BG");
                _L1 = _Btn2.transform.GetAssignChildT<Button>("L1", true);
                _L2 = _Btn2.transform.GetAssignChildT<Button>("L2", true);
                _L1Img = _Btn2.transform.GetAssignChildT<Image>("L1Img", true);
                _L2Img = _Btn2.transform.GetAssignChildT<Image>("L2Img", true);

                SetText(_Btn2.transform.GetAssignChildT<Text>("L1Txt", true), MgrSingletonBase<PhysicsTextData>.Instance.OtherTxtArr[2]);
                SetText(_Btn2.transform.GetAssignChildT<Text>("L2Txt", true), MgrSingletonBase<PhysicsTextData>.Instance.OtherTxtArr[3]);
            }

            // Turning one switch button on grows its BG with OutBack. If the other button was on,
            // it clears that flag and shrinks its BG. The message carries only the clicked
            // button's new value.
            AddBtnClickEvent(_Btn1, () =>
            {
                _Btn1Flag = !_Btn1Flag;
                // Killing the BG tween first stops rapid clicks from leaving an earlier grow or
                // shrink running against the new one.
                _Btn1Bg.DOKill();
                if (_Btn1Flag)
                {
                    SetScale(_Btn1Bg, Vector3.zero);
                    DOScale(_Btn1Bg, 1, 0.4f).SetEase(Ease.OutBack);

                    if (_Btn2Flag)
                    {
                        _Btn2Flag = false;
                        _Btn2Bg.DOKill();
                        DOScale(_Btn2Bg, 0, 0.4f).SetEase(Ease.InBack);
                    }
                }
                else
                {
                    DOScale(_Btn1Bg, 0f, 0.4f).SetEase(Ease.InBack);
                }
                SendBoolMsg(6073, _Btn1Flag);
            });

            AddBtnClickEvent(_Btn2, () =>
            {
                _Btn2Flag = !_Btn2Flag;
                _Btn2Bg.DOKill();
                if (_Btn2Flag)
                {
                    SetScale(_Btn2Bg, Vector3.zero);
                    DOScale(_Btn2Bg, 1, 0.4f).SetEase(Ease.OutBack);

                    if (_Btn1Flag)
                    {
                        _Btn1Flag = false;
                        _Btn1Bg.DOKill();
                        DOScale(_Btn1Bg, 0, 0.4f).SetEase(Ease.InBack);
                    }
                }
                else
                {
                    DOScale(_Btn2Bg, 0f, 0.4f).SetEase(Ease.InBack);
                }
                SendBoolMsg(6074, _Btn2Flag);
            });

            // The open and close buttons swap visibility, so only one is shown at a time, and each
            // sends its own message id.
            AddBtnClickEvent(_OpenBtn, () =>
            {
                SetObjActive(_OpenBtn, false);
                SetObjActive(_CloseBtn, true);
                SendMsg(6071);
            });

            AddBtnClickEvent(_CloseBtn, () =>
            {
                SetObjActive(_CloseBtn, false);
                SetObjActive(_OpenBtn, true);
                SendMsg(6072);
            });

            // Toggling one lamp clears the other's flag and resets its image to normal before the
            // message with the new value is sent.
            AddBtnClickEvent(_L1, () =>
            {
                _IsL1 = !_IsL1;
                _IsL2 = false;
                SetImg(_L1Img, _IsL1 ? replace : normal);
                SetImg(_L2Img, normal);
                SendBoolMsg(6078, _IsL1);
            });
            AddBtnClickEvent(_L2, () =>
            {
                _IsL2 = !_IsL2;
                _IsL1 = false;
                SetImg(_L2Img, _IsL2 ? replace : normal);
                SetImg(_L1Img, normal);
                SendBoolMsg(6079, _IsL2);
            });
            // The panel starts inactive; CircuitController.OpenAnim calls OpenPanel on it.
            SetActive(false);
        }

        #endregion
    }
}
