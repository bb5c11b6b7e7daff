// Stand-in for DOTween's UI module (DG.Tweening.DOTweenModuleUI): shortcut tweens of canvas groups, UI graphics, texts and scroll views.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class DOTweenModuleUI
    {
        public static Tween DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return ShortcutExtensions.To(target, () => target.alpha, a => target.alpha = a, endValue, duration, ShortcutExtensions.Lerp);
        }

        /// <summary>Fades the alpha of any graphic: Image, Text, TextMeshPro text.</summary>
        public static Tween DOFade(this Graphic target, float endValue, float duration)
        {
            return ShortcutExtensions.To(target, () => target.color.a, a => { var c = target.color; c.a = a; target.color = c; },
                endValue, duration, ShortcutExtensions.Lerp);
        }

        public static Tween DOColor(this Graphic target, Color endValue, float duration)
        {
            return ShortcutExtensions.To(target, () => target.color, c => target.color = c, endValue, duration, (a, b, t) => a + (b - a) * t);
        }

        /// <summary>Types <paramref name="endValue"/> in over the duration; with rich text a tag appears whole.</summary>
        public static Tween DOText(this Text target, string endValue, float duration, bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None)
        {
            // The current text is ignored: this stub types endValue in from empty, where DOTween
            // replaces the old text character by character.
            return ShortcutExtensions.To(target, () => target.text, s => target.text = s, endValue, duration, (a, b, t) =>
            {
                int n = (int)System.Math.Round(b.Length * t);
                int open = richTextEnabled && n > 0 ? b.LastIndexOf('<', n - 1) : -1;
                int close = open < 0 ? -1 : b.IndexOf('>', open);
                return b.Substring(0, close >= n ? close + 1 : n);
            });
        }

        public static Tween DOVerticalNormalizedPos(this ScrollRect target, float endValue, float duration)
        {
            return ShortcutExtensions.To(target, () => target.verticalNormalizedPosition, v => target.verticalNormalizedPosition = v,
                endValue, duration, ShortcutExtensions.Lerp);
        }
    }
}
