/*
 * Drives the experiment model and the rotation of the `_Zhen` child across three modes: introduce,
 * concept and app. In concept mode the left and right buttons move between numbered steps. Each
 * step snaps or tweens `_Zhen`, plays clips, and starts or stops one of the `Step1`–`Step4`
 * coroutines. Those coroutines wait out the "open" or "close" clip and then play the follow-up
 * turn clip. In app mode `_IsExcuteEvent` is set, so the animation-end callbacks registered in
 * `OnStart` send messages 3027, 3028 and 3030. `OnStart` must run first because it resolves
 * `_Zhen` and both highlight effects that every other method uses.
 */
using System.Collections;
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.App {
    public class OsterExperimentsController : PhysicsEXPCharacterBase {
        /// <summary>
        /// Sent only while `_IsExcuteEvent` is true: 3027 when "close" ends, 3028 when "zhen" or
        /// "fu" ends, and 3030 (carrying `_Index`) when "open" ends. The operate panel declares
        /// 3027 and 3028 with the same values.
        /// </summary>
        private const ushort OsterExperimentsCloseAnimEnd = 3027;

        private const ushort OsterExperimentsCZanimEnd = 3028;

        private const ushort OsterExperimentsOpenAnimEnd = 3030;

        /// <summary>
        /// Every branch in this class sets all of these active, and none of the shown code
        /// deactivates them.
        /// </summary>
        public GameObject[] show;

        /// <summary>
        /// Only `ClickApp` sets this to true, and `InitCharacter` clears it, so the anim-end
        /// callbacks stay silent in introduce and concept modes.
        /// </summary>
        private bool _IsExcuteEvent;

        /// <summary>
        /// Last integer received in `EvvetoVEvent`. `Open` forwards it with 3030. `InitCharacter`
        /// resets it to 0.
        /// </summary>
        private int _Index;

        /// <summary>
        /// Rest rotation is (0,90,0). The turned positions are (0,0,0) after "zhenzhuan" and
        /// (0,180,0) after "fuzhuan".
        /// </summary>
        private Transform _Zhen;

        private HighlightPlus.HighlightEffect _KaiGuanEffect;

        private HighlightPlus.HighlightEffect _DianYuanEffect;

        /// <summary>
        /// Walks the concept steps backwards: progress is the step being returned to, and each case
        /// first cancels the coroutine the later step started.
        /// </summary>
        protected override void ClickBtnLeft(BtnState btnState, int progress) {
            switch (btnState) {
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept: {
                        switch (progress) {
                            case 0:
                                StopCoroutine("Step1");
                                PlayAnim("pack", 1, PlayMode.StopAll);
                                break;
                            case 1:
                                // Killing tweens before the snap stops a pending `DOLocalRotate`
                                // from overwriting the reset to 90°.
                                DOKill(_Zhen);
                                SetLocalRotate(_Zhen, new Vector3(0, 90, 0));
                                StopCoroutine("Step4");
                                StartCoroutine("Step1");
                                ResetAllAnim();
                                PlayAnim("idle", 0, PlayMode.StopAll);
                                PlayAnim("open", 1, PlayMode.StopSameLayer);
                                SetObjsActive(show, true);
                                break;
                            case 2:
                                StopCoroutine("Step3");
                                StartCoroutine("Step4");
                                PlayAnim("close", 1, PlayMode.StopAll);
                                SetObjsActive(show, true);
                                break;
                            case 3:
                                DOKill(_Zhen);
                                SetLocalRotate(_Zhen, new Vector3(0, 90, 0));
                                // Unlike the other cases, no coroutine is stopped here before
                                // `Step3` starts.
                                StartCoroutine("Step3");
                                ResetAllAnim();
                                PlayAnim("idle1", 0, PlayMode.StopSameLayer);
                                PlayAnim("open", 1, PlayMode.StopSameLayer);
                                SetObjsActive(show, true);
                                break;
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Walks the concept steps forward. Progress 0 is pack, 1 is open and turn to 0°, 2 is
        /// close and return, 3 is open and turn to 180°, and 4 is normal.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress) {
            switch (btnState) {
                case BtnState.Concept: {
                        switch (progress) {
                            case 0:
                                ResetAnim("normal");
                                PlayAnim("pack", 1, PlayMode.StopSameLayer);
                                break;
                            case 1:
                                DOKill(_Zhen);
                                SetLocalRotate(_Zhen, new Vector3(0, 90, 0));
                                StartCoroutine("Step1");
                                PlayAnim("open", 1, PlayMode.StopAll);
                                SetObjsActive(show, true);
                                break;
                            case 2:
                                StopCoroutine("Step1");
                                StartCoroutine("Step2");
                                PlayAnim("idle1", 0, PlayMode.StopAll);
                                PlayAnim("close", 1, PlayMode.StopAll);
                                SetObjsActive(show, true);
                                break;
                            case 3:
                                DOKill(_Zhen);
                                SetLocalRotate(_Zhen, new Vector3(0, 90, 0));
                                StopCoroutine("Step2");
                                StartCoroutine("Step3");
                                ResetAllAnim();
                                PlayAnim("idle1", 0, PlayMode.StopSameLayer);
                                PlayAnim("open", 1, PlayMode.StopSameLayer);
                                SetObjsActive(show, true);
                                break;
                            case 4:
                                StopCoroutine("Step3");
                                PlayAnim("normal", 1, PlayMode.StopAll);
                                SetObjsActive(show, true);
                                break;
                        }
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// Starts after "open" begins, waits that clip's full length, then plays "zhenzhuan" and
        /// tweens `_Zhen` from its 90° rest to 0° over 0.4 s with an OutBack overshoot.
        /// </summary>
        private IEnumerator Step1() {
            yield return new WaitForSeconds(GetAnimLength("open"));

            PlayAnim("zhenzhuan", 1, PlayMode.StopSameLayer);
            DOKill(_Zhen);
            DOLocalRotate(_Zhen, Vector3.zero, 0.4f, 0, RotateMode.Fast)?.SetEase(Ease.OutBack);
        }

        /// <summary>
        /// Begins turning `_Zhen` back to 90° at once (0.2 s delay plus 0.4 s, so it settles about
        /// 0.6 s in), then plays "zhen" once the "close" clip's length has elapsed.
        /// </summary>
        private IEnumerator Step2() {
            DOKill(_Zhen);
            DOLocalRotate(_Zhen, new Vector3(0, 90, 0), 0.4f, 0.2f, RotateMode.Fast)?.SetEase(Ease.OutBack);
            yield return new WaitForSeconds(GetAnimLength("close"));
            PlayAnim("zhen", 1, PlayMode.StopSameLayer);
        }

        /// <summary>
        /// Same timing as `Step1`, but it ends on 180° and plays "fuzhuan".
        /// </summary>
        private IEnumerator Step3() {
            yield return new WaitForSeconds(GetAnimLength("open"));

            PlayAnim("fuzhuan", 1, PlayMode.StopSameLayer);
            DOKill(_Zhen);
            DOLocalRotate(_Zhen, new Vector3(0, 180, 0), 0.4f, 0, RotateMode.Fast)?.SetEase(Ease.OutBack);
        }

        /// <summary>
        /// Mirrors `Step2` but finishes with "fu", used when stepping back from the 180° state.
        /// </summary>
        private IEnumerator Step4() {
            DOKill(_Zhen);
            DOLocalRotate(_Zhen, new Vector3(0, 90, 0), 0.4f, 0.2f, RotateMode.Fast)?.SetEase(Ease.OutBack);
            yield return new WaitForSeconds(GetAnimLength("close"));
            PlayAnim("fu", 1, PlayMode.StopSameLayer);
        }

        /// <summary>
        /// Full reset shared by all three mode entries. Coroutines and tweens are stopped before
        /// `_Zhen` is snapped so nothing can move it afterwards. Highlights are turned off, the
        /// operate panel is closed, and flags return to their defaults.
        /// </summary>
        public override void InitCharacter() {
            base.InitCharacter();
            StopAllCoroutines();
            DOKill(_Zhen);
            _IsZheng = true;
            _IsExcuteEvent = false;
            _Index = 0;
            SetLocalRotate(_Zhen, new Vector3(0, 90, 0));
            SetMonoEnabled(_KaiGuanEffect, false);
            SetMonoEnabled(_DianYuanEffect, false);
            CloseUIView(UIPanelName.OperatePanel);
            ResetAllAnim();
            ResetAnim("idle");
            PlayAnim("idle", 0, PlayMode.StopSameLayer);
            SetObjsActive(show, true);
        }

        /// <summary>
        /// Plays "normal" after `InitCharacter` so the reset's "idle" is not the last clip
        /// requested.
        /// </summary>
        protected override void ClickIntroduce() {
            InitCharacter();
            PlayAnim("normal", 1, PlayMode.StopAll);
        }

        protected override void ClickConcept() {
            InitCharacter();
            ResetAnim("normal");
            PlayAnim("pack", 1, PlayMode.StopSameLayer);
        }

        /// <summary>
        /// Entering app mode is the only place that enables the anim-end messages. It also hides
        /// `m_Character` and shows the drag and replace objects.
        /// </summary>
        protected override void ClickApp() {
            InitCharacter();
            _IsExcuteEvent = true;
            SetObjActive(m_Character, false);
            SetObjActive(m_Drag, true);
            SetObjActive(m_Replace, true);
            ShowDrag(0.03f);
        }

        /// <summary>
        /// b comes from the panel's power state; true plays "zhen", false plays "fu".
        /// </summary>
        protected override void SwitchPower(bool b) {
            _IsZheng = b;
            PlayAnim(b ? "zhen" : "fu", 1, PlayMode.StopSameLayer);
        }

        /// <summary>
        /// The two highlights are exclusive: enabling one always disables the other first,
        /// mirroring the panel's exclusive Btn1/Btn2 toggles.
        /// </summary>
        protected override void ClickBtnI(bool b) {
            SetMonoEnabled(_DianYuanEffect, false);
            SetMonoEnabled(_KaiGuanEffect, b);
        }

        protected override void ClickBtnII(bool b) {
            SetMonoEnabled(_KaiGuanEffect, false);
            SetMonoEnabled(_DianYuanEffect, b);
        }

        /// <summary>
        /// Only `MsgInt` payloads update `_Index`; any other message type is ignored.
        /// </summary>
        protected override void EvvetoVEvent(MsgBase msg) {
            if (msg is MsgInt msgInt) {
                _Index = msgInt.Value;
            }
        }

        /// <summary>
        /// Switches the app text to entry 1 once every drag is done.
        /// </summary>
        protected override void FinishAllDrag() {
            SwitchAppTxt(1);
        }

        protected override void ClickOpen() {
            PlayAnim("open", 1, PlayMode.StopSameLayer);
        }

        /// <summary>
        /// Stops any turn clip still running, then closes and tweens `_Zhen` back to 90° without
        /// delay. This differs from `Step2`/`Step4`, which wait 0.2 s.
        /// </summary>
        protected override void ClickClose() {
            StopAnim("zhenzhuan");
            StopAnim("fuzhuan");
            PlayAnim("close", 1, PlayMode.StopSameLayer);
            DOKill(_Zhen);
            DOLocalRotate(_Zhen, new Vector3(0, 90, 0), 0.4f, 0, RotateMode.Fast)?.SetEase(Ease.OutBack);
        }

        protected override void OpenAnim() {
            PlayAnim("normal", 1, PlayMode.StopSameLayer);
            base.OpenAnim();
        }

        /// <summary>
        /// Lookups use fixed child paths. The "open"/"close" and "zhen"/"fu" pairs are assigned
        /// layers 2 and 3 before their end callbacks are hooked.
        /// </summary>
        protected override void OnStart() {
            _Zhen = FindChild("character/xiaocizheng_3/zheng");
            _KaiGuanEffect = this.FindChildT<HighlightPlus.HighlightEffect>("character/kaiguan");
            _DianYuanEffect = this.FindChildT<HighlightPlus.HighlightEffect>("character/dianyuan");

            SetAnimLayer("open", 2);
            SetAnimLayer("close", 2);
            SetAnimLayer("zhen", 3);
            SetAnimLayer("fu", 3);

            AddAnimEndEvent("zhen", ZhenOrFu);
            AddAnimEndEvent("fu", ZhenOrFu);
            AddAnimEndEvent("close", Close);
            AddAnimEndEvent("open", Open);

            SetMonoEnabled(_KaiGuanEffect, false);
            SetMonoEnabled(_DianYuanEffect, false);
        }

        /// <summary>
        /// Unregisters every anim-end callback added in `OnStart`.
        /// </summary>
        protected override void Destroy() {
            RemoveAnimAllEvent();
        }

        /// <summary>
        /// Power polarity used by `Open`: true turns to 0° with "zhenzhuan", false to 180° with
        /// "fuzhuan". `SwitchPower` sets it and `InitCharacter` restores true.
        /// </summary>
        private bool _IsZheng = true;

        /// <summary>
        /// Fired at the end of both "zhen" and "fu", so the panel receives the same 3028 either
        /// way.
        /// </summary>
        private void ZhenOrFu() {
            if (_IsExcuteEvent) {
                SendMsg(OsterExperimentsCZanimEnd);
            }
        }

        private void Close() {
            if (_IsExcuteEvent) {
                SendMsg(OsterExperimentsCloseAnimEnd);
            }
        }

        /// <summary>
        /// App-mode counterpart of `Step1`/`Step3`: when "open" ends it turns `_Zhen` according to
        /// `_IsZheng` and reports 3030 with the current `_Index`.
        /// </summary>
        private void Open() {
            if (_IsExcuteEvent) {
                if (_IsZheng) {
                    DOKill(_Zhen);
                    DOLocalRotate(_Zhen, Vector3.zero, 0.4f, 0, RotateMode.Fast)?.SetEase(Ease.OutBack);
                    PlayAnim("zhenzhuan", 1, PlayMode.StopSameLayer);
                }
                else {
                    DOKill(_Zhen);
                    DOLocalRotate(_Zhen, new Vector3(0, 180, 0), 0.4f, 0, RotateMode.Fast)?.SetEase(Ease.OutBack);
                    PlayAnim("fuzhuan", 1, PlayMode.StopSameLayer);
                }
                SendIntMsg(OsterExperimentsOpenAnimEnd, _Index);
            }
        }
    }
}
