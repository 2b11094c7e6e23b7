/*
 * Drives an animated experiment with a cart, a weight and a towel in three modes picked by the
 * base class's buttons: an introduction, a stepped concept walk-through and an interactive
 * experiment. Each Click* entry calls InitCharacter first, so every mode starts with the objects
 * hidden, the flags cleared and the idle pose. In the experiment, toggle events flip the weight
 * and towel flags and play matching layered clips. The start event plays one of three run clips.
 * Callbacks registered in OnStart then fill the show panel, open tips and bring the operate
 * buttons back, so OnStart must run before any event.
 */
using DG.Tweening;
using DRASALOR.Core;
using System.Collections;
using UnityEngine;
using UnityEngine.Playables;
using UnityEngine.Animations;

namespace DRASALOR.App
{
    public class SlidingFrictionForceController : PhysicsCharacterBase
    {
        /// <summary>
        /// Scene objects switched per mode: the introduction shows only normal, the concept mode
        /// shows qicai, xijie and heiban, and the experiment shows qicai and xijie.
        /// </summary>
        [Foldout("对象", true)]
        public GameObject heiban;
        public GameObject xijie;
        public GameObject normal;
        public GameObject qicai;

        /// <summary>
        /// Times handed to AddClipCallback in OnStart: showtime1 for the xiaoche clip, showtime2
        /// for xiaochefama and showtime3 for maojin. Each marks when that run opens its tip and
        /// fills its show-panel row.
        /// </summary>
        public float showtime1 = 4.2f;
        public float showtime2 = 4.2f;
        public float showtime3 = 4.2f;

        private bool _IsMaoJin;   //毛巾状态
        private bool _IsFaMa;   //砝码状态

        /// <summary>
        /// Once-only guards for the show-panel rows: _IsFlag1 covers maojin, _IsFlag2 covers
        /// xiaoche and _IsFlag3 covers xiaochefama. Repeated runs reopen the tip but write each row
        /// only once, until InitCharacter clears the guards.
        /// </summary>
        private bool _IsFlag1 = false;
        private bool _IsFlag2 = false;
        private bool _IsFlag3 = false;

        private PhysicsSortShowPanel _ShowPanel;
        private ForceOfFrictionOperatePanel _OperatePanel;

        /// <summary>
        /// Left button: in the introduction it restarts that mode. In the concept mode, progress n
        /// replays clip step(n+1), so progress 2 plays step3, and progress 0 replays step1 without
        /// resetting any objects.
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
                        case 0: PlayAnim("step1", 1); break;
                        case 1: PlayAnim("step2", 0.2f); break;
                        case 2: PlayAnim("step3", 0.3f); break;
                        case 3: PlayAnim("step4", 0.3f); break;
                        case 4: PlayAnim("step5", 0.3f); break;
                        case 5: PlayAnim("step6", 0.3f); break;
                        case 6: PlayAnim("step7", 0.3f); break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Right button: progress n plays step(n+1) as on the left, up to step8 at progress 7.
        /// Progress 0 is the exception: it runs ClickConcept, which resets the scene before step1.
        /// In the experiment mode the button restarts the experiment.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0: ClickConcept(); break;
                        case 1: PlayAnim("step2", 0.2f); break;
                        case 2: PlayAnim("step3", 0.3f); break;
                        case 3: PlayAnim("step4", 0.3f); break;
                        case 4: PlayAnim("step5", 0.3f); break;
                        case 5: PlayAnim("step6", 0.3f); break;
                        case 6: PlayAnim("step7", 0.3f); break;
                        case 7: PlayAnim("step8", 0.5f); break;
                    }
                    break;

