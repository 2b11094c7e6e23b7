/*
 * Drives a staged presentation. The buttons walk the Concept steps through heneng, he, ju, wen1
 * and wen2, while the Introduce, Concept and App entry points each rebuild the scene through
 * InitCharacter first. In App mode two Animation components and the 'hua' clip are started, and
 * the operate panel opens after the show tween completes. Float messages then drive the rest: one
 * handler plays a one-shot clip per value range and opens a tip, and the other scrubs 'hua' to the
 * received value. InitCharacter clears the one-shot flags, so each range can fire again after a
 * reset.
 */
using DRASALOR.Core;
using UnityEngine;
using DG.Tweening;

namespace DRASALOR.App
{
	public class JNuclearFusionController : PhysicsCharacterBase
    {
        [Foldout("对象", true)]
		public GameObject heneng;
		public GameObject he;
		public GameObject ju;
		public GameObject wen1;
		public GameObject wen2;
		public GameObject app;
		public GameObject tu1;
		public GameObject tu2;

		public Animation anim1;
		public Animation anim2;
        /// <summary>
        /// Together with _App4Played, makes each value range of EvvetoIEvent act only once until
        /// InitCharacter runs.
        /// </summary>
        private bool _App1Played;
        private bool _App4Played;
        /// <summary>
        /// Looked up in OnStart. ClickApp opens it only if it was found.
        /// </summary>
        private JNuclearFusionOperatePanel _OperatePanel;

        /// <summary>
        /// Steps backward. Case 0 returns from ju to he and reopens TagPanel; case 3 resets
        /// everything first and then shows wen2.
        /// </summary>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Introduce:
                    {
                        ClickIntroduce();
                    }
                    break;
                case BtnState.Concept:
                    {
                        switch (progress)
                        {
                            case 0:
                                {
                                    ju.SetObjActive(false);
                                    he.SetObjActive(true);
                                    OpenUIView(UIPanelName.TagPanel);
                                    DOShowCharacter();
                                }
                                break;
                            case 1:
                                {
                                    SwitchTagSeq(0);
                                    wen1.SetObjActive(false);
                                    ju.SetObjActive(true);
                                    DOShowCharacter();
                                }
                                break;
                            case 2:
                                {
                                    wen2.SetObjActive(false);
                                    wen1.SetObjActive(true);
                                    DOShowCharacter();
                                }
                                break;
                            case 3:
                                {
                                    InitCharacter();
                                    wen2.SetObjActive(true);
                                    DOShowCharacter();
                                }
                                break;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Steps forward through heneng, he, ju, wen1 and wen2. Leaving he (case 1) closes TagPanel
        /// and resets its tag sequence to 0.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    {
                        switch (progress)
                        {
                            case 0:
                                {
                                    heneng.SetObjActive(false);
                                    he.SetObjActive(true);
                                    OpenUIView(UIPanelName.TagPanel);
                                    DOShowCharacter();
                                }
                                break;
                            case 1:
                                {
                                    CloseUIView(UIPanelName.TagPanel);
                                    SwitchTagSeq(0);
                                    he.SetObjActive(false);
                                    ju.SetObjActive(true);
                                    DOShowCharacter();
                                }
                                break;
                            case 2:
                                {
                                    ju.SetObjActive(false);
                                    wen1.SetObjActive(true);
                                    DOShowCharacter();
                                }
                                break;
                            case 3:
                                {
                                    wen1.SetObjActive(false);
                                    wen2.SetObjActive(true);
                                    DOShowCharacter();
                                }
                                break;
                        }
                    }
                    break;
                case BtnState.App:
                    {
                        ClickApp();
                    }
                    break;
            }
        }

