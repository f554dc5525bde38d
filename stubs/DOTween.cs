// Stand-in for DOTween (DG.Tweening), with only the members the game calls: a tween moves a
// transform's position from where it was to the end over the duration, in game time, with the ease.
// A hidden object kept across scene loads drives the tweens each frame, as the real library does.
using System;
using System.Collections.Generic;
using UnityEngine;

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

    public class Tweener
    {
        // Called when the tween, playing backwards, is back at its start.
        public TweenCallback onRewind;
        private TweenCallback onComplete;
        private readonly Transform target;
        private readonly Vector3 from, to;
        private readonly float duration;
        private readonly bool snapping;
        private float elapsed;
        private bool forward = true, playing = true, autoKill = true;
        private Ease ease;
        internal bool killed;

        internal Tweener(Transform target, Vector3 to, float duration, bool snapping)
        {
            this.target = target;
            from = target.position;
            this.to = to;
            this.duration = duration;
            this.snapping = snapping;
            TweenDriver.Add(this);
        }

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        public Tweener SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        /// <summary>With auto-kill on (the default) the tween is killed once it completes.</summary>
        public Tweener SetAutoKill(bool autoKillOnCompletion)
        {
            autoKill = autoKillOnCompletion;
            return this;
        }

        public void PlayForward() => Play(true);
        public void PlayBackwards() => Play(false);

        /// <summary>Stops where it is (at the end, with OnComplete, when complete is set) and never moves again.</summary>
        public void Kill(bool complete)
        {
            if (complete && !killed)
            {
                target.position = to;
                onComplete?.Invoke();
            }
            killed = true;
        }

        private void Play(bool forwards)
        {
            forward = forwards;
            playing = true;
        }

        internal void Step(float deltaTime)
        {
            if (killed || !playing)
            {
                return;
            }
            elapsed = Math.Clamp(elapsed + (forward ? deltaTime : -deltaTime), 0, duration);
            Vector3 position = from + (to - from) * Eased(duration > 0 ? elapsed / duration : 1);
            target.position = snapping ? new Vector3(MathF.Round(position.x), MathF.Round(position.y), MathF.Round(position.z)) : position;
            if (forward && elapsed >= duration)
            {
                playing = false;
                onComplete?.Invoke();
                killed |= autoKill;
            }
            else if (!forward && elapsed <= 0)
            {
                playing = false;
                onRewind?.Invoke();
            }
        }

        private float Eased(float t)
        {
            switch (ease)
            {
                case Ease.InQuad:
                    return t * t;
                case Ease.OutQuad:
                    return t * (2 - t);
                case Ease.InOutQuad:
                    return t < 0.5f ? 2 * t * t : -1 + (4 - 2 * t) * t;
                default:
                    return t;
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping) =>
            new Tweener(target, endValue, duration, snapping);
    }

    /// <summary>The hidden object's behaviour that moves every live tween each frame.</summary>
    internal class TweenDriver : MonoBehaviour
    {
        private static TweenDriver current;
        private readonly List<Tweener> tweens = new List<Tweener>();

        internal static void Add(Tweener tween)
        {
            if (current == null)
            {
                GameObject hidden = new GameObject("[DOTween]");
                DontDestroyOnLoad(hidden);
                current = hidden.AddComponent<TweenDriver>();
            }
            current.tweens.Add(tween);
        }

        private void Update()
        {
            foreach (Tweener tween in tweens.ToArray())
            {
                tween.Step(Time.deltaTime);
            }
            tweens.RemoveAll(tween => tween.killed);
        }

        private void OnDestroy() => current = null;
    }
}
