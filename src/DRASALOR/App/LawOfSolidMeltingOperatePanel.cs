/*
 * Drives the operate panel's controls and sends a numeric message when one is chosen. The select
 * button opens and closes a background with a scale tween and holds two mutually exclusive
 * choices, L1 and L2. The btn and jishi buttons each send their own message. Each click hides the
 * buttons it concerns; the Show methods let other code show them again. InitPanel returns
 * everything to a starting state with L1 marked as chosen.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.App
{
    public class LawOfSolidMeltingOperatePanel : PhysicsUIBase
    {
        [Foldout("ShowPanel", true)]
        public Color nColor;
        public Color rColor;
        public Sprite normal;
        public Sprite replace;
        public Button select;
        public Button btn;
        public Button jishi;

        /// <summary>
        /// True while the BG is expanded or expanding. Each select click flips it, and InitPanel
        /// clears it.
        /// </summary>
        private bool _Btn1Flag;
        private Button _L1;
        private Button _L2;
        private Image _L1Img;
        private Image _L2Img;
        private Text _L1Txt;
        private Text _L2Txt;
        private Transform _Btn1Bg;

        public void Show1(bool isShow = true)
        {
            SetObjActive(select, isShow);
        }
        public void Show2(bool isShow = true)
        {
            SetObjActive(btn, isShow);
        }
        public void Show3(bool isShow = true)
        {
            SetObjActive(jishi, isShow);
        }

        /// <summary>
        /// The starting state has BG at zero scale, L1 chosen (replace sprite, rColor, not
        /// interactable), L2 selectable, select and btn visible, and jishi hidden.
        /// </summary>
        public override void InitPanel(params object[] objs)
        {
            // Kills any running scale tween first, so it cannot overwrite the zero scale set next.
            DOKill(_Btn1Bg);
            _Btn1Flag = false;
            SetScale(_Btn1Bg, Vector3.zero);
            SetImg(_L1Img, replace);
            SetImg(_L2Img, normal);
            SetBtnAndTxtInteractable(_L1, rColor, _L1Txt, false);
            SetBtnAndTxtInteractable(_L2, nColor, _L2Txt, true);
            SetObjActive(select, true);
            SetObjActive(btn, true);
            SetObjActive(jishi, false);
        }

        protected override void OnStart()
        {
            // The child lookups run only when select is assigned; otherwise these fields stay
            // null.
            if (select)
            {
                _Btn1Bg = select.transform.GetAssignChild("BG");
                _L1 = select.transform.GetAssignChildT<Button>("L1");
                _L2 = select.transform.GetAssignChildT<Button>("L2");
                _L1Img = select.transform.GetAssignChildT<Image>("L1Img");
                _L2Img = select.transform.GetAssignChildT<Image>("L2Img");
                _L1Txt = select.transform.GetAssignChildT<Text>("L1Txt");
                _L2Txt = select.transform.GetAssignChildT<Text>("L2Txt");
                // The two choice labels come from entries 0 and 1 of OtherTxtArr.
                SetText(_L1Txt, MgrSingletonBase<PhysicsTextData>.Instance.OtherTxtArr[0]);
                SetText(_L2Txt, MgrSingletonBase<PhysicsTextData>.Instance.OtherTxtArr[1]);
            }

            AddBtnClickEvent(select, () =>
            {
                // The first click grows BG from 0 to 1 with OutBack, and the next shrinks it to 0
                // with InBack. DOKill lets a click partway through reverse the tween.
                _Btn1Flag = !_Btn1Flag;
                DOKill(_Btn1Bg);
                if (_Btn1Flag)
                {
                    // Resetting to zero before growing makes the pop always start from nothing.
                    SetScale(_Btn1Bg, Vector3.zero);
                    DOScale(_Btn1Bg, 1, 0.4f)
                        ?.SetEase(Ease.OutBack);
                }
                else
                {
                    DOScale(_Btn1Bg, 0, 0.4f)
                        ?.SetEase(Ease.InBack);
                }
            });
            // Choosing L1 marks it as chosen and disables it while L2 becomes clickable, and the
            // L2 handler mirrors this, so the chosen option cannot be picked twice.
            AddBtnClickEvent(_L1, () =>
            {
                // Select and btn stay hidden until Show1 and Show2 are called.
                SetObjActive(select, false);
                SetObjActive(btn, false);
                SetImg(_L1Img, replace);
                SetImg(_L2Img, normal);
                SetBtnAndTxtInteractable(_L1, rColor, _L1Txt, false);
                SetBtnAndTxtInteractable(_L2, nColor, _L2Txt, true);
                SendMsg(6078);
            });

            AddBtnClickEvent(_L2, () =>
            {
                SetObjActive(select, false);
                SetObjActive(btn, false);
                SetImg(_L2Img, replace);
                SetImg(_L1Img, normal);
                SetBtnAndTxtInteractable(_L1, nColor, _L1Txt, true);
                SetBtnAndTxtInteractable(_L2, rColor, _L2Txt, false);
                SendMsg(6079);
            });

            AddBtnClickEvent(btn, () =>
            {
                SetObjActive(btn, false);
                SetObjActive(select, false);
                SendMsg(6080);
            });

            AddBtnClickEvent(jishi, () =>
            {
                // Jishi hides itself after one click; Show3 brings it back.
                SetObjActive(jishi, false);
                SendMsg(6081);
            });
            // The panel starts hidden.
            SetActive(false);
        }
    }
}
