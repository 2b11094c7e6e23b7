// Stand-in for DOTween Pro's DOTweenPath component and DOTween's path core: a transform follows its
// waypoints (linear or Catmull-Rom, at constant speed along the path) as a real tween, built in Start from
// the component's settings (or at DOPlay when they were set later), starting at the transform's position.
using System;
using System.Collections.Generic;
using DG.Tweening.Plugins.Core.PathCore;
using UnityEngine;
using UnityEngine.Events;

namespace DG.Tweening.Plugins.Core.PathCore
{
    public class Path
    {
        const int SamplesPerSegment = 20;
        public readonly PathType type;
        public readonly Vector3[] wps;
        readonly List<Vector3> samples = new List<Vector3>();
        readonly List<float> lengths = new List<float>();

        public Path(PathType type, Vector3[] waypoints)
        {
            this.type = type;
            wps = waypoints;
            for (int seg = 0; seg < Math.Max(1, wps.Length - 1); seg++)
            {
                for (int i = seg == 0 ? 0 : 1; i <= SamplesPerSegment; i++)
                {
                    Vector3 p = SegmentPoint(seg, (float)i / SamplesPerSegment);
                    float len = samples.Count == 0 ? 0f : lengths[lengths.Count - 1] + Vector3.Distance(samples[samples.Count - 1], p);
                    samples.Add(p);
                    lengths.Add(len);
                }
            }
        }

        public float length
        {
            get { return lengths[lengths.Count - 1]; }
        }

        Vector3 SegmentPoint(int seg, float t)
        {
            if (wps.Length == 1)
                return wps[0];
            Vector3 p1 = wps[seg], p2 = wps[seg + 1];
            if (type == PathType.Linear)
                return Vector3.LerpUnclamped(p1, p2, t);
            Vector3 p0 = seg > 0 ? wps[seg - 1] : p1 - (p2 - p1);
            Vector3 p3 = seg + 2 < wps.Length ? wps[seg + 2] : p2 + (p2 - p1);
            float t2 = t * t, t3 = t2 * t;
            return 0.5f * (2f * p1 + (p2 - p0) * t + (2f * p0 - 5f * p1 + 4f * p2 - p3) * t2 + (3f * p1 - p0 - 3f * p2 + p3) * t3);
        }

        // The point at fraction perc of the path's length.
        public Vector3 GetPoint(float perc)
        {
            float target = Mathf.Clamp01(perc) * length;
            int hi = lengths.BinarySearch(target);
            if (hi >= 0)
                return samples[hi];
            hi = ~hi;
            if (hi <= 0)
                return samples[0];
            if (hi >= samples.Count)
                return samples[samples.Count - 1];
            float span = lengths[hi] - lengths[hi - 1];
            return Vector3.Lerp(samples[hi - 1], samples[hi], span > 0f ? (target - lengths[hi - 1]) / span : 0f);
        }
    }
}

namespace DG.Tweening
{
    public class DOTweenPath : MonoBehaviour
    {
        public float delay;
        public float duration = 1f;
        public Ease easeType = Ease.OutQuad;
        public int loops = 1;
        public LoopType loopType = LoopType.Restart;
        public string id = "";
        public bool isLocal;
        public bool autoPlay = true;
        public bool autoKill = true;
        public bool relative;
        public PathType pathType = PathType.Linear;
        /// <summary>
        /// pathMode is read nowhere in this stub; in DOTween it decides how the follower is
        /// oriented along the path (3D, top-down 2D or side-view 2D).
        /// </summary>
        public PathMode pathMode = PathMode.Full3D;
        public List<Vector3> wps = new List<Vector3>();
        public UnityEvent onStart;
        public UnityEvent onComplete;
        public Tween tween;

        void Start()
        {
            Build();
        }

        void Build()
        {
            if (tween != null || wps == null || wps.Count == 0)
                return;
            Transform tr = transform;
            Vector3 origin = isLocal ? tr.localPosition : tr.position;
            var points = new List<Vector3> { origin };
            foreach (Vector3 p in wps)
                points.Add(relative ? origin + p : p);
            var path = new Path(pathType, points.ToArray());
            Tweener t = ShortcutExtensions.Float(tr, () => 0f, perc =>
            {
                if (isLocal)
                    tr.localPosition = path.GetPoint(perc);
                else
                    tr.position = path.GetPoint(perc);
            }, 1f, duration);
            t.SetDelay(delay).SetEase(easeType).SetLoops(loops, loopType).SetAutoKill(autoKill);
            if (!string.IsNullOrEmpty(id))
                t.SetId(id);
            t.OnStart(() => onStart?.Invoke()).OnComplete(() => onComplete?.Invoke());
            if (!autoPlay)
                t.Pause();
            tween = t;
        }

        public void DOPlay()
        {
            Build();
            tween.Play();
        }

        public void DOPause()
        {
            tween.Pause();
        }

        public void DORestart()
        {
            tween.Restart();
        }

        public void DORewind()
        {
            tween.Rewind();
        }

        public void DOKill()
        {
            tween.Kill();
        }
    }
}
