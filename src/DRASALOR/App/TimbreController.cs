/*
 * Drives one interactive scene through its Introduce, Concept and App sections by showing and
 * hiding scene objects and starting legacy Animation clips in step with UI audio. The overridden
 * ClickIntroduce, ClickConcept, ClickApp, ClickBtnLeft and ClickBtnRight each reset or swap the
 * visible objects and call DOShowCharacter. OnStart subscribes AudioPlayCallBack to AudioMgr
 * progress and registers clip-end callbacks, and Destroy removes both. When a named UI audio
 * passes a fixed progress value, AudioPlayCallBack pauses the UI effect music and plays a clip,
 * and that clip's end callback stops character effect music and unpauses it. Click separately
 * tweens shaozi to one of three poses and plays a clip there.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.App
{
    public class TimbreController : PhysicsCharacterBase
    {
        /// <summary>
        /// The GameObjects below are shown and hidden per section and Concept step. fen, cai1, cai2
        /// and xing also carry the Animation components read in OnStart, and app supplies
        /// m_Animation.
        /// </summary>
        [Foldout("对象", true)]
        public GameObject fen;
        public GameObject se;
        public GameObject cai1;
        public GameObject cai2;
        public GameObject xing;
        public GameObject app;
        /// <summary>
        /// shaozi is the transform that Click tweens between poses. init holds its rest pose, which
        /// InitCharacter snaps back to without a tween.
        /// </summary>
        public Transform shaozi, init;
        /// <summary>
        /// Target poses for Click: pos3 for "makebei", pos2 for "shuibei_di" and pos1 for any other
        /// name. Both localPosition and localEulerAngles are read from them.
        /// </summary>
        public Transform pos1, pos2, pos3;
        /// <summary>
        /// Each flag marks one AudioPlayCallBack trigger as already fired: 1 and 2 for Introduce0,
        /// 3 for Concept1, 4 for Concept2, and 5 and 6 for Concept3.
        /// </summary>
        bool _Flag1, _Flag2, _Flag3, _Flag4, _Flag5, _Flag6;
        /// <summary>
        /// Cached in OnStart from fen, cai1, cai2 and xing. The clip-end callbacks and
        /// AudioPlayCallBack play clips on these directly.
        /// </summary>
        Animation _FenAnim, _Cai1Anim, _Cai2Anim, _XingAnim;

        /// <summary>
        /// Picks a target pose and clip from name, then plays the clip either at once or after
        /// moving shaozi there. Example: with name "makebei" and shaozi away from pos3, it rotates
        /// and moves for 1 second, and qiao3 starts in the move's OnComplete.
        /// </summary>
        public void Click(string name)
        {
            // Stopping current clips and killing shaozi's tweens first keeps an earlier,
            // unfinished move from running alongside the new one.
            StopAllAnim();
            DOKill(shaozi, false);
            if (name == "makebei")
            {
                // Only position is compared, within the 0.01 tolerance passed to Approximately.
                // When shaozi is already there, the clip plays with no tween.
                if (shaozi.localPosition.Approximately(pos3.localPosition, 0.01f))
                {
                    PlayAnim("qiao3");
                }
                else
                {
                    // Rotation and move both last 1 second, so only the move carries OnComplete,
                    // and the clip starts once shaozi has arrived.
                    shaozi.DOLocalRotate(pos3.localEulerAngles, 1f);
                    shaozi.DOLocalMove(pos3.localPosition, 1f)
                        .OnComplete(() =>
                        {
                            PlayAnim("qiao3");
                        });
                }
            }
            else if (name == "shuibei_di")
            {
                // Same pattern, targeting pos2 and clip qiao2.
                if (shaozi.localPosition.Approximately(pos2.localPosition, 0.01f))
                {
                    PlayAnim("qiao2");
                }
                else
                {
                    shaozi.DOLocalRotate(pos2.localEulerAngles, 1f);
                    shaozi.DOLocalMove(pos2.localPosition, 1f)
                        .OnComplete(() =>
                        {
                            PlayAnim("qiao2");
                        });
                }
            }
            else
            {
                // Any other name, including null or empty, falls back to pos1 and qiao1.
                if (shaozi.localPosition.Approximately(pos1.localPosition, 0.01f))
                {
                    PlayAnim("qiao1");
                }
                else
                {
                    shaozi.DOLocalRotate(pos1.localEulerAngles, 1f);
                    shaozi.DOLocalMove(pos1.localPosition, 1f)
                        .OnComplete(() =>
                        {
                            PlayAnim("qiao1");
                        });
                }
            }
        }

        /// <summary>
        /// Left button: each Concept case returns to step progress from the step after it, hiding
        /// that step's object and showing its own. Only Introduce and Concept are handled, and
        /// other states do nothing here.
        /// </summary>
        protected override void ClickBtnLeft(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                // Introduce restarts the section through ClickIntroduce.
                case BtnState.Introduce:
                    ClickIntroduce();
                    break;
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            StopCharacterEffectMusic();
                            // Step 0 uses 0.2 effect volume and the later steps use 0.35. The
                            // value set here stays until another step or InitCharacter changes it.
                            SetCharacterEffectVolume(0.2f);
                            SetObjActive(cai1, false);
                            SetObjActive(se, true);
                            DOShowCharacter();
                            break;
                        case 1:
                            StopCharacterEffectMusic();
                            SetCharacterEffectVolume(0.35f);
                            // Clearing _Flag3 lets the Concept1 trigger fire again, and ResetAnim
                            // prepares cai1 to be replayed.
                            _Flag3 = false;
                            SetObjActive(cai2, false);
                            SetObjActive(cai1, true);
                            StopAllAnim(_Cai1Anim);
                            ResetAnim(_Cai1Anim, "cai1");
                            DOShowCharacter();
                            break;
                        case 2:
                            StopCharacterEffectMusic();
                            SetCharacterEffectVolume(0.35f);
                            _Flag4 = false;
                            SetObjActive(xing, false);
                            SetObjActive(cai2, true);
                            StopAllAnim(_Cai2Anim);
                            ResetAnim(_Cai2Anim, "cai2");
                            DOShowCharacter();
                            break;
                        case 3:
                            // Step 3 uses the full InitCharacter reset, which also clears _Flag5
                            // and _Flag6 and restores volume 0.35 before xing is shown again.
                            InitCharacter();
                            SetObjActive(xing, true);
                            StopAllAnim(_XingAnim);
                            ResetAnim(_XingAnim, "yin");
                            DOShowCharacter();
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Right button: progress is the step being entered, so each case hides the previous step's
        /// object and shows the new one. This reaches the same visible state as ClickBtnLeft for
        /// that step. App is handled here and Introduce is not.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            StopCharacterEffectMusic();
                            SetCharacterEffectVolume(0.2f);
                            SetObjActive(fen, false);
                            SetObjActive(se, true);
                            DOShowCharacter();
                            break;
                        case 1:
                            StopCharacterEffectMusic();
                            SetCharacterEffectVolume(0.35f);
                            _Flag3 = false;
                            SetObjActive(se, false);
                            SetObjActive(cai1, true);
                            StopAllAnim(_Cai1Anim);
                            ResetAnim(_Cai1Anim, "cai1");
                            DOShowCharacter();
                            break;
                        case 2:
                            StopCharacterEffectMusic();
                            SetCharacterEffectVolume(0.35f);
                            _Flag4 = false;
                            SetObjActive(cai1, false);
                            SetObjActive(cai2, true);
                            StopAllAnim(_Cai2Anim);
                            ResetAnim(_Cai2Anim, "cai2");
                            DOShowCharacter();
                            break;
                        case 3:
                            StopCharacterEffectMusic();
                            SetCharacterEffectVolume(0.35f);
                            // Both Concept3 triggers are re-armed so yin and di can play again on
                            // this pass.
                            _Flag5 = false;
                            _Flag6 = false;
                            SetObjActive(cai2, false);
                            SetObjActive(xing, true);
                            StopAllAnim(_XingAnim);
                            ResetAnim(_XingAnim, "yin");
                            DOShowCharacter();
                            break;
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// Returns the scene to a neutral state used by every section entry. It stops effect music,
        /// kills tweens, re-arms all six triggers, snaps shaozi to init and hides all six section
        /// objects.
        /// </summary>
        public override void InitCharacter()
        {
            SetCharacterEffectVolume(0.35f);
            StopCharacterEffectMusic();
            // Tweens are killed before the pose is set, so a running move cannot carry shaozi away
            // from init afterwards.
            DOKill(m_Character, false);
            DOKill(shaozi, false);
            _Flag1 = false;
            _Flag2 = false;
            _Flag3 = false;
            _Flag4 = false;
            _Flag5 = false;
            _Flag6 = false;
            SetLocalPos(shaozi, init.localPosition);
            SetLocalRotate(shaozi, init.localEulerAngles);
            SetObjActive(fen, false);
            SetObjActive(se, false);
            SetObjActive(cai1, false);
            SetObjActive(cai2, false);
            SetObjActive(xing, false);
            SetObjActive(app, false);
        }

        /// <summary>
        /// Starts from InitCharacter, then shows only fen, with its first clip prepared for the
        /// Introduce0 trigger at progress 5.
        /// </summary>
        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(fen, true);
            StopAllAnim(_FenAnim);
            ResetAnim(_FenAnim, "fen");
            DOShowCharacter(1, 0.5f, false);
        }

        /// <summary>
        /// se is shown with no clip reset. Its volume of 0.2 matches Concept step 0 in the arrow
        /// handlers.
        /// </summary>
        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(se, true);
            SetCharacterEffectVolume(0.2f);
            DOShowCharacter(1, 0.5f, false);
        }

        /// <summary>
        /// App entry shows only app.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();
            SetObjActive(app, true);
            DOShowCharacter(1, 0.5f, false);
        }

        /// <summary>
        /// One-time wiring that Destroy undoes. The AudioMgr listener is added only when the
        /// singleton exists, and Animation components are read only from assigned objects.
        /// </summary>
        protected override void OnStart()
        {
            SetCharacterEffectVolume(0.35f);
            if (MgrSingletonBase<AudioMgr>.Instance)
            {
                MgrSingletonBase<AudioMgr>.Instance.onUIAudioPlayProgressChange.AddListener(AudioPlayCallBack);
            }

            if (fen)
            {
                _FenAnim = fen.GetComponent<Animation>();
            }
            if (cai1)
            {
                _Cai1Anim = cai1.GetComponent<Animation>();
            }
            if (cai2)
            {
                _Cai2Anim = cai2.GetComponent<Animation>();
            }
            if (xing)
            {
                _XingAnim = xing.GetComponent<Animation>();
            }

            //主动画
            if (app)
            {
                // app's Animation becomes the base class's m_Animation.
                m_Animation = app.GetComponent<Animation>();
            }

            // Each registration pairs a clip name with its end callback. fen ending prepares gu,
            // and yin ending prepares di, so each of these objects plays two clips in sequence.
            _FenAnim.AddClipEndCallback("fen", Fen).AddClipEndCallback("gu", Gu);
            _Cai1Anim.AddClipEndCallback("cai1", Cai1);
            _Cai2Anim.AddClipEndCallback("cai2", Cai2);
            _XingAnim.AddClipEndCallback("yin", Yin).AddClipEndCallback("di", Di);

            // fen is prepared but not toggled here, while every other section object starts
            // hidden.
            ResetAnim(_FenAnim, "fen");
            SetObjActive(se, false);
            SetObjActive(cai1, false);
            SetObjActive(cai2, false);
            SetObjActive(xing, false);
            SetObjActive(app, false);
        }

        /// <summary>
        /// Mirrors OnStart by removing the same listener and the same clip/callback pairs, so any
        /// registration change there needs the same change here.
        /// </summary>
        protected override void Destroy()
        {
            if (MgrSingletonBase<AudioMgr>.Instance)
            {
                MgrSingletonBase<AudioMgr>.Instance.onUIAudioPlayProgressChange.RemoveListener(AudioPlayCallBack);
            }
            _FenAnim.RemoveClipEndCallback("fen", Fen).RemoveClipEndCallback("gu", Gu);
            _Cai1Anim.RemoveClipEndCallback("cai1", Cai1);
            _Cai2Anim.RemoveClipEndCallback("cai2", Cai2);
            _XingAnim.RemoveClipEndCallback("yin", Yin).RemoveClipEndCallback("di", Di);
        }

        /// <summary>
        /// End of di, the last clip on xing: stops character effect music and unpauses the UI
        /// effect music that AudioPlayCallBack paused.
        /// </summary>
        void Di()
        {
            StopCharacterEffectMusic();
            UnpauseUIEffectMusic();
        }

        /// <summary>
        /// After yin ends, it is stopped and di is prepared for the Concept3 trigger at 9.9.
        /// </summary>
        void Yin()
        {
            StopCharacterEffectMusic();
            UnpauseUIEffectMusic();
            StopAnim(_XingAnim, "yin");
            ResetAnim(_XingAnim, "di");
        }

        /// <summary>
        /// End of gu, the second fen clip: only stops and unpauses music.
        /// </summary>
        void Gu()
        {
            StopCharacterEffectMusic();
            UnpauseUIEffectMusic();
        }

        /// <summary>
        /// After fen ends, it is stopped and gu is prepared for the Introduce0 trigger at 8.
        /// </summary>
        void Fen()
        {
            StopCharacterEffectMusic();
            UnpauseUIEffectMusic();
            StopAnim(_FenAnim, "fen");
            ResetAnim(_FenAnim, "gu");
        }

        /// <summary>
        /// cai2 ends its sequence, so the music is only stopped and unpaused.
        /// </summary>
        void Cai2()
        {
            StopCharacterEffectMusic();
            UnpauseUIEffectMusic();
        }

        /// <summary>
        /// Same as Cai2, for the cai1 clip.
        /// </summary>
        void Cai1()
        {
            StopCharacterEffectMusic();
            UnpauseUIEffectMusic();
        }

        /// <summary>
        /// Receives the name and progress of the playing UI audio. Names are an enum name plus a
        /// step digit, so BtnState.Concept and 1 give "Concept1". Each flag lets its trigger fire
        /// once until reset, and each early return lets at most one trigger fire per call.
        /// </summary>
        void AudioPlayCallBack(string audioName, float progress)//播放进度
        {
            if (audioName == $"{BtnState.Introduce}0")
            {
                if (!_Flag1 && progress >= 5f)
                {
                    _Flag1 = true;
                    PauseUIEffectMusic();
                    PlayAnim(_FenAnim, "fen");
                    return;
                }
                // Worked case: if a call reports progress 9 with neither flag set, only fen starts
                // and _Flag1 is set. gu starts on the next call, because _Flag1 now skips the
                // first branch.
                if (!_Flag2 && progress >= 8f)
                {
                    _Flag2 = true;
                    PauseUIEffectMusic();
                    PlayAnim(_FenAnim, "gu", 0.35f);
                    return;
                }
            }
            else if (audioName == $"{BtnState.Concept}1")
            {
                // Concept0 has no trigger. Steps 1 and 2 each start one clip, at 10.56 and 10.3.
                if (!_Flag3 && progress >= 10.56f)
                {
                    _Flag3 = true;
                    PauseUIEffectMusic();
                    PlayAnim(_Cai1Anim, "cai1", 0.9f);
                    return;
                }
            }
            else if (audioName == $"{BtnState.Concept}2")
            {
                if (!_Flag4 && progress >= 10.3f)
                {
                    _Flag4 = true;
                    PauseUIEffectMusic();
                    PlayAnim(_Cai2Anim, "cai2", 0.9f);
                    return;
                }
            }
            else if (audioName == $"{BtnState.Concept}3")
            {
                // Concept3 has two triggers, yin at 8.6 and di at 9.9, each pausing the UI effect
                // music until its end callback.
                if (!_Flag5 && progress >= 8.6f)
                {
                    _Flag5 = true;
                    PauseUIEffectMusic();
                    PlayAnim(_XingAnim, "yin");
                    return;
                }
                if (!_Flag6 && progress >= 9.9f)
                {
                    _Flag6 = true;
                    PauseUIEffectMusic();
                    PlayAnim(_XingAnim, "di");
                    return;
                }
            }
        }
    }
}
