// Stand-in for DOTween (DG.Tweening): tweens that move their value over the frames that the engine
// stand-in runs. Every ease runs linear. Calls on a null tween do nothing, and, as in DOTween's safe mode,
// an exception inside a tween is logged as a warning and kills that tween.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { Linear, InOutCirc, InOutFlash, InOutQuad, OutQuad }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { Fast, FastBeyond360 }
    public enum UpdateType { Normal }
    public delegate void TweenCallback();
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);

    public abstract class Tween
    {
        internal object target;
        internal GameObject link;
        internal float duration, delay, elapsed;
        internal int loops = 1, loopsDone;
        internal LoopType loopType;
        internal bool started, paused, killed, nested;
        internal TweenCallback onPlay, onStart, onUpdate, onComplete;

        internal abstract void Begin();
        internal abstract void Apply(float position);
        internal virtual void NextLoop() { }

        internal void Update(float dt)
        {
            if (delay > 0)
            {
                delay -= dt;
                if (delay > 0) return;
                dt = -delay;
            }
            if (!started)
            {
                started = true;
                Begin();
                onStart?.Invoke();
                onPlay?.Invoke();
            }
            elapsed += dt;
            while (duration > 0 && elapsed >= duration && (loops < 0 || loopsDone + 1 < loops))
            {
                elapsed -= duration;
                loopsDone++;
                Apply(duration);
                NextLoop();
            }
            Apply(Math.Min(elapsed, duration));
            onUpdate?.Invoke();
            if (elapsed >= duration && loops >= 0)
            {
                killed = true;
                onComplete?.Invoke();
            }
        }
    }

    public sealed class Tweener<T> : Tween
    {
        readonly DOGetter<T> getter;
        readonly DOSetter<T> setter;
        readonly Func<T, T, float, T> lerp;
        T start, end;

        internal Tweener(object target, DOGetter<T> getter, DOSetter<T> setter, T end, float duration, Func<T, T, float, T> lerp)
        {
            this.target = target;
            this.getter = getter;
            this.setter = setter;
            this.end = end;
            this.duration = duration;
            this.lerp = lerp;
        }

        internal override void Begin() { start = getter(); }
        internal override void Apply(float position) { setter(lerp(start, end, duration > 0 ? position / duration : 1)); }

        internal override void NextLoop()
        {
            if (loopType != LoopType.Incremental) return;
            T from = start;
            start = end;
            end = lerp(from, end, 2);
        }
    }

    public sealed class Sequence : Tween
    {
        internal readonly List<Tween> children = new List<Tween>();
        internal override void Begin() { }

        internal override void Apply(float position)
        {
            float at = 0;
            foreach (Tween child in children)
            {
                if (position >= at)
                {
                    if (!child.started)
                    {
                        child.started = true;
                        child.Begin();
                    }
                    child.Apply(Math.Min(position - at, child.duration));
                }
                at += child.duration;
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        internal static Tweener<T> Add<T>(Tweener<T> t)
        {
            tweens.Add(t);
            return t;
        }

        internal static bool Busy { get { return tweens.Any(t => !t.killed && !t.paused && !t.nested && t.loops >= 0); } }

        internal static void Update(float dt)
        {
            foreach (Tween t in tweens.ToList())
            {
                if (t.killed || t.paused || t.nested) continue;
                if ((t.target is UnityEngine.Object o && o == null) || (t.link is object && t.link == null))
                {
                    t.killed = true;
                    continue;
                }
                try { t.Update(dt); }
                catch (Exception e)
                {
                    t.killed = true;
                    Debug.LogWarning("DOTween safe mode: " + e.GetType().Name + ": " + e.Message);
                }
            }
            tweens.RemoveAll(t => t.killed);
        }

        public static Tweener<float> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return ShortcutExtensions.Float(null, getter, setter, endValue, duration);
        }

        public static Tweener<double> To(DOGetter<double> getter, DOSetter<double> setter, double endValue, float duration)
        {
            return Add(new Tweener<double>(null, getter, setter, endValue, duration, (a, b, t) => a + (b - a) * t));
        }

        public static int TotalActiveTweens() { return tweens.Count(t => !t.killed && !t.nested); }

        public static Sequence Sequence()
        {
            var s = new Sequence();
            tweens.Add(s);
            return s;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween { if (t != null) t.delay = delay; return t; }
        public static T SetLink<T>(this T t, GameObject gameObject) where T : Tween { if (t != null) t.link = gameObject; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { return t; }
        public static T SetUpdate<T>(this T t, UpdateType updateType) where T : Tween { return t; }
        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onPlay = action; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onStart = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onUpdate = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { if (t != null) t.onComplete = action; return t; }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            if (t == null) return t;
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            if (s == null || t == null) return s;
            t.nested = true;
            s.children.Add(t);
            s.duration += t.duration;
            return s;
        }
    }

    public static class TweenExtensions
    {
        // Back to the start, paused.
        public static void Rewind(this Tween t, bool includeDelay = true)
        {
            if (t == null) return;
            if (t.started) t.Apply(0);
            if (t is Sequence s)
                foreach (Tween child in Enumerable.Reverse(s.children))
                    if (child.started) child.Apply(0);
            t.elapsed = 0;
            t.loopsDone = 0;
            t.paused = true;
        }

        public static void Kill(this Tween t)
        {
            if (t == null) return;
            t.killed = true;
            if (t is Sequence s) s.children.ForEach(child => child.killed = true);
        }
    }

    public static class ShortcutExtensions
    {
        static float Lerp(float a, float b, float t) { return a + (b - a) * t; }
        static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return new Vector3(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t), Lerp(a.z, b.z, t)); }
        static Color Lerp(Color a, Color b, float t) { return new Color(Lerp(a.r, b.r, t), Lerp(a.g, b.g, t), Lerp(a.b, b.b, t), Lerp(a.a, b.a, t)); }

        internal static Tweener<float> Float(object target, DOGetter<float> getter, DOSetter<float> setter, float end, float duration)
        {
            return DOTween.Add(new Tweener<float>(target, getter, setter, end, duration, Lerp));
        }

        public static Tweener<Vector3> DOScale(this Transform t, float end, float duration)
        {
            return DOTween.Add(new Tweener<Vector3>(t, () => t.localScale, v => t.localScale = v, new Vector3(end, end, end), duration, Lerp));
        }

        public static Tweener<float> DOLocalMoveX(this Transform t, float end, float duration)
        {
            return Float(t, () => t.localPosition.x, x => t.localPosition = new Vector3(x, t.localPosition.y, t.localPosition.z), end, duration);
        }

        public static Tweener<float> DOLocalMoveY(this Transform t, float end, float duration)
        {
            return Float(t, () => t.localPosition.y, y => t.localPosition = new Vector3(t.localPosition.x, y, t.localPosition.z), end, duration);
        }

        public static Tweener<Vector3> DOLocalRotate(this Transform t, Vector3 end, float duration, RotateMode mode = RotateMode.Fast)
        {
            return DOTween.Add(new Tweener<Vector3>(t, () => t.localEulerAngles, v => t.localEulerAngles = v, end, duration, Lerp));
        }

        public static Tweener<float> DOFade(this Graphic g, float end, float duration)
        {
            return Float(g, () => g.color.a, a => g.color = new Color(g.color.r, g.color.g, g.color.b, a), end, duration);
        }

        public static Tweener<Color> DOColor(this Graphic g, Color end, float duration)
        {
            return DOTween.Add(new Tweener<Color>(g, () => g.color, c => g.color = c, end, duration, Lerp));
        }

        public static Tweener<float> DOFillAmount(this Image image, float end, float duration)
        {
            return Float(image, () => image.fillAmount, v => image.fillAmount = v, end, duration);
        }

        public static Tweener<float> DOHorizontalNormalizedPos(this ScrollRect s, float end, float duration)
        {
            return Float(s, () => s.horizontalNormalizedPosition, v => s.horizontalNormalizedPosition = v, end, duration);
        }

        public static Tweener<float> DOVerticalNormalizedPos(this ScrollRect s, float end, float duration)
        {
            return Float(s, () => s.verticalNormalizedPosition, v => s.verticalNormalizedPosition = v, end, duration);
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            List<Tween> found = DOTween.tweens.FindAll(t => !t.killed && ReferenceEquals(t.target, target));
            found.ForEach(t => t.killed = true);
            return found.Count;
        }
    }
}
