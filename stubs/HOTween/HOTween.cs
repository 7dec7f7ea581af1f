// Replacement for the HOTween tween library (Holoville.HOTween): To, TweenParms (Delay, Prop, Ease,
// OnComplete) and Tweener.Kill. Tweens move Vector3 properties, found by reflection, on the frame
// driver's clock and call OnComplete when done.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween
{
    /// <summary>
    /// Two eases only here; HOTween has many more.
    /// </summary>
    public enum EaseType { Linear, EaseInOutQuart }

    public class TweenParms
    {
        internal float delay;
        internal List<KeyValuePair<string, Vector3>> props = new List<KeyValuePair<string, Vector3>>();
        /// <summary>
        /// Linear by default here; HOTween's default ease is EaseOutQuad.
        /// </summary>
        internal EaseType ease = EaseType.Linear;
        internal Action onComplete;

        public TweenParms Delay(float delay) { this.delay = delay; return this; }
        public TweenParms Prop(string property, Vector3 endValue) { props.Add(new KeyValuePair<string, Vector3>(property, endValue)); return this; }
        public TweenParms Ease(EaseType ease) { this.ease = ease; return this; }
        public TweenParms OnComplete(Action callback) { onComplete = callback; return this; }
    }

    public class Tweener
    {
        internal object target;
        internal float duration, elapsed;
        internal TweenParms parms;
        internal PropertyInfo[] properties;
        internal Vector3[] starts;
        internal bool killed;

        public void Kill() { killed = true; }

        // Moves the properties; true once the tween is done.
        internal bool advance(float delta)
        {
            elapsed += delta;
            float t = elapsed - parms.delay;
            if (t < 0f) return false;
            if (starts == null)
            {
                starts = new Vector3[properties.Length];
                for (int i = 0; i < properties.Length; i++)
                    starts[i] = (Vector3)properties[i].GetValue(target);
            }
            float p = duration <= 0f ? 1f : Math.Min(1f, t / duration);
            if (parms.ease == EaseType.EaseInOutQuart)
                p = p < 0.5f ? 8f * p * p * p * p : 1f - (float)Math.Pow(-2f * p + 2f, 4) / 2f;
            for (int i = 0; i < properties.Length; i++)
                properties[i].SetValue(target, Vector3.Lerp(starts[i], parms.props[i].Value, p));
            return t >= duration;
        }
    }

    public static class HOTween
    {
        static List<Tweener> _tweens = new List<Tweener>();

        static HOTween()
        {
            Frames.OnTick += update;
            Frames.OnReset += () => _tweens.Clear();
        }

        public static Tweener To(object target, float duration, TweenParms parms)
        {
            Tweener tween = new Tweener { target = target, duration = duration, parms = parms };
            // Only properties are looked up here; HOTween tweens public fields as well.
            tween.properties = parms.props.ConvertAll(p => target.GetType().GetProperty(p.Key)).ToArray();
            _tweens.Add(tween);
            return tween;
        }

        static void update()
        {
            foreach (Tweener tween in _tweens.ToArray())
            {
                if (!tween.killed && !(tween.target is UnityEngine.Object o && !o))
                {
                    if (!tween.advance(Time.deltaTime)) continue;
                    tween.killed = true;
                    if (tween.parms.onComplete != null) tween.parms.onComplete();
                }
                _tweens.Remove(tween);
            }
        }
    }
}
