using System;
using System.Collections.Generic;
using UnityEngine;

namespace Player {
    /// <summary>
    /// The events of the animation clip that the Animator on this object would play (clips are
    /// designer data, like scenes): the clip's clock runs at the animator's speed and each event
    /// fires once when the clock passes its time.
    /// </summary>
    public class AnimationEvents : MonoBehaviour {
        readonly List<KeyValuePair<float, Action>> events = new List<KeyValuePair<float, Action>>();
        Animator animator;
        float clock;

        public AnimationEvents At(float time, Action action) {
            events.Add(new KeyValuePair<float, Action>(time, action));
            events.Sort((a, b) => a.Key.CompareTo(b.Key));
            return this;
        }

        void Update() {
            if (animator == null) {
                animator = GetComponent<Animator>();
            }
            clock += Time.deltaTime * (animator != null ? animator.speed : 1f);
            while (events.Count > 0 && events[0].Key <= clock) {
                var action = events[0].Value;
                events.RemoveAt(0);
                action();
            }
        }
    }
}
