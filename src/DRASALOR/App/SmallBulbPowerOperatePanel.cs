/*
 * Operating panel for the bulb: every slider change sends float message 6078, and releasing the
 * slider sends its value cut to an int as message 3030. Btn2 stays hidden until message 3027
 * arrives; each click then flips _Btn2Flag, scales its background in or out and sends the new
 * state as bool message 6074.
 */
using UnityEngine;
using UnityEngine.UI;
using DRASALOR.Core;
using DG.Tweening;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace DRASALOR.App
{
    /// <summary>
    /// 手持小灯泡功率开关面板
    /// </summary>
    public class SmallBulbPowerOperatePanel : PhysicsUIBase
    {
        public Slider slider;

        private bool _Btn2Flag;

        private Button _Btn2;
        private Transform _Btn2Bg;

        public override void InitPanel(params object[] objs)
        {
            DOKill(_Btn2Bg);
            // Restores the off state: flag cleared, background at scale zero, slider at 0, and
            // Btn2 hidden until the next 3027.
            _Btn2Flag = false;
            SetScale(_Btn2Bg, Vector3.zero);

            SetSlider(slider, 0);
            SetObjActive(_Btn2, false);
        }

        protected override void OnAwake()
        {
            BindAndRegist(3027);
        }

        public override void ProcessEvent(MsgBase msg)
        {
            ushort msgId = msg.MsgId;
            if(msgId == 3027)
            {
                SetObjActive(_Btn2, true);
            }
        }

        protected override void OnStart()
        {
            _Btn2 = this.GetAssignChildT<Button>("Btn2", true);

            if(_Btn2)
            {
                _Btn2Bg = _Btn2.transform.GetAssignChild("BG");
            }

            AddBtnClickEvent(_Btn2, () =>
            {
                _Btn2Flag = !_Btn2Flag;

                // Killing the running scale tween lets a quick second click reverse it from its
                // current scale.
                DOKill(_Btn2Bg);

                if(_Btn2Flag)
                {
                    SetScale(_Btn2Bg, Vector3.zero);
                    DOScale(_Btn2Bg, 1.0f, 0.4f, 0).SetEase(Ease.OutBack);
                }
                else
                {
                    DOScale(_Btn2Bg, 0.0f, 0.4f, 0).SetEase(Ease.InBack);
                }

                SendBoolMsg(6074, _Btn2Flag);
            });

            AddPointerUpEvent(slider.transform, (e) =>
            {
                // The cast truncates, so 2.7 sends 2; the show panel uses this number as an index
                // into its details array.
                SendIntMsg(3030, (int)(slider.value));
            });
            AddSliderChangedEvent(slider, (f) =>
            {
                SendFloatMsg(6078, f);
            });

            SetActive(false);
        }
    }
}
