/*
 * Runs a second scene with the same Introduce, Concept and App structure, swapping which objects
 * are visible per Concept step and starting Animation clips when named UI audio reaches set
 * progress values. Concept has five steps, 0 to 4, handled by ClickBtnLeft and ClickBtnRight. Step
 * 4 shows dong at full scale without the DOShowCharacter call that the other steps make. OnStart
 * subscribes AudioPlayCallBack to AudioMgr and registers end callbacks that chain nan to nv and
 * chi1 to chi2, and Destroy removes them. Click plays one of eight numbered clips together with
 * the AudioSource at the matching index, and InitCharacter stops all of those sources.
 */
using DRASALOR.Core;
using UnityEngine;

namespace DRASALOR.App
{
    public class ToneController : PhysicsCharacterBase
    {
        /// <summary>
        /// Objects shown per section and step. yin, chi1 and ren supply the cached Animation
        /// components, app supplies m_Animation, and heiban appears with h1 in Concept step 1 and
        /// with h2 in step 3.
        /// </summary>
        [Foldout("对象", true)]
        public GameObject yin;
        public GameObject chi1;
        public GameObject chi2;
        public GameObject ping;
        public GameObject ren;
        public GameObject dong;
        public GameObject heiban;
        public GameObject h1;
        public GameObject h2;
        public GameObject app;
        /// <summary>
        /// Indexed by Click: clip "n" pairs with audios[n - 1], so "8" needs at least eight
        /// entries. Unassigned entries are skipped only in InitCharacter.
        /// </summary>
        public AudioSource[] audios;
        /// <summary>
        /// Trigger flags for AudioPlayCallBack: 1 and 2 for Introduce0, 3 and 4 for Concept0, and 5
        /// for Concept3.
        /// </summary>
        bool _Flag1, _Flag2, _Flag3, _Flag4, _Flag5;
        /// <summary>
        /// _ChiAnim is taken from chi1 and plays both the chi1 and chi2 clips. _RenAnim is used
        /// only for the jian clip.
        /// </summary>
        Animation _YinAnim, _ChiAnim, _RenAnim;

        /// <summary>
        /// Maps names "1" to "8" onto the clip of that name and the AudioSource one index below.
        /// Any other name, including null, matches no case and does nothing. Example: "3" stops and
        /// replays clip "3" with 1.2f, then calls Stop and Play on audios[2], so the sound restarts
        /// from its beginning.
        /// </summary>
        public void Click(string name)
        {
            switch (name)
            {
                case "1":
                    StopAnim(name);
                    PlayAnim(name, 1.2f);
                    audios[0].Stop();
                    audios[0].Play();
                    break;
                case "2":
                    StopAnim(name);
                    PlayAnim(name, 1.2f);
                    audios[1].Stop();
                    audios[1].Play();
                    break;
                case "3":
                    StopAnim(name);
                    PlayAnim(name, 1.2f);
                    audios[2].Stop();
                    audios[2].Play();
                    break;
                case "4":
                    StopAnim(name);
                    PlayAnim(name, 1.2f);
                    audios[3].Stop();
                    audios[3].Play();
                    break;
                case "5":
                    StopAnim(name);
                    PlayAnim(name, 1.2f);
                    audios[4].Stop();
                    audios[4].Play();
                    break;
                case "6":
                    StopAnim(name);
                    PlayAnim(name, 1.2f);
                    audios[5].Stop();
                    audios[5].Play();
                    break;
                case "7":
                    StopAnim(name);
                    PlayAnim(name, 1.2f);
                    audios[6].Stop();
                    audios[6].Play();
                    break;
                case "8":
                    StopAnim(name);
                    PlayAnim(name, 1.2f);
                    audios[7].Stop();
                    audios[7].Play();
                    break;
            }
        }

