// Stands in for DOTween's shortcut extensions on Transform, CanvasGroup, Graphic (Image, Text, TextMeshPro) and Material.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        internal static Tweener Float(object target, Func<float> get, Action<float> set, float end, float duration)
        {
            return new Tweener(target, duration, () => { float a = get(); return k => set(a + (end - a) * k); });
        }

        static Tweener Vector(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
        {
            return new Tweener(target, duration, () => { Vector3 a = get(); return k => set(a + (end - a) * k); });
        }

        static Tweener Alpha(object target, Func<Color> get, Action<Color> set, float end, float duration)
        {
            return Float(target, () => get().a, v => { Color c = get(); c.a = v; set(c); }, end, duration);
        }

        /// <summary>
        /// snapping is ignored here, while DOTween rounds the tweened values to whole numbers when
        /// it is true; the same holds for the other move shortcuts.
        /// </summary>
        public static Tweener DOLocalMove(this Transform t, Vector3 end, float duration, bool snapping = false)
        {
            return Vector(t, () => t.localPosition, v => t.localPosition = v, end, duration);
        }

        public static Tweener DOLocalMoveX(this Transform t, float end, float duration, bool snapping = false)
        {
            return Float(t, () => t.localPosition.x, v => { Vector3 p = t.localPosition; p.x = v; t.localPosition = p; }, end, duration);
        }

        public static Tweener DOLocalMoveY(this Transform t, float end, float duration, bool snapping = false)
        {
            return Float(t, () => t.localPosition.y, v => { Vector3 p = t.localPosition; p.y = v; t.localPosition = p; }, end, duration);
        }

        public static Tweener DOLocalMoveZ(this Transform t, float end, float duration, bool snapping = false)
        {
            return Float(t, () => t.localPosition.z, v => { Vector3 p = t.localPosition; p.z = v; t.localPosition = p; }, end, duration);
        }

        public static Tweener DOMoveY(this Transform t, float end, float duration, bool snapping = false)
        {
            return Float(t, () => t.position.y, v => { Vector3 p = t.position; p.y = v; t.position = p; }, end, duration);
        }

        public static Tweener DOScale(this Transform t, Vector3 end, float duration)
        {
            return Vector(t, () => t.localScale, v => t.localScale = v, end, duration);
        }

        public static Tweener DOScale(this Transform t, float end, float duration)
        {
            return t.DOScale(new Vector3(end, end, end), duration);
        }

        public static Tweener DOScaleX(this Transform t, float end, float duration)
        {
            return Float(t, () => t.localScale.x, v => { Vector3 s = t.localScale; s.x = v; t.localScale = s; }, end, duration);
        }

        public static Tweener DOScaleY(this Transform t, float end, float duration)
        {
            return Float(t, () => t.localScale.y, v => { Vector3 s = t.localScale; s.y = v; t.localScale = s; }, end, duration);
        }

        // Fast mode: the shortest turn from the current rotation to the target one.
        public static Tweener DOLocalRotate(this Transform t, Vector3 endEuler, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new Tweener(t, duration, () =>
            {
                Quaternion a = t.localRotation, b = Quaternion.Euler(endEuler);
                return k => t.localRotation = Slerp(a, b, k);
            });
        }

        // Shakes the scale around its start with the given strength and number of shakes per second, back to the start at the end.
        public static Tweener DOShakeScale(this Transform t, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            return new Tweener(t, duration, () =>
            {
                Vector3 a = t.localScale;
                float turns = vibrato * duration * 2 * (float)Math.PI, phase = UnityEngine.Random.Range(0f, randomness) * (float)Math.PI / 180;
                return k =>
                {
                    float s = k >= 1 ? 0 : strength * (fadeOut ? 1 - k : 1), w = turns * k;
                    t.localScale = a + new Vector3((float)Math.Sin(w + phase), (float)Math.Sin(w + 2 * phase + 2), (float)Math.Sin(w + 3 * phase + 4)) * s;
                };
            });
        }

        // Moves through the waypoints from the current local position, each stretch taking time by its length.
        public static Tweener DOLocalPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear)
        {
            return new Tweener(t, duration, () =>
            {
                var p = new Vector3[path.Length + 1];
                p[0] = t.localPosition;
                path.CopyTo(p, 1);
                var len = new float[p.Length];
                for (int i = 1; i < p.Length; i++) len[i] = len[i - 1] + (p[i] - p[i - 1]).magnitude;
                return k =>
                {
                    float d = k * len[len.Length - 1];
                    int i = 1;
                    while (i < p.Length - 1 && len[i] < d) i++;
                    float u = len[i] == len[i - 1] ? 1 : (d - len[i - 1]) / (len[i] - len[i - 1]);
                    if (pathType == PathType.Linear)
                    {
                        t.localPosition = p[i - 1] + (p[i] - p[i - 1]) * u;
                        return;
                    }
                    Vector3 p0 = p[Math.Max(i - 2, 0)], p1 = p[i - 1], p2 = p[i], p3 = p[Math.Min(i + 1, p.Length - 1)];
                    t.localPosition = 0.5f * (2 * p1 + (p2 - p0) * u + (2 * p0 - 5 * p1 + 4 * p2 - p3) * (u * u) + (3 * p1 - p0 - 3 * p2 + p3) * (u * u * u));
                };
            });
        }

        public static Tweener DOFade(this CanvasGroup g, float end, float duration)
        {
            return Float(g, () => g.alpha, v => g.alpha = v, end, duration);
        }

        public static Tweener DOFade(this Graphic g, float end, float duration)
        {
            return Alpha(g, () => g.color, c => g.color = c, end, duration);
        }

        public static Tweener DOFade(this Material m, float end, float duration)
        {
            return Alpha(m, () => m.color, c => m.color = c, end, duration);
        }

        /// <summary>
        /// DOPlay returns nothing here, whereas DOTween's returns the number of tweens it played;
        /// this one only marks every registered tween of the target as playing.
        /// </summary>
        public static void DOPlay(this Component target)
        {
            DOTween.PlayTarget(target);
        }

        static Quaternion Slerp(Quaternion a, Quaternion b, float k)
        {
            float d = a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w;
            if (d < 0)
            {
                d = -d;
                b = new Quaternion(-b.x, -b.y, -b.z, -b.w);
            }
            float th = (float)Math.Acos(Math.Min(d, 1f)), s = (float)Math.Sin(th);
            float wa = s < 1e-4f ? 1 - k : (float)Math.Sin((1 - k) * th) / s, wb = s < 1e-4f ? k : (float)Math.Sin(k * th) / s;
            return new Quaternion(a.x * wa + b.x * wb, a.y * wa + b.y * wb, a.z * wa + b.z * wb, a.w * wa + b.w * wb);
        }
    }
}
