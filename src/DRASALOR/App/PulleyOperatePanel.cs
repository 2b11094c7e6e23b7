/*
 * A panel for the app view. Its xuan button opens and closes a BG menu and broadcasts the open
 * state as msg9. L1 and L2 are mutually exclusive toggles: each swaps between the normal and
 * replace sprites, sends its state as msg14 or msg15, and hides xuan. OnStart finds all of these
 * as children of xuan, fills the two labels from OtherTxtArr[0] and [1], wires the handlers and
 * hides the panel. Show and InitPanel reset it, and only InitPanel also clears the L1/L2
 * selection.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;
namespace DRASALOR.App
{
    public class PulleyOperatePanel : PhysicsUIBase
    {
        #region Inspector
        [Foldout("ShowPanel", true)]
        public Sprite normal;
        public Sprite replace;
        #endregion
        #region Variables
        /// <summary>
        /// _Btn1Flag tracks whether BG is expanded. _IsL1 and _IsL2 are never both true after a
        /// click handler runs.
        /// </summary>
        private bool _Btn1Flag = false;
        private bool _IsL1 = false;
        private bool _IsL2 = false;
        private Button _Btn1;
        private Button _L1;
        private Button _L2;
        private Image _L1Img;
        private Image _L2Img;
        private Text _L1Txt;
        private Text _L2Txt;
        private Transform _Btn1Bg;
        #endregion
        #region Public
        /// <summary>
        /// Collapses BG and re-shows xuan but keeps the current L1/L2 highlight, unlike InitPanel.
        /// </summary>
        public void Show()
        {
            DOKill(_Btn1Bg);
            _Btn1Flag = false;
            SetScale(_Btn1Bg, Vector3.zero);
            SetObjActive(_Btn1, true);
        }
        public override void InitPanel(params object[] objs)
        {
            DOKill(_Btn1Bg);
            _IsL1 = false;
            _IsL2 = false;
            _Btn1Flag = false;
            SetScale(_Btn1Bg, Vector3.zero);
            SetImg(_L1Img, normal);
            SetImg(_L2Img, normal);
            SetObjActive(_Btn1, true);
        }
        #endregion
        #region Private
        protected override void OnStart()
        {           
            _Btn1 = this.GetAssignChildT<Button>("xuan",true);
            if (_Btn1)
            {
                _Btn1Bg = _Btn1.transform.GetAssignChild("BG");
                _L1 = _Btn1.transform.GetAssignChildT<Button>("L1",true);
                _L2 = _Btn1.transform.GetAssignChildT<Button>("L2",true);
                _L1Img = _Btn1.transform.GetAssignChildT<Image>("L1Img",true);
                _L2Img = _Btn1.transform.GetAssignChildT<Image>("L2Img",true);
                _L1Txt = _Btn1.transform.GetAssignChildT<Text>("L1Txt",true);
                _L2Txt = _Btn1.transform.GetAssignChildT<Text>("L2Txt",true);
                SetText(_L1Txt, MgrSingletonBase<PhysicsTextData>.Instance.OtherTxtArr[0]);
                SetText(_L2Txt, MgrSingletonBase<PhysicsTextData>.Instance.OtherTxtArr[1]);

                
            }
            // Each click flips _Btn1Flag. For example, the first click scales BG from 0 to 1 over
            // 0.4 s with an OutBack overshoot, and the next click shrinks it back to 0. DOKill
            // first stops any half-finished scale, so rapid clicks reverse from the current size.
            AddBtnClickEvent(_Btn1, () => 
            {
                _Btn1Flag = !_Btn1Flag;
                DOKill(_Btn1Bg);
                if (_Btn1Flag)
                {
                    SetScale(_Btn1Bg, Vector3.zero);
                    DOScale(_Btn1Bg, 1f, 0.4f)?.SetEase(Ease.OutBack);
                }
                else
                {
                    DOScale(_Btn1Bg, 0f, 0.4f)?.SetEase(Ease.InBack);
                }
                SendBoolMsg(MsgID.msg9, _Btn1Flag);
            });

            // Turning L1 on or off always clears _IsL2. Only msg14 is sent, so no msg15 false goes
            // out for that implicit clear.
            AddBtnClickEvent(_L1, () => 
            {
                _IsL1 = !_IsL1;
                _IsL2 = false;
                if (_IsL1)
                {
                    SetImg(_L1Img, replace);
                    SetImg(_L2Img, normal);
                }
                else
                {
                    SetImg(_L1Img, normal);
                    SetImg(_L2Img, normal);
                }
                
                SendBoolMsg(MsgID.msg14, _IsL1);
                // xuan stays hidden until Show or InitPanel re-activates it.
                SetObjActive(_Btn1, false);
            });

            AddBtnClickEvent(_L2, () => 
            {
                _IsL2 = !_IsL2;
                _IsL1 = false;
                if (_IsL2)
                {
                    SetImg(_L1Img, normal);
                    SetImg(_L2Img, replace);
                }
                else
                {
                    SetImg(_L2Img, normal);
                    SetImg(_L1Img, normal);
                }
                
                SendBoolMsg(MsgID.msg15, _IsL2);
                SetObjActive(_Btn1, false);
            });
            // The panel starts hidden, after its handlers are registered.
            SetActive(false);
        }
        #endregion
    }
}
