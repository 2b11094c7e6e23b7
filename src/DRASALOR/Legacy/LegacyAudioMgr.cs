/*
 * Plays clips through three AudioSources that Awake adds to this object: one background source and
 * two effect channels. Each play method takes either an AudioClip or a name. The name form looks
 * the clip up in a dictionary built from the audioClip array and does nothing for unknown names.
 * The volume passed to a play call overwrites the source's volume, and the Set*Volume methods
 * change it again later.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DRASALOR.Legacy
{
    public class LegacyAudioMgr : LegacyManagerSingletonBase<LegacyAudioMgr>
    {
        public AudioClip[] audioClip;



        private float _BGVolume = 1f;
        private float _EffectVolume = 1f;



        private Dictionary<string, AudioClip> _AudioDict;

        private AudioSource _BgAudio;
        private AudioSource _EffectAudio1;
        private AudioSource _EffectAudio2;



        protected override void Awake()
        {
            base.Awake();

            _AudioDict = new Dictionary<string, AudioClip>();
            if (audioClip != null && audioClip.Length > 0)
            {
                // Clip names must be unique and no element may be null. Dictionary.Add throws on a
                // repeated key, and reading name on a null entry throws, which would end Awake
                // before the sources are created.
                for (int i = 0, length = audioClip.Length; i < length; i++)
                {
                    _AudioDict.Add(audioClip[i].name, audioClip[i]);
                }
            }

            _BgAudio = gameObject.AddComponent<AudioSource>();
            _EffectAudio1 = gameObject.AddComponent<AudioSource>();
            _EffectAudio2 = gameObject.AddComponent<AudioSource>();
            if (_BgAudio)
            {
                // The background source starts looping at _BGVolume, but PlayBGMusic later
                // replaces loop and volume with its own arguments.
                _BgAudio.loop = true;
                _BgAudio.playOnAwake = false;
                _BgAudio.spatialBlend = 0f;
                _BgAudio.volume = _BGVolume;
            }
            if (_EffectAudio1)
            {
                _EffectAudio1.loop = false;
                _EffectAudio1.playOnAwake = false;
                _BgAudio.spatialBlend = 0f;
                _EffectAudio1.volume = _EffectVolume;
            }
            if (_EffectAudio2)
            {
                _EffectAudio2.loop = false;
                _EffectAudio2.playOnAwake = false;
                _BgAudio.spatialBlend = 0f;
                _EffectAudio2.volume = _EffectVolume;
            }
        }



        /// <summary>
        /// 播放背景音乐
        /// </summary>
        public void PlayBGMusic(AudioClip audioClip, float volume = 0.5f, bool isLoop = true)
        {
            // Assigning the clip and calling Play restarts the source from the beginning, which
            // cuts off the background clip that was playing. A null clip leaves the current music
            // untouched.
            if (_BgAudio && audioClip)
            {
                _BgAudio.loop = isLoop;
                _BgAudio.volume = volume;
                _BgAudio.clip = audioClip;
                _BgAudio.Play();
            }
        }
        public void PlayBGMusic(string audioName, float volume = 0.5f, bool isLoop = true)
        {
            // A missing name is ignored, while a null name makes ContainsKey throw
            // ArgumentNullException.
            if (_AudioDict != null && _AudioDict.ContainsKey(audioName))
            {
                PlayBGMusic(_AudioDict[audioName], volume, isLoop);
            }
        }
        public void StopBGMusic()
        {
            // Stop runs only when a clip is assigned and playing, so calling this with nothing
            // playing has no effect.
            if (_BgAudio && _BgAudio.clip && _BgAudio.isPlaying)
            {
                _BgAudio.Stop();
            }
        }



        /// <summary>
        /// 播放音效
        /// </summary>
        public void PlayEffectMusic1(AudioClip audioClip, float volume = 1f, bool isLoop = false)
        {
            // Each effect source holds one clip at a time, so a second call on the same channel
            // cuts off the first effect. Having two channels lets two effects overlap.
            if (_EffectAudio1 && audioClip)
            {
                _EffectAudio1.loop = isLoop;
                _EffectAudio1.volume = volume;
                _EffectAudio1.clip = audioClip;
                _EffectAudio1.Play();
            }
        }
        public void PlayEffectMusic1(string audioName, float volume = 1f, bool isLoop = false)
        {
            if (_AudioDict != null && _AudioDict.ContainsKey(audioName))
            {
                PlayEffectMusic1(_AudioDict[audioName], volume, isLoop);
            }
        }
        public void StopEffectMusic1()
        {
            if (_EffectAudio1 && _EffectAudio1.clip && _EffectAudio1.isPlaying)
            {
                _EffectAudio1.Stop();
            }
        }

        public void PlayEffectMusic2(AudioClip audioClip, float volume = 2f, bool isLoop = false)
        {
            if (_EffectAudio2 && audioClip)
            {
                _EffectAudio2.loop = isLoop;
                _EffectAudio2.volume = volume;
                _EffectAudio2.clip = audioClip;
                _EffectAudio2.Play();
            }
        }
        public void PlayEffectMusic2(string audioName, float volume = 2f, bool isLoop = false)
        {
            if (_AudioDict != null && _AudioDict.ContainsKey(audioName))
            {
                PlayEffectMusic2(_AudioDict[audioName], volume, isLoop);
            }
        }
        public void StopEffectMusic2()
        {
            if (_EffectAudio2 && _EffectAudio2.clip && _EffectAudio2.isPlaying)
            {
                _EffectAudio2.Stop();
            }
        }



        /// <summary>
        /// 设置音量
        /// </summary>
        public void SetBGVolume(float volume = 0.5f)
        {
            if (_BgAudio)
            {
                _BgAudio.volume = volume;
            }
        }
        /// <summary>
        /// Sets both effect channels to the same volume. The next play call on a channel replaces
        /// it with that call's volume argument.
        /// </summary>
        public void SetEffectVolume(float volume = 1f)
        {
            if (_EffectAudio1)
            {
                _EffectAudio1.volume = volume;
            }
            if (_EffectAudio2)
            {
                _EffectAudio2.volume = volume;
            }
        }
    }
}