        /// <summary>
        /// Stops coroutines and character tweens and clears both one-shot flags. It hides every
        /// step object and app, shows tu1 and tu2 again, and closes the operate, tag and tip
        /// panels.
        /// </summary>
        public override void InitCharacter()
        {
            StopAllCoroutines();
            m_Character.DOKill();
            _App1Played = false;
            _App4Played = false;
            heneng.SetObjActive(false);
            he.SetObjActive(false);
            ju.SetObjActive(false);
            wen1.SetObjActive(false);
            wen2.SetObjActive(false);
            app.SetObjActive(false);
            tu1.SetObjActive(true);
            tu2.SetObjActive(true);
            CloseUIViews(UIPanelName.OperatePanel, UIPanelName.TagPanel, UIPanelName.TipPanel);
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            heneng.SetObjActive(true);
            DOShowCharacter(1, 0.5f, false);
        }

        protected override void ClickConcept()
        {
            InitCharacter();
            OpenUIView(UIPanelName.TagPanel);
            he.SetObjActive(true);
            DOShowCharacter(1, 0.5f, false);
        }

        /// <summary>
        /// The operate panel opens in the OnComplete of the show tween, so it appears only after
        /// the character has finished showing. If DOShowCharacter returns null, the panel is not
        /// opened here.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            tu1.SetObjActive(false);
            tu2.SetObjActive(false);
            app.SetObjActive(true);

            wen1.SetObjActive(true);

            // Both Animation components are stopped before replaying, so clips from an earlier run
            // do not continue.
            StopAllAnim(anim1);
            StopAllAnim(anim2);
            PlayAnim(anim1, "zhuan", 0.5f);
            PlayAnim("hua", 0, PlayMode.StopSameLayer);
            DOShowCharacter(1, 0.5f, false)?.OnComplete(()=>
            {
                if(_OperatePanel) _OperatePanel.OpenPanel();
            });
        }

        /// <summary>
        /// Ignores non-float messages and values at or below 0. A value of 1 or more runs App1 and
        /// opens tip 1, and a value in (0, 1) runs App4 and opens tip 0. For example, 0.4 plays
        /// don1 once, and a later 1.2 still plays don2 once, because each range has its own flag.
        /// </summary>
        protected override void EvvetoIEvent(MsgBase msg)
        {
            if (msg is MsgFloat m && m.Value > 0)
            {
                if (m.Value >= 1)
                {
                    if (!_App1Played)
                    {
                        _App1Played = true;

                        App1();
                        OpenUIView(UIPanelName.TipPanel, 1);
                    }
                }
                else
                {
                    if (!_App4Played)
                    {
                        _App4Played = true;
                        App4();
                        OpenUIView(UIPanelName.TipPanel, 0);
                    }
                }
            }
        }

        /// <summary>
        /// Restarts 'hua' and passes the message value as its normalized time, so the clip's
        /// position follows the received value.
        /// </summary>
        protected override void EvvetoIIEvent(MsgBase msg)
        {
            if (msg is MsgFloat m)
            {
                PlayAnim("hua", 0, PlayMode.StopSameLayer);
                SetAnimNormalizedTime("hua", m.Value);
            }
        }

        /// <summary>
        /// Swaps wen2 back to wen1 and plays don1 on anim1.
        /// </summary>
        private void App4()
        {
            wen2.SetObjActive(false);
            wen1.SetObjActive(true);

            PlayAnim(anim1, "don1", 0.5f);
        }

        /// <summary>
        /// Swaps wen1 to wen2 and plays don2 on anim2.
        /// </summary>
        private void App1()
        {
            wen1.SetObjActive(false);
            wen2.SetObjActive(true);

            PlayAnim(anim2, "don2", 0.5f);
        }

        protected override void OnStart()
        {
            // m_Animation is taken from app's Animation component only when app is assigned, and
            // the step objects start hidden.
            _OperatePanel = this.GetUIViewT<JNuclearFusionOperatePanel>(UIPanelName.OperatePanel, true);

            if (app) m_Animation = app.GetComponent<Animation>();
            he.SetObjActive(false);
            ju.SetObjActive(false);
            wen1.SetObjActive(false);
            wen2.SetObjActive(false);
            app.SetObjActive(false);
        }
    }
}
