// Replacement for DOTween: tweens move a value linearly from where it stands when they first run to
// their end value; Tweener.Step advances them all by one frame, as Unity's player loop would.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening {
    public class Tweener {
        static List<Tweener> running = new List<Tweener> ();

        Func<float> get;
        Action<float> set;
        float start, end, duration, elapsed;
        Action onComplete;

        internal Tweener(Func<float> get, Action<float> set, float end, float duration){
            this.get = get;
            this.set = set;
            this.end = end;
            this.duration = duration;
            running.Add (this);
        }

        public Tweener OnComplete(Action action){
            onComplete = action;
            return this;
        }

        // Runs the tweens in the order they were made; one of zero duration jumps to its end.
        public static void Step(float deltaTime){
            foreach (Tweener t in running.ToArray ()) {
                if (t.elapsed == 0) {
                    t.start = t.get ();
                }
                t.elapsed += deltaTime;
                float k = t.duration > 0 ? Math.Min (1f, t.elapsed / t.duration) : 1f;
                t.set (t.start + (t.end - t.start) * k);
                if (k == 1f) {
                    running.Remove (t);
                    t.onComplete?.Invoke ();
                }
            }
        }
    }

    public static class ShortcutExtensions {
        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration) =>
            new Tweener (() => t.localPosition.y, v => t.localPosition.y = v, endValue, duration);

        public static Tweener DOFade(this Image i, float endValue, float duration) =>
            new Tweener (() => i.color.a, v => i.color.a = v, endValue, duration);
    }
}