                case BtnState.App: ClickApp(); break;
            }
        }

        /// <summary>
        /// Returns everything to the start state. StopAllCoroutines cancels a pending Zhong, so the
        /// operate panel cannot open after a reset, and DOKill stops any show tween. All object
        /// toggles, state flags and once-only guards are cleared before the clips stop and idle is
        /// set.
        /// </summary>
        public override void InitCharacter()
        {
            StopAllCoroutines();
            m_Character.DOKill();
            SetObjActive(xijie, false);
            SetObjActive(heiban, false);
            SetObjActive(normal, false);
            SetObjActive(qicai, false);
            _IsMaoJin = false;
            _IsFaMa = false;
            _IsFlag1 = _IsFlag2 = _IsFlag3 = false;
            if (_OperatePanel) _OperatePanel.ClosePanel();
            CloseUIView(UIPanelName.TipPanel);
            StopAllAnim();
            ResetAnim("idle");
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(normal, true);
            DOShowCharacter(1, 0.5f);
        }
        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(qicai, true);
            SetObjActive(xijie, true);
            SetObjActive(heiban, true);
            PlayAnim("step1", 1);
            DOShowCharacter(1, 0.5f);
        }
        /// <summary>
        /// The operate panel was closed by InitCharacter and stays closed until Zhong has waited
        /// out the zhongli clip.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            SetObjActive(qicai, true);
            SetObjActive(xijie, true);
            PlayAnim("zhongli", 0.3f);
            // Started by name; InitCharacter's StopAllCoroutines cancels it on any mode change.
            StartCoroutine("Zhong");
            DOShowCharacter(1, 0.5f);
        }
        IEnumerator Zhong()
        {
            // The wait is the clip length divided by the same 0.3 passed to PlayAnim, so it covers
            // the slowed clip: a 1.5 s clip gives a 5 s wait.
            yield return new WaitForSeconds(GetAnimLength("zhongli") / 0.3f);
            if (_OperatePanel)
            {
                _OperatePanel.OpenPanel();
            }
            // Text 1 is the state that the run-end callbacks also return to; EvvetoIIIEvent
            // switches to text 2 while a run plays.
            SwitchAppTxt(1);
        }

        /// <summary>
        /// 砝码放上/取下
        /// </summary>
        /// <param name="msg"></param>
        protected override void EvvetoIEvent(MsgBase msg)
        {
            // The message is not read. Each event just flips the flag, so two events in a row
            // leave the weight as it was.
            _IsFaMa = !_IsFaMa;
            if (_IsFaMa)
                PlayAnim("famafang", 1);
            else
                PlayAnim("famashou", 1);
        }

        /// <summary>
        /// 毛巾铺上/取下
        /// </summary>
        /// <param name="msg"></param>
        protected override void EvvetoIIEvent(MsgBase msg)
        {
            // Flipped without reading the message, like the weight flag.
            _IsMaoJin = !_IsMaoJin;
            // The weight clips run on layer 2. They are stopped so that a still-running one does
            // not play on top of the layer-1 towel clip chosen below.
            StopAnim("famafang");
            StopAnim("famashou");
            if (_IsMaoJin)
            {
                // Four towel clips cover each direction with and without the weight; for example,
                // laying the towel while the weight is on plays maojinfangfama.
                if (_IsFaMa)
                    PlayAnim("maojinfangfama", 1);
                else
                    PlayAnim("maojinfang", 1);
            }
            else
            {
                if (_IsFaMa)
                    PlayAnim("maojinshoufama", 1);
                else
                    PlayAnim("maojinshou", 1);
            }
        }

        /// <summary>
        /// 开始实验
        /// </summary>
        /// <param name="msg"></param>
        protected override void EvvetoIIIEvent(MsgBase msg)
        {
            // Weight without towel, weight with towel and the bare cart each have a clip; towel
            // without weight has no clip, so the buttons come straight back and the text stays.
            if(_IsFaMa && !_IsMaoJin)
            {
                // Each run stops every clip, layered ones included, before playing at 0.28, so no
                // toggle clip keeps running under the run.
                StopAllAnim();
                PlayAnim("xiaochefama", 0.28f, PlayMode.StopAll);
            }
            else if(_IsFaMa && _IsMaoJin)
            {
                StopAllAnim();
                PlayAnim("maojin", 0.28f, PlayMode.StopAll);
            }
            else if(!_IsFaMa && !_IsMaoJin)
            {
                StopAllAnim();
                PlayAnim("xiaoche", 0.28f, PlayMode.StopAll);
            }
            else
            {
                if (_OperatePanel) { _OperatePanel.ShowBtn1(); _OperatePanel.ShowBtn2(); }
                return;
            }
            // Reached only when a run clip has started; that clip's end callback in OnStart
            // switches the text back to 1.
            SwitchAppTxt(2);
        }

        /// <summary>
        /// Looks up both panels, sets the clip layers and registers every clip callback once. The
        /// event handlers rely on these callbacks to bring the buttons back after each clip.
        /// </summary>
        protected override void OnStart()
        {
            _ShowPanel = GetUIViewT<PhysicsSortShowPanel>(UIPanelName.ShowPanel, true);
            _OperatePanel = GetUIViewT<ForceOfFrictionOperatePanel>(UIPanelName.OperatePanel, true);
            // Towel clips go on layer 1 and weight clips on layer 2, so a towel clip and a weight
            // clip can play at the same time.
            SetAnimLayer("maojinfang", 1);
            SetAnimLayer("maojinshou", 1);
            SetAnimLayer("maojinfangfama", 1);
            SetAnimLayer("maojinshoufama", 1);

            SetAnimLayer("famafang", 2);
            SetAnimLayer("famashou", 2);

            // Mid-run callbacks: each opens TipPanel with its own index (2 for maojin, 0 for
            // xiaoche, 1 for xiaochefama) and fills its show-panel row only on the first run.
            AnimationEx.AddClipCallback(m_Animation, "maojin", showtime3, () =>
            {
                OpenUIView(UIPanelName.TipPanel, 2);
                if (!_IsFlag1)
                {
                    _IsFlag1 = true;
                    if (_ShowPanel) _ShowPanel.SetString("毛巾", "2.2", "1", "1");
                }
            });
            AnimationEx.AddClipCallback(m_Animation, "xiaoche", showtime1, () =>
            {
                OpenUIView(UIPanelName.TipPanel, 0);
                if (!_IsFlag2)
                {
                    _IsFlag2 = true;
                    if (_ShowPanel) _ShowPanel.SetString("木板", "1.2", "0.2", "0.2");
                }
            });
            AnimationEx.AddClipCallback(m_Animation, "xiaochefama", showtime2,  () =>
            {
                OpenUIView(UIPanelName.TipPanel, 1);
                if (!_IsFlag3)
                {
                    _IsFlag3 = true;
                    if (_ShowPanel) _ShowPanel.SetString("木板","2.2", "0.5", "0.5");
                }
            });
            // The end of each run restores all three operate buttons and text 1, undoing the
            // SwitchAppTxt(2) from EvvetoIIIEvent.
            AnimationEx.AddClipEndCallback(m_Animation, "maojin", () =>
            {
                if (_OperatePanel) { _OperatePanel.ShowBtn1(); _OperatePanel.ShowBtn2(); _OperatePanel.ShowBtn3(); }
                SwitchAppTxt(1);
            });
            AnimationEx.AddClipEndCallback(m_Animation, "xiaoche", () =>
            {
                if (_OperatePanel) { _OperatePanel.ShowBtn1(); _OperatePanel.ShowBtn2(); _OperatePanel.ShowBtn3(); }
                SwitchAppTxt(1);
            });
            AnimationEx.AddClipEndCallback(m_Animation, "xiaochefama", () =>
             {
                 if (_OperatePanel) { _OperatePanel.ShowBtn1(); _OperatePanel.ShowBtn2(); _OperatePanel.ShowBtn3(); }
                 SwitchAppTxt(1);
             });

            // After the towel is laid, button 3 comes back only when _IsFaMa is set, matching the
            // one case EvvetoIIIEvent has no run clip for.
            AnimationEx.AddClipEndCallback(m_Animation, "maojinfang", () =>
            {
                if (_OperatePanel) { _OperatePanel.ShowBtn1(); _OperatePanel.ShowBtn2(); if (_IsFaMa) _OperatePanel.ShowBtn3(); }
            });
            AnimationEx.AddClipEndCallback(m_Animation, "maojinshou", () =>
            {
                if (_OperatePanel) { _OperatePanel.ShowBtn1(); _OperatePanel.ShowBtn2(); _OperatePanel.ShowBtn3(); }
            });
            AnimationEx.AddClipEndCallback(m_Animation, "maojinfangfama", () =>
            {
                if (_OperatePanel) { _OperatePanel.ShowBtn1(); _OperatePanel.ShowBtn2(); if (_IsFaMa) _OperatePanel.ShowBtn3(); }
            });
            AnimationEx.AddClipEndCallback(m_Animation, "maojinshoufama", () =>
            {
                if (_OperatePanel) { _OperatePanel.ShowBtn1(); _OperatePanel.ShowBtn2(); _OperatePanel.ShowBtn3(); }
            });

            AnimationEx.AddClipEndCallback(m_Animation, "famafang", () =>
            {
                if (_OperatePanel) { _OperatePanel.ShowBtn1(); _OperatePanel.ShowBtn2(); _OperatePanel.ShowBtn3(); }
            });
            // Taking the weight off leaves button 3 hidden while the towel is down. With the towel
            // on, famashou ends with _IsMaoJin true, so only buttons 1 and 2 return.
            AnimationEx.AddClipEndCallback(m_Animation, "famashou", () =>
            {
                if (_OperatePanel) { _OperatePanel.ShowBtn1(); _OperatePanel.ShowBtn2(); if(!_IsMaoJin) _OperatePanel.ShowBtn3(); }
            });
            // Hides the concept and experiment objects at start; normal is left as the scene has
            // it.
            SetObjActive(xijie, false);
            SetObjActive(qicai, false);
            SetObjActive(heiban, false);
        }

        /// <summary>
        /// Drops the animation events registered in OnStart.
        /// </summary>
        protected override void Destroy()
        {
            RemoveAnimAllEvent();
        }
    }
}
