// Stands in for DOTween (DG.Tweening), the tweening plug-in: sequences, the RectTransform and UI
// Text shortcuts the game uses, and SetEase. Tweens run over game time: a hidden GameObject kept
// with DontDestroyOnLoad carries the MonoBehaviour that advances them by Time.deltaTime each
// frame (made when first needed and made again after it has been destroyed). A tween starts on
// the frame after it was created, reading its start value then, and writes its end value
// exactly when it ends. A tween whose target has been destroyed stops without a word.

using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        InOutQuad,
        OutQuad
    }

    // DOText takes it; the stand-in scrambles nothing.
    public enum ScrambleMode
    {
        None,
        All,
        Numerals
    }

    public abstract class Tween
    {
        // Null for a sequence, an interval or a callback.
        internal UnityEngine.Object target;

        internal readonly int createdFrame = Time.frameCount;

        internal bool TargetDestroyed
        {
            get { return !ReferenceEquals(target, null) && target == null; }
        }

        // Runs `time` seconds of it; true once it is over, with the time it did not need in `time`.
        internal abstract bool Advance(ref float time);
    }

    public class Tweener : Tween
    {
        // DOTween's default ease.
        internal Ease ease = Ease.OutQuad;

        private readonly float duration;
        private readonly Action begin;
        private readonly Action<float> apply;
        private bool begun;
        private float elapsed;

        // begin reads the start value; apply writes the value at an eased progress, 1 at the end.
        internal Tweener(UnityEngine.Object target, float duration, Action begin, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            this.apply = apply;
        }

        internal override bool Advance(ref float time)
        {
            if (!begun)
            {
                begun = true;
                begin?.Invoke();
            }
            elapsed += time;
            // Within 1e-5 s counts as reached, so sums of frame times do not miss the end.
            bool over = elapsed >= duration - 1e-5f;
            time = over ? Math.Max(0f, elapsed - duration) : 0f;
            apply?.Invoke(over ? 1f : Eased(elapsed / duration));
            return over;
        }

        private float Eased(float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InOutQuad:
                    return t < 0.5f ? 2f * t * t : 1f - 2f * (1f - t) * (1f - t);
                default:
                    return t * (2f - t);
            }
        }
    }

    public class Sequence : Tween
    {
        private readonly Queue<Tween> steps = new Queue<Tween>();

        public Sequence Append(Tween t)
        {
            // It runs as a part of this sequence from now on.
            DOTween.Live.Remove(t);
            steps.Enqueue(t);
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            steps.Enqueue(new Tweener(null, interval, null, null));
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            steps.Enqueue(new Tweener(null, 0f, null, progress => callback()));
            return this;
        }

        internal override bool Advance(ref float time)
        {
            while (steps.Count > 0)
            {
                // A part whose target is gone stops the whole sequence.
                if (steps.Peek().TargetDestroyed)
                {
                    return true;
                }
                if (!steps.Peek().Advance(ref time))
                {
                    return false;
                }
                steps.Dequeue();
            }
            return true;
        }
    }

    public static class DOTween
    {
        private static TweenRunner runner;

        public static Sequence Sequence()
        {
            return Run(new Sequence());
        }

        internal static List<Tween> Live
        {
            get
            {
                if (runner == null)
                {
                    GameObject holder = new GameObject("[DOTween]");
                    UnityEngine.Object.DontDestroyOnLoad(holder);
                    runner = holder.AddComponent<TweenRunner>();
                }
                return runner.live;
            }
        }

        internal static T Run<T>(T tween) where T : Tween
        {
            Live.Add(tween);
            return tween;
        }
    }

    internal sealed class TweenRunner : MonoBehaviour
    {
        internal readonly List<Tween> live = new List<Tween>();

        private void Update()
        {
            if (Time.deltaTime <= 0f)
            {
                return;
            }
            foreach (Tween tween in live.ToArray())
            {
                // Made during this frame: it starts on the next one.
                if (tween.createdFrame == Time.frameCount)
                {
                    continue;
                }
                float time = Time.deltaTime;
                bool over = true;
                try
                {
                    over = tween.TargetDestroyed || tween.Advance(ref time);
                }
                finally
                {
                    // Over, stopped, or its callback threw (the error goes on to the caller).
                    if (over)
                    {
                        live.Remove(tween);
                    }
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            float start = 0f;
            return DOTween.Run(new Tweener(target, duration, () => start = target.anchoredPosition.x,
                p => target.anchoredPosition = new Vector2(start * (1f - p) + endValue * p, target.anchoredPosition.y)));
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            Vector2 start = endValue;
            return DOTween.Run(new Tweener(target, duration, () => start = target.anchoredPosition,
                p => target.anchoredPosition = start * (1f - p) + endValue * p));
        }

        // Shows more of endValue from its start as time passes; null counts as empty, as in DOTween.
        public static Tweener DOText(this Text target, string endValue, float duration, bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None)
        {
            endValue = endValue ?? string.Empty;
            return DOTween.Run(new Tweener(target, duration, null,
                p => target.text = endValue.Substring(0, (int)Math.Round(endValue.Length * p))));
        }
    }

    public static class TweenSettingsExtensions
    {
        public static Tweener SetEase(this Tweener t, Ease ease)
        {
            t.ease = ease;
            return t;
        }
    }
}
