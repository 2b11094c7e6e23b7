/*
 * Drives a character's animation through a stepped concept sequence and an interactive app mode,
 * and shows or hides two scene objects, heiban and xijie. In app mode, the four event handlers
 * play the "haibo", "hai", "haiji" or "shiji" clips. Clip-end callbacks and the HaiBo coroutine
 * then re-show buttons on the operate panel. The _IsHaibo flag links the handlers, since the first
 * two set it and the fourth reads it to pick a clip. OnStart must run before any handler fires,
 * because it caches the panel and registers the callbacks. InitCharacter begins each Click mode
 * and resets coroutines, tweens, objects, the panel and the animation.
 */
using System.Collections;
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.App
{
    public class LawOfSolidMeltingController : PhysicsCharacterBase
    {
        [Foldout("对象", true)]
        public GameObject heiban;
        public GameObject xijie;

        private LawOfSolidMeltingOperatePanel _OperatePanel;
        /// <summary>
        /// Chooses which melting clip EvvetoIVEvent plays; reset to true by InitCharacter and
        /// EvvetoIEvent, set false only by EvvetoIIEvent.
        /// </summary>
        private bool _IsHaibo = true;

        /// <summary>
        /// For a given progress, left and right play the same stepN clip. They differ in that left
        /// hides heiban and xijie at progress 1 while right shows them at 2, and left adds resets
        /// at 5 and 6.
        /// </summary>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:	//原理介绍
                    ClickIntroduce();
                    break;
                case BtnState.Concept:      //概念
                    switch (progress)
                    {
                        case 0:
                            PlayAnim("step1", 0.5f);
                            break;
                        case 1:	//进度1
                            SetObjActive(heiban, false);
                            SetObjActive(xijie, false);
                            PlayAnim("step2", 0.5f);
                            break;
                        case 2:
                            PlayAnim("step3", 0.5f);
                            break;
                        case 3:
                            PlayAnim("step4", 0.5f);
                            break;
                        case 4:
                            PlayAnim("step5", 0.5f);
                            break;
                        case 5:
                            // Stops a Step coroutine started at progress 6, so step7 cannot start
                            // over step6 after a move from 6 to 5.
                            StopAllCoroutines();
                            PlayAnim("step6", 0.5f);
                            break;
                        case 6:
                            InitCharacter();
                            // InitCharacter has just hidden both objects, so they are shown again
                            // after it.
                            SetObjActive(heiban, true);
                            SetObjActive(xijie, true);
                            PlayAnimBackRunSetTime("step", -1f, -0.8f);
                            // Step waits the length of the "step" clip before playing step7, so
                            // step7 follows the clip started just above.
                            StartCoroutine("Step");
                            break;
                    }
                    break;
            }
        }

        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {

                case BtnState.Concept:      //概念
                    switch (progress)
                    {
                        case 0:
                            PlayAnim("step1", 0.5f);
                            break;
                        case 1:	//进度1
                            PlayAnim("step2", 0.5f);
                            break;
                        case 2:
                            SetObjActive(heiban, true);
                            SetObjActive(xijie, true);
                            PlayAnim("step3", 0.5f);
                            break;
                        case 3:
                            PlayAnim("step4", 0.5f);
                            break;
                        case 4:
                            PlayAnim("step5", 0.5f);
                            break;
                        case 5:
                            PlayAnim("step6", 0.5f);
                            break;
                        case 6:
                            PlayAnimBackRunSetTime("step", -1f, -0.8f);
                            StartCoroutine("Step");
                            break;
                    }
                    break;
                // App mode is reached only from the right button, and Introduce only from the
                // left.
                case BtnState.App:	//应用
                    ClickApp();
                    break;
            }
        }

        public override void InitCharacter()
        {
            // Coroutines are stopped first, so a pending Step or HaiBo cannot play step7 or
            // re-show panel buttons after the reset.
            StopAllCoroutines();
            DOKill(m_Character);
            _IsHaibo = true;
            SetObjActive(xijie, false);
            SetObjActive(heiban, false);
            CloseUIView(UIPanelName.OperatePanel);
            StopAllAnim();
            ResetAnim("idle");
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            PlayAnim("normal", 0.2f);
            DOShowCharacter(1f, 0.5f);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            PlayAnim("step1");
            DOShowCharacter(1f, 0.5f);
        }

        protected override void ClickApp()
        {
            InitCharacter();
            SetObjActive(xijie, true);
            // The OnComplete is attached only when DOShowCharacter returns a tween; on null, the
            // panel is not opened here.
            DOShowCharacter(1f, 0.5f)?.OnComplete(() =>
            {
                OpenUIView(UIPanelName.OperatePanel);
            });
        }

        private IEnumerator Step()
        {
            // Waits GetAnimLength("step") seconds.
            yield return new WaitForSeconds(GetAnimLength("step"));
            PlayAnim("step7", 0.8f);
        }

        protected override void OpenAnim()
        {
            PlayAnim("normal", 0.2f);
            base.OpenAnim();
        }

        protected override void EvvetoIEvent(MsgBase msg)
        {
            _IsHaibo = true;
            // Stopping "haibo" first restarts the clip whichever of the two handlers ran before.
            StopAnim("haibo");
            PlayAnimBackRunSetTime("haibo", -1f, -1f);
            StartCoroutine("HaiBo");
        }

        protected override void EvvetoIIEvent(MsgBase msg)
        {
            _IsHaibo = false;
            StopAnim("haibo");
            PlayAnim("haibo");
            StartCoroutine("HaiBo");
        }

        protected override void EvvetoIIIEvent(MsgBase msg)
        {
            SwitchAppTxt(1);
            PlayAnim("hai");
        }

        protected override void EvvetoIVEvent(MsgBase msg)
        {
            SwitchAppTxt(2);
            // _IsHaibo picks "haiji" after EvvetoIEvent or a reset, and "shiji" after
            // EvvetoIIEvent.
            if (_IsHaibo)
            {
                StopAllAnim();
                PlayAnim("haiji", 0.7f, PlayMode.StopAll);
            }
            else
            {
                StopAllAnim();
                PlayAnim("shiji", 0.7f, PlayMode.StopAll);
            }
        }

        private IEnumerator HaiBo()
        {
            // Once "haibo" has had time to finish, the select and btn buttons are shown again.
            yield return new WaitForSeconds(GetAnimLength("haibo"));
            _OperatePanel.Show1();
            _OperatePanel.Show2();
        }

        protected override void OnStart()
        {
            // HaiBo and the clip-end callbacks below use this cached panel, so they rely on
            // OnStart having run.
            _OperatePanel = GetUIViewT<LawOfSolidMeltingOperatePanel>(UIPanelName.OperatePanel);
            // Puts "hai" on animation layer 1, apart from the other clips.
            SetAnimLayer("hai", 1);

            m_Animation.AddClipEndCallback("hai", () =>
            {
                _OperatePanel.Show3();
            }).AddClipEndCallback("haiji", () =>
            {
                _OperatePanel.Show1();
                _OperatePanel.Show2();
                SwitchAppTxt(3);
                // The haiji and shiji callbacks differ only in the value sent with 3030, 1 or 2,
                // which tells which clip ended.
                SendIntMsg(3030, 1);
            }).AddClipEndCallback("shiji", () =>
            {
                _OperatePanel.Show1();
                _OperatePanel.Show2();
                SwitchAppTxt(3);
                SendIntMsg(3030, 2);
            });

            // Both objects start hidden; ClickApp shows xijie, and the concept steps show both.
            SetObjActive(xijie, false);
            SetObjActive(heiban, false);
        }

        protected override void Destroy()
        {
            RemoveAnimAllEvent();
        }
    }
}
