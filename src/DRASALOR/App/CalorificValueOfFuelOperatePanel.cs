/*
 * Lets the user pick how many of three kinds of piece to burn, using three CountToggle counters
 * and a confirm button, dian. A separate button, Btn1, pops its BG child in and out. Pressing dian
 * sends the total count, a weighted total and whether one of two exact combinations was chosen,
 * under event 热值设计, and then closes the panel. The controller's add and remove methods call Show
 * and Hide to set whether dian can be pressed.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.UI;


namespace DRASALOR.App
{
    public class CalorificValueOfFuelOperatePanel : PhysicsUIBase
    {
        [Foldout("OperatePanel", true)]
        public Button dian;
        public CountToggle mucai, yanmei, jiaotan;

        bool _Btn1Flag;
        Button _Btn1;
        Transform _Btn1Bg;

        MsgParam<int, float, bool> _MsgP = new MsgParam<int, float, bool>();

        public void Show()
        {
            SetBtnAndTxtInteractable(dian, new Color(0, 1, 1, 1), null, true);
        }

        public void Hide()
        {
            // Greys dian only when every counter is zero, so removing one kind of piece keeps dian
            // usable while other pieces remain.
            if (mucai.Num == 0 && yanmei.Num == 0 && jiaotan.Num == 0)
            {
                SetBtnAndTxtInteractable(dian, new Color(0, 1, 1, 0.5882353f), null, false);
            }
        }

        public override void InitPanel(params object[] objs)
        {
            // Resets Btn1's popup to hidden and closed, disables dian and zeroes the three
            // counters each time the panel is initialised.
            DOKill(_Btn1Bg, false);
            _Btn1Flag = false;
            SetScale(_Btn1Bg, Vector3.zero);
            SetBtnAndTxtInteractable(dian, new Color(0, 1, 1, 0.5882353f), null, false);
            if (mucai) mucai.Init();
            if (jiaotan) jiaotan.Init();
            if (yanmei) yanmei.Init();
            SetObjActive(_Btn1, true);
        }

        protected override void OnStart()
        {
            _Btn1 = this.GetAssignChildT<Button>("Btn1", true);
            if (_Btn1)
            {
                _Btn1Bg = _Btn1.transform.GetAssignChild("BG");
            }

            AddBtnClickEvent(_Btn1, () =>
             {
                 // Each click flips the flag and kills the running tween, so a quick second click
                 // reverses the pop midway.
                 _Btn1Flag = !_Btn1Flag;
                 DOKill(_Btn1Bg, false);
                 if (_Btn1Flag)
                 {
                     SetScale(_Btn1Bg, Vector3.zero);
                     DOScale(_Btn1Bg, 1, 0.4f, 0)?.SetEase(Ease.OutBack);
                 }
                 else
                 {
                     DOScale(_Btn1Bg, 0, 0.4f, 0)?.SetEase(Ease.InBack);
                 }
             });

            AddBtnClickEvent(dian, () =>
                {
                    int count = mucai.Num + yanmei.Num + jiaotan.Num;
                    // The weights are 1.2, 2.9 and 3 per piece. Both matching combinations total
                    // 33.6, the controller's target: 1.2 + 6 × 2.9 + 5 × 3, and 3 × 1.2 + 10 × 3.
                    float value = 1.2f * mucai.Num + 2.9f * yanmei.Num + 3 * jiaotan.Num;
                    bool hit = (mucai.Num == 1 && yanmei.Num == 6 && jiaotan.Num == 5) ||
                             (mucai.Num == 3 && yanmei.Num == 0 && jiaotan.Num == 10);
                    this.SendParamMsg(_MsgP, (ushort) MsgEvent.热值设计, count, value, hit);
                    ClosePanel();
                });
            // The panel starts hidden, and the controller opens it when "fang" ends.
            SetActive(false);
        }
    }
}
