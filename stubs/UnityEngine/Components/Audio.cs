// Stand-in for Unity's audio (engine stand-in): AudioClip is a blank placeholder of fixed length (1 s unless
// made with AudioClip.Create); AudioSource plays a clip by letting unscaled game time pass, with no sound:
// time, isPlaying (false once the clip has ended unless loop), Pause/UnPause, pitch; AudioListener as data.
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        /// <summary>
        /// A clip made with new has no audio data and a fixed length of one second (44100 samples
        /// at 44100 Hz), while a real Unity clip takes its length from its imported audio.
        /// </summary>
        public AudioClip()
        {
            name = "";
            samples = 44100;
            frequency = 44100;
            channels = 1;
        }

        public int samples { get; private set; }
        public int frequency { get; private set; }
        public int channels { get; private set; }
        public float length => frequency > 0 ? samples / (float)frequency : 0f;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
        }
    }

    public class AudioSource : Behaviour
    {
        AudioClip m_Clip;
        bool m_Playing;
        bool m_Paused;
        double m_StartedAt;
        double m_Offset;
        float m_Pitch = 1f;

        public float volume = 1f;
        public bool loop;
        public bool mute;
        public bool playOnAwake = true;
        public float spatialBlend;

        static double Now => Time.unscaledTime;

        double Position => m_Playing && !m_Paused ? m_Offset + (Now - m_StartedAt) * m_Pitch : m_Offset;

        public AudioClip clip
        {
            get { return m_Clip; }
            set
            {
                if (m_Clip == value)
                    return;
                m_Clip = value;
                m_Playing = m_Paused = false;
                m_Offset = 0;
            }
        }

        public float pitch
        {
            get { return m_Pitch; }
            set
            {
                m_Offset = Position;
                m_StartedAt = Now;
                m_Pitch = value;
            }
        }

        public bool isPlaying
        {
            get
            {
                if (!m_Playing || m_Paused || m_Clip == null)
                    return false;
                if (loop || Position < m_Clip.length)
                    return true;
                m_Playing = false;
                m_Offset = 0;
                return false;
            }
        }

        public float time
        {
            get
            {
                if (m_Clip == null || m_Clip.length <= 0f)
                    return 0f;
                double p = Position;
                if (loop)
                    return (float)(p % m_Clip.length);
                return isPlaying || m_Paused ? (float)Math.Min(p, m_Clip.length) : 0f;
            }
            set
            {
                m_Offset = m_Clip != null ? Math.Clamp(value, 0f, m_Clip.length) : 0f;
                m_StartedAt = Now;
            }
        }

        public void Play()
        {
            if (m_Clip == null)
                return;
            m_Playing = true;
            m_Paused = false;
            m_Offset = 0;
            m_StartedAt = Now;
        }

        /// <summary>
        /// The delay is ignored here and playback starts at once, whereas Unity's Play(ulong) waits
        /// that many samples before starting.
        /// </summary>
        public void Play(ulong delay) => Play();

        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);

        /// <summary>
        /// Only the null check runs in this stub, so no clip plays and this source's state is
        /// untouched, whereas Unity plays the clip on this source.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null)
                throw new NullReferenceException("AudioSource.PlayOneShot was called with a null AudioClip.");
        }

        public void Stop()
        {
            m_Playing = m_Paused = false;
            m_Offset = 0;
        }

        public void Pause()
        {
            if (!isPlaying)
                return;
            m_Offset = Position;
            m_Paused = true;
        }

        public void UnPause()
        {
            if (!m_Paused)
                return;
            m_Paused = false;
            m_StartedAt = Now;
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
    }
}
