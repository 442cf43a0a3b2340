// Stand-in for DOTween's tweens (DG.Tweening, not available here), written from how the game uses them:
// Tween, Tweener, Sequence, Ease, the callbacks, and the setting extensions (SetEase, OnComplete, OnUpdate, Kill).
// Tweens really run: DOTween's hidden driver (see DOTween.cs) moves each live tween on by Time.deltaTime every frame.
using System;
using System.Collections.Generic;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    // Unset means DOTween's default, OutQuad.
    public enum Ease { Unset, Linear, OutQuad, InBack, OutBack }

    public abstract class Tween
    {
        internal TweenCallback onComplete, onUpdate;
        internal bool killed, completed, started, inSequence;
        internal float position;     // seconds played, 0..duration
        internal float duration;

        // Moves to `time` seconds from this tween's start: starts it on the first call, applies it,
        // calls OnUpdate, and completes it (OnComplete) on reaching its end.
        internal abstract void GoTo(float time);

        internal void Finish()
        {
            completed = true;
            Fire(onComplete);
        }

        // A callback that throws is reported and does not stop the other tweens, as in DOTween's safe mode.
        internal static void Fire(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception e) { UnityEngine.Debug.LogError(e.ToString()); }
        }
    }

    public abstract class Tweener : Tween
    {
        internal Ease ease = Ease.Unset;

        internal static float Evaluate(Ease ease, float t)
        {
            const float c1 = 1.70158f, c3 = c1 + 1f;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InBack: return c3 * t * t * t - c1 * t * t;
                case Ease.OutBack: { float u = t - 1f; return 1f + c3 * u * u * u + c1 * u * u; }
                default: return t * (2f - t); // OutQuad
            }
        }
    }

    // A tween of one value from what the getter gives when it starts to `end`.
    internal sealed class ValueTweener<T> : Tweener
    {
        private readonly DOGetter<T> _getter;
        private readonly DOSetter<T> _setter;
        private readonly T _end;
        private readonly Func<T, T, float, T> _lerp;
        private readonly UnityEngine.Object _target;
        private T _start;

        internal ValueTweener(DOGetter<T> getter, DOSetter<T> setter, T end, float seconds,
                              Func<T, T, float, T> lerp, UnityEngine.Object target)
        {
            _getter = getter;
            _setter = setter;
            _end = end;
            duration = Math.Max(0f, seconds);
            _lerp = lerp;
            _target = target;
        }

        internal override void GoTo(float time)
        {
            // The object it changes was destroyed: the tween is dropped, without completing.
            if (!(_target is null) && _target == null) { killed = true; return; }
            if (!started)
            {
                started = true;
                _start = _getter();
            }
            position = Math.Min(time, duration);
            float t = duration > 0f ? position / duration : 1f;
            _setter(t >= 1f ? _end : _lerp(_start, _end, Evaluate(ease, t)));
            Fire(onUpdate);
            if (position >= duration) Finish();
        }
    }

    public sealed class Sequence : Tween
    {
        private sealed class Item
        {
            public Tween Tween;
            public TweenCallback Callback;
            public float Start;
            public bool Done;
        }

        private readonly List<Item> _items = new List<Item>();
        private float _lastStart;

        internal Sequence() { }

        // Adds `t` after everything already in the sequence.
        public Sequence Append(Tween t) => Add(t, duration);

        // Adds `t` to play alongside the last one appended (or joined).
        public Sequence Join(Tween t) => Add(t, _lastStart);

        public Sequence AppendInterval(float interval)
        {
            duration += Math.Max(0f, interval);
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            if (callback != null) _items.Add(new Item { Callback = callback, Start = duration });
            return this;
        }

        private Sequence Add(Tween t, float start)
        {
            if (t == null || t.killed || t.inSequence || t == this) return this;
            t.inSequence = true; // the sequence plays it from now on, not the driver
            _items.Add(new Item { Tween = t, Start = start });
            _lastStart = start;
            duration = Math.Max(duration, start + t.duration);
            return this;
        }

        // Items are kept in the order of their start times (Append and AppendCallback go at the end,
        // Join at the last start), so playing them in list order respects time.
        internal override void GoTo(float time)
        {
            started = true;
            position = Math.Min(time, duration);
            for (int i = 0; i < _items.Count; i++)
            {
                var item = _items[i];
                if (item.Done) continue;
                if (item.Start > position) break;
                if (item.Callback != null)
                {
                    item.Done = true;
                    Fire(item.Callback);
                }
                else
                {
                    if (!item.Tween.killed) item.Tween.GoTo(position - item.Start);
                    item.Done = item.Tween.killed || item.Tween.completed;
                }
                if (killed) return; // a callback killed this sequence
            }
            Fire(onUpdate);
            if (position >= duration && !killed) Finish();
        }

        internal void KillItems()
        {
            foreach (var item in _items)
                if (item.Tween != null) item.Tween.Kill();
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t is Tweener tweener) tweener.ease = ease;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onComplete = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onUpdate = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        // Stops the tween where it is (or, with complete, sends it to its end first, OnComplete included).
        // A null tween is ignored, as DOTween does.
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || t.killed) return;
            if (complete && !t.completed) t.GoTo(t.duration);
            t.killed = true;
            if (t is Sequence s) s.KillItems();
        }
    }
}
