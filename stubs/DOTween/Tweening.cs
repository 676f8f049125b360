// Stand-in for DOTween (DG.Tweening): a small tween engine (tweens, sequences, loops, eases) ticked each frame by a hidden runner object.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum LoopType { Restart, Yoyo }

    /// <summary>
    /// This stub has only these five eases, while DOTween's Ease also has Sine, Cubic, Expo, Back,
    /// Elastic, Bounce and other curves.
    /// </summary>
    public enum Ease { Unset, Linear, InQuad, OutQuad, InOutQuad }

    /// <summary>
    /// A tween or a sequence. Time runs from 0 to duration * loops (after the delay); start values are
    /// read when the tween first plays (for a nested tween: when its sequence reaches it).
    /// </summary>
    public abstract class Tween
    {
        public object target;
        internal float duration, delayLeft, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool playing = true, started, completed, killed, relative, fresh = true;
        internal TweenCallback onComplete;

        internal float FullDuration { get { return loops < 0 ? float.PositiveInfinity : duration * loops; } }

        internal bool TargetDead()
        {
            UnityEngine.Object o = target as UnityEngine.Object;
            return !ReferenceEquals(o, null) && o == null;
        }

        /// <summary>Reads the start values; false when the target is gone.</summary>
        internal abstract bool Startup();

        /// <summary>Shows loop `loop` at local time `local`, coming from local time `from` (-1: the loop's start).</summary>
        internal abstract bool Render(int loop, float local, float from);

        /// <summary>Called when a Restart loop begins again.</summary>
        internal virtual void Wrap() { }

        /// <summary>Back to the start (inside a restarting sequence), without callbacks.</summary>
        internal virtual void Rewind()
        {
            elapsed = 0;
            completed = false;
            fresh = true;
        }

        /// <summary>Moves to time `to`; false when the tween must stop (target destroyed or killed meanwhile).</summary>
        internal bool Goto(float to)
        {
            if (!started)
            {
                if (!Startup()) return false;
                started = true;
            }
            if (duration <= 0 && loops < 0) loops = 1;
            float full = FullDuration;
            bool done = to >= full;
            if (done) to = full;
            float from = fresh ? -1 : elapsed;
            fresh = false;
            elapsed = to;
            if (duration <= 0)
            {
                if (!Render(0, 0, -1)) return false;
            }
            else
            {
                int fl = Math.Min((int)(Math.Max(0, from) / duration), done ? loops - 1 : int.MaxValue);
                int tl = done ? loops - 1 : (int)(to / duration);
                float tLocal = to - tl * duration;
                if (fl == tl)
                {
                    if (!Render(tl, tLocal, from < 0 ? -1 : from - fl * duration)) return false;
                }
                else
                {
                    if (!Render(fl, duration, from < 0 ? -1 : from - fl * duration)) return false;
                    for (int l = fl + 1; l <= tl; l++)
                    {
                        if (loopType == LoopType.Restart) Wrap();
                        if (!Render(l, l == tl ? tLocal : duration, -1)) return false;
                    }
                }
            }
            if (done && !completed)
            {
                completed = true;
                DOTween.Call(onComplete);
            }
            return !killed;
        }

        internal void Kill(bool complete)
        {
            if (killed) return;
            if (complete && loops >= 0) Goto(FullDuration);
            killed = true;
        }
    }

    /// <summary>A tween of one value (position, scale, alpha...) from its start value to an end value.</summary>
    public class Tweener : Tween
    {
        internal Func<bool> startup;
        internal Action<float> apply;

        internal Tweener(object target, float duration)
        {
            this.target = target;
            this.duration = duration;
            DOTween.Add(this);
        }

        internal override bool Startup()
        {
            return !TargetDead() && startup();
        }

        internal override bool Render(int loop, float local, float from)
        {
            if (TargetDead() || killed) return false;
            float k = duration > 0 ? local / duration : 1;
            if (loopType == LoopType.Yoyo && loop % 2 == 1) k = 1 - k;
            apply(DOTween.Evaluate(ease, k));
            return true;
        }

        internal override void Rewind()
        {
            if (started && !TargetDead()) apply(DOTween.Evaluate(ease, 0));
            base.Rewind();
        }
    }

    /// <summary>Tweens, intervals and callbacks played one after another.</summary>
    public sealed class Sequence : Tween
    {
        private class Item
        {
            public float time;
            public Tween tween;
            public TweenCallback callback;
        }

        private readonly List<Item> items = new List<Item>();

        internal Sequence()
        {
            ease = Ease.Linear;
            DOTween.Add(this);
        }

        internal void Add(float time, Tween tween, TweenCallback callback)
        {
            if (tween != null)
            {
                DOTween.Remove(tween);
                if (tween.loops < 0) tween.loops = 1;
                duration = Math.Max(duration, time + tween.FullDuration);
            }
            items.Add(new Item { time = time, tween = tween, callback = callback });
        }

        internal override bool Startup()
        {
            return true;
        }

        /// <summary>
        /// A sequence's own ease is never applied here, so SetEase on a Sequence changes nothing;
        /// in DOTween it eases the whole sequence timeline.
        /// </summary>
        internal override bool Render(int loop, float local, float from)
        {
            bool back = loopType == LoopType.Yoyo && loop % 2 == 1;
            float pos = back ? duration - local : local;
            if (back)
            {
                // Played backwards: each started tween goes back towards its start, callbacks stay silent.
                for (int i = items.Count - 1; i >= 0; i--)
                {
                    Tween t = items[i].tween;
                    if (t == null || !t.started) continue;
                    float lt = Mathf.Clamp(pos - items[i].time, 0, t.FullDuration);
                    int l = t.duration > 0 ? Math.Min((int)(lt / t.duration), t.loops - 1) : 0;
                    if (!t.Render(l, lt - l * t.duration, -1)) return false;
                    t.elapsed = lt;
                    t.completed = false;
                }
                return !killed;
            }
            foreach (Item it in items.ToArray())
            {
                if (it.callback != null)
                {
                    if (it.time > from && it.time <= pos) DOTween.Call(it.callback);
                }
                else if (it.time <= pos && !it.tween.completed)
                {
                    if (!it.tween.Goto(pos - it.time)) return false;
                }
                if (killed) return false;
            }
            return true;
        }

        internal override void Wrap()
        {
            for (int i = items.Count - 1; i >= 0; i--)
            {
                if (items[i].tween != null) items[i].tween.Rewind();
            }
        }

        internal override void Rewind()
        {
            Wrap();
            base.Rewind();
        }
    }

    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static DOTweenRunner runner;
        private static readonly System.Random random = new System.Random(7);

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        /// <summary>Kills the running tweens of this target (not the tweens nested in sequences); complete: ends them first.</summary>
        public static int Kill(object target, bool complete = false)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (t.killed || !ReferenceEquals(t.target, target)) continue;
                t.Kill(complete);
                n++;
            }
            tweens.RemoveAll(t => t.killed);
            return n;
        }

        internal static void Add(Tween t)
        {
            if (runner == null)
            {
                // Host.Reset() destroyed the old runner along with everything else: its tweens are gone too.
                tweens.Clear();
                GameObject go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                runner = go.AddComponent<DOTweenRunner>();
            }
            tweens.Add(t);
        }

        internal static void Remove(Tween t)
        {
            tweens.Remove(t);
        }

        internal static void Tick(float dt)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.killed || !t.playing) continue;
                float step = dt;
                if (t.delayLeft > 0)
                {
                    t.delayLeft -= dt;
                    if (t.delayLeft > 0) continue;
                    step = -t.delayLeft;
                    t.delayLeft = 0;
                }
                if (!t.Goto(t.elapsed + step) || t.completed) t.killed = true;
            }
            tweens.RemoveAll(t => t.killed);
        }

        internal static void Call(TweenCallback callback)
        {
            if (callback == null) return;
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogError("DOTween callback error: " + e);
            }
        }

        internal static float Evaluate(Ease ease, float k)
        {
            switch (ease)
            {
                case Ease.Linear: return k;
                case Ease.InQuad: return k * k;
                case Ease.InOutQuad: return k < 0.5f ? 2 * k * k : 1 - 2 * (1 - k) * (1 - k);
                default: return k * (2 - k);
            }
        }

        internal static float Range(float min, float max)
        {
            return min + (float)random.NextDouble() * (max - min);
        }
    }

    /// <summary>The hidden object whose Update advances every tween by Time.deltaTime.</summary>
    internal class DOTweenRunner : MonoBehaviour
    {
        void Update()
        {
            DOTween.Tick(Time.deltaTime);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            return t.SetLoops(loops, t.loopType);
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t.started) return t;
            t.loops = loops < 0 ? -1 : Math.Max(1, loops);
            t.loopType = loopType;
            return t;
        }

        public static T SetTarget<T>(this T t, object target) where T : Tween
        {
            t.target = target;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Add(s.duration, t, null);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            s.duration += interval;
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            s.Add(s.duration, null, callback);
            return s;
        }
    }
}
