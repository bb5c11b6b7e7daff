// Stand-in for DOTween (DG.Tweening): shortcut tweens of the engine's components.
using System;
using UnityEngine;
using Object = UnityEngine.Object;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        internal static readonly Func<float, float, float, float> Lerp = (a, b, t) => a + (b - a) * t;
        static readonly Func<Vector2, Vector2, float, Vector2> LerpV2 = (a, b, t) => a + (b - a) * t;
        static readonly Func<Vector3, Vector3, float, Vector3> LerpV3 = (a, b, t) => a + (b - a) * t;

        internal static Tween To<T>(Object target, Func<T> get, Action<T> set, T end, float duration, Func<T, T, float, T> lerp)
        {
            return new Tweener<T>(target, get, set, end, duration, lerp);
        }

        static float Snap(float v, bool snapping) => snapping ? (float)Math.Round(v) : v;

        // Transform
        public static Tween DOMoveX(this Transform target, float endValue, float duration)
        {
            // DOTween's DOMoveX has an optional snapping argument that this stub lacks, as do its
            // DOLocalMove, DOLocalMoveX, DOAnchorPos, DOAnchorPosX, DOAnchorMin and DOSizeDelta.
            return To(target, () => target.position.x, x => { var p = target.position; p.x = x; target.position = p; }, endValue, duration, Lerp);
        }

        public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, LerpV3);
        }

        public static Tween DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return To(target, () => target.localPosition.x, x => { var p = target.localPosition; p.x = x; target.localPosition = p; }, endValue, duration, Lerp);
        }

        public static Tween DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return To(target, () => target.localPosition.y, y => { var p = target.localPosition; p.y = Snap(y, snapping); target.localPosition = p; }, endValue, duration, Lerp);
        }

        public static Tween DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, () => target.localScale, v => target.localScale = v, endValue, duration, LerpV3);
        }

        public static Tween DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tween DOScaleX(this Transform target, float endValue, float duration)
        {
            return To(target, () => target.localScale.x, x => { var s = target.localScale; s.x = x; target.localScale = s; }, endValue, duration, Lerp);
        }

        /// <summary>Turns the world euler angles to <paramref name="endValue"/>, each axis the short way round.</summary>
        public static Tween DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            // The mode argument is ignored, so every mode turns each axis the short way; in
            // DOTween, FastBeyond360 turns the full angle and the axis-add modes add endValue to
            // the current rotation.
            Func<float, float> turn = d => ((d % 360 + 540) % 360) - 180;
            return To(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration,
                (a, b, t) => a + new Vector3(turn(b.x - a.x), turn(b.y - a.y), turn(b.z - a.z)) * t);
        }

        // RectTransform
        public static Tween DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return To(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration, LerpV2);
        }

        public static Tween DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            return To(target, () => target.anchoredPosition.x, x => { var p = target.anchoredPosition; p.x = x; target.anchoredPosition = p; }, endValue, duration, Lerp);
        }

        public static Tween DOAnchorPosY(this RectTransform target, float endValue, float duration, bool snapping = false)
        {
            return To(target, () => target.anchoredPosition.y, y => { var p = target.anchoredPosition; p.y = Snap(y, snapping); target.anchoredPosition = p; }, endValue, duration, Lerp);
        }

        public static Tween DOAnchorMin(this RectTransform target, Vector2 endValue, float duration)
        {
            return To(target, () => target.anchorMin, v => target.anchorMin = v, endValue, duration, LerpV2);
        }

        public static Tween DOSizeDelta(this RectTransform target, Vector2 endValue, float duration)
        {
            return To(target, () => target.sizeDelta, v => target.sizeDelta = v, endValue, duration, LerpV2);
        }

        // Other components
        public static Tween DOFade(this AudioSource target, float endValue, float duration)
        {
            return To(target, () => target.volume, v => target.volume = v, endValue, duration, Lerp);
        }

        public static Tween DOOrthoSize(this Camera target, float endValue, float duration)
        {
            return To(target, () => target.orthographicSize, v => target.orthographicSize = v, endValue, duration, Lerp);
        }

        public static Tween DOFieldOfView(this Camera target, float endValue, float duration)
        {
            return To(target, () => target.fieldOfView, v => target.fieldOfView = v, endValue, duration, Lerp);
        }

        public static Tween DOFloat(this Material target, float endValue, int propertyID, float duration)
        {
            return To(target, () => target.GetFloat(propertyID), v => target.SetFloat(propertyID, v), endValue, duration, Lerp);
        }

        /// <summary>Kills the running tweens of <paramref name="target"/>; with <paramref name="complete"/> they first end and fire OnComplete.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTweenComponent.ForTarget(target, t => t.Kill(complete));
        }

        /// <summary>Ends the running tweens of <paramref name="target"/>; OnComplete fires only <paramref name="withCallbacks"/>.</summary>
        public static int DOComplete(this Component target, bool withCallbacks = false)
        {
            return DOTweenComponent.ForTarget(target, t => t.Goto(0, true, withCallbacks));
        }
    }
}
