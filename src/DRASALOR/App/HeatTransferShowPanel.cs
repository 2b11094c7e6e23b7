/*
 * Runs a two-option chooser inside a panel. OnStart finds the chooser's parts by child name under
 * select, sets the two labels from PhysicsTextData, wires the click handlers and then hides the
 * panel. The select button toggles a background that pops open or shrinks shut with a scale tween,
 * and each toggle broadcasts UIActive. Picking either option gives it the replace sprite and
 * rColor and disables it. The other option is re-enabled, a selection event is sent and select is
 * deactivated. InitPanel returns everything to the unchosen state, and Show only brings select
 * back.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;

namespace DRASALOR.App
{
    /// <summary>
    /// 比热容科研显示UI
    /// </summary>
    public class HeatTransferShowPanel : PhysicsUIBase
    {
        /// <summary>
        /// nColor and normal give the look of an option that can still be picked, while rColor and
        /// replace mark the chosen one.
        /// </summary>
        [Foldout("ShowPanel",true)]
        public Color nColor;
        public Color rColor;
        public Sprite normal;
        public Sprite replace;

        public Button select;

        #region 固定UI
        /// <summary>
        /// Btn1 开关标记
        /// </summary>
        bool _Btn1Flag;
        
        Button _L1;
        Button _L2;
        Image _L1Img;
        Image _L2Img;
        Text _L1Txt;
        Text _L2Txt;
        Transform _Btn1Bg;
        #endregion

        /// <summary>
        /// Brings select back after an option click deactivated it, but keeps the chosen option and
        /// the toggle flag as they are.
        /// </summary>
        public void Show()
        {
            SetObjActive(select, true);
        }

        /// <summary>
        /// The tween on _Btn1Bg is killed first so a running open animation cannot overwrite the
        /// zero scale set next. The flag is cleared to match the collapsed background. objs is
        /// ignored.
        /// </summary>
        public override void InitPanel(params object[] objs)
        {
            DOKill(_Btn1Bg);
            _Btn1Flag = false;
            SetScale(_Btn1Bg, Vector3.zero);

            SetImg(_L1Img, normal);
            SetImg(_L2Img, normal);
            SetBtnAndTxtInteractable(_L1, nColor, _L1Txt, true);
            SetBtnAndTxtInteractable(_L2, nColor, _L2Txt, true);
            SetObjActive(select, true);
        }

        protected override void OnStart()
        {           
            #region 获取固定UI
            // When select is unassigned, every cached control below stays null. OtherTxtArr needs
            // at least four entries for indexes 2 and 3.
            if (select)
            {
                _Btn1Bg = select.transform.GetAssignChild("BG");
                _L1 = select.transform.GetAssignChildT<Button>("L1");
                _L2 = select.transform.GetAssignChildT<Button>("L2");
                _L1Img = select.transform.GetAssignChildT<Image>("L1Img");
                _L2Img = select.transform.GetAssignChildT<Image>("L2Img");
                _L1Txt = select.transform.GetAssignChildT<Text>("L1Txt");
                _L2Txt = select.transform.GetAssignChildT<Text>("L2Txt");

                SetText(_L1Txt, PhysicsTextData.Instance.OtherTxtArr[2]);
                SetText(_L2Txt, PhysicsTextData.Instance.OtherTxtArr[3]);
            }
            #endregion

            // Killing the tween first lets a quick second tap reverse a half-finished animation.
            // Opening restarts from zero and overshoots with OutBack over 0.4 s, and closing uses
            // InBack.
            AddBtnClickEvent(select, () => 
            {
                _Btn1Flag = !_Btn1Flag;
                DOKill(_Btn1Bg);
                if (_Btn1Flag)
                {
                    SetScale(_Btn1Bg, Vector3.zero);
                    DOScale(_Btn1Bg, 1, 0.4f)?.SetEase(Ease.OutBack);
                }
                else
                {
                    DOScale(_Btn1Bg, 0, 0.4f)?.SetEase(Ease.InBack);
                }
                SendBoolMsg(PhysicsClientEvent.UIActive,_Btn1Flag);
            });

            // The two option handlers mirror each other, so exactly one option is disabled and
            // highlighted after a pick. Each sends its own selection event.
            AddBtnClickEvent(_L1,()=> 
            {
                SetImg(_L1Img, replace);
                SetImg(_L2Img, normal);
                SetBtnAndTxtInteractable(_L1, rColor, _L1Txt, false);
                SetBtnAndTxtInteractable(_L2, nColor, _L2Txt, true);
                SendMsg(PhysicsClientEvent.HeatTransferSelectYJ);
                SetObjActive(select, false);
            });

            AddBtnClickEvent(_L2, () =>
            {
                SetImg(_L2Img, replace);
                SetImg(_L1Img, normal);
                SetBtnAndTxtInteractable(_L1, nColor, _L1Txt, true);
                SetBtnAndTxtInteractable(_L2, rColor, _L2Txt, false);
                SendMsg(PhysicsClientEvent.HeatTransferSelectRCAF);
                SetObjActive(select, false);
            });
            // The panel starts hidden once its handlers are wired.
            SetActive(false);
        }
    }
}
