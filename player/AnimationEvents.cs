using System;
using System.Collections.Generic;
using UnityEngine;

namespace Player {
    /// <summary>
    /// The events of the animation clip that the Animator on this object would play (clips are
    /// designer data, like scenes): the clip's clock runs at the animator's speed and each event
    /// fires once when the clock passes its time. A clip behind a trigger (OnTrigger) plays from its
    /// start each time the animator's trigger is set, and the transition consumes the trigger.
    /// </summary>
    public class AnimationEvents : MonoBehaviour {
        readonly List<KeyValuePair<float, Action>> events = new List<KeyValuePair<float, Action>>();
        Animator animator;
        float clock;
        int next;
        int trigger;
        bool playing = true;

        public AnimationEvents At(float time, Action action) {
            events.Add(new KeyValuePair<float, Action>(time, action));
            events.Sort((a, b) => a.Key.CompareTo(b.Key));
            return this;
        }

        public AnimationEvents OnTrigger(string name) {
            trigger = Animator.StringToHash(name);
            playing = false;
            return this;
        }

        void Update() {
            if (animator == null) {
                animator = GetComponent<Animator>();
            }
            if (trigger != 0 && animator != null && animator.GetBool(trigger)) {
                animator.SetBool(trigger, false);
                playing = true;
                clock = 0f;
                next = 0;
            }
            if (!playing) {
                return;
            }
            clock += Time.deltaTime * (animator != null ? animator.speed : 1f);
            while (next < events.Count && events[next].Key <= clock) {
                events[next++].Value();
            }
        }
    }
}
