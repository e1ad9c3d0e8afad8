// Stand-in for DOTween's shortcut extensions (DOMove, DOScale, DOFade...) on Unity's components.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Unity component extensions that each build a tween with Tweener.Make from a getter, a
    /// setter, an end value and a duration. Plain tweens also pass an unclamped lerp and an adding
    /// function. Punch and shake pass an offset curve instead, which runs from the start value.
    /// </summary>
    public static class ShortcutExtensions
    {
        static Tweener F(object o, Func<float> g, Action<float> s, float e, float d) => Tweener.Make(o, g, s, e, d, (a, b, f) => a + (b - a) * f, (a, b) => a + b);
        static Tweener V3(object o, Func<Vector3> g, Action<Vector3> s, Vector3 e, float d) => Tweener.Make(o, g, s, e, d, Vector3.LerpUnclamped, (a, b) => a + b);
        static Tweener V2(object o, Func<Vector2> g, Action<Vector2> s, Vector2 e, float d) => Tweener.Make(o, g, s, e, d, Vector2.LerpUnclamped, (a, b) => a + b);
        static Tweener C(object o, Func<Color> g, Action<Color> s, Color e, float d) => Tweener.Make(o, g, s, e, d, Color.LerpUnclamped, (a, b) => a + b);
        static Tweener Alpha(object o, Func<Color> g, Action<Color> s, float e, float d) => F(o, () => g().a, a => { var c = g(); c.a = a; s(c); }, e, d);
        static Vector3 With(Vector3 v, int axis, float x) { if (axis == 0) v.x = x; else if (axis == 1) v.y = x; else v.z = x; return v; }

        // Punch: oscillates around the start value, `vibrato` half-waves dying out; backward swings scaled by `elasticity`.
        static Vector3 Punch(Vector3 s, Vector3 p, float f, int vibrato, float elasticity)
        {
            float k = MathF.Sin(f * MathF.PI * Math.Max(1, vibrato)) * (1 - f);
            return s + p * (k < 0 ? k * elasticity : k);
        }
        // Shake: jumps `vibrato` times to points on a fixed spiral around the start value (no randomness: runs repeat), dying out.
        static Vector3 Shake(Vector3 s, Vector3 str, float f, int vibrato)
        {
            if (f >= 1) return s;
            float a = (int)(f * Math.Max(1, vibrato)) * 2.39996f;
            return s + new Vector3(str.x * MathF.Cos(a), str.y * MathF.Sin(a), str.z * MathF.Sin(a * 0.7f)) * (1 - f);
        }
        static float Wrap(float a) { a %= 360; return a > 180 ? a - 360 : a < -180 ? a + 360 : a; }

        static Tweener Rot(Transform t, bool local, Vector3 end, float d, RotateMode mode)
        {
            Tweener tw = null;
            tw = Tweener.Make(t, () => local ? t.localEulerAngles : t.eulerAngles, v => { if (local) t.localRotation = Quaternion.Euler(v); else t.rotation = Quaternion.Euler(v); },
                end, d, (a, b, f) => a + (mode == RotateMode.Fast && !tw.relative ? new Vector3(Wrap(b.x - a.x), Wrap(b.y - a.y), Wrap(b.z - a.z)) : b - a) * f, (a, b) => a + b);
            if (mode == RotateMode.LocalAxisAdd) tw.relative = true;
            return tw;
        }
        static Tweener EulerOffset(Transform t, Vector3 p, float d, Func<Vector3, Vector3, float, Vector3> curve)
            => Tweener.Make(t, () => t.localEulerAngles, v => t.localRotation = Quaternion.Euler(v), p, d, curve, null);

        /// <summary>
        /// The snapping argument is ignored here and in every overload below that takes it, while
        /// DOTween rounds the tweened values to whole numbers when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) => V3(t, () => t.position, v => t.position = v, endValue, duration);
        public static Tweener DOMoveX(this Transform t, float endValue, float duration, bool snapping = false) => F(t, () => t.position.x, x => t.position = With(t.position, 0, x), endValue, duration);
        public static Tweener DOMoveY(this Transform t, float endValue, float duration, bool snapping = false) => F(t, () => t.position.y, x => t.position = With(t.position, 1, x), endValue, duration);
        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false) => V3(t, () => t.localPosition, v => t.localPosition = v, endValue, duration);
        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false) => F(t, () => t.localPosition.x, x => t.localPosition = With(t.localPosition, 0, x), endValue, duration);
        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false) => F(t, () => t.localPosition.y, x => t.localPosition = With(t.localPosition, 1, x), endValue, duration);
        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) => V3(t, () => t.localScale, v => t.localScale = v, endValue, duration);
        public static Tweener DOScale(this Transform t, float endValue, float duration) => DOScale(t, new Vector3(endValue, endValue, endValue), duration);
        public static Tweener DOScaleX(this Transform t, float endValue, float duration) => F(t, () => t.localScale.x, x => t.localScale = With(t.localScale, 0, x), endValue, duration);
        public static Tweener DOScaleY(this Transform t, float endValue, float duration) => F(t, () => t.localScale.y, x => t.localScale = With(t.localScale, 1, x), endValue, duration);
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) => Rot(t, false, endValue, duration, mode);
        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast) => Rot(t, true, endValue, duration, mode);
        public static Tweener DOLocalRotateQuaternion(this Transform t, Quaternion endValue, float duration)
            => Tweener.Make(t, () => t.localRotation, q => t.localRotation = q, endValue, duration, Quaternion.LerpUnclamped, (a, b) => a * b);

        public static Tweener DOPunchPosition(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1, bool snapping = false)
            => Tweener.Make(t, () => t.localPosition, v => t.localPosition = v, punch, duration, (s, p, f) => Punch(s, p, f, vibrato, elasticity), null);
        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
            => Tweener.Make(t, () => t.localScale, v => t.localScale = v, punch, duration, (s, p, f) => Punch(s, p, f, vibrato, elasticity), null);
        public static Tweener DOPunchRotation(this Transform t, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
            => EulerOffset(t, punch, duration, (s, p, f) => Punch(s, p, f, vibrato, elasticity));
        /// <summary>
        /// randomness and fadeOut are ignored, so this stub always follows the same fixed spiral
        /// and always dies out, while DOTween uses randomness to randomise the shake directions and
        /// keeps full strength when fadeOut is false.
        /// </summary>
        public static Tweener DOShakePosition(this Transform t, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
            => Tweener.Make(t, () => t.localPosition, v => t.localPosition = v, strength, duration, (s, p, f) => Shake(s, p, f, vibrato), null);
        public static Tweener DOShakePosition(this Transform t, float duration, float strength = 1, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
            => DOShakePosition(t, duration, new Vector3(strength, strength, strength), vibrato, randomness, snapping, fadeOut);
        public static Tweener DOShakeRotation(this Transform t, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool fadeOut = true)
            => EulerOffset(t, strength, duration, (s, p, f) => Shake(s, p, f, vibrato));
        public static Tweener DOShakeRotation(this Transform t, float duration, float strength = 90, int vibrato = 10, float randomness = 90, bool fadeOut = true)
            => DOShakeRotation(t, duration, new Vector3(strength, strength, strength), vibrato, randomness, fadeOut);

        public static Tweener DOAnchorPosY(this RectTransform t, float endValue, float duration, bool snapping = false) => F(t, () => t.anchoredPosition.y, y => t.anchoredPosition = new Vector2(t.anchoredPosition.x, y), endValue, duration);
        public static Tweener DOSizeDelta(this RectTransform t, Vector2 endValue, float duration, bool snapping = false) => V2(t, () => t.sizeDelta, v => t.sizeDelta = v, endValue, duration);

        public static Tweener DOFade(this Graphic g, float endValue, float duration) => Alpha(g, () => g.color, c => g.color = c, endValue, duration);
        public static Tweener DOColor(this Graphic g, Color endValue, float duration) => C(g, () => g.color, c => g.color = c, endValue, duration);
        public static Tweener DOFillAmount(this Image i, float endValue, float duration) => F(i, () => i.fillAmount, x => i.fillAmount = x, endValue, duration);
        public static Tweener DOFade(this SpriteRenderer r, float endValue, float duration) => Alpha(r, () => r.color, c => r.color = c, endValue, duration);
        public static Tweener DOColor(this SpriteRenderer r, Color endValue, float duration) => C(r, () => r.color, c => r.color = c, endValue, duration);
        public static Tweener DOFade(this CanvasGroup g, float endValue, float duration) => F(g, () => g.alpha, a => g.alpha = a, endValue, duration);

        public static int DOKill(this Component c, bool complete = false) => DOTween.Kill(c, complete);
        /// <summary>
        /// withCallbacks is ignored and never reaches DOTween.Complete, whereas in DOTween it
        /// decides whether the completed tweens fire their callbacks.
        /// </summary>
        public static int DOComplete(this Component c, bool withCallbacks = false) => DOTween.Complete(c);
    }
}
