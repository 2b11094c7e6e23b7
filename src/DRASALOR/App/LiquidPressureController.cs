/*
 * Steps a 3D scene through introduce, concept and application stages by showing and hiding scene
 * objects and playing clips on gongshi and on the app model. Each stage entry calls InitCharacter
 * first, which hides every object, resets _IsShui to true and closes the operate panel. In the
 * application stage the panel opens when the show tween ends, and clip callbacks reveal its
 * buttons. ClickBtnI and ClickBtnII pick the clip family through _IsShui, and float messages then
 * scrub the matching clip.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.App
{
    public class LiquidPressureController : PhysicsCharacterBase
    {
        [Foldout("对象", true)]
        /// <summary>
        /// 尺
        /// </summary>
        public GameObject chi;

        /// <summary>
        /// 贡
        /// </summary>
        public GameObject gong;

        /// <summary>
        /// 黑板
        /// </summary>
        public GameObject heiban;

        /// <summary>
        /// 脸
        /// </summary>
        public GameObject lian;

        /// <summary>
        /// 模型
        /// </summary>
        public GameObject app;

        /// <summary>
        /// 贡的动画
        /// </summary>
        public Animation gongshi;

        /// <summary>
        /// Found in OnStart, opened when the application stage finishes showing, closed by
        /// InitCharacter, and told which buttons to show by the clip callbacks.
        /// </summary>
        private LiquidPressureOperatePanel _OperatePanel;
        /// <summary>
        /// Chooses which clip float messages position: "shuic" when true, "yanc" when false. Set by
        /// ClickBtnI and ClickBtnII and reset to true by InitCharacter.
        /// </summary>
        private bool _IsShui = true;

        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce: ClickIntroduce(); break;
                case BtnState.Concept:
                    // Each progress value builds one concept step. 0 replays "g" on gongshi with
                    // the board hidden. 1 shows board and gong with gongshi reset to "s". 2 resets
                    // everything and shows only lian. Any other value does nothing.
                    switch (progress)
                    {
                        default: break;
                        case 0:
                            StopAllAnim(gongshi);
                            PlayAnim(gongshi, "g", 1);
                            SetObjActive(heiban, false);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 1:
                            SetObjActive(lian, false);
                            SetObjActive(heiban, true);
                            SetObjActive(gong, true);
                            StopAllAnim(gongshi);
                            ResetAnim(gongshi, "s");
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 2:
                            InitCharacter();
                            SetObjActive(lian, true);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                    }

                    break;
            }
        }

        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    // No case here calls InitCharacter, so each step switches only the objects it
                    // names and leaves every other object as it was.
                    switch (progress)
                    {
                        default: break;
                        case 0: SetObjActive(chi, false); SetObjActive(gong, true); StopAllAnim(gongshi);PlayAnim(gongshi, "g", 1);DOShowCharacter(1, 0.5f, true); break;
                        case 1: SetObjActive(heiban, true); SetObjActive(gong, true); StopAllAnim(gongshi);ResetAnim(gongshi, "s");DOShowCharacter(1, 0.5f, true); break;
                        case 2: SetObjActive(heiban, false); SetObjActive(gong, false); SetObjActive(lian, true); DOShowCharacter(1, 0.5f, true); break;
                    }

                    break;
                case BtnState.App: ClickApp(); break;
            }
        }

        public override void InitCharacter()
        {
            DOKill(m_Character);
            _IsShui = true;
            SetObjActive(chi, false);
            SetObjActive(gong, false);
            SetObjActive(heiban, false);
            SetObjActive(lian, false);
            SetObjActive(app, false);
            SetObjActive(heiban, false);
            // Closing the panel here means that leaving the application stage for any other stage
            // also hides its controls.
            if (_OperatePanel)
                _OperatePanel.ClosePanel();
        }


        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(chi, true);
            DOShowCharacter(1, 0.5f, false);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(gong, true);
            StopAllAnim(gongshi);
            PlayAnim(gongshi, "g", 1);
            DOShowCharacter(1, 0.5f, false);
        }

        protected override void ClickApp()
        {
            InitCharacter();
            SetObjActive(app, true);
            ResetAnim("idle");
            var tweener = DOShowCharacter(1, 0.5f, false);
            // The panel opens only after the model has finished showing. If DOShowCharacter
            // returns null, no callback is attached and the panel stays closed.
            tweener?.OnComplete(() =>
            {
                if (_OperatePanel)
                    _OperatePanel.OpenPanel();
            });
        }

        protected override void ClickBtnI(bool b)
        {
            _IsShui = true;
            // _IsShui is set before the clip plays, so float messages arriving afterwards position
            // "shuic".
            PlayAnimBackRunSetTime("shui",-1,-0.8f);
        }

        protected override void ClickBtnII(bool b)
        {
            _IsShui = false;
            PlayAnim("yan",0.8f);
        }

        protected override void EvvetoIEvent(MsgBase msg)
        {
            if (msg is MsgFloat msgFloat)
            {
                // Which clip the value moves depends on _IsShui when the message arrives, so
                // switching mode between messages moves the other clip.
                if (_IsShui)
                {
                    PlayAnim("shuic", 0,0);
                    SetAnimNormalizedTime("shuic", msgFloat.Value);
                }
                else
                {
                    PlayAnim("yanc", 0,0);
                    SetAnimNormalizedTime("yanc", msgFloat.Value);
                }
            }
        }

        protected override void OnStart()
        {
            _OperatePanel =
                this.GetUIViewT<LiquidPressureOperatePanel>(UIPanelName.OperatePanel);
            if (app)
            {
                // The clip callbacks below attach to m_Animation, so it must be found here or
                // already set before they are added.
                m_Animation = app.GetComponent<Animation>();
            }

            // The end of "yan" reveals panel buttons 1 and 3, and the start of "shui" reveals
            // buttons 2 and 3. The panel's own button 1 and 2 handlers hide all three again.
            m_Animation.AddClipEndCallback("yan", () =>
            {
                if (_OperatePanel)
                {
                    _OperatePanel.Show1();
                    _OperatePanel.Show3();
                }
            }).AddClipStartCallback("shui", () =>
            {
                if (_OperatePanel)
                {
                    _OperatePanel.Show2();
                    _OperatePanel.Show3();
                }
            });

            SetObjActive(gong, false);
            SetObjActive(heiban, false);
            SetObjActive(lian, false);
            SetObjActive(app, false);
            SetObjActive(heiban, false);
        }

        protected override void Destroy()
        {
            RemoveAnimAllEvent();
        }
    }
}
