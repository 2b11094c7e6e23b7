/*
 * Drives a narrated lesson scene in which objects are shown one step at a time, and their
 * Animation clips are started by the narration's playback progress. OnStart caches each object's
 * Animation, subscribes AudioPlayCallBack to the audio manager's progress event and registers the
 * clip-end callbacks; Destroy removes the same set. When a progress threshold is crossed,
 * AudioPlayCallBack usually pauses the UI narration and plays a clip. The matching clip-end
 * callback then stops the character effect sound, resumes the narration and, for some clips,
 * resets the object onto the next clip. The ten _Flag fields make each trigger fire once:
 * InitCharacter clears them all, and the left and right step handlers clear only the flags of the
 * step they show.
 */
using DG.Tweening;
using DRASALOR.Core;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DRASALOR.App
{
    //声音的产生
    public class SoundProductionController : PhysicsCharacterBase
    {
        [Foldout("对象", true)]
        public GameObject sheng;

        /// <summary>
        /// yin, zhen, gu, qi and he are the objects for Concept steps 0 to 4, shown in that order
        /// by the step handlers.
        /// </summary>
        public GameObject yin;
        public GameObject zhen;
        public GameObject gu;
        public GameObject qi;
        public GameObject he;
        /// <summary>
        /// app's Animation becomes m_Animation in OnStart, and the yin2 and shui2 clips that btn1
        /// and btn2 start play on it.
        /// </summary>
        public GameObject app;
        public Button btn1;
        public Button btn2;

        /// <summary>
        /// One-shot guards for AudioPlayCallBack. Flags 1-3 belong to the Introduce narration, 4-5
        /// to Concept step 0, 6 to step 1, 7-8 to step 2 and 9-10 to step 3. A true flag means that
        /// trigger has already fired for the current playback.
        /// </summary>
        private bool _Flag1;
        private bool _Flag2;
        private bool _Flag3;
        private bool _Flag4;
        private bool _Flag5;
        private bool _Flag6;
        private bool _Flag7;
        private bool _Flag8;
        private bool _Flag9;
        private bool _Flag10;

        /// <summary>
        /// Cached in OnStart from the objects above. The clip-end callbacks are registered on these
        /// instances, so Destroy removes them from the same ones.
        /// </summary>
        private Animation _ShengAnim;
        private Animation _YinAnim;
        private Animation _ZhenAnim;
        private Animation _GuAnim;
        private Animation _QiAnim;

        #region 按钮点击事件

        /// <summary>
        /// Left button: Introduce restarts the introduction. In Concept, progress picks the step to
        /// show and the step after it is hidden, so case 0 hides zhen and shows yin.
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
                            // Each step first stops the effect sound. It then clears the flags of
                            // that step's narration so its triggers can fire again, and rewinds
                            // the step's Animation with StopAllAnim and ResetAnim before showing
                            // it.
                            StopCharacterEffectMusic();


                            _Flag4 = false;
                            _Flag5 = false;


                            SetObjActive(zhen, false);

                            SetObjActive(yin, true);

                            StopAllAnim(_YinAnim);

                            ResetAnim(_YinAnim, "yin");

                            DOShowCharacter(1, 0.5f, true);
                        }
                            break;
                        case 1:
                        {
                            StopCharacterEffectMusic();

                            _Flag6 = false;

                            SetObjActive(gu, false);

                            SetObjActive(zhen, true);

                            StopAllAnim(_ZhenAnim);

                            ResetAnim(_ZhenAnim, "zhen");

                            DOShowCharacter(1, 0.5f, true);
                        }
                            break;
                        case 2:
                        {
                            StopCharacterEffectMusic();

                            _Flag7 = false;
                            _Flag8 = false;

                            SetObjActive(qi, false);

                            SetObjActive(gu, true);

                            StopAllAnim(_GuAnim);

                            // The gu object's first clip is named qin; the gu clip itself is
                            // played later by the 14.4 trigger.
                            ResetAnim(_GuAnim, "qin");

                            DOShowCharacter(1, 0.5f, true);
                        }
                            break;
                        case 3:
                        {
                            StopCharacterEffectMusic();

                            _Flag9 = false;
                            _Flag10 = false;

                            SetObjActive(he, false);
                            SetObjActive(qi, true);

                            StopAllAnim(_QiAnim);

                            ResetAnim(_QiAnim, "qi");

                            DOShowCharacter(1, 0.5f, true);
                        }
                            break;
                        case 4:
                        {
                            // Step 4 has no clips or triggers. InitCharacter clears every flag and
                            // hides every object, and he is then the only object turned back on.
                            InitCharacter();

                            SetObjActive(he, true);

                            DOShowCharacter(1, 0.5f, true);
                        }
                            break;
                    }
                }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Right button: in Concept, progress picks the step to show and the step before it is
        /// hidden, with step 0 hiding the introduction's sheng. App opens the application part.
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
                            StopCharacterEffectMusic();


                            _Flag4 = false;
                            _Flag5 = false;

                            SetObjActive(sheng, false);

                            SetObjActive(yin, true);

                            StopAllAnim(_YinAnim);

                            ResetAnim(_YinAnim, "yin");

                            DOShowCharacter(1, 0.5f, true);
                        }
                            break;
                        case 1:
                        {
                            StopCharacterEffectMusic();

                            _Flag6 = false;

                            SetObjActive(yin, false);

                            SetObjActive(zhen, true);

                            StopAllAnim(_ZhenAnim);

                            ResetAnim(_ZhenAnim, "zhen");

                            DOShowCharacter(1, 0.5f, true);
                        }
                            break;
                        case 2:
                        {
                            StopCharacterEffectMusic();

                            _Flag7 = false;
                            _Flag8 = false;

                            SetObjActive(zhen, false);

                            SetObjActive(gu, true);

                            StopAllAnim(_GuAnim);

                            ResetAnim(_GuAnim, "qin");

                            DOShowCharacter(1, 0.5f, true);
                        }
                            break;
                        case 3:
                        {
                            StopCharacterEffectMusic();

                            _Flag9 = false;
                            _Flag10 = false;

                            SetObjActive(gu, false);

                            SetObjActive(qi, true);

                            StopAllAnim(_QiAnim);

                            ResetAnim(_QiAnim, "qi");

                            DOShowCharacter(1, 0.5f, true);
                        }
                            break;
                        case 4:
                        {
                            // Unlike the left-button path, step 4 here only hides qi instead of
                            // calling InitCharacter, so the flags of the earlier steps keep their
                            // values.
                            StopCharacterEffectMusic();

                            SetObjActive(qi, false);

                            SetObjActive(he, true);

                            DOShowCharacter(1, 0.5f, true);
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
                default:
                    break;
            }
        }

        #endregion

        /// <summary>
        /// Returns the scene to its empty state. It stops the effect sound, calls DOKill on
        /// m_Character with false, clears all ten trigger flags, and hides every object and both
        /// buttons. ClickIntroduce, ClickConcept and ClickApp each call it first.
        /// </summary>
        public override void InitCharacter()
        {
            StopCharacterEffectMusic();


            DOKill(m_Character, false);


            _Flag1 = false;
            _Flag2 = false;
            _Flag3 = false;

            _Flag4 = false;
            _Flag5 = false;
            _Flag6 = false;
            _Flag7 = false;
            _Flag8 = false;
            _Flag9 = false;
            _Flag10 = false;


            SetObjActive(sheng, false);

            SetObjActive(yin, false);

            SetObjActive(zhen, false);

            SetObjActive(gu, false);

            SetObjActive(btn1, false);

            SetObjActive(btn2, false);

            SetObjActive(qi, false);

            SetObjActive(he, false);

            SetObjActive(app, false);
        }

        #region 点击所有按钮，都只播放一组动画

        /// <summary>
        /// Shows sheng reset onto che, the clip the first Introduce trigger plays once progress
        /// reaches 5.5; InitCharacter has already cleared flags 1 to 3.
        /// </summary>
        protected override void ClickIntroduce()
        {
            InitCharacter();


            SetObjActive(sheng, true);


            StopAllAnim(_ShengAnim);

            ResetAnim(_ShengAnim, "che");


            DOShowCharacter(1, 0.5f);
        }

        /// <summary>
        /// Shows step 0's yin reset onto its yin clip. Flags 4 and 5 were cleared by InitCharacter,
        /// so the Concept0 triggers at 5.8 and 11.6 can fire.
        /// </summary>
        protected override void ClickConcept()
        {
            InitCharacter();


            SetObjActive(yin, true);


            StopAllAnim(_YinAnim);

            ResetAnim(_YinAnim, "yin");


            DOShowCharacter(1, 0.5f);
        }

        /// <summary>
        /// Opens the application part with both buttons visible. Pressing either button plays a
        /// clip on m_Animation and hides the buttons until that clip ends.
        /// </summary>
        protected override void ClickApp()
        {
            InitCharacter();


            SetObjActive(app, true);

            SetObjActive(btn1, true);
            SetObjActive(btn2, true);


            ResetAllAnim();


            DOShowCharacter(1, 0.5f);
        }

        #endregion

        protected override void OnStart()
        {
            SetCharacterEffectVolume(0.35f);


            // The progress listener is only added when the audio manager instance exists; without
            // it, no trigger in AudioPlayCallBack runs.
            var inst = MgrSingletonBase<AudioMgr>.Instance;

            if (inst)
            {
                inst.onUIAudioPlayProgressChange.AddListener(AudioPlayCallBack);
            }


            if (sheng)
            {
                _ShengAnim = sheng.GetComponent<Animation>();
            }

            if (yin)
            {
                _YinAnim = yin.GetComponent<Animation>();
            }

            if (zhen)
            {
                _ZhenAnim = zhen.GetComponent<Animation>();
            }

            if (gu)
            {
                _GuAnim = gu.GetComponent<Animation>();
            }

            if (qi)
            {
                _QiAnim = qi.GetComponent<Animation>();
            }

            if (app)
            {
                // m_Animation is not declared in this class. It is set to app's Animation here,
                // and the yin2 and shui2 end callbacks are registered on it below.
                m_Animation = app.GetComponent<Animation>();
            }


            // Both buttons are hidden while a clip plays so that a second press cannot start
            // another clip over it. Yin2 and Shui show the buttons again when yin2 or shui2 ends.
            btn1.AddListener(() =>
            {
                StopAllAnim();


                SetObjActive(btn1, false);
                SetObjActive(btn2, false);


                PlayAnim("yin2");
            });

            btn2.AddListener(() =>
            {
                StopAllAnim();

                SetObjActive(btn1, false);
                SetObjActive(btn2, false);


                PlayAnim("shui2");
            });


            // Every clip-end callback registered here is removed with the same clip name and
            // method in Destroy, so the two lists must be edited together.
            _ShengAnim.AddClipEndCallback("che", Che).AddClipEndCallback("di", Di).AddClipEndCallback("can", Can);

            _YinAnim.AddClipEndCallback("yin", Yin);

            _GuAnim.AddClipEndCallback("qin", Qin).AddClipEndCallback("gu", Gu);

            _QiAnim.AddClipEndCallback("qi", Qi);

            m_Animation.AddClipEndCallback("yin2", Yin2).AddClipEndCallback("shui2", Shui);


            // sheng is left in its current active state and reset onto che. Every other object and
            // both buttons start hidden until a section is chosen.
            ResetAnim(_ShengAnim, "che");


            SetObjActive(yin, false);

            SetObjActive(zhen, false);

            SetObjActive(gu, false);

            SetObjActive(btn1, false);
            SetObjActive(btn2, false);

            SetObjActive(qi, false);

            SetObjActive(he, false);

            SetObjActive(app, false);
        }

        protected override void Destroy()
        {
            _ShengAnim.RemoveClipEndCallback("che", Che).RemoveClipEndCallback("di", Di).RemoveClipEndCallback("can", Can);

            _YinAnim.RemoveClipEndCallback("yin", Yin);

            _GuAnim.RemoveClipEndCallback("qin", Qin).RemoveClipEndCallback("gu", Gu);

            _QiAnim.RemoveClipEndCallback("qi", Qi);

            m_Animation.RemoveClipEndCallback("yin2", Yin2).RemoveClipEndCallback("shui2", Shui);

            var inst = MgrSingletonBase<AudioMgr>.Instance;

            if (inst)
            {
                inst.onUIAudioPlayProgressChange.RemoveListener(AudioPlayCallBack);
            }
        }

        #region 动画结束回调

        /// <summary>
        /// Clip-end callbacks that stop the effect sound and resume the narration the matching
        /// trigger paused, so the narration can reach its next threshold. Qi then resets qi onto
        /// pao, which the 18.2 trigger plays without pausing.
        /// </summary>
        private void Qi()
        {
            StopCharacterEffectMusic();

            UnpauseUIEffectMusic();


            StopAnim(_QiAnim, "qi");

            ResetAnim(_QiAnim, "pao");
        }

        /// <summary>
        /// Shui and Yin2 only stop the effect sound and bring the two application buttons back. The
        /// narration is not resumed because the button clips never paused it.
        /// </summary>
        private void Shui()
        {
            StopCharacterEffectMusic();

            SetObjActive(btn1, true);
            SetObjActive(btn2, true);
        }

        private void Yin2()
        {
            StopCharacterEffectMusic();

            SetObjActive(btn1, true);
            SetObjActive(btn2, true);
        }

        /// <summary>
        /// Gu, Qin and Can end clips that were started with the narration paused, so they resume it
        /// and stage no further clip.
        /// </summary>
        private void Gu()
        {
            StopCharacterEffectMusic();

            UnpauseUIEffectMusic();
        }

        private void Qin()
        {
            StopCharacterEffectMusic();

            UnpauseUIEffectMusic();
        }

        /// <summary>
        /// After the yin clip ends, yin is reset onto shui, which the 11.6 trigger plays without
        /// pausing the narration.
        /// </summary>
        private void Yin()
        {
            StopCharacterEffectMusic();

            UnpauseUIEffectMusic();


            StopAnim(_YinAnim, "yin");

            ResetAnim(_YinAnim, "shui");
        }

        private void Can()
        {
            StopCharacterEffectMusic();

            UnpauseUIEffectMusic();
        }

        /// <summary>
        /// di is followed by can, which the 9.4 trigger plays.
        /// </summary>
        private void Di()
        {
            StopCharacterEffectMusic();

            UnpauseUIEffectMusic();


            StopAnim(_ShengAnim, "di");

            ResetAnim(_ShengAnim, "can");
        }

        /// <summary>
        /// che is followed by di, which the 7.2 trigger plays.
        /// </summary>
        private void Che()
        {
            StopCharacterEffectMusic();

            UnpauseUIEffectMusic();


            StopAnim(_ShengAnim, "che");

            ResetAnim(_ShengAnim, "di");
        }

        #endregion

        #region 音乐播放进度回调

        /// <summary>
        /// Called by the audio manager with the narration's name and progress. Names are built from
        /// the enum name and an index, so Introduce with 0 gives "Introduce0". Within one name, the
        /// triggers are checked in order and the method returns after one fires, so at most one
        /// clip starts per call. If the first call for Introduce0 already reports 8.0, only che
        /// starts; di waits for a later call at or past 7.2, after _Flag1 is set.
        /// </summary>
        private void AudioPlayCallBack(string audioName, float progress)
        {
            if (audioName == $"{BtnState.Introduce}{0}")
            {
                if (!_Flag1 && progress >= 5.5f)
                {
                    _Flag1 = true;

                    PauseUIEffectMusic();

                    PlayAnim(_ShengAnim, "che");

                    return;
                }

                if (!_Flag2 && progress >= 7.2f)
                {
                    _Flag2 = true;

                    PauseUIEffectMusic();

                    PlayAnim(_ShengAnim, "di");

                    return;
                }

                if (!_Flag3 && progress >= 9.4f)
                {
                    _Flag3 = true;

                    PauseUIEffectMusic();

                    PlayAnim(_ShengAnim, "can");
                }

                return;
            }

            if (audioName == $"{BtnState.Concept}{0}")
            {
                if (!_Flag4 && progress >= 5.8f)
                {
                    _Flag4 = true;

                    PauseUIEffectMusic();

                    PlayAnim(_YinAnim, "yin");

                    return;
                }

                if (!_Flag5 && progress >= 11.6f)
                {
                    _Flag5 = true;

                    PlayAnim(_YinAnim, "shui");
                }

                return;
            }

            if (audioName == $"{BtnState.Concept}{1}")
            {
                // Step 1 has a single trigger, which does not pause the narration, and no clip-end
                // callback is registered for zhen.
                if (!_Flag6 && progress >= 5)
                {
                    _Flag6 = true;

                    PlayAnim(_ZhenAnim, "zhen");
                }

                return;
            }

            if (audioName == $"{BtnState.Concept}{2}")
            {
                if (!_Flag7 && progress >= 5.5f)
                {
                    _Flag7 = true;

                    PauseUIEffectMusic();

                    PlayAnim(_GuAnim, "qin");

                    return;
                }

                if (!_Flag8 && progress >= 14.4f)
                {
                    _Flag8 = true;

                    PauseUIEffectMusic();

                    PlayAnim(_GuAnim, "gu", 0.6f);
                }

                return;
            }

            if (audioName == $"{BtnState.Concept}{3}")
            {
                if (!_Flag9 && progress >= 12.2f)
                {
                    _Flag9 = true;

                    PauseUIEffectMusic();

                    PlayAnim(_QiAnim, "qi", 0.6f);

                    return;
                }

                // pao is the clip Qi reset the object onto. It plays without pausing the
                // narration, and no clip-end callback is registered for it.
                if (!_Flag10 && progress >= 18.2f)
                {
                    _Flag10 = true;

                    PlayAnim(_QiAnim, "pao", 0.35f);
                }
            }
        }

        #endregion
    }
}
