/*
 * Drives a control panel of three toggle buttons, a model picker and a slider, and turns each
 * click into a UI message for other parts of the program. OnStart finds the child widgets by name,
 * wires their click and slider handlers and then hides the panel. InitPanel later restores the
 * default look, and ProcessEvent shows buttons again when the ids registered in OnAwake arrive.
 * All handlers share the three toggle flags. Each toggle grows or shrinks its BG with a 0.4 s
 * tween; turning Btn1 on switches the other two off, while turning Btn2 or Btn3 on switches off
 * only Btn1.
 */
using DG.Tweening;
using DRASALOR.BaseSpace;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.App
{
    public class MagneticStrengthOperatePanel : PhysicsUIBase
    {
        /// <summary>
        /// On/off states of the three toggles. Btn2 starts on, matching the default that InitPanel
        /// restores. Btn2 and Btn3 can both be on, but neither can be on together with Btn1.
        /// </summary>
        private bool _Btn1Flag;
        private bool _Btn2Flag = true;
        private bool _Btn3Flag;

        private Button _Btn1;
        private Button _Btn2;
        private Button _Btn3;
        private Button _Btn4;
        private Button _OpenBtn;
        private Button _CloseBtn;
        private Button _Btn2_Btn1;
        private Button _Btn2_Btn2;
        private Button _Btn2_Btn3;
        
        private Slider _Slider;

        /// <summary>
        /// Backgrounds that are scaled to one while their toggle is on and to zero while it is off.
        /// </summary>
        private Transform _Btn1Bg;
        private Transform _Btn2Bg;
        private Transform _Btn3Bg;

        /// <summary>
        /// Puts the panel back to its defaults: only Btn2's background shown, the slider at 2, the
        /// first model button in yellow, and OpenBtn, Btn1 and Btn2 visible. Running tweens are
        /// killed first so that none can overwrite the scales set here. It works on the references
        /// that OnStart fills in.
        /// </summary>
        public override void InitPanel(params object[] objs)
        {
            DOKill(_Btn1Bg);
            DOKill(_Btn2Bg);
            DOKill(_Btn3Bg);

            _Btn1Flag = false;
            _Btn2Flag = true;
            _Btn3Flag = false;

            SetScale(_Btn1Bg, Vector3.zero);
            SetScale(_Btn2Bg, Vector3.one);
            SetScale(_Btn3Bg, Vector3.zero);

            SetSlider(_Slider, 2);
            // The chosen model button gets yellow and false as its last argument, and the other
            // two get the unselected color. The three model click handlers use the same pattern.
            SetBtnAndTxtInteractable(_Btn2_Btn1, Color.yellow, null, false);
            SetBtnAndTxtInteractable(_Btn2_Btn2, new Color(2f / 255, 253f / 255, 252f / 255), null);
            SetBtnAndTxtInteractable(_Btn2_Btn3, new Color(2f / 255, 253f / 255, 252f / 255), null);
            SetObjActive(_Btn3, false);
            SetObjActive(_Btn4, false);
            SetObjActive(_CloseBtn, false);
            SetObjActive(_OpenBtn);
            SetObjActive(_Btn1);
            SetObjActive(_Btn2);
        }


        protected override void OnAwake()
        {
            // Registers the three ids that ProcessEvent handles.
            BindAndRegist((ushort) UICmd.MstSetBtn1, (ushort)UICmd.MstSetBtn3, (ushort)UICmd.MstSetBtn2);
        }

        /// <summary>
        /// Each registered id only shows its button again. No flag or scale changes, so a button
        /// shown again keeps its last toggle state.
        /// </summary>
        public override void ProcessEvent(MsgBase msg)
        {
            switch (msg.MsgId)
            {
                case (ushort) UICmd.MstSetBtn1:
                    SetObjActive(_Btn1);
                    break;
                case (ushort) UICmd.MstSetBtn3:
                    SetObjActive(_Btn3);
                    break;
                case (ushort)UICmd.MstSetBtn2:
                    SetObjActive(_Btn2);
                    break;
            }
        }

        protected override void OnStart()
        {
            // Child lookups by name. The nested lookups run only when the parent button was found,
            // so a missing parent leaves its children null.
            _Btn1 = this.GetAssignChildT<Button>("Btn1");
            _Btn2 = this.GetAssignChildT<Button>("Btn2");
            _Btn3 = this.GetAssignChildT<Button>("Btn3");
            _Btn4 = this.GetAssignChildT<Button>("Btn4");

            if (_Btn1)
            {
                _Btn1Bg = _Btn1.transform.GetAssignChild("BG");
                _CloseBtn = _Btn1.transform.GetAssignChildT<Button>("CloseBtn");
                _OpenBtn = _Btn1.transform.GetAssignChildT<Button>("OpenBtn");
            }

            if (_Btn2)
            {
                _Btn2Bg = _Btn2.transform.GetAssignChild("BG");
                _Btn2_Btn1 = _Btn2.transform.GetAssignChildT<Button>("Btn1");
                _Btn2_Btn2 = _Btn2.transform.GetAssignChildT<Button>("Btn2");
                _Btn2_Btn3 = _Btn2.transform.GetAssignChildT<Button>("Btn3");
            }

            if (_Btn3)
            {
                _Btn3Bg = _Btn3.transform.GetAssignChild("BG");
                _Slider = _Btn3.transform.GetAssignChildT<Slider>("Slider");
            }
            
            AddBtnClickEvent(_Btn1, () =>
            {
                // Example: Btn2 is on and Btn1 is off. A click sets Btn1 on, grows its BG from
                // zero with OutBack, shrinks Btn2's BG with InBack, clears Btn2's flag, then sends
                // StartPSF true. The ?. skips SetEase when DOScale returns null.
                _Btn1Flag = !_Btn1Flag;
                // Killing the running tween before starting a new one keeps a quick second click
                // from leaving two tweens driving the same scale.
                DOKill(_Btn1Bg);
                if (_Btn1Flag)
                {
                    // The scale is reset to zero so the grow tween always starts from nothing,
                    // even if a shrink was partway through.
                    SetScale(_Btn1Bg, Vector3.zero);
                    DOScale(_Btn1Bg, 1, .4f)?.SetEase(Ease.OutBack);
                    if (_Btn2Flag)
                    {
                        _Btn2Flag = false;
                        DOKill(_Btn2Bg);
                        DOScale(_Btn2Bg, 0, .4f)?.SetEase(Ease.InBack);
                    }

                    if (_Btn3Flag)
                    {
                        _Btn3Flag = false;
                        DOKill(_Btn3Bg);
                        DOScale(_Btn3Bg, 0, .4f)?.SetEase(Ease.InBack);
                    }
                }
                else
                {
                    DOScale(_Btn1Bg, 0, .4f)?.SetEase(Ease.InBack);
                }

                SendBoolMsg((ushort)UICmd.StartPSF, _Btn1Flag);
            });
            AddBtnClickEvent(_Btn2, () =>
            {
                // Turning Btn2 on clears only Btn1 and leaves Btn3 as it is. The message always
                // carries the new flag, whether on or off.
                _Btn2Flag = !_Btn2Flag;
                DOKill(_Btn2Bg);
                if (_Btn2Flag)
                {
                    SetScale(_Btn2Bg, Vector3.zero);
                    DOScale(_Btn2Bg, 1, .4f)?.SetEase(Ease.OutBack);
                    if (_Btn1Flag)
                    {
                        _Btn1Flag = false;
                        DOKill(_Btn1Bg);
                        DOScale(_Btn1Bg, 0, .4f)?.SetEase(Ease.InBack);
                    }

                    SwitchAppTxt(0);
                }
                else
                {
                    DOScale(_Btn2Bg, 0, .4f)?.SetEase(Ease.InBack);
                }

                SendBoolMsg((ushort)UICmd.StartPHY, _Btn2Flag);
            });
            AddBtnClickEvent(_Btn3, () =>
            {
                // Mirrors Btn2: turning on clears Btn1 and switches the app text to 2, and
                // StartSDW carries the new flag.
                _Btn3Flag = !_Btn3Flag;
                DOKill(_Btn3Bg);
                if (_Btn3Flag)
                {
                    SetScale(_Btn3Bg, Vector3.zero);
                    DOScale(_Btn3Bg, 1, .4f)?.SetEase(Ease.OutBack);
                    if (_Btn1Flag)
                    {
                        _Btn1Flag = false;
                        DOKill(_Btn1Bg);
                        DOScale(_Btn1Bg, 0, .4f)?.SetEase(Ease.InBack);
                    }

                    SwitchAppTxt(2);
                }
                else
                {
                    DOScale(_Btn3Bg, 0, .4f)?.SetEase(Ease.InBack);
                }

                SendBoolMsg((ushort)UICmd.StartSDW, _Btn3Flag);
            });
            AddBtnClickEvent(_Btn4, () =>
            {
                // Hides itself, Btn3 and Btn1 and sends MSTRSetDefTrans with false. The toggle
                // flags and scales stay unchanged.
                SetObjActive(_Btn4, false);
                SetObjActive(_Btn3, false);
                SetObjActive(_Btn1, false);

                SendBoolMsg((ushort)UICmd.MSTRSetDefTrans, false);
            });
            AddBtnClickEvent(_OpenBtn, () =>
            {
                // Swaps OpenBtn for CloseBtn and hides Btn2. Btn3 is not shown here; only the
                // MstSetBtn3 message in ProcessEvent shows it.
                SetObjActive(_Btn2, false);
                SetObjActive(_OpenBtn, false);
                SetObjActive(_CloseBtn);
                SwitchAppTxt(1);

                SendMsg((ushort)UICmd.MSTRAdd1);
            });
            AddBtnClickEvent(_CloseBtn, () =>
            {
                // Undoes the open state: hides Btn3 and Btn4, puts the slider back to 2, and
                // resets Btn3's flag and BG at once without a tween. No StartSDW message is sent
                // for that reset.
                SetObjActive(_Btn3, false);
                SetObjActive(_Btn4, false);
                SetObjActive(_CloseBtn, false);
                SetObjActive(_OpenBtn);


                SetSlider(_Slider, 2);
                DOKill(_Btn3Bg);
                _Btn3Flag = false;
                SetScale(_Btn3Bg, Vector3.zero);

                SendMsg((ushort)UICmd.MSTRAdd2);
            });

            AddBtnClickEvent(_Btn2_Btn1, () =>
            {
                // Each model button hides Btn1, marks itself as selected and sends its own model
                // message.
                SetObjActive(_Btn1, false);
                SetBtnAndTxtInteractable(_Btn2_Btn1, Color.yellow, null, false);
                SetBtnAndTxtInteractable(_Btn2_Btn2, new Color(2f / 255, 253f / 255, 252f / 255), null);
                SetBtnAndTxtInteractable(_Btn2_Btn3, new Color(2f / 255, 253f / 255, 252f / 255), null);

                SendMsg((ushort)UICmd.MsgChengeModel1);
            });
            AddBtnClickEvent(_Btn2_Btn2, () =>
            {
                SetObjActive(_Btn1, false);
                SetBtnAndTxtInteractable(_Btn2_Btn1, new Color(2f / 255, 253f / 255, 252f / 255), null);
                SetBtnAndTxtInteractable(_Btn2_Btn2, Color.yellow, null, false);
                SetBtnAndTxtInteractable(_Btn2_Btn3, new Color(2f / 255, 253f / 255, 252f / 255), null);

                SendMsg((ushort)UICmd.MsgChengeModel2);
            });
            AddBtnClickEvent(_Btn2_Btn3, () =>
            {
                SetObjActive(_Btn1, false);
                SetBtnAndTxtInteractable(_Btn2_Btn1, new Color(2f / 255, 253f / 255, 252f / 255), null);
                SetBtnAndTxtInteractable(_Btn2_Btn2, new Color(2f / 255, 253f / 255, 252f / 255), null);
                SetBtnAndTxtInteractable(_Btn2_Btn3, Color.yellow, null, false);

                SendMsg((ushort)UICmd.MsgChengeModel3);
            });
            AddSliderChangedEvent(_Slider, (f) =>
            {
                // Btn4 appears only while the slider sits at 0 or 1; a value of 0.5, for example,
                // hides it. The value is sent on every change.
                if (Mathf.Approximately(f, 1) || Mathf.Approximately(0, f)) SetObjActive(_Btn4);
                else SetObjActive(_Btn4, false);

                SendFloatMsg((ushort)UICmd.MstRvSlider, f);
            });
            // The panel starts hidden once its handlers are wired.
            SetActive(false);
        }
    }
}
