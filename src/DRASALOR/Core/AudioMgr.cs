/*
 * Plays sound clips on three independent AudioSource channels (UI, character and other), each with
 * its own start, progress and end events. Awake builds a name-to-clip dictionary from the
 * inspector array and creates the sources. The string overloads look clips up in that dictionary
 * and pass them to the clip overloads. Each channel starts a named coroutine on play or resume
 * that waits out the clip's remaining time and then raises the end event. That coroutine is
 * stopped before any restart, pause or stop, so each channel has at most one end wait pending.
 * Pausing and resuming the UI and character channels also sends a message through MgrCenter.
 */
using DRASALOR.Core;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace DRASALOR.Core
{
    /// <summary>
    /// Carries a clip name and that source's playback position in seconds.
    /// </summary>
    [System.Serializable]
    public class AudioPlayProgressEvent : UnityEvent<string, float> { }
    /// <summary>
    /// 声音管理类
    /// </summary>
    public class AudioMgr : MgrSingletonBase<AudioMgr>
    {
        #region Define
        /// <summary>
        /// Default volume given to every source in Awake and default argument of the volume
        /// setters; 1 is the AudioSource maximum.
        /// </summary>
        public const float Effect_VOLUME = 1f;
        #endregion

        #region Params
        /// <summary>
        /// When false, Update returns at once and no progress events are raised on any channel.
        /// </summary>
        [Foldout("Audio Params", true)]
        public bool isCallBackProgress = false;
        /// <summary>
        /// Inspector clips that Awake indexes by name; the string-based play methods can reach only
        /// these.
        /// </summary>
        public AudioClip[] audioClip;

        /// <summary>
        /// Start fires on play or resume-from-start, progress every frame while playing when
        /// isCallBackProgress is set, and end once the clip's remaining time has elapsed.
        /// </summary>
        [Foldout("UI AudioEvent", true)]
        public StringEvent onUIAudioPlayStart;
        public AudioPlayProgressEvent onUIAudioPlayProgressChange;
        public StringEvent onUIAudioPlayEnd;

        [Foldout("Character AudioEvent", true)]
        public StringEvent onCharacterAudioPlayStart;
        public AudioPlayProgressEvent onCharacterAudioPlayProgressChange;
        public StringEvent onCharacterAudioPlayEnd;

        [Foldout("Other AudioEvent", true)]
        public StringEvent onOtherAudioPlayStart;
        public AudioPlayProgressEvent onOtherAudioPlayProgressChange;
        public StringEvent onOtherAudioPlayEnd;

        /// <summary>
        /// Position in seconds of the UI source, or 0 when the source is missing; the end coroutine
        /// subtracts this from the clip length.
        /// </summary>
        public float UIEffectAudioPlayProgress
        {
            get
            {
                if (!UIEffectAudio) return 0f;
                return UIEffectAudio.time;
            }
        }

        public float CharacterEffectAudioPlayProgress
        {
            get
            {
                if (!CharacterEffectAudio) return 0f;
                return CharacterEffectAudio.time;
            }
        }

        public float OtherEffectAudioPlayProgress
        {
            get
            {
                if (!OtherEffectAudio) return 0f;
                return OtherEffectAudio.time;
            }
        }

        /// <summary>
        /// The three channels are separate sources, so a clip on one neither interrupts nor is
        /// interrupted by the others.
        /// </summary>
        public AudioSource UIEffectAudio { get; protected set; }
        public AudioSource CharacterEffectAudio { get; protected set; }
        public AudioSource OtherEffectAudio { get; protected set; }
        /// <summary>
        /// Stays null when the inspector array is empty, which makes every name lookup fail.
        /// </summary>
        public Dictionary<string, AudioClip> AudioDict { get; protected set; } = null;
        #endregion

        #region Function
        protected override void Awake()
        {
            base.Awake();
            if (!audioClip.IsNullOrEmpty())
            {
                int length = audioClip.Length;
                AudioDict = new Dictionary<string, AudioClip>(length);
                for (int i = 0; i < length; i++)
                {
                    // Duplicate clip names keep the first clip; later ones are skipped rather than
                    // throwing on Add.
                    if (!AudioDict.ContainsKey(audioClip[i].name))
                        AudioDict.Add(audioClip[i].name, audioClip[i]);
                }
            }

            // Each channel gets its own source from AddT; the checks below skip setup for any that
            // come back missing.
            UIEffectAudio = this.AddT<AudioSource>(false);
            CharacterEffectAudio = this.AddT<AudioSource>(false);
            OtherEffectAudio = this.AddT<AudioSource>(false);
            // Looping and playOnAwake are turned off so nothing sounds until a Play method is
            // called, and a clip plays once unless isLoop is passed.
            if (UIEffectAudio)
            {
                UIEffectAudio.loop = false;
                UIEffectAudio.playOnAwake = false;
                UIEffectAudio.volume = Effect_VOLUME;
            }

            if (CharacterEffectAudio)
            {
                CharacterEffectAudio.loop = false;
                CharacterEffectAudio.playOnAwake = false;
                CharacterEffectAudio.volume = Effect_VOLUME;
            }

            if (OtherEffectAudio)
            {
                OtherEffectAudio.loop = false;
                OtherEffectAudio.playOnAwake = false;
                OtherEffectAudio.volume = Effect_VOLUME;
            }
        }

        /// <summary>
        /// Raises each channel's progress event once per frame with the clip name and position,
        /// only for sources currently playing.
        /// </summary>
        void Update()
        {
            if (!isCallBackProgress)
                return;

            if (UIEffectAudio && UIEffectAudio.isPlaying)
                onUIAudioPlayProgressChange?.Invoke(UIEffectAudio.clip.name, UIEffectAudio.time);
            if (CharacterEffectAudio && CharacterEffectAudio.isPlaying)
                onCharacterAudioPlayProgressChange?.Invoke(CharacterEffectAudio.clip.name, CharacterEffectAudio.time);
            if (OtherEffectAudio && OtherEffectAudio.isPlaying)
                onOtherAudioPlayProgressChange?.Invoke(OtherEffectAudio.clip.name, OtherEffectAudio.time);
        }

        /// <summary>
        /// Stopping the coroutines here drops any pending end waits, so a clip that finishes while
        /// the manager is disabled raises no end event.
        /// </summary>
        void OnDisable()
        {
            StopAllCoroutines();
        }

        /// <summary>
        /// Returns null for an unknown name or when no dictionary was built.
        /// </summary>
        public AudioClip GetAudioClip(string audioName)
        {
            if (AudioDict == null || !AudioDict.ContainsKey(audioName))
                return null;
            return AudioDict[audioName];
        }
        #endregion

        #region UIEffectAudio Function
        /// <summary>
        /// One message object reused for every pause and resume message; it is passed through
        /// Changer with a message id and the clip name before each send.
        /// </summary>
        MsgString _MsgS = new MsgString();

        /// <summary>
        /// True only while the UI clip is paused by PauseUIEffectMusic.
        /// </summary>
        bool _isUIPaused = false;

        /// <summary>
        /// True only while the character and other clips are paused by their Pause methods.
        /// </summary>
        bool _isCharacterPaused = false, _isOtherPaused = false;

        /// <summary>
        /// Returns the clip length in seconds, or 0 when the source or clip is missing; the loop
        /// flag doesn't change it. The old end wait is stopped before the new one starts, so
        /// replaying mid-way yields only the new clip's end event.
        /// </summary>
        public float PlayUIEffectMusic(AudioClip audioClip, bool isLoop = false)
        {
            if (UIEffectAudio && audioClip)
            {
                UIEffectAudio.loop = isLoop;
                UIEffectAudio.clip = audioClip;
                UIEffectAudio.Play();
                _isUIPaused = false;

                StopCoroutine("OnUIAudioPlayCallBack");
                onUIAudioPlayStart?.Invoke(audioClip.name);
                StartCoroutine("OnUIAudioPlayCallBack", audioClip);
                return audioClip.length;
            }
            return 0f;
        }
        /// <summary>
        /// Unknown names or a missing dictionary return 0 without playing anything.
        /// </summary>
        public float PlayUIEffectMusic(string audioName, bool isLoop = false)
        {
            if (AudioDict != null && AudioDict.ContainsKey(audioName))
                return PlayUIEffectMusic(AudioDict[audioName], isLoop);
            return 0f;
        }

        /// <summary>
        /// With isStopPlaying true the current clip restarts from the beginning even if it is
        /// playing; with false it starts only when the source is idle.
        /// </summary>
        public void PlayCurrentUIEffectMusic(bool isStopPlaying = true)
        {
            if (UIEffectAudio && UIEffectAudio.clip && (isStopPlaying || !UIEffectAudio.isPlaying))
            {
                UIEffectAudio.Play();
                _isUIPaused = false;

                StopCoroutine("OnUIAudioPlayCallBack");
                onUIAudioPlayStart?.Invoke(UIEffectAudio.clip.name);
                StartCoroutine("OnUIAudioPlayCallBack", UIEffectAudio.clip);
            }
        }

        /// <summary>
        /// Only acts on a playing source; the pending end wait is cancelled because playback time
        /// freezes while paused.
        /// </summary>
        public void PauseUIEffectMusic()
        {
            if (UIEffectAudio && UIEffectAudio.clip && UIEffectAudio.isPlaying)
            {
                StopCoroutine("OnUIAudioPlayCallBack");
                UIEffectAudio.Pause();
                _isUIPaused = true;
                MgrSingletonBase<MgrCenter>.Instance.SendMsg(_MsgS.Changer(3025, UIEffectAudio.clip.name));
            }
        }

        /// <summary>
        /// Requires the pause flag, so a source that is merely stopped or never played is not
        /// resumed. The wait starts before UnPause while the position still holds the paused time,
        /// e.g. a 10 s clip paused at 4 s waits 6 s.
        /// </summary>
        public void UnpauseUIEffectMusic()
        {
            if (UIEffectAudio && UIEffectAudio.clip && !UIEffectAudio.isPlaying && _isUIPaused)
            {
                StopCoroutine("OnUIAudioPlayCallBack");
                StartCoroutine("OnUIAudioPlayCallBack", UIEffectAudio.clip);
                UIEffectAudio.UnPause();
                _isUIPaused = false;
                MgrSingletonBase<MgrCenter>.Instance.SendMsg(_MsgS.Changer(3026, UIEffectAudio.clip.name));
            }
        }

        /// <summary>
        /// A paused source is not playing, so this leaves it paused and still resumable.
        /// </summary>
        public void StopUIEffectMusic()
        {
            if (UIEffectAudio && UIEffectAudio.clip && UIEffectAudio.isPlaying)
            {
                StopCoroutine("OnUIAudioPlayCallBack");
                UIEffectAudio.Stop();
            }
        }

        public void SetUIEffectVolume(float volume = Effect_VOLUME)
        {
            if (UIEffectAudio)
                UIEffectAudio.volume = volume;
        }

        /// <summary>
        /// Waits the clip length minus the position read when the coroutine starts; for a looping
        /// clip that covers one pass. The end event carries the name of the clip passed in.
        /// </summary>
        IEnumerator OnUIAudioPlayCallBack(AudioClip clip)
        {
            yield return new WaitForSeconds(clip.length - UIEffectAudioPlayProgress);
            onUIAudioPlayEnd?.Invoke(clip.name);
        }
        #endregion

        #region CharacterEffectAudio Function
        /// <summary>
        /// Mirrors the UI channel: same return value, restart rule and end wait, but raising the
        /// character events.
        /// </summary>
        public float PlayCharacterEffectMusic(AudioClip audioClip, bool isLoop = false)
        {
            if (CharacterEffectAudio && audioClip)
            {
                CharacterEffectAudio.loop = isLoop;
                CharacterEffectAudio.clip = audioClip;
                CharacterEffectAudio.Play();
                _isCharacterPaused = false;

                StopCoroutine("OnCharacterAudioPlayCallBack");
                onCharacterAudioPlayStart?.Invoke(audioClip.name);
                StartCoroutine("OnCharacterAudioPlayCallBack", audioClip);
                return audioClip.length;
            }
            return 0f;
        }
        public float PlayCharacterEffectMusic(string audioName, bool isLoop = false)
        {
            if (AudioDict != null && AudioDict.ContainsKey(audioName))
                return PlayCharacterEffectMusic(AudioDict[audioName], isLoop);
            return 0f;
        }

        public void PlayCurrentCharacterEffectMusic(bool isStopPlaying = true)
        {
            if (CharacterEffectAudio && CharacterEffectAudio.clip && (isStopPlaying || !CharacterEffectAudio.isPlaying))
            {
                CharacterEffectAudio.Play();
                _isCharacterPaused = false;

                StopCoroutine("OnCharacterAudioPlayCallBack");
                onCharacterAudioPlayStart?.Invoke(CharacterEffectAudio.clip.name);
                StartCoroutine("OnCharacterAudioPlayCallBack", CharacterEffectAudio.clip);
            }
        }

        /// <summary>
        /// Same as the UI pause, but sends its own message id to MgrCenter.
        /// </summary>
        public void PauseCharacterEffectMusic()
        {
            if (CharacterEffectAudio && CharacterEffectAudio.clip && CharacterEffectAudio.isPlaying)
            {
                StopCoroutine("OnCharacterAudioPlayCallBack");
                CharacterEffectAudio.Pause();
                _isCharacterPaused = true;
                MgrSingletonBase<MgrCenter>.Instance.SendMsg(_MsgS.Changer(6062, CharacterEffectAudio.clip.name));
            }
        }

        /// <summary>
        /// Same rules as the UI resume: needs the pause flag and restarts the end wait from the
        /// paused position.
        /// </summary>
        public void UnpauseCharacterEffectMusic()
        {
            if (CharacterEffectAudio && CharacterEffectAudio.clip && !CharacterEffectAudio.isPlaying && _isCharacterPaused)
            {
                StopCoroutine("OnCharacterAudioPlayCallBack");
                StartCoroutine("OnCharacterAudioPlayCallBack", CharacterEffectAudio.clip);
                CharacterEffectAudio.UnPause();
                _isCharacterPaused = false;
                MgrSingletonBase<MgrCenter>.Instance.SendMsg(_MsgS.Changer(6063, CharacterEffectAudio.clip.name));
            }
        }

        public void StopCharacterEffectMusic()
        {
            if (CharacterEffectAudio && CharacterEffectAudio.clip && CharacterEffectAudio.isPlaying)
            {
                StopCoroutine("OnCharacterAudioPlayCallBack");
                CharacterEffectAudio.Stop();
            }
        }

        public void SetCharacterEffectVolume(float volume = Effect_VOLUME)
        {
            if (CharacterEffectAudio)
                CharacterEffectAudio.volume = volume;
        }

        IEnumerator OnCharacterAudioPlayCallBack(AudioClip clip)
        {
            yield return new WaitForSeconds(clip.length - CharacterEffectAudioPlayProgress);
            onCharacterAudioPlayEnd?.Invoke(clip.name);
        }
        #endregion

        #region OtherEffectAudio Function
        /// <summary>
        /// Same flow as the UI and character channels, raising the other-channel events.
        /// </summary>
        public float PlayOtherEffectMusic(AudioClip audioClip, bool isLoop = false)
        {
            if (OtherEffectAudio && audioClip)
            {
                OtherEffectAudio.loop = isLoop;
                OtherEffectAudio.clip = audioClip;
                OtherEffectAudio.Play();
                _isOtherPaused = false;

                StopCoroutine("OnOtherAudioPlayCallBack");
                onOtherAudioPlayStart?.Invoke(audioClip.name);
                StartCoroutine("OnOtherAudioPlayCallBack", audioClip);
                return audioClip.length;
            }
            return 0f;
        }
        public float PlayOtherEffectMusic(string audioName, bool isLoop = false)
        {
            if (AudioDict != null && AudioDict.ContainsKey(audioName))
                return PlayOtherEffectMusic(AudioDict[audioName], isLoop);
            return 0f;
        }

        public void PlayCurrentOtherEffectMusic(bool isStopPlaying = true)
        {
            if (OtherEffectAudio && OtherEffectAudio.clip && (isStopPlaying || !OtherEffectAudio.isPlaying))
            {
                OtherEffectAudio.Play();
                _isOtherPaused = false;

                StopCoroutine("OnOtherAudioPlayCallBack");
                onOtherAudioPlayStart?.Invoke(OtherEffectAudio.clip.name);
                StartCoroutine("OnOtherAudioPlayCallBack", OtherEffectAudio.clip);
            }
        }

        /// <summary>
        /// Unlike the UI and character channels, pausing and resuming here sends no MgrCenter
        /// message.
        /// </summary>
        public void PauseOtherEffectMusic()
        {
            if (OtherEffectAudio && OtherEffectAudio.clip && OtherEffectAudio.isPlaying)
            {
                StopCoroutine("OnOtherAudioPlayCallBack");
                OtherEffectAudio.Pause();
                _isOtherPaused = true;
            }
        }

        public void UnpauseOtherEffectMusic()
        {
            if (OtherEffectAudio && OtherEffectAudio.clip && !OtherEffectAudio.isPlaying && _isOtherPaused)
            {
                StopCoroutine("OnOtherAudioPlayCallBack");
                StartCoroutine("OnOtherAudioPlayCallBack", OtherEffectAudio.clip);
                OtherEffectAudio.UnPause();
                _isOtherPaused = false;
            }
        }

        public void StopOtherEffectMusic()
        {
            if (OtherEffectAudio && OtherEffectAudio.clip && OtherEffectAudio.isPlaying)
            {
                StopCoroutine("OnOtherAudioPlayCallBack");
                OtherEffectAudio.Stop();
            }
        }

        public void SetOtherEffectVolume(float volume = Effect_VOLUME)
        {
            if (OtherEffectAudio)
                OtherEffectAudio.volume = volume;
        }

        IEnumerator OnOtherAudioPlayCallBack(AudioClip clip)
        {
            yield return new WaitForSeconds(clip.length - OtherEffectAudioPlayProgress);
            onOtherAudioPlayEnd?.Invoke(clip.name);
        }
        #endregion

        #region All Function
        /// <summary>
        /// Each stop call only affects a playing source, so paused channels stay paused.
        /// </summary>
        public void StopAllEffectMusic()
        {
            StopUIEffectMusic();
            StopCharacterEffectMusic();
            StopOtherEffectMusic();
        }

        /// <summary>
        /// Same as calling the three per-channel setters; missing sources are skipped.
        /// </summary>
        public void SetAllEffectVolume(float volume = Effect_VOLUME)
        {
            if (UIEffectAudio)
                UIEffectAudio.volume = volume;
            if (CharacterEffectAudio)
                CharacterEffectAudio.volume = volume;
            if (OtherEffectAudio)
                OtherEffectAudio.volume = volume;
        }
        #endregion
    }
}
