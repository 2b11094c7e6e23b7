/*
 * Shows a three-button panel whose buttons the controller brings back after clips end. Buttons 1
 * and 2 each toggle a popup background with a scale tween, and opening one closes the other, so at
 * most one is expanded. Their inner "Tog" buttons swap an image between the normal and replace
 * sprites and send 6078 or 6079, while button 3 collapses both popups and sends 6080. Each handler
 * that sends a message hides all three buttons until ShowBtn calls reveal them again. OnStart
 * finds the children and hides the panel, and InitPanel resets the flags, scales and images.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.App
{
    public class ForceOfFrictionOperatePanel : PhysicsUIBase
    {
        #region 属性
        [Foldout("ShowPanel", true)]
        public Sprite normal;
        public Sprite replace;
        public Image _L1Img;
        public Image _L2Img;

        private bool _Btn1Flag;
        private bool _Btn2Flag;

        private Button _Btn1;
        private Button _Btn2;
        private Button _Btn3;

        private bool _IsL1;
        private bool _IsL2;

        private Button _Btn1_Tog;
        private Button _Btn2_Tog;

        private Transform _Btn1Bg;
        private Transform _Btn2Bg;
        #endregion


        /// <summary>
        /// Shows the button by default; pass false to hide it.
        /// </summary>
        public void ShowBtn1(bool isShow = true)
        {
            SetObjActive(_Btn1, isShow);
        }

        public void ShowBtn2(bool isShow = true)
        {
            SetObjActive(_Btn2, isShow);
        }

        public void ShowBtn3(bool isShow = true)
        {
            SetObjActive(_Btn3, isShow);
        }

        /// <summary>
        /// Running tweens are killed first so an in-flight scale cannot overwrite the zero scale
        /// set below.
        /// </summary>
        public override void InitPanel(params object[] objs)
        {
            DOKill(_Btn1Bg);
            DOKill(_Btn2Bg);
            _IsL1 = false;
            _IsL2 = false;
            _Btn1Flag = false;
            _Btn2Flag = false;
            SetScale(_Btn1Bg, Vector3.zero);
            SetScale(_Btn2Bg, Vector3.zero);
            SetImg(_L1Img,normal);
            SetImg(_L2Img,normal);
            SetObjActive(_Btn1, true);
            SetObjActive(_Btn2, true);
            SetObjActive(_Btn3, true);
        }

        #region MonoBase
        protected override void OnStart()
        {
            _Btn1 = GetAssignChildT<Button>("btn1");
            _Btn2 = GetAssignChildT<Button>("btn2");
            _Btn3 = GetAssignChildT<Button>("btn3");

            // The background and toggle are looked up only when the parent button was found;
            // otherwise they stay null.
            if (_Btn1)
            {
                _Btn1Bg = _Btn1.transform.GetAssignChild("BG");
                _Btn1_Tog = _Btn1.transform.GetAssignChildT<Button>("Tog");
            }
            if (_Btn2)
            {
                _Btn2Bg = _Btn2.transform.GetAssignChild("BG");
                _Btn2_Tog = _Btn2.transform.GetAssignChildT<Button>("Tog");
            }

            // Opening starts the background at zero and grows it to full size in 0.4 s with an
            // overshoot, while any open popup on button 2 shrinks. Closing shrinks only this
            // popup. For example, clicking button 1 and then button 2 leaves only button 2's
            // background at scale 1.
            AddBtnClickEvent(_Btn1, () =>
            {
                _Btn1Flag = !_Btn1Flag;
                DOKill(_Btn1Bg);
                if (_Btn1Flag)
                {
                    SetScale(_Btn1Bg, Vector3.zero);
                    var dotween = DOScale(_Btn1Bg, 1, 0.4f);
                    // DOScale may return null, so the ease is set only when a tween exists.
                    dotween?.SetEase(Ease.OutBack);

                    if (_Btn2Flag)
                    {
                        _Btn2Flag = false;
                        DOKill(_Btn2Bg);
                        var dotween2 = DOScale(_Btn2Bg, 0, 0.4f);
                        dotween2?.SetEase(Ease.InBack);
                    }
                }
                else
                {
                    var dotween = DOScale(_Btn1Bg, 0, 0.4f);
                    dotween?.SetEase(Ease.InBack);
                }
            });

            AddBtnClickEvent(_Btn2, () =>
            {
                _Btn2Flag = !_Btn2Flag;
                DOKill(_Btn2Bg);
                if (_Btn2Flag)
                {
                    SetScale(_Btn2Bg, Vector3.zero);
                    var dotween = DOScale(_Btn2Bg, 1, 0.4f);
                    dotween?.SetEase(Ease.OutBack);

                    if (_Btn1Flag)
                    {
                        _Btn1Flag = false;
                        DOKill(_Btn1Bg);
                        var dotween2 = DOScale(_Btn1Bg, 0, 0.4f);
                        dotween2?.SetEase(Ease.InBack);
                    }
                }
                else
                {
                    var dotween = DOScale(_Btn2Bg, 0, 0.4f);
                    dotween?.SetEase(Ease.InBack);
                }
            });

            // _IsL1 alternates on each click, so the image goes replace, normal, replace. All
            // buttons are hidden before 6078 is sent, so no further clicks arrive until they are
            // shown again.
            AddBtnClickEvent(_Btn1_Tog, () =>
            {
                _IsL1 = !_IsL1;
                SetImg(_L1Img, _IsL1 ? replace : normal);
                SetObjActive(_Btn1,false);
                SetObjActive(_Btn2, false);
                SetObjActive(_Btn3, false);
                SendMsg(6078);
            });

            AddBtnClickEvent(_Btn2_Tog, () =>
            {
                _IsL2 = !_IsL2;
                SetImg(_L2Img, _IsL2 ? replace : normal);
                SetObjActive(_Btn1, false);
                SetObjActive(_Btn2, false);
                SetObjActive(_Btn3, false);
                SendMsg(6079);
            });

            // Resets both popups at once with no animation, hides every button, then sends 6080.
            AddBtnClickEvent(_Btn3, () =>
            {
                DOKill(_Btn1Bg);
                DOKill(_Btn2Bg);
                _Btn1Flag = false;
                _Btn2Flag = false;
                SetScale(_Btn1Bg, Vector3.zero);
                SetScale(_Btn2Bg, Vector3.zero);
                SetObjActive(_Btn1, false);
                SetObjActive(_Btn2, false);
                SetObjActive(_Btn3, false);
                SendMsg(6080);
            });

            // The panel starts hidden once all its references are set.
            SetActive(false);
        }
        #endregion
    }
}
