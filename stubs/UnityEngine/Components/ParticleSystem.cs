// Stand-in for Unity's UnityEngine.ParticleSystem (engine stand-in): no particles are drawn; play state and
// time run on game time (a non-looping system stops once duration + start lifetime have passed), and the
// main module is data, written through the module structs as in Unity.
using System;

namespace UnityEngine
{
    public enum ParticleSystemStopBehavior
    {
        StopEmittingAndClear,
        StopEmitting
    }

    public enum ParticleSystemCurveMode
    {
        Constant,
        Curve,
        TwoCurves,
        TwoConstants
    }

    public struct MinMaxCurve
    {
        public ParticleSystemCurveMode mode;
        public float constantMin;
        public float constantMax;
        public float curveMultiplier;

        public MinMaxCurve(float constant)
        {
            mode = ParticleSystemCurveMode.Constant;
            constantMin = constantMax = constant;
            curveMultiplier = 1f;
        }

        public MinMaxCurve(float min, float max)
        {
            mode = ParticleSystemCurveMode.TwoConstants;
            constantMin = min;
            constantMax = max;
            curveMultiplier = 1f;
        }

        public float constant
        {
            get { return constantMax; }
            set { constantMin = constantMax = value; }
        }

        // As in Unity, the multiplier of a constant curve is its constant.
        internal float multiplier
        {
            get { return mode == ParticleSystemCurveMode.Constant || mode == ParticleSystemCurveMode.TwoConstants ? constantMax : curveMultiplier; }
            set
            {
                if (mode == ParticleSystemCurveMode.Constant)
                    constantMin = constantMax = value;
                else if (mode == ParticleSystemCurveMode.TwoConstants)
                {
                    constantMin = constantMax != 0f ? constantMin * value / constantMax : value;
                    constantMax = value;
                }
                else
                    curveMultiplier = value;
            }
        }

        public static implicit operator MinMaxCurve(float constant) => new MinMaxCurve(constant);
    }

    public struct MinMaxGradient
    {
        public Color colorMin;
        public Color colorMax;

        public MinMaxGradient(Color color)
        {
            colorMin = colorMax = color;
        }

        public MinMaxGradient(Color min, Color max)
        {
            colorMin = min;
            colorMax = max;
        }

        public Color color
        {
            get { return colorMax; }
            set { colorMin = colorMax = value; }
        }

        public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
    }

    public class ParticleSystem : Component
    {
        float m_Duration = 5f;
        bool m_Loop = true;
        MinMaxCurve m_StartLifetime = 5f, m_StartSize = 1f, m_StartSpeed = 5f;
        MinMaxGradient m_StartColor = Color.white;
        bool m_PlayOnAwake = true;
        bool m_Playing;
        bool m_Paused;
        double m_StartedAt;
        double m_Offset;

        /// <summary>
        /// Playback starts here when the object is constructed, before playOnAwake can be cleared,
        /// while Unity starts it when the object awakes and only if playOnAwake is set.
        /// </summary>
        public ParticleSystem()
        {
            if (m_PlayOnAwake)
                Play(false);
        }

        public struct MainModule
        {
            readonly ParticleSystem m_Ps;

            internal MainModule(ParticleSystem ps) { m_Ps = ps; }

            public float duration { get => m_Ps.m_Duration; set => m_Ps.m_Duration = value; }
            public bool loop { get => m_Ps.m_Loop; set => m_Ps.m_Loop = value; }
            public bool playOnAwake { get => m_Ps.m_PlayOnAwake; set => m_Ps.m_PlayOnAwake = value; }
            public MinMaxCurve startLifetime { get => m_Ps.m_StartLifetime; set => m_Ps.m_StartLifetime = value; }
            public MinMaxCurve startSize { get => m_Ps.m_StartSize; set => m_Ps.m_StartSize = value; }
            public MinMaxCurve startSpeed { get => m_Ps.m_StartSpeed; set => m_Ps.m_StartSpeed = value; }
            public MinMaxGradient startColor { get => m_Ps.m_StartColor; set => m_Ps.m_StartColor = value; }
            public float startLifetimeMultiplier { get => m_Ps.m_StartLifetime.multiplier; set => m_Ps.m_StartLifetime.multiplier = value; }
            public float startSizeMultiplier { get => m_Ps.m_StartSize.multiplier; set => m_Ps.m_StartSize.multiplier = value; }
            public float startSpeedMultiplier { get => m_Ps.m_StartSpeed.multiplier; set => m_Ps.m_StartSpeed.multiplier = value; }
        }

        public MainModule main => new MainModule(this);

        static double Now => Time.timeAsDouble;

        double Elapsed => m_Playing && !m_Paused ? m_Offset + (Now - m_StartedAt) : m_Offset;

        public float time => m_Loop && m_Duration > 0f ? (float)(Elapsed % m_Duration) : (float)Math.Min(Elapsed, m_Duration);

        public bool isPlaying
        {
            get
            {
                if (!m_Playing || m_Paused)
                    return false;
                // Unity ends a non-looping system when its last particle dies, while here it ends
                // at duration plus constantMax of the start lifetime in every curve mode; with
                // duration 5 and lifetime 5 that is 10 s of game time.
                if (m_Loop || Elapsed < m_Duration + m_StartLifetime.constantMax)
                    return true;
                m_Playing = false;
                m_Offset = 0;
                return false;
            }
        }

        public bool isStopped => !isPlaying && !m_Paused;

        ParticleSystem[] Systems(bool withChildren)
        {
            return withChildren && gameObject != null ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
        }

        public void Play() => Play(true);

        public void Play(bool withChildren)
        {
            foreach (var ps in Systems(withChildren))
            {
                if (ps.m_Playing && !ps.m_Paused && ps.isPlaying)
                    continue;
                if (!ps.m_Paused)
                    ps.m_Offset = 0;
                ps.m_Playing = true;
                ps.m_Paused = false;
                ps.m_StartedAt = Now;
            }
        }

        public void Stop() => Stop(true);

        /// <summary>
        /// stopBehavior is ignored here, so playback ends at once and time returns to zero, while
        /// with StopEmitting Unity lets existing particles live out their lifetime.
        /// </summary>
        public void Stop(bool withChildren, ParticleSystemStopBehavior stopBehavior = ParticleSystemStopBehavior.StopEmitting)
        {
            foreach (var ps in Systems(withChildren))
            {
                ps.m_Playing = ps.m_Paused = false;
                ps.m_Offset = 0;
            }
        }

        public void Pause() => Pause(true);

        public void Pause(bool withChildren)
        {
            foreach (var ps in Systems(withChildren))
                if (ps.isPlaying)
                {
                    ps.m_Offset = ps.Elapsed;
                    ps.m_Paused = true;
                }
        }

        public void Clear() => Clear(true);

        /// <summary>
        /// An empty body here, since no particles exist; Unity removes all live particles.
        /// </summary>
        public void Clear(bool withChildren)
        {
        }
    }

    public class ParticleSystemRenderer : Renderer
    {
    }
}
