// Stands in for DOTween (DG.Tweening), the tweening plug-in: sequences, the RectTransform and UI
// Text shortcuts the game uses, and SetEase. Tweens run over game time: a hidden GameObject kept
// with DontDestroyOnLoad carries the MonoBehaviour that advances them by Time.deltaTime each
// frame (made when first needed and made again after it has been destroyed). A tween starts on
// the frame after it was created, reading its start value then, and writes its end value
// exactly when it ends. A tween whose target has been destroyed stops without a word.

using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        InQuad,
        OutQuad,
        InOutQuad
    }

    public enum ScrambleMode
    {
        None,
        All,
        Uppercase,
        Lowercase,
        Numerals,
        Custom
    }

    internal enum TweenStep
    {
        Running,
        Completed,
        Stopped
    }

    public abstract class Tween
    {
        // Time differences below this count as reached, so float sums of frame times do not
        // miss an end by a rounding error.
        internal const float Epsilon = 1e-5f;

        // DOTween's default ease.
        internal Ease ease = Ease.OutQuad;

        internal Sequence owner;

        // Completed, stopped or killed: it will not run again.
        internal bool finished;

        internal int createdFrame;

        internal Tween()
        {
        }

        // Advances by `time` seconds. On Completed, `leftover` is the part of `time` not needed.
        internal abstract TweenStep Advance(float time, out float leftover);
    }

    public class Tweener : Tween
    {
        private readonly UnityEngine.Object target;
        private readonly float duration;
        private readonly Action readStart;
        private readonly Action<float, bool> apply;
        private bool begun;
        private float elapsed;

        // readStart reads the start value; apply writes the value at an eased progress, or the
        // end value itself when its flag is set.
        internal Tweener(UnityEngine.Object target, float duration, Action readStart, Action<float, bool> apply)
        {
            this.target = target;
            this.duration = duration;
            this.readStart = readStart;
            this.apply = apply;
        }

        internal override TweenStep Advance(float time, out float leftover)
        {
            leftover = 0f;
            if (target == null)
            {
                return TweenStep.Stopped;
            }
            if (!begun)
            {
                begun = true;
                readStart();
            }
            elapsed += time;
            if (elapsed >= duration - Epsilon)
            {
                leftover = Math.Max(0f, elapsed - duration);
                apply(1f, true);
                return TweenStep.Completed;
            }
            apply(EaseFunctions.Evaluate(ease, elapsed / duration), false);
            return TweenStep.Running;
        }
    }

    public class Sequence : Tween
    {
        private readonly List<SequenceStep> steps = new List<SequenceStep>();
        private int current;
        private float stepElapsed;

        internal Sequence()
        {
        }

        public Sequence Append(Tween t)
        {
            if (t == null || t == this || t.owner != null || t.finished)
            {
                return this;
            }
            t.owner = this;
            DOTween.Unschedule(t);
            steps.Add(new SequenceStep { tween = t });
            return this;
        }

        public Sequence AppendInterval(float interval)
        {
            steps.Add(new SequenceStep { interval = interval });
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            steps.Add(new SequenceStep { callback = callback, isCallback = true });
            return this;
        }

        internal override TweenStep Advance(float time, out float leftover)
        {
            leftover = 0f;
            float remaining = time;
            while (current < steps.Count)
            {
                SequenceStep step = steps[current];
                if (step.isCallback)
                {
                    current++;
                    if (step.callback != null)
                    {
                        step.callback();
                    }
                }
                else if (step.tween != null)
                {
                    float rest;
                    TweenStep result = step.tween.Advance(remaining, out rest);
                    if (result == TweenStep.Running)
                    {
                        return TweenStep.Running;
                    }
                    step.tween.finished = true;
                    if (result == TweenStep.Stopped)
                    {
                        // A part whose target is gone stops the whole sequence, silently.
                        return TweenStep.Stopped;
                    }
                    remaining = rest;
                    current++;
                }
                else
                {
                    stepElapsed += remaining;
                    if (stepElapsed < step.interval - Epsilon)
                    {
                        return TweenStep.Running;
                    }
                    remaining = Math.Max(0f, stepElapsed - step.interval);
                    stepElapsed = 0f;
                    current++;
                }
            }
            leftover = remaining;
            return TweenStep.Completed;
        }

        private class SequenceStep
        {
            public Tween tween;
            public float interval;
            public bool isCallback;
            public TweenCallback callback;
        }
    }

    public static class DOTween
    {
        private static TweenRunner runner;

        public static Sequence Sequence()
        {
            return Schedule(new Sequence());
        }

        internal static T Schedule<T>(T tween) where T : Tween
        {
            tween.createdFrame = Time.frameCount;
            Runner.Add(tween);
            return tween;
        }

        internal static void Unschedule(Tween tween)
        {
            if (runner != null)
            {
                runner.Remove(tween);
            }
        }

        private static TweenRunner Runner
        {
            get
            {
                if (runner == null)
                {
                    GameObject holder = new GameObject("[DOTween]");
                    UnityEngine.Object.DontDestroyOnLoad(holder);
                    runner = holder.AddComponent<TweenRunner>();
                }
                return runner;
            }
        }
    }

    /// <summary>
    /// The MonoBehaviour on DOTween's hidden GameObject that runs the live tweens each frame.
    /// </summary>
    internal sealed class TweenRunner : MonoBehaviour
    {
        private readonly List<Tween> live = new List<Tween>();

        internal void Add(Tween tween)
        {
            live.Add(tween);
        }

        internal void Remove(Tween tween)
        {
            live.Remove(tween);
        }

        private void Update()
        {
            float deltaTime = Time.deltaTime;
            int frame = Time.frameCount;
            foreach (Tween tween in live.ToArray())
            {
                if (tween.finished || tween.owner != null)
                {
                    live.Remove(tween);
                    continue;
                }
                if (tween.createdFrame >= frame)
                {
                    // Made during this frame: it starts on the next one.
                    continue;
                }
                TweenStep result;
                float leftover;
                try
                {
                    result = tween.Advance(deltaTime, out leftover);
                }
                catch
                {
                    // A callback that throws ends its tween; the error goes on to the caller.
                    tween.finished = true;
                    live.Remove(tween);
                    throw;
                }
                if (result != TweenStep.Running)
                {
                    tween.finished = true;
                    live.Remove(tween);
                }
            }
        }
    }

    internal static class EaseFunctions
    {
        public static float Evaluate(Ease ease, float t)
        {
            if (t <= 0f)
            {
                return 0f;
            }
            if (t >= 1f)
            {
                return 1f;
            }
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.InQuad:
                    return t * t;
                case Ease.OutQuad:
                    return t * (2f - t);
                case Ease.InOutQuad:
                    if (t < 0.5f)
                    {
                        return 2f * t * t;
                    }
                    return 1f - 2f * (1f - t) * (1f - t);
                default:
                    return t;
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            float start = 0f;
            Tweener tween = new Tweener(
                target,
                duration,
                () => start = target.anchoredPosition.x,
                (progress, atEnd) =>
                {
                    float x = atEnd ? endValue : start + (endValue - start) * progress;
                    target.anchoredPosition = new Vector2(x, target.anchoredPosition.y);
                });
            return DOTween.Schedule(tween);
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            Vector2 start = new Vector2(0f, 0f);
            Tweener tween = new Tweener(
                target,
                duration,
                () => start = target.anchoredPosition,
                (progress, atEnd) =>
                {
                    if (atEnd)
                    {
                        target.anchoredPosition = endValue;
                    }
                    else
                    {
                        target.anchoredPosition = new Vector2(
                            start.x + (endValue.x - start.x) * progress,
                            start.y + (endValue.y - start.y) * progress);
                    }
                });
            return DOTween.Schedule(tween);
        }

        /// <summary>
        /// Writes endValue into the Text a character at a time over the duration. Until a
        /// character is revealed its place shows the start text's character (no scramble) or a
        /// random character of the scramble set. With rich text on, tags are copied whole and
        /// take no time.
        /// </summary>
        public static Tweener DOText(this Text target, string endValue, float duration, bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
        {
            string end = endValue ?? string.Empty;
            string start = string.Empty;
            TextReveal reveal = new TextReveal(end, richTextEnabled, scrambleMode, scrambleChars);
            Tweener tween = new Tweener(
                target,
                duration,
                () => start = target.text ?? string.Empty,
                (progress, atEnd) => target.text = atEnd ? end : reveal.At(start, progress));
            return DOTween.Schedule(tween);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null)
            {
                t.ease = ease;
            }
            return t;
        }
    }

    internal class TextReveal
    {
        private const string Upper = "ABCDEFGHIJKLMNOPQRSTUVWXYZ";
        private const string Lower = "abcdefghijklmnopqrstuvwxyz";
        private const string Digits = "0123456789";

        // Scramble characters are drawn from a generator of the plug-in's own, so UnityEngine.Random
        // (which a game may seed) is left alone.
        private static readonly System.Random scrambleRandom = new System.Random();

        private readonly string end;
        private readonly bool richText;
        private readonly string scrambleSet;
        private readonly int visibleLength;

        public TextReveal(string end, bool richText, ScrambleMode mode, string customChars)
        {
            this.end = end;
            this.richText = richText;
            scrambleSet = ScrambleSet(mode, customChars);
            visibleLength = Plain(end).Length;
        }

        public string At(string start, float progress)
        {
            int shown = (int)Math.Round(visibleLength * progress, MidpointRounding.AwayFromZero);
            shown = Math.Max(0, Math.Min(visibleLength, shown));
            StringBuilder result = new StringBuilder(VisiblePrefix(shown));
            if (scrambleSet != null)
            {
                for (int i = shown; i < visibleLength; i++)
                {
                    result.Append(scrambleSet[scrambleRandom.Next(scrambleSet.Length)]);
                }
            }
            else
            {
                string plainStart = Plain(start);
                if (plainStart.Length > shown)
                {
                    result.Append(plainStart, shown, plainStart.Length - shown);
                }
            }
            return result.ToString();
        }

        // The first `count` visible characters of the end text, with any tags among them.
        private string VisiblePrefix(int count)
        {
            if (!richText)
            {
                return end.Substring(0, count);
            }
            StringBuilder prefix = new StringBuilder();
            int visible = 0;
            int i = 0;
            while (i < end.Length)
            {
                int tagLength = TagLengthAt(end, i);
                if (tagLength > 0)
                {
                    prefix.Append(end, i, tagLength);
                    i += tagLength;
                    continue;
                }
                if (visible == count)
                {
                    break;
                }
                prefix.Append(end[i]);
                visible++;
                i++;
            }
            return prefix.ToString();
        }

        private string Plain(string text)
        {
            if (!richText)
            {
                return text;
            }
            StringBuilder plain = new StringBuilder();
            int i = 0;
            while (i < text.Length)
            {
                int tagLength = TagLengthAt(text, i);
                if (tagLength > 0)
                {
                    i += tagLength;
                    continue;
                }
                plain.Append(text[i]);
                i++;
            }
            return plain.ToString();
        }

        private static int TagLengthAt(string text, int index)
        {
            if (text[index] != '<')
            {
                return 0;
            }
            int close = text.IndexOf('>', index + 1);
            return close < 0 ? 0 : close - index + 1;
        }

        private static string ScrambleSet(ScrambleMode mode, string customChars)
        {
            switch (mode)
            {
                case ScrambleMode.All:
                    return Upper + Lower + Digits;
                case ScrambleMode.Uppercase:
                    return Upper;
                case ScrambleMode.Lowercase:
                    return Lower;
                case ScrambleMode.Numerals:
                    return Digits;
                case ScrambleMode.Custom:
                    return string.IsNullOrEmpty(customChars) ? Upper + Lower + Digits : customChars;
                default:
                    return null;
            }
        }
    }
}
