/*
 * Drives a second animated experiment in introduction, concept and experiment modes, where a towel
 * or a cloth is laid on the board and one of three runs is started. The toggle handlers keep at
 * most one of _IsMaojin and _IsMianbu set. To swap one cover for the other, they chain a removal
 * clip and a laying clip through coroutines. Each handler cancels earlier coroutines first, so
 * only the latest sequence calls the operate panel's ShowBtn. OnStart registers mid-run callbacks,
 * which open a tip and send an int message with the run's index, and end callbacks, which bring
 * the buttons back.
 */
using DG.Tweening;
using DRASALOR.Core;
using System.Collections;
using UnityEngine;

namespace DRASALOR.App
{
    public class TheEffectOfResistanceController : PhysicsCharacterBase
    {
        [Foldout("对象", true)]
        public GameObject heiban;

        /// <summary>
        /// Times for AddClipCallback in OnStart: showtime1 for maojin, showtime2 for mianbu and
        /// showtime3 for muban.
        /// </summary>
        public float showtime1 = 2.1f;
        public float showtime2 = 2.6f;
        public float showtime3 = 3.65f;

        private TheEffectOfResistanceOperatePanel _OperatePanel;

        /// <summary>
        /// At most one of these is true: each toggle handler clears the other flag whenever it sets
        /// its own.
        /// </summary>
        private bool _IsMaojin;   //毛巾状态
        private bool _IsMianbu;   //棉布状态

