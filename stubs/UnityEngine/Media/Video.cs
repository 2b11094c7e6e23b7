// Stand-in for Unity's UnityEngine.Video (engine stand-in): VideoPlayer, VideoClip, VideoSource and
// VideoRenderMode. Videos are art that is not in the project, so a clip or URL plays as a silent placeholder
// of VideoClip's placeholder length: time and frame advance on the player loop, prepareCompleted and started
// fire, and loopPointReached fires when the end is reached (the player then loops or stops).
using System;

namespace UnityEngine.Video
{
    public enum VideoSource
    {
        VideoClip = 0,
        Url = 1
    }

    public enum VideoRenderMode
    {
        CameraFarPlane = 0,
        CameraNearPlane = 1,
        RenderTexture = 2,
        MaterialOverride = 3,
        APIOnly = 4
    }

    public sealed class VideoClip : Object
    {
        internal const double PlaceholderLength = 5.0;

        /// <summary>
        /// Every clip reports a fixed five seconds at 30 frames per second, whereas Unity gives the
        /// clip's real length and rate.
        /// </summary>
        public double length { get { return PlaceholderLength; } }
        public double frameRate { get { return 30.0; } }
        public ulong frameCount { get { return (ulong)(length * frameRate); } }
    }

    public sealed class VideoPlayer : Behaviour, IFrameTicked
    {
        public delegate void EventHandler(VideoPlayer source);

        bool awoken;
        bool preparing;
        bool startPending;

        public VideoPlayer()
        {
            MediaLoop.Register(this);
        }

        public event EventHandler prepareCompleted;
        public event EventHandler started;
        public event EventHandler loopPointReached;

        public VideoSource source { get; set; }
        public string url { get; set; } = "";
        public VideoClip clip { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isLooping { get; set; }
        public bool waitForFirstFrame { get; set; } = true;
        public float playbackSpeed { get; set; } = 1f;
        /// <summary>
        /// The render mode, target texture and target camera are stored but never drawn to, unlike
        /// Unity.
        /// </summary>
        public VideoRenderMode renderMode { get; set; }
        public RenderTexture targetTexture { get; set; }
        public Camera targetCamera { get; set; }
        public bool isPlaying { get; private set; }
        public bool isPaused { get; private set; }
        public bool isPrepared { get; private set; }
        public double time { get; set; }
        public double length { get { return HasSource ? (clip != null && source == VideoSource.VideoClip ? clip.length : VideoClip.PlaceholderLength) : 0.0; } }
        public double frameRate { get { return HasSource ? 30.0 : 0.0; } }
        public ulong frameCount { get { return (ulong)(length * frameRate); } }

        public long frame
        {
            get { return (long)(time * frameRate); }
            set { time = frameRate > 0 ? value / frameRate : 0.0; }
        }

        bool HasSource
        {
            get { return source == VideoSource.Url ? !string.IsNullOrEmpty(url) : clip != null; }
        }

        public void Prepare()
        {
            // Preparing here only waits for the next tick, with no decoding, and waitForFirstFrame
            // has no effect.
            if (!isPrepared && HasSource)
                preparing = true;
        }

        public void Play()
        {
            if (!HasSource)
                return;
            Prepare();
            startPending = !isPlaying;
            isPlaying = true;
            isPaused = false;
        }

        public void Pause()
        {
            if (!isPlaying)
                return;
            isPlaying = false;
            isPaused = true;
        }

        public void Stop()
        {
            isPlaying = false;
            isPaused = false;
            isPrepared = false;
            preparing = false;
            startPending = false;
            time = 0.0;
        }

        void IFrameTicked.Tick(float dt)
        {
            if (!enabled || !gameObject.activeInHierarchy)
                return;
            if (!awoken)
            {
                awoken = true;
                if (playOnAwake)
                    Play();
            }
            if (preparing)
            {
                preparing = false;
                isPrepared = true;
                prepareCompleted?.Invoke(this);
                return;
            }
            if (!isPlaying || !isPrepared)
                return;
            if (startPending)
            {
                startPending = false;
                started?.Invoke(this);
            }
            time += dt * playbackSpeed;
            if (time < length)
                return;
            time = length;
            loopPointReached?.Invoke(this);
            if (isLooping && isPlaying)
                time = 0.0;
            else if (isPlaying)
                isPlaying = false;
        }
    }
}
