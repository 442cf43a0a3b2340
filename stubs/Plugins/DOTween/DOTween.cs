// Stand-in for DOTween's entry point and its hidden driver (DG.Tweening, not available here).
// Live tweens are moved on once a frame by a MonoBehaviour on a "[DOTween]" GameObject that is created
// on first use (again if it was destroyed) and kept across scene loads. Host.Reset forgets every tween.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        private static readonly List<Tween> Live = new List<Tween>();
        private static Driver _driver;

        static DOTween()
        {
            Host.OnReset += () =>
            {
                Live.Clear();
                _driver = null;
            };
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration) =>
            Play(getter, setter, endValue, duration, null);

        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration) =>
            Play(getter, setter, endValue, duration, null);

        public static Sequence Sequence()
        {
            var s = new Sequence();
            Register(s);
            return s;
        }

        internal static Tweener Play(DOGetter<float> getter, DOSetter<float> setter, float end, float duration, Object target) =>
            Register(new ValueTweener<float>(getter, setter, end, duration, (a, b, t) => a + (b - a) * t, target));

        internal static Tweener Play(DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 end, float duration, Object target) =>
            Register(new ValueTweener<Vector2>(getter, setter, end, duration, (a, b, t) => a + (b - a) * t, target));

        internal static Tweener Play(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 end, float duration, Object target) =>
            Register(new ValueTweener<Vector3>(getter, setter, end, duration, (a, b, t) => a + (b - a) * t, target));

        internal static Tweener Play(DOGetter<Color> getter, DOSetter<Color> setter, Color end, float duration, Object target) =>
            Register(new ValueTweener<Color>(getter, setter, end, duration, (a, b, t) => a + (b - a) * t, target));

        private static T Register<T>(T tween) where T : Tween
        {
            if (_driver == null)
            {
                var go = new GameObject("[DOTween]");
                _driver = go.AddComponent<Driver>();
                Object.DontDestroyOnLoad(go);
            }
            Live.Add(tween);
            return tween;
        }

        // One step for every live tween. Tweens made during the step wait for the next one,
        // so a 0-second tween lands on the step after it was made.
        private static void Step(float deltaTime)
        {
            foreach (var t in Live.ToArray())
            {
                if (!t.killed && !t.inSequence && !t.completed) t.GoTo(t.position + deltaTime);
            }
            Live.RemoveAll(t => t.killed || t.inSequence || t.completed);
        }

        private sealed class Driver : MonoBehaviour
        {
            private void Update() => Step(Time.deltaTime);
        }
    }
}
