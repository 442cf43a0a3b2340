// Stand-in for DOTween's shortcut extensions (DG.Tweening, not available here): the DO... methods the game
// calls on Transform, RectTransform, Camera and the UI Image and Text. Each tweens one property of its target
// from its value when the tween starts; a single-axis tween leaves the other axes as they are at each step.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Unlike DOTween, the move, local-move, anchor-position and size-delta shortcuts here take no
    /// optional snapping argument, so their values are never rounded to whole numbers.
    /// </summary>
    public static class ShortcutExtensions
    {
        // ---- Transform ----

        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration) =>
            DOTween.Play(() => t.position, v => t.position = v, endValue, duration, t);

        public static Tweener DOMoveX(this Transform t, float endValue, float duration) =>
            DOTween.Play(() => t.position.x, x => { var p = t.position; p.x = x; t.position = p; }, endValue, duration, t);

        public static Tweener DOMoveZ(this Transform t, float endValue, float duration) =>
            DOTween.Play(() => t.position.z, z => { var p = t.position; p.z = z; t.position = p; }, endValue, duration, t);

        public static Tweener DOLocalMoveZ(this Transform t, float endValue, float duration) =>
            DOTween.Play(() => t.localPosition.z, z => { var p = t.localPosition; p.z = z; t.localPosition = p; }, endValue, duration, t);

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) =>
            DOTween.Play(() => t.localScale, v => t.localScale = v, endValue, duration, t);

        public static Tweener DOScale(this Transform t, float endValue, float duration) =>
            t.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOScaleY(this Transform t, float endValue, float duration) =>
            DOTween.Play(() => t.localScale.y, y => { var s = t.localScale; s.y = y; t.localScale = s; }, endValue, duration, t);

        // ---- RectTransform ----

        public static Tweener DOAnchorPos(this RectTransform t, Vector2 endValue, float duration) =>
            DOTween.Play(() => t.anchoredPosition, v => t.anchoredPosition = v, endValue, duration, t);

        public static Tweener DOAnchorPosX(this RectTransform t, float endValue, float duration) =>
            DOTween.Play(() => t.anchoredPosition.x, x => { var p = t.anchoredPosition; p.x = x; t.anchoredPosition = p; }, endValue, duration, t);

        public static Tweener DOAnchorPosY(this RectTransform t, float endValue, float duration) =>
            DOTween.Play(() => t.anchoredPosition.y, y => { var p = t.anchoredPosition; p.y = y; t.anchoredPosition = p; }, endValue, duration, t);

        public static Tweener DOSizeDelta(this RectTransform t, Vector2 endValue, float duration) =>
            DOTween.Play(() => t.sizeDelta, v => t.sizeDelta = v, endValue, duration, t);

        public static Tweener DOPivotX(this RectTransform t, float endValue, float duration) =>
            DOTween.Play(() => t.pivot.x, x => { var p = t.pivot; p.x = x; t.pivot = p; }, endValue, duration, t);

        // ---- Camera ----

        public static Tweener DOOrthoSize(this Camera c, float endValue, float duration) =>
            DOTween.Play(() => c.orthographicSize, v => c.orthographicSize = v, endValue, duration, c);

        // ---- UI ----

        public static Tweener DOFade(this Image image, float endValue, float duration) =>
            DOTween.Play(() => image.color.a, a => { var c = image.color; c.a = a; image.color = c; }, endValue, duration, image);

        public static Tweener DOFade(this Text text, float endValue, float duration) =>
            DOTween.Play(() => text.color.a, a => { var c = text.color; c.a = a; text.color = c; }, endValue, duration, text);

        /// <summary>
        /// DOTween clamps the end value to 0..1 before tweening. This stub passes it through
        /// unclamped, so an out-of-range end value is written to fillAmount as is.
        /// </summary>
        public static Tweener DOFillAmount(this Image image, float endValue, float duration) =>
            DOTween.Play(() => image.fillAmount, v => image.fillAmount = v, endValue, duration, image);
    }
}
