/*
 * Two toggle buttons, each with a child "BG" that scales in when toggled on and out when toggled
 * off. The controller calls ShowBtn to hide both while a clip plays and to show them afterwards.
 * InitPanel puts both back to off, with their backgrounds at zero scale and the buttons visible.
 * OnStart finds the backgrounds, binds the click toggles and starts the panel hidden.
 */
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace DRASALOR.App
{
    public class TwoKindsOfChargesOperatePanel : PhysicsUIBase
    {
        [Foldout("Operate Panel", true)]
        public Button btn1;
        public Button btn2;

        /// <summary>
        /// True while the matching BG is scaled in or growing; each click flips it.
        /// </summary>
        private bool _Btn1Flag, _Btn2Flag;
        private Transform _Btn1Bg, _Btn2Bg;
        public void ShowBtn(bool isShow = true)
        {
            SetObjActive(btn1, isShow);
            SetObjActive(btn2, isShow);
        }

        /// <summary>
        /// Resets both toggles to off without tweening: the backgrounds are set straight to zero
        /// scale.
        /// </summary>
        public override void InitPanel(params object[] objs)
        {
            DOKill(_Btn1Bg);
            DOKill(_Btn2Bg);
            _Btn1Flag = _Btn2Flag = false;
            SetScale(_Btn1Bg, Vector3.zero);
            SetScale(_Btn2Bg, Vector3.zero);
            SetObjActive(btn1, true);
            SetObjActive(btn2, true);
        }

        protected override void OnStart()
        {
            if(btn1)
                _Btn1Bg = btn1.transform.GetAssignChild("BG");
            if(btn2)
                _Btn2Bg = btn2.transform.GetAssignChild("BG");

            AddBtnClickEvent(btn1, () =>
            {
                _Btn1Flag = !_Btn1Flag;
                // Killing first means a click during a running tween replaces it rather than
                // competing with it.
                DOKill(_Btn1Bg);
                if (_Btn1Flag)
                {
                    // Growing always restarts from zero; shrinking starts from whatever scale the
                    // background has reached.
                    SetScale(_Btn1Bg, Vector3.zero);
                    DOScale(_Btn1Bg, 1f, 0.4f)
                    .SetEase(Ease.OutBack);
                }
                else
                {
                    DOScale(_Btn1Bg, 0f, 0.4f)
                    .SetEase(Ease.InBack);
                }
            });

            AddBtnClickEvent(btn2, () =>
            {
                _Btn2Flag = !_Btn2Flag;
                DOKill(_Btn2Bg);
                if (_Btn2Flag)
                {
                    SetScale(_Btn2Bg, Vector3.zero);
                    DOScale(_Btn2Bg, 1f, 0.4f)
                    .SetEase(Ease.OutBack);
                }
                else
                {
                    DOScale(_Btn2Bg, 0f, 0.4f)
                    .SetEase(Ease.InBack);
                }
            });

            // Starts hidden until something opens the panel.
            SetActive(false);
        }
    }
}