        /// <summary>
        /// Left button: progress 0 replays step1, restarts Step1 and hides heiban again, undoing
        /// what right-button progress 1 showed. Later progresses replay step2 to step4.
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
                            PlayAnim("step1", 0.5f);
                            StartCoroutine("Step1");
                            SetObjActive(heiban, false); break;
                        case 1: PlayAnim("step2", 0.25f); break;
                        case 2: PlayAnim("step3", 0.5f); break;
                        case 3: PlayAnim("step4", 0.35f); break;
                    }
                    break;
            }
        }

        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0: PlayAnim("step1", 0.5f); StartCoroutine("Step1"); break;
                        // Moving past step1 cancels the pending Step1 so TagPanel cannot open
                        // late, closes TagPanel if it is already open, and shows heiban for the
                        // rest of the walk-through.
                        case 1: StopCoroutine("Step1"); CloseUIView(UIPanelName.TagPanel); SetObjActive(heiban, true); PlayAnim("step2", 0.25f); break;
                        case 2: PlayAnim("step3", 0.5f); break;
                        case 3: PlayAnim("step4", 0.35f); break;
                        case 4: PlayAnim("step5", 0.5f); break;
                    }
                    break;

                case BtnState.App: ClickApp(); break;
            }
        }

        /// <summary>
        /// The 0.5 passed to PlayAnim makes step1 run for twice its length, so the wait doubles it:
        /// a 3 s clip opens TagPanel after 6 s.
        /// </summary>
        IEnumerator Step1()
        {
            yield return new WaitForSeconds(GetAnimLength("step1") * 2);
            OpenUIView(UIPanelName.TagPanel);
        }

        /// <summary>
        /// Returns to the start state. StopAllCoroutines cancels any pending Step1 or swap
        /// sequence, and the three panels are closed by name.
        /// </summary>
        public override void InitCharacter()
        {
            StopAllCoroutines();
            m_Character.DOKill();
            _IsMaojin = false;
            _IsMianbu = false;
            SetObjActive(heiban, false);
            CloseUIView(UIPanelName.TagPanel);
            CloseUIView(UIPanelName.OperatePanel);
            CloseUIView(UIPanelName.TipPanel);
            StopAllAnim();
            ResetAnim("idle");
        }

        protected override void ClickIntroduce()
        {
            InitCharacter();
            PlayAnim("normal", 0.5f);
            DOShowCharacter(1, 0.5f);
        }
        protected override void ClickConcept()
        {
            InitCharacter();
            PlayAnim("step1", 0.5f);
            StartCoroutine("Step1");
            DOShowCharacter(1, 0.5f);
        }
        /// <summary>
        /// The operate panel opens only when the show tween completes; the ?. skips this when
        /// DOShowCharacter returns no tween.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            DOShowCharacter(1, 0.5f)?.OnComplete(() =>
            {
                OpenUIView(UIPanelName.OperatePanel);
            });
        }
        protected override void OpenAnim()
        {
            PlayAnim("normal", 0.5f);
            base.OpenAnim();
        }

        /// <summary>
        /// Ignores anything but MsgBool, whose value sets the towel flag. If the cloth is down, it
        /// is taken off first and MianBuShou then lays the towel. Otherwise the towel is laid or
        /// removed directly, and FangShow brings the buttons back.
        /// </summary>
        protected override void EvvetoIEvent(MsgBase msg)
        {
            MsgBool msgBool;
            if((msgBool = msg as MsgBool) != null)
            {
                // Cancels a pending FangShow or swap, so an older sequence cannot show the buttons
                // in the middle of this clip.
                StopAllCoroutines();
                _IsMaojin = msgBool.Value;
                if (_IsMianbu)
                {
                    _IsMianbu = false;
                    PlayAnim("mianbushou", 1);
                    StartCoroutine("MianBuShou");
                }
                else
                {
                    if (_IsMaojin)
                    {
                        PlayAnim("maojinfang", 1);
                        StartCoroutine("FangShow");
                    }
                    else
                    {
                        PlayAnim("maojinshou", 1);
                        StartCoroutine("FangShow");
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of EvvetoIEvent with the roles swapped: a laid towel is removed first, and
        /// MaoJinShou then lays the cloth.
        /// </summary>
        protected override void EvvetoIIEvent(MsgBase msg)
        {
            MsgBool msgBool;
            if ((msgBool = msg as MsgBool) != null)
            {
                StopAllCoroutines();
                _IsMianbu = msgBool.Value;
                if (_IsMaojin)
                {
                    _IsMaojin = false;
                    PlayAnim("maojinshou", 1);
                    StartCoroutine("MaoJinShou");
                }
                else
                {
                    if (_IsMianbu)
                    {
                        PlayAnim("mianbufang", 1);
                        StartCoroutine("FangShow");
                    }
                    else
                    {
                        PlayAnim("mianbushou", 1);
                        StartCoroutine("FangShow");
                    }
                }
            }
        }

        protected override void EvvetoIIIEvent(MsgBase msg)
        {
            MsgInt msgInt;
            if((msgInt = msg as MsgInt)!=null)
            {
                // The int is narrowed to byte and read as SelectObj, so 0, 1 and 2 give maojin,
                // mianbu and muban. Any other value matches no case after StopAllAnim has already
                // run.
                var selected = (TheEffectOfResistanceOperatePanel.SelectObj)((byte)msgInt.Value);
                StopAllAnim();
                switch (selected)
                {
                    case TheEffectOfResistanceOperatePanel.SelectObj.maojin:
                        StopAllAnim();
                        PlayAnim("maojin", 0.45f, PlayMode.StopAll);
                        break;
                    case TheEffectOfResistanceOperatePanel.SelectObj.mianbu:
                        StopAllAnim();
                        PlayAnim("mianbu", 0.45f, PlayMode.StopAll);
                        break;
                    case TheEffectOfResistanceOperatePanel.SelectObj.muban:
                        StopAllAnim();
                        PlayAnim("muban", 0.45f, PlayMode.StopAll);
                        break;
                }
            }
        }

        /// <summary>
        /// Waits the length of maojinfang for every direct lay or removal, whichever clip was
        /// started.
        /// </summary>
        IEnumerator FangShow()
        {
            yield return new WaitForSeconds(GetAnimLength("maojinfang"));
            if(_OperatePanel)
            {
                _OperatePanel.ShowBtn();
            }
        }
        /// <summary>
        /// Swap from cloth to towel: waits out mianbushou, then plays maojinfang and waits its
        /// length before the buttons return.
        /// </summary>
        IEnumerator MianBuShou()
        {
            yield return new WaitForSeconds(GetAnimLength("mianbushou"));
            PlayAnim("maojinfang", 1);
            yield return new WaitForSeconds(GetAnimLength("maojinfang"));
            if (_OperatePanel)
            {
                _OperatePanel.ShowBtn();
            }
        }
        /// <summary>
        /// Swap from towel to cloth, in the same two stages with the clips reversed.
        /// </summary>
        IEnumerator MaoJinShou()
        {
            yield return new WaitForSeconds(GetAnimLength("maojinshou"));
            PlayAnim("mianbufang", 1);
            yield return new WaitForSeconds(GetAnimLength("mianbufang"));
            if (_OperatePanel)
            {
                _OperatePanel.ShowBtn();
            }
        }

        /// <summary>
        /// Cloth clips go on layer 1 and towel clips on layer 2.
        /// </summary>
        protected override void OnStart()
        {
            _OperatePanel = GetUIViewT<TheEffectOfResistanceOperatePanel>(UIPanelName.OperatePanel, true);
            SetAnimLayer("mianbufang", 1);
            SetAnimLayer("mianbushou", 1);
            SetAnimLayer("maojinshou", 2);
            SetAnimLayer("maojinfang", 2);

            // Mid-run callbacks open TipPanel and send int message 3030 with the same index: 0 for
            // maojin, 1 for mianbu and 2 for muban, in SelectObj's order.
            AnimationEx.AddClipCallback(m_Animation, "maojin", showtime1, () =>
            {
                OpenUIView(UIPanelName.TipPanel, 0);
                SendIntMsg(3030, 0);
            });
            AnimationEx.AddClipCallback(m_Animation, "mianbu", showtime2, () =>
            {
                OpenUIView(UIPanelName.TipPanel, 1);
                SendIntMsg(3030, 1);
            });
            AnimationEx.AddClipCallback(m_Animation, "muban", showtime3, () =>
            {
                OpenUIView(UIPanelName.TipPanel, 2);
                SendIntMsg(3030, 2);
            });

            // The end of each run calls ShowBtn so the operate buttons reappear.
            AnimationEx.AddClipEndCallback(m_Animation, "maojin", () =>{ if (_OperatePanel) _OperatePanel.ShowBtn(); });
            AnimationEx.AddClipEndCallback(m_Animation, "mianbu", () => { if (_OperatePanel) _OperatePanel.ShowBtn(); });
            AnimationEx.AddClipEndCallback(m_Animation, "muban", () =>  { if (_OperatePanel) _OperatePanel.ShowBtn(); });
            SetObjActive(heiban, false);
        }
        protected override void Destroy()
        {
            RemoveAnimAllEvent();
        }
    }
}
