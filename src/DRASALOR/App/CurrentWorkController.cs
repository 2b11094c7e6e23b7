/*
 * Drives a character's animations through an introduce view, a step-by-step concept sequence and
 * an interactive app mode, in response to button clicks and incoming messages. The button handlers
 * map a progress index to a reset pose plus a step clip. The app mode is a chain of clip-end
 * callbacks registered in OnStart: a chosen clip ends, _IsDianYa is set, the operate panel
 * advances, and the open or close clip then runs the matching clip set. Each entry view calls
 * InitCharacter first, so coroutines, tweens, flags and visible props do not carry over between
 * views.
 */
using System.Collections;
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.App
{
    public class CurrentWorkController : PhysicsCharacterBase
    {
        /// <summary>
        /// Prop shown in the introduce view; InitCharacter hides it, and the first concept step on
        /// the right button swaps it for qicai.
        /// </summary>
        [Foldout("对象", true)]
        public GameObject dianbiao;
        /// <summary>
        /// Prop shown in the concept and app views; hidden at the end of OnStart and by every
        /// InitCharacter.
        /// </summary>
        public GameObject qicai;
        /// <summary>
        /// Looked up once in OnStart; every use is null-checked, so a missing panel only skips the
        /// panel steps.
        /// </summary>
        CurrentWorkOperatePanel _OperatePanel;
        /// <summary>
        /// Whether the close handler sends operate message 2; set by EvvetoVEvent and cleared by
        /// InitCharacter.
        /// </summary>
        bool _IsYou = true;
        /// <summary>
        /// Chooses the clip set: true uses ya, yahua and resetdianya, false uses liu, liuhua and
        /// resetdianliu. The dianyabiao and dianliubiao clip-end callbacks set it, and
        /// InitCharacter puts it back to true.
        /// </summary>
        bool _IsDianYa = true;

        /// <summary>
        /// In the concept view, progress p stops running clips, applies that step's reset pose and
        /// replays step p+1, so progress 2 replays step3. Steps 3 and 5 also start a coroutine that
        /// plays a delayed extra clip.
        /// </summary>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            StopAllAnim();
                            ResetAnim("resetstep1");
                            PlayAnim("step1", 0.1f);
                            break;
                        case 1:
                            // Stopping coroutines when landing on step2 or step4 cancels a pending
                            // delayed clip from step3 or step5 so it cannot fire over this step.
                            StopAllCoroutines();
                            StopAllAnim();
                            ResetAnim("resetstep2");
                            PlayAnim("step2", 0.05f);
                            break;
                        case 2:
                            StartCoroutine("Step3");
                            StopAllAnim();
                            ResetAnim("resetstep3");
                            PlayAnim("step3", 0.5f);
                            break;
                        case 3:
                            StopAllCoroutines();
                            StopAllAnim();
                            ResetAnim("resetstep4");
                            PlayAnim("step4", 0.2f);
                            break;
                        case 4:
                            StartCoroutine("Step5");
                            StopAllAnim();
                            ResetAnim("resetstep5");
                            PlayAnim("step5", 0.5f);
                            break;
                        case 5:
                            StopAllAnim();
                            ResetAnim("resetstep6");
                            PlayAnim("step6", 0.2f);
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// In the concept view, progress p plays step p+1, and progress 0 also swaps dianbiao for
        /// qicai and shows the character. Step7 (progress 6) is reachable only from this button.
        /// App opens the app view.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            SetObjActive(dianbiao, false);
                            SetObjActive(qicai, true);
                            StopAllAnim();
                            ResetAnim("resetstep1");
                            PlayAnim("step1", 0.1f);
                            DOShowCharacter(1, 0.5f, true);
                            break;
                        case 1:
                            StopAllAnim();
                            ResetAnim("resetstep2");
                            PlayAnim("step2", 0.05f);
                            break;
                        case 2:
                            StartCoroutine("Step3");
                            StopAllAnim();
                            ResetAnim("resetstep3");
                            PlayAnim("step3", 0.5f);
                            break;
                        case 3:
                            StopAllCoroutines();
                            StopAllAnim();
                            ResetAnim("resetstep4");
                            PlayAnim("step4", 0.2f);
                            break;
                        case 4:
                            StartCoroutine("Step5");
                            StopAllAnim();
                            ResetAnim("resetstep5");
                            PlayAnim("step5", 0.5f);
                            break;
                        case 5:
                            StopAllCoroutines();
                            StopAllAnim();
                            ResetAnim("resetstep6");
                            PlayAnim("step6", 0.2f);
                            break;
                        case 6:
                            StopAllAnim();
                            ResetAnim("resetstep7");
                            PlayAnim("step7", 0.5f);
                            break;
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// Plays yaliu 1.5 seconds after step3 starts, unless StopAllCoroutines runs first.
        /// </summary>
        IEnumerator Step3()
        {
            yield return new WaitForSeconds(1.5f);
            PlayAnim("yaliu");
        }

        /// <summary>
        /// Same pattern for step5: dianliu after 2.26 seconds.
        /// </summary>
        IEnumerator Step5()
        {
            yield return new WaitForSeconds(2.26f);
            PlayAnim("dianliu");
        }


        /// <summary>
        /// Common reset before any view: stops the delayed-clip coroutines, kills tweens on
        /// m_Character, hides both props, closes the panel and stops clips. _IsYou goes false, so a
        /// close before the next EvvetoVEvent sends no message 2.
        /// </summary>
        public override void InitCharacter()
        {
            StopAllCoroutines();
            DOKill(m_Character);
            _IsDianYa = true;
            _IsYou = false;
            SetObjActive(qicai, false);
            SetObjActive(dianbiao, false);
            if (_OperatePanel) _OperatePanel.ClosePanel();
            StopAllAnim();
        }
        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(dianbiao, true);
            PlayAnim("normal", 0.5f);
            DOShowCharacter(1, 0.5f);
        }
        /// <summary>
        /// Concept entry shows qicai and poses step1, the same pose that progress 0 replays.
        /// </summary>
        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(qicai, true);
            ResetAnim("resetstep1");
            PlayAnim("step1", 0.1f);
            DOShowCharacter(1, 0.5f);
        }
        protected override void ClickApp()
        {
            InitCharacter();
            SetObjActive(qicai, true);
            ResetAnim("idle");
            // The panel opens only after the show tween finishes; because of the ?., no panel
            // opens if DOShowCharacter returns no tween.
            DOShowCharacter(1, 0.5f)?.OnComplete(() =>
            {
                if (_OperatePanel) _OperatePanel.OpenPanel();
            });
        }
        protected override void OpenAnimEnd()
        {
            PlayAnim("normal", 0.5f);
        }
        protected override void ClickOpen()
        {
            PlayAnim("open");
        }
        /// <summary>
        /// Snaps the current mode's reset pose before playing close; the close end callback applies
        /// it again after the clip.
        /// </summary>
        protected override void ClickClose()
        {
            StopAllAnim();
            if (_IsDianYa)
            {
                ResetAnim("resetdianya");
            }else{
                ResetAnim("resetdianliu");
            }
            PlayAnim("close");
        }
        /// <summary>
        /// Only starts the dianyabiao clip; the mode switch happens when its end callback in
        /// OnStart runs.
        /// </summary>
        protected override void EvvetoIEvent(MsgBase msg)
        {
            StopAllAnim();
            ResetAnim("idle");
            PlayAnim("dianyabiao");
        }
        protected override void EvvetoIIEvent(MsgBase msg)
        {
            StopAllAnim();
            ResetAnim("idle");
            PlayAnim("dianliubiao");
        }
        /// <summary>
        /// Scrubs yahua or liuhua to the given normalized time instead of playing it through: a
        /// MsgFloat of 0.5 holds the clip at its midpoint. Other message types are ignored.
        /// </summary>
        protected override void EvvetoIIIEvent(MsgBase msg)
        {
            var m = msg as MsgFloat;
            if (m != null)
            {
                if (_IsDianYa)
                {
                    PlayAnim("yahua", 0);
                    SetAnimNormalizedTime("yahua", m.Value);
                }
                else
                {
                    PlayAnim("liuhua", 0);
                    SetAnimNormalizedTime("liuhua", m.Value);
                }
            }
        }
        /// <summary>
        /// Marks the session so the close callback will send message 2, and reports the current
        /// mode at once: 0 when _IsDianYa is true, 1 otherwise.
        /// </summary>
        protected override void EvvetoVEvent(MsgBase msg)
        {
            _IsYou = true;
            if (_IsDianYa)
            {
                SendIntMsg((ushort)PhysicsMsgId.CurrentWorkDianyaAppOperate, 0);
            }
            else
            {
                SendIntMsg((ushort)PhysicsMsgId.CurrentWorkDianyaAppOperate, 1);
            }
        }
        /// <summary>
        /// Gets the panel, assigns layers to the app clips and registers the clip-end chain. Clips
        /// started together, such as ya and yaliu in the open callback, are on different layers (2
        /// and 4).
        /// </summary>
        protected override void OnStart()
        {
            _OperatePanel = GetUIViewT<CurrentWorkOperatePanel>(UIPanelName.OperatePanel);
            SetAnimLayer("open", 1);
            SetAnimLayer("close", 1);
            SetAnimLayer("ya", 2);
            SetAnimLayer("liu", 2);
            SetAnimLayer("yahua", 3);
            SetAnimLayer("liuhua", 3);
            SetAnimLayer("dianliu", 4);
            SetAnimLayer("yaliu", 4);
            SetAnimLayer("resetdianya", 5);
            SetAnimLayer("resetdianliu", 5);
            // End of open: panel to step 2, then the current mode's pair of clips and text 2 or 4.
            m_Animation.AddClipEndCallback("open", () =>
            {
                if (_OperatePanel) _OperatePanel.Show2();
                if (_IsDianYa)
                {
                    PlayAnim("ya");
                    PlayAnim("yaliu");
                    SwitchAppTxt(2);
                }
                else
                {
                    PlayAnim("liu");
                    PlayAnim("dianliu");
                    SwitchAppTxt(4);
                }
            }).AddClipEndCallback("close", () =>
            {
                // Message 2 only after EvvetoVEvent has run in this session.
                if (_IsYou){
                    SendIntMsg((ushort)PhysicsMsgId.CurrentWorkDianyaAppOperate, 2);
                }
                if (_OperatePanel) _OperatePanel.Show3();
                StopAllAnim();
                if (_IsDianYa)
                {
                    ResetAnim("resetdianya");
                }else{
                    ResetAnim("resetdianliu");
                }
            }).AddClipEndCallback("dianyabiao", () =>
            {
                // End of dianyabiao: panel back to step 1, mode set to true and text 1; the
                // dianliubiao callback below does the same with false and text 3.
                if (_OperatePanel) _OperatePanel.Show1();
                _IsDianYa = true;
                SwitchAppTxt(1);
            }).AddClipEndCallback("dianliubiao", () =>
            {
                if (_OperatePanel) _OperatePanel.Show1();
                _IsDianYa = false;
                SwitchAppTxt(3);
            });
            // Props start hidden until a view shows them.
            SetObjActive(qicai, false);
        }
        protected override void Destroy()
        {
            RemoveAnimAllEvent();
        }
    }
}