        /// <summary>
        /// Left button: each Concept case rebuilds step progress when coming back from the step
        /// after it, and re-arms the triggers that belong to that step. Only Introduce and Concept
        /// are handled here.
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
                            // Returning to step 0 hides everything step 1 can leave visible,
                            // re-arms both Concept0 triggers and prepares chi1 again.
                            _Flag3 = false;
                            _Flag4 = false;
                            SetObjActive(h1, false);
                            SetObjActive(h2, false);
                            SetObjActive(heiban, false);
                            SetObjActive(chi2, false);
                            SetObjActive(chi1, true);
                            StopAllAnim(_ChiAnim);
                            ResetAnim(_ChiAnim, "chi1");
                            DOShowCharacter();
                            break;
                        case 1:
                            // Step 1 hides ping and shows chi2 with heiban and h1.
                            StopCharacterEffectMusic();
                            SetObjActive(ping, false);
                            SetObjActive(chi2, true);
                            SetObjActive(heiban, true);
                            SetObjActive(h1, true);
                            DOShowCharacter();
                            break;
                        case 2:
                            // Step 2 clears the overlay objects of steps 1 and 3 and shows ping.
                            StopCharacterEffectMusic();
                            SetObjActive(h1, false);
                            SetObjActive(h2, false);
                            SetObjActive(heiban, false);
                            SetObjActive(ren, false);
                            SetObjActive(ping, true);
                            DOShowCharacter();
                            break;
                        case 3:
                            StopCharacterEffectMusic();
                            // Re-arming _Flag5 lets jian play again when Concept3 audio passes
                            // 27.7.
                            _Flag5 = false;
                            SetObjActive(dong, false);
                            SetObjActive(ren, true);
                            SetObjActive(heiban, true);
                            SetObjActive(h2, true);
                            DOShowCharacter();
                            break;
                        case 4:
                            // Coming back to step 4 uses the full InitCharacter reset, then sets
                            // m_Character to scale one directly instead of calling
                            // DOShowCharacter.
                            InitCharacter();
                            SetScale(m_Character, Vector3.one);
                            SetObjActive(dong, true);
                            break;
                    }
                    break;
            }
        }

        /// <summary>
        /// Right button: each case hides what the previous step showed and displays the new step's
        /// objects, ending in the same layout as ClickBtnLeft for that step. App is handled here
        /// and Introduce is not.
        /// </summary>
        protected override void ClickBtnRight(BtnState btnState, int progress)
        {
            switch (btnState)
            {
                case BtnState.Concept:
                    switch (progress)
                    {
                        case 0:
                            // Entering step 0 from Introduce hides yin, prepares chi1 and re-arms
                            // both Concept0 triggers.
                            StopCharacterEffectMusic();
                            _Flag3 = false;
                            _Flag4 = false;
                            SetObjActive(yin, false);
                            SetObjActive(chi1, true);
                            StopAllAnim(_ChiAnim);
                            ResetAnim(_ChiAnim, "chi1");
                            DOShowCharacter();
                            break;
                        case 1:
                            StopCharacterEffectMusic();
                            SetObjActive(chi1, false);
                            SetObjActive(chi2, true);
                            SetObjActive(heiban, true);
                            SetObjActive(h1, true);
                            DOShowCharacter();
                            break;
                        case 2:
                            StopCharacterEffectMusic();
                            SetObjActive(h1, false);
                            SetObjActive(h2, false);
                            SetObjActive(heiban, false);
                            SetObjActive(chi2, false);
                            SetObjActive(ping, true);
                            DOShowCharacter();
                            break;
                        case 3:
                            StopCharacterEffectMusic();
                            // Entering step 3 re-arms the jian trigger and swaps ping for ren,
                            // heiban and h2.
                            _Flag5 = false;
                            SetObjActive(ping, false);
                            SetObjActive(ren, true);
                            SetObjActive(heiban, true);
                            SetObjActive(h2, true);
                            DOShowCharacter();
                            break;
                        case 4:
                            // Step 4 does not run InitCharacter. It kills m_Character's tweens
                            // before setting scale one so a running show tween cannot overwrite
                            // that scale, then hides the step 3 objects and shows dong.
                            StopCharacterEffectMusic();
                            DOKill(m_Character, false);
                            SetScale(m_Character, Vector3.one);
                            SetObjActive(h1, false);
                            SetObjActive(h2, false);
                            SetObjActive(heiban, false);
                            SetObjActive(ren, false);
                            SetObjActive(dong, true);
                            break;
                    }
                    break;
                case BtnState.App:
                    ClickApp();
                    break;
            }
        }

        /// <summary>
        /// Shared reset for section entries and for Left step 4. It stops effect music and tweens,
        /// re-arms all five triggers, hides every object and stops each assigned AudioSource that
        /// Click uses.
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
            SetObjActive(yin, false);
            SetObjActive(chi1, false);
            SetObjActive(chi2, false);
            SetObjActive(ping, false);
            SetObjActive(ren, false);
            SetObjActive(dong, false);
            SetObjActive(heiban, false);
            SetObjActive(h1, false);
            SetObjActive(h2, false);
            SetObjActive(app, false);
            // IsNullOrEmpty guards the array itself, and the loop skips unassigned entries.
            if (!audios.IsNullOrEmpty())
            {
                for (int i = 0; i < audios.Length; i++)
                {
                    if (audios[i])
                    {
                        audios[i].Stop();
                    }
                }
            }
        }

        /// <summary>
        /// Starts from InitCharacter and shows yin with nan prepared for the Introduce0 trigger at
        /// 10.1.
        /// </summary>
        protected override void ClickIntroduce()
        {
            InitCharacter();
            SetObjActive(yin, true);
            StopAllAnim(_YinAnim);
            ResetAnim(_YinAnim, "nan");
            DOShowCharacter(1, 0.5f, false);
        }

        /// <summary>
        /// Concept entry matches step 0: chi1 is shown and prepared for the 9.8 trigger.
        /// </summary>
        protected override void ClickConcept()
        {
            InitCharacter();
            SetObjActive(chi1, true);
            StopAllAnim(_ChiAnim);
            ResetAnim(_ChiAnim, "chi1");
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
        /// One-time wiring that Destroy undoes, followed by the initial visibility. The AudioMgr
        /// listener is added only when the singleton exists.
        /// </summary>
        protected override void OnStart()
        {
            SetCharacterEffectVolume(0.35f);
            if (MgrSingletonBase<AudioMgr>.Instance)
            {
                MgrSingletonBase<AudioMgr>.Instance.onUIAudioPlayProgressChange.AddListener(AudioPlayCallBack);
            }

            if (yin)
            {
                _YinAnim = yin.GetComponent<Animation>();
            }
            if (chi1)
            {
                _ChiAnim = chi1.GetComponent<Animation>();
            }
            if (ren)
            {
                _RenAnim = ren.GetComponent<Animation>();
            }

            //主动画
            if (app)
            {
                // app's Animation becomes the base class's m_Animation.
                m_Animation = app.GetComponent<Animation>();
            }

            // End callbacks chain pairs of clips on one Animation: nan ending prepares nv, and
            // chi1 ending prepares chi2. ren's jian clip has no end callback.
            _YinAnim.AddClipEndCallback("nan", Nan).AddClipEndCallback("nv", Nv);
            _ChiAnim.AddClipEndCallback("chi1", Chi1).AddClipEndCallback("chi2", Chi2);

            // Each of the eight clips Click plays is given the layer number matching its name, so
            // each one sits on a separate layer.
            SetAnimLayer("1", 1); SetAnimLayer("2", 2); SetAnimLayer("3", 3); SetAnimLayer("4", 4);
            SetAnimLayer("5", 5); SetAnimLayer("6", 6); SetAnimLayer("7", 7); SetAnimLayer("8", 8);

            // yin is prepared but not toggled here, while every other object starts hidden.
            ResetAnim(_YinAnim, "nan");
            SetObjActive(chi1, false);
            SetObjActive(chi2, false);
            SetObjActive(ping, false);
            SetObjActive(ren, false);
            SetObjActive(dong, false);
            SetObjActive(heiban, false);
            SetObjActive(h1, false);
            SetObjActive(h2, false);
            SetObjActive(app, false);
        }

        /// <summary>
        /// Mirrors OnStart by removing the same listener and clip/callback pairs.
        /// </summary>
        protected override void Destroy()
        {
            if (MgrSingletonBase<AudioMgr>.Instance)
            {
                MgrSingletonBase<AudioMgr>.Instance.onUIAudioPlayProgressChange.RemoveListener(AudioPlayCallBack);
            }
            _YinAnim.RemoveClipEndCallback("nan", Nan).RemoveClipEndCallback("nv", Nv);
            _ChiAnim.RemoveClipEndCallback("chi1", Chi1).RemoveClipEndCallback("chi2", Chi2);
        }

        /// <summary>
        /// chi2 ends the Concept0 sequence, so this only stops character effect music and unpauses
        /// the UI effect music.
        /// </summary>
        void Chi2()
        {
            StopCharacterEffectMusic();
            UnpauseUIEffectMusic();
        }

        /// <summary>
        /// After chi1 ends, it is stopped and chi2 is prepared for the Concept0 trigger at 13.6.
        /// </summary>
        void Chi1()
        {
            StopCharacterEffectMusic();
            UnpauseUIEffectMusic();
            StopAnim(_ChiAnim, "chi1");
            ResetAnim(_ChiAnim, "chi2");
        }

        /// <summary>
        /// nv ends the Introduce0 sequence, so music is only stopped and unpaused.
        /// </summary>
        void Nv()
        {
            StopCharacterEffectMusic();
            UnpauseUIEffectMusic();
        }

        /// <summary>
        /// After nan ends, it is stopped and nv is prepared for the Introduce0 trigger at 12.5.
        /// </summary>
        void Nan()
        {
            StopCharacterEffectMusic();
            UnpauseUIEffectMusic();
            StopAnim(_YinAnim, "nan");
            ResetAnim(_YinAnim, "nv");
        }

        /// <summary>
        /// Names are an enum name plus a step digit, such as "Introduce0". Each flag makes its
        /// trigger fire once until reset, and each early return limits a call to one trigger.
        /// Example: a Concept0 call at progress 14 with no flags set starts only chi1, and chi2
        /// starts on the next call.
        /// </summary>
        void AudioPlayCallBack(string audioName, float progress)//播放进度
        {
            if (audioName == $"{BtnState.Introduce}0")
            {
                if (!_Flag1 && progress >= 10.1f)
                {
                    _Flag1 = true;
                    PauseUIEffectMusic();
                    PlayAnim(_YinAnim, "nan", 0.25f);
                    return;
                }
                if (!_Flag2 && progress >= 12.5f)
                {
                    _Flag2 = true;
                    PauseUIEffectMusic();
                    PlayAnim(_YinAnim, "nv", 0.25f);
                    return;
                }
            }
            else if (audioName == $"{BtnState.Concept}0")
            {
                if (!_Flag3 && progress >= 9.8f)
                {
                    _Flag3 = true;
                    PauseUIEffectMusic();
                    PlayAnim(_ChiAnim, "chi1");
                    return;
                }
                if (!_Flag4 && progress >= 13.6f)
                {
                    _Flag4 = true;
                    PauseUIEffectMusic();
                    PlayAnim(_ChiAnim, "chi2");
                    return;
                }
            }
            else if (audioName == $"{BtnState.Concept}3")
            {
                // jian starts without PauseUIEffectMusic, and no end callback is registered for it
                // in OnStart.
                if (!_Flag5 && progress >= 27.7f)
                {
                    _Flag5 = true;
                    PlayAnim(_RenAnim, "jian");
                    return;
                }
            }
        }
    }
}
