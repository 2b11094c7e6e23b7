// Stand-in for DOTween's (Demigiant) ShortcutExtensions (Transform, Material, Component control) and its
// UI module DOTweenModuleUI (CanvasGroup, Graphic, Image, Text, RectTransform, Slider): each shortcut is a
// real tween of the target's Unity property, with the target set so DOKill(target) finds it.
using System;
using System.Text;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        internal static Tweener Make<T>(object target, Func<T> getter, Action<T> setter, T end, float duration, Func<T, T, float, T> evaluate, Func<T, T, T> add)
        {
            var t = DOTween.To(getter, setter, end, duration, evaluate, add);
            t.target = target;
            return t;
        }

        internal static Tweener Float(object target, Func<float> getter, Action<float> setter, float end, float duration, bool snapping = false)
        {
            return Make(target, getter, setter, end, duration, (a, b, t) => snapping ? (float)Math.Round(a + (b - a) * t) : a + (b - a) * t, (a, b) => a + b);
        }

        internal static Tweener Vector3(object target, Func<Vector3> getter, Action<Vector3> setter, Vector3 end, float duration, VectorOptions options = default)
        {
            return Make(target, getter, setter, end, duration, (a, b, t) => Snap(UnityEngine.Vector3.LerpUnclamped(a, b, t), options.snapping), (a, b) => a + b);
        }

        internal static Tweener Vector2(object target, Func<Vector2> getter, Action<Vector2> setter, Vector2 end, float duration, VectorOptions options = default)
        {
            return Make(target, getter, setter, end, duration, (a, b, t) => Snap(UnityEngine.Vector2.LerpUnclamped(a, b, t), options.snapping), (a, b) => a + b);
        }

        internal static Tweener Color(object target, Func<Color> getter, Action<Color> setter, Color end, float duration)
        {
            return Make(target, getter, setter, end, duration, UnityEngine.Color.LerpUnclamped, (a, b) => a + b);
        }

        // Tweens only the alpha of a colour property, leaving r, g and b as they are at each step.
        internal static Tweener Alpha(object target, Func<Color> getter, Action<Color> setter, float end, float duration)
        {
            return Float(target, () => getter().a, a =>
            {
                Color c = getter();
                c.a = a;
                setter(c);
            }, end, duration);
        }

        static Vector3 Snap(Vector3 v, bool snapping)
        {
            return snapping ? new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)) : v;
        }

        static Vector2 Snap(Vector2 v, bool snapping)
        {
            return snapping ? new Vector2((float)Math.Round(v.x), (float)Math.Round(v.y)) : v;
        }

        static VectorOptions Snapping(bool snapping)
        {
            return new VectorOptions { snapping = snapping };
        }

        // Transform

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector3(target, () => target.position, v => target.position = v, endValue, duration, Snapping(snapping));
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, () => target.position.x, x => { Vector3 p = target.position; p.x = x; target.position = p; }, endValue, duration, snapping);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, () => target.position.y, y => { Vector3 p = target.position; p.y = y; target.position = p; }, endValue, duration, snapping);
        }

        public static Tweener DOMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, () => target.position.z, z => { Vector3 p = target.position; p.z = z; target.position = p; }, endValue, duration, snapping);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector3(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, Snapping(snapping));
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, () => target.localPosition.x, x => { Vector3 p = target.localPosition; p.x = x; target.localPosition = p; }, endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, () => target.localPosition.y, y => { Vector3 p = target.localPosition; p.y = y; target.localPosition = p; }, endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Float(target, () => target.localPosition.z, z => { Vector3 p = target.localPosition; p.z = z; target.localPosition = p; }, endValue, duration, snapping);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, endValue, duration, mode, false);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Rotate(target, endValue, duration, mode, true);
        }

        // Fast: each Euler axis takes its shortest way (never beyond 360); FastBeyond360: the raw Euler difference;
        // the AxisAdd modes turn the start rotation by endValue around local or world axes.
        static Tweener Rotate(Transform target, Vector3 endValue, float duration, RotateMode mode, bool local)
        {
            if (mode == RotateMode.WorldAxisAdd || mode == RotateMode.LocalAxisAdd)
            {
                Quaternion start = Quaternion.identity;
                var add = DOTween.To(() => UnityEngine.Vector3.zero, v => target.rotation = mode == RotateMode.LocalAxisAdd
                    ? start * Quaternion.Euler(v) : Quaternion.Euler(v) * start, endValue, duration, UnityEngine.Vector3.LerpUnclamped, (a, b) => a + b);
                add.target = target;
                add.onStartup = tw => start = target.rotation;
                return add;
            }
            var t = DOTween.To(() => local ? target.localEulerAngles : target.eulerAngles, v =>
            {
                if (local)
                    target.localRotation = Quaternion.Euler(v);
                else
                    target.rotation = Quaternion.Euler(v);
            }, endValue, duration, UnityEngine.Vector3.LerpUnclamped, (a, b) => a + b);
            t.target = target;
            if (mode == RotateMode.Fast)
            {
                t.onStartup = tw =>
                {
                    if (tw.isRelative)
                        return;
                    Vector3 e = tw.endValue;
                    for (int i = 0; i < 3; i++)
                        e[i] = tw.startValue[i] + Mathf.DeltaAngle(tw.startValue[i], e[i]);
                    tw.endValue = e;
                };
            }
            return t;
        }

        public static Tweener DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            return Make(target, () => target.rotation, q => target.rotation = q, endValue, duration, Quaternion.SlerpUnclamped, (a, b) => a * b);
        }

        public static Tweener DOLocalRotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            return Make(target, () => target.localRotation, q => target.localRotation = q, endValue, duration, Quaternion.SlerpUnclamped, (a, b) => a * b);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Vector3(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return Float(target, () => target.localScale.x, x => { Vector3 s = target.localScale; s.x = x; target.localScale = s; }, endValue, duration);
        }

        public static Tweener DOScaleY(this Transform target, float endValue, float duration)
        {
            return Float(target, () => target.localScale.y, y => { Vector3 s = target.localScale; s.y = y; target.localScale = s; }, endValue, duration);
        }

        public static Tweener DOScaleZ(this Transform target, float endValue, float duration)
        {
            return Float(target, () => target.localScale.z, z => { Vector3 s = target.localScale; s.z = z; target.localScale = s; }, endValue, duration);
        }

        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f, bool snapping = false)
        {
            return Offset(target, () => target.localPosition, v => target.localPosition = Snap(v, snapping), duration, t => Punch(punch, t, vibrato, elasticity));
        }

        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return Offset(target, () => target.localScale, v => target.localScale = v, duration, t => Punch(punch, t, vibrato, elasticity));
        }

        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1f, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            return DOShakePosition(target, duration, new Vector3(strength, strength, strength), vibrato, randomness, snapping, fadeOut);
        }

        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90f, bool snapping = false, bool fadeOut = true)
        {
            Vector3[] points = null;
            var t = Offset(target, () => target.localPosition, v => target.localPosition = Snap(v, snapping), duration, r => SamplePath(points, r));
            ((ValueTweener<Vector3>)t).onStartup = tw => points = ShakePoints(duration, strength, vibrato, randomness, fadeOut);
            return t;
        }

        // Jumps numJumps times (each a parabola jumpPower high) while moving in a line to endValue.
        public static Sequence DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            int jumps = Math.Max(1, numJumps);
            var move = Make(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, (a, b, t) =>
            {
                Vector3 p = UnityEngine.Vector3.LerpUnclamped(a, b, t);
                float f = Mathf.Clamp01(t) * jumps;
                f -= (float)Math.Floor(f);
                p.y += jumpPower * 4f * f * (1f - f);
                return Snap(p, snapping);
            }, (a, b) => a + b).SetEase(Ease.Linear);
            Sequence s = DOTween.Sequence().Append(move);
            s.target = target;
            return s;
        }

        // A tween of start + offset(t) that ends back at the start value.
        static Tweener Offset(Transform target, Func<Vector3> getter, Action<Vector3> setter, float duration, Func<float, Vector3> offset)
        {
            return Make(target, getter, setter, UnityEngine.Vector3.zero, duration, (a, b, t) => a + offset(t), null).SetEase(Ease.Linear);
        }

        // vibrato half-waves decaying to zero; elasticity scales the swings back past the start.
        static Vector3 Punch(Vector3 punch, float t, int vibrato, float elasticity)
        {
            t = Mathf.Clamp01(t);
            // Here vibrato is the number of half-waves over the whole duration; DOTween instead
            // derives its count of oscillations from vibrato times duration, with at least 2.
            float s = (float)Math.Sin(Math.PI * Math.Max(1, vibrato) * t);
            if (s < 0f)
                s *= Mathf.Clamp01(elasticity);
            return punch * (s * (1f - t));
        }

        // Random points around the start, each turned from the opposite of the last by up to randomness degrees,
        // shrinking to zero when fadeOut; the last point is the start.
        static Vector3[] ShakePoints(float duration, Vector3 strength, int vibrato, float randomness, bool fadeOut)
        {
            int n = Math.Max(2, (int)Math.Round(duration * vibrato));
            var points = new Vector3[n + 1];
            Vector3 dir = UnityEngine.Random.Range(0, 2) == 0 ? UnityEngine.Vector3.right : UnityEngine.Vector3.left;
            for (int i = 1; i < n; i++)
            {
                dir = Quaternion.AngleAxis(UnityEngine.Random.Range(-randomness, randomness), UnityEngine.Vector3.forward)
                    * Quaternion.AngleAxis(UnityEngine.Random.Range(-randomness, randomness), UnityEngine.Vector3.up) * -dir;
                float amount = fadeOut ? 1f - (float)i / n : 1f;
                points[i] = UnityEngine.Vector3.Scale(dir.normalized, strength) * amount;
            }
            return points;
        }

        static Vector3 SamplePath(Vector3[] points, float t)
        {
            if (points == null)
                return UnityEngine.Vector3.zero;
            float f = Mathf.Clamp01(t) * (points.Length - 1);
            int i = Math.Min((int)f, points.Length - 2);
            return UnityEngine.Vector3.LerpUnclamped(points[i], points[i + 1], f - i);
        }

        // Material

        public static Tweener DOColor(this Material target, Color endValue, float duration)
        {
            return Color(target, () => target.color, c => target.color = c, endValue, duration);
        }

        public static Tweener DOColor(this Material target, Color endValue, string property, float duration)
        {
            // The material is not checked for the property here; DOTween logs a warning and
            // returns null when the material has no such property.
            return Color(target, () => target.GetColor(property), c => target.SetColor(property, c), endValue, duration);
        }

        public static Tweener DOFade(this Material target, float endValue, float duration)
        {
            return Alpha(target, () => target.color, c => target.color = c, endValue, duration);
        }

        public static Tweener DOFade(this Material target, float endValue, string property, float duration)
        {
            // The material is not checked for the property here; DOTween logs a warning and
            // returns null when the material has no such property.
            return Alpha(target, () => target.GetColor(property), c => target.SetColor(property, c), endValue, duration);
        }

        // Control by target

        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        public static int DOKill(this Material target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }

        public static int DOPlay(this Component target)
        {
            return DOTween.Play(target);
        }

        public static int DORewind(this Component target, bool includeDelay = true)
        {
            int n = 0;
            foreach (Tween t in DOTween.Targeting(target))
            {
                t.DoRewind(includeDelay);
                n++;
            }
            return n;
        }
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return ShortcutExtensions.Float(target, () => target.alpha, a => target.alpha = a, endValue, duration);
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return ShortcutExtensions.Color(target, () => target.color, c => target.color = c, endValue, duration);
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return ShortcutExtensions.Alpha(target, () => target.color, c => target.color = c, endValue, duration);
        }

        public static Tweener DOColor(this Image target, Color endValue, float duration)
        {
            return DOColor((Graphic)target, endValue, duration);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return DOFade((Graphic)target, endValue, duration);
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return ShortcutExtensions.Float(target, () => target.fillAmount, f => target.fillAmount = f, Mathf.Clamp01(endValue), duration);
        }

        public static Tweener DOColor(this Text target, Color endValue, float duration)
        {
            return DOColor((Graphic)target, endValue, duration);
        }

        public static Tweener DOFade(this Text target, float endValue, float duration)
        {
            return DOFade((Graphic)target, endValue, duration);
        }

        // Writes endValue over the start text one character at a time (tags count as no characters when
        // richTextEnabled).
        public static Tweener DOText(this Text target, string endValue, float duration, bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
        {
            // scrambleMode and scrambleChars are ignored here; with a scramble mode set, DOTween
            // fills the part not yet written with random characters.
            string end = endValue ?? "";
            return ShortcutExtensions.Make(target, () => target.text ?? "", s => target.text = s, end, duration,
                (a, b, t) => TextAt(a, b, Mathf.Clamp01(t), richTextEnabled), null);
        }

        static string TextAt(string start, string end, float t, bool rich)
        {
            if (t >= 1f)
                return end;
            int visible = 0;
            for (int i = 0; i < end.Length; i++)
            {
                if (rich && end[i] == '<' && end.IndexOf('>', i) > i)
                    i = end.IndexOf('>', i);
                else
                    visible++;
            }
            int shown = (int)Math.Round(visible * t);
            var sb = new StringBuilder();
            int count = 0;
            for (int i = 0; i < end.Length && (count < shown || rich && end[i] == '<'); i++)
            {
                if (rich && end[i] == '<' && end.IndexOf('>', i) > i)
                {
                    int close = end.IndexOf('>', i);
                    sb.Append(end, i, close - i + 1);
                    i = close;
                    continue;
                }
                sb.Append(end[i]);
                count++;
            }
            if (!rich && start.Length > sb.Length)
                sb.Append(start, sb.Length, start.Length - sb.Length);
            return sb.ToString();
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return ShortcutExtensions.Vector2(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration, new VectorOptions { snapping = snapping });
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return ShortcutExtensions.Float(target, () => target.anchoredPosition.x, x => { Vector2 p = target.anchoredPosition; p.x = x; target.anchoredPosition = p; }, endValue, duration, snapping);
        }

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return ShortcutExtensions.Float(target, () => target.anchoredPosition.y, y => { Vector2 p = target.anchoredPosition; p.y = y; target.anchoredPosition = p; }, endValue, duration, snapping);
        }

        public static Tweener DOAnchorPos3DX(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return ShortcutExtensions.Float(target, () => target.anchoredPosition3D.x, x => { Vector3 p = target.anchoredPosition3D; p.x = x; target.anchoredPosition3D = p; }, endValue, duration, snapping);
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return ShortcutExtensions.Vector2(target, () => target.sizeDelta, v => target.sizeDelta = v, endValue, duration, new VectorOptions { snapping = snapping });
        }

        public static Tweener DOValue(this Slider target, float endValue, float duration, bool snapping = false)
        {
            return ShortcutExtensions.Float(target, () => target.value, v => target.value = v, endValue, duration, snapping);
        }
    }
}
