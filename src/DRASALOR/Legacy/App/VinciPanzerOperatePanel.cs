/*
 * Drives the tank from two sliders, each standing for one wheel with 0.5 as neutral. A slider
 * change picks a message id from which side of centre each slider lies on, sends the summed
 * offsets as a float and shows a matching detail line. Releasing a slider snaps it back to 0.5 and
 * re-evaluates using the other slider alone. The first change after both wheels stop sends 6019
 * once, and both wheels centred sends 6059. A guide hand follows gaizi's screen position until
 * message 3014 hides it and ends the looping guide tween.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace DRASALOR.Legacy.App
{
    /// <summary>
    /// UI panel that drives the tank model with two wheel sliders.
    /// </summary>
    public class VinciPanzerOperatePanel : LegacyUIBase
    {
        /// <summary>
        /// Set by the first slider change after a stop, so 6019 goes out once per drive.
        /// </summary>
        private bool _IsDisableSwipeAndPinch;
        public string[] detailTxtArr;
        private Text _DetailTxt;
        private Slider _SliderL;
        private Slider _SliderR;

        //guide
        public float guideMoveDuration = 1f;
        /// <summary>
        /// Offset for the looping guide tween: x is subtracted and y added. From a local origin of
        /// (0,0), the default (50,30) moves the guide to (-50,30).
        /// </summary>
        public Vector2 guidePos = new Vector2(50, 30);
        public Transform gaizi;
        /// <summary>
        /// While true, Update keeps _Hand over gaizi's screen point; only message 3014 clears it.
        /// </summary>
        private bool _IsShowGuide = true;
        private Transform _Guide;
        private Vector3 _GuideOriginalPos;
        private Transform _Hand;
        private Tweener _Move;

        public override void OpenPanel()
        {
            base.OpenPanel();

            _IsShowGuide = true;
            _IsDisableSwipeAndPinch = false;
            SetDetailTxt(0);
            // 0.5 is neutral for both wheels, and every handler measures direction and magnitude
            // as the distance from it.
            SetSlider(_SliderL, 0.5f);
            SetSlider(_SliderR, 0.5f);
            SetObjActive(_Hand, true);
            SetLocalPos(_Guide, _GuideOriginalPos);
            if (LegacyManagerSingletonBase<LegacySceneMgr>.Instance)
            {
                // The hand is placed here so it is already in position before the first Update.
                SetPos(_Hand, LegacyManagerSingletonBase<LegacySceneMgr>.Instance.CurrentCam.WorldToScreenPoint(gaizi.position));
                SetScale(_Hand, LegacyManagerSingletonBase<LegacySceneMgr>.Instance.MainCharacter.localScale);

                if (_Guide)
                {
                    // SetLoops(-1) repeats without end, restarting from the original position each
                    // cycle, and z is forced to 0. The tween is kept in _Move so that 3014 can
                    // stop it.
                    _Move = _Guide.DOLocalMove(new Vector3(_GuideOriginalPos.x - guidePos.x, _GuideOriginalPos.y + guidePos.y,
                        0), guideMoveDuration).SetLoops(-1);
                }
            }

            PlayEffectMusic1(LegacyAudioClipName.GuideVoice35);
        }

        protected override void OnAwake()
        {
            // Only 3014 is subscribed; it ends the guide.
            m_MsgIds = new List<ushort>() { 3014 };
            RegistSelf(this, m_MsgIds);
        }

        public override void ProcessEvent(LegacyMsgBase msg)
        {
            switch (msg.MsgId)
            {
                case 3014: //The cap disappears.
                    _IsShowGuide = false;
                    SetObjActive(_Hand, false);
                    if (_Move != null)
                    {
                        // Kill(true) completes the tween before killing it, leaving the guide at
                        // its end position. Clearing _Move lets a later 3014 skip this step.
                        _Move.Kill(true);
                        _Move = null;
                    }
                    break;
            }
        }

        protected override void OnStart()
        {
            _Hand = GetChild("Hand");
            _Guide = GetChild("Guide");
            _DetailTxt = this.GetChildT<Text>("DetailsTxt", true);
            _SliderR = this.GetChildT<Slider>("SliderR", true);
            _SliderL = this.GetChildT<Slider>("SliderL", true);

            SetStrArrFirstLine(detailTxtArr);

            if (_Guide)
            {
                _GuideOriginalPos = _Guide.localPosition;
            }
            // Releasing the left slider re-centres it, then drives from the right slider alone.
            // The branches are the same as the centred-left case of the left change handler.
            AddPointerUpEvent(_SliderL.transform, (e) =>
            {
                SetSlider(_SliderL, 0.5f);
                // A missing slider counts as 0, which is fully below centre.
                float val = _SliderR ? _SliderR.value : 0;
                //The right wheel does not return to the center.
                if (val < 0.5f)
                {
                    SetDetailTxt(3);
                    //Left rotation.
                    SendFloatMsg(6049, 0.5f - val);
                }
                else if (val > 0.5f)
                {
                    SetDetailTxt(6);
                    //Turn right.
                    SendFloatMsg(6053, val - 0.5f);
                }
                else
                {
                    //Both wheels have returned to the center.
                    _IsDisableSwipeAndPinch = false;
                    SetDetailTxt(0);

                    //Stop.
                    SendMsg(6059);
                }
            });
            AddPointerUpEvent(_SliderR.transform, (e) =>
            {
                SetSlider(_SliderR, 0.5f);
                float val = _SliderL ? _SliderL.value : 0;
                if (val < 0.5f)
                {
                    SetDetailTxt(2);
                    //Drive forward slowly.
                    SendFloatMsg(6049, 0.5f - val);
                }
                else if (val > 0.5f)
                {
                    SetDetailTxt(5);
                    //Retreat slowly.
                    SendFloatMsg(6053, val - 0.5f);
                }
                else
                {
                    // The flag is cleared only on a release with both wheels centred, so the next
                    // change sends 6019 again. A change event that lands exactly on centre leaves
                    // the flag set.
                    _IsDisableSwipeAndPinch = false;
                    SetDetailTxt(0);
                    SendMsg(6059);
                }
            });
            AddSliderChangedEvent(_SliderL, (l) =>
            {
                if (!_IsDisableSwipeAndPinch)
                {
                    _IsDisableSwipeAndPinch = true;
                    SendMsg(6019);
                }
                //Set the left wheel as the main one.
                float val = _SliderR ? _SliderR.value : 0;
                // A value of exactly 0.5 falls through to the final else, so only the other
                // slider's offset is sent.
                if (l < 0.5f)
                {
                    if (val < 0.5f)
                    {
                        SetDetailTxt(1);
                        //Walk backwards fast.
                        SendFloatMsg(6052, 0.5f - l + 0.5f - val);
                    }
                    else if (val > 0.5f)
                    {
                        SetDetailTxt(8);
                        //Turn left back.
                        SendFloatMsg(6057, 0.5f - l + val - 0.5f);
                    }
                    else
                    {
                        SetDetailTxt(2);
                        //Drive forward slowly.
                        SendFloatMsg(6049, 0.5f - l);
                    }
                }
                else if (l > 0.5f)
                {
                    if (val < 0.5f)
                    {
                        SetDetailTxt(7);
                        //Turn right back.
                        SendFloatMsg(6058, l - 0.5f + 0.5f - val);
                    }
                    else if (val > 0.5f)
                    {
                        SetDetailTxt(4);
                        //Move forward fast.
                        SendFloatMsg(6056, l - 0.5f + val - 0.5f);
                    }
                    else
                    {
                        SetDetailTxt(5);
                        //Retreat slowly.
                        SendFloatMsg(6053, l - 0.5f);
                    }
                }
                else
                {
                    if (val < 0.5f)
                    {
                        SetDetailTxt(3);
                        //Left rotation.
                        SendFloatMsg(6049, 0.5f - val);
                    }
                    else if (val > 0.5f)
                    {
                        SetDetailTxt(6);
                        //Turn right.
                        SendFloatMsg(6053, val - 0.5f);
                    }
                    else
                    {
                        SetDetailTxt(0);
                        SendMsg(6059);
                    }
                }
            });
            AddSliderChangedEvent(_SliderR, (r) =>
            {
                if (!_IsDisableSwipeAndPinch)
                {
                    _IsDisableSwipeAndPinch = true;
                    SendMsg(6019);
                }
                //Set the right wheel as the main one.
                float val = _SliderL ? _SliderL.value : 0;

                if (r < 0.5f)
                {
                    if (val < 0.5f)
                    {
                        SetDetailTxt(1);
                        //Walk backwards fast.
                        SendFloatMsg(6052, 0.5f - r + 0.5f - val);
                    }
                    else if (val > 0.5f)
                    {
                        SetDetailTxt(7);
                        //Turn right and back.
                        SendFloatMsg(6058, 0.5f - r + val - 0.5f);
                    }
                    else
                    {
                        SetDetailTxt(3);
                        //Left rotation.
                        SendFloatMsg(6049, 0.5f - r);
                    }
                }
                else if (r > 0.5f)
                {
                    if (val < 0.5f)
                    {
                        SetDetailTxt(8);
                        //Turn left back.
                        SendFloatMsg(6057, r - 0.5f + 0.5f - val);
                    }
                    else if (val > 0.5f)
                    {
                        SetDetailTxt(4);
                        //Move forward fast.
                        SendFloatMsg(6056, r - 0.5f + val - 0.5f);
                    }
                    else
                    {
                        SetDetailTxt(6);
                        //Turn right.
                        SendFloatMsg(6053, r - 0.5f);
                    }
                }
                else
                {
                    if (val < 0.5f)
                    {
                        SetDetailTxt(2);
                        //Drive forward slowly.
                        SendFloatMsg(6049, 0.5f - val);
                    }
                    else if (val > 0.5f)
                    {
                        SetDetailTxt(5);
                        //Retreat slowly.
                        SendFloatMsg(6053, val - 0.5f);
                    }
                    else
                    {
                        SetDetailTxt(0);
                        SendMsg(6059);
                    }
                }
            });

            // The panel is hidden once wiring is done; OpenPanel resets the sliders and the guide.
            SetActive(false);
        }

        /// <summary>
        /// Runs every frame, but acts only while the guide is shown and the scene manager, camera
        /// and main character exist. It tracks gaizi's screen point and copies the main character's
        /// scale onto the hand.
        /// </summary>
        private void Update()
        {
            if (_IsShowGuide && gaizi && LegacyManagerSingletonBase<LegacySceneMgr>.Instance &&
                LegacyManagerSingletonBase<LegacySceneMgr>.Instance.CurrentCam &&
                LegacyManagerSingletonBase<LegacySceneMgr>.Instance.MainCharacter)
            {
                SetPos(_Hand, LegacyManagerSingletonBase<LegacySceneMgr>.Instance.CurrentCam.WorldToScreenPoint(gaizi.position));
                SetScale(_Hand, LegacyManagerSingletonBase<LegacySceneMgr>.Instance.MainCharacter.localScale);
            }
        }

        private void SetDetailTxt(int index)
        {
            // An index past the end leaves the current text unchanged, and a null array is
            // ignored.
            if (detailTxtArr != null && detailTxtArr.Length > index)
            {
                SetText(_DetailTxt, detailTxtArr[index]);
            }
        }
    }
}
