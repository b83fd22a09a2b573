// Stand-in for the game engine's Animator (UnityEngine): keeps parameters and a state clock; clip
// events are plain rules the host adds with AddEvent. Plain working replacement, not the vendor's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        private float time;

        internal AnimatorStateInfo(float time)
        {
            this.time = time;
        }

        public float normalizedTime
        {
            get { return time; }
        }
    }

    public sealed class Animator : Behaviour
    {
        // A clip event: when `parameter` is set to `value` (a null parameter: when the animator
        // starts playing), send `message` after `delay` seconds; or, for an activation curve, set
        // the descendant named `child` active or inactive.
        [Serializable]
        private class EventRule
        {
            public string parameter;
            public object value;
            public float delay;
            public string message;
            public object argument;
            public string child;
            public bool active;
        }

        private class Pending
        {
            public float remaining;
            public EventRule rule;
        }

        internal static List<Animator> all = new List<Animator>();

        private float playSpeed = 1f;
        private List<EventRule> rules = new List<EventRule>();

        [NonSerialized] private Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [NonSerialized] private Dictionary<string, int> ints = new Dictionary<string, int>();
        [NonSerialized] private List<Pending> pending = new List<Pending>();
        [NonSerialized] private float stateTime;

        public Animator()
        {
            all.Add(this);
        }

        public float speed
        {
            get { return playSpeed; }
            set { playSpeed = value; }
        }

        public void AddEvent(string parameter, object value, float delay, string message, object argument = null)
        {
            rules.Add(new EventRule { parameter = parameter, value = value, delay = delay, message = message, argument = argument });
        }

        // An activation curve: the clip switches the descendant named `child` on or off.
        public void AddActivation(string parameter, object value, float delay, string child, bool active)
        {
            rules.Add(new EventRule { parameter = parameter, value = value, delay = delay, child = child, active = active });
        }

        public void SetBool(string name, bool value)
        {
            bool before = GetBool(name);
            bools[name] = value;
            if (before != value)
                Fire(name, value);
        }

        public bool GetBool(string name)
        {
            bool v;
            return bools.TryGetValue(name, out v) && v;
        }

        public void SetTrigger(string name)
        {
            bools[name] = true;
            Fire(name, true);
        }

        public void ResetTrigger(string name)
        {
            bools[name] = false;
        }

        public void SetInteger(string name, int value)
        {
            int before = GetInteger(name);
            ints[name] = value;
            if (before != value)
                Fire(name, value);
        }

        public int GetInteger(string name)
        {
            int v;
            return ints.TryGetValue(name, out v) ? v : 0;
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            stateTime = float.IsInfinity(normalizedTime) || float.IsNaN(normalizedTime) ? 0f : normalizedTime;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(stateTime);
        }

        // Events are only scheduled while the animator can play (enabled, on an active scene object).
        private void Fire(string parameter, object value)
        {
            if (!enabled || destroyed || go == null || !go.IsLive)
                return;
            // the clip of the parameter's old value is left, so its events no longer come
            pending.RemoveAll(p => p.rule.parameter == parameter && !Equals(p.rule.value, value));
            foreach (EventRule r in rules)
            {
                if (r.parameter == parameter && Equals(r.value, value))
                    pending.Add(new Pending { remaining = r.delay, rule = r });
            }
        }

        internal override void EngineEnable()
        {
            stateTime = 0f;
            foreach (EventRule r in rules)
            {
                if (r.parameter == null)
                    pending.Add(new Pending { remaining = r.delay, rule = r });
            }
        }

        private void Run(EventRule r)
        {
            if (r.child == null)
            {
                go.SendMessage(r.message, r.argument);
                return;
            }
            foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
            {
                if (t.name == r.child)
                {
                    t.gameObject.SetActive(r.active);
                    break;
                }
            }
        }

        internal override void EngineDisable()
        {
            pending.Clear();
        }

        // The frame's animation phase: advance the clock and send the events that are due.
        internal void Advance()
        {
            if (!enabledState || destroyed || !go.IsLive)
                return;
            float step = Time.deltaTime * playSpeed;
            stateTime += step;
            Pending[] waiting = pending.ToArray();
            foreach (Pending p in waiting)
                p.remaining -= step;
            foreach (Pending p in waiting)
            {
                if (!enabledState || destroyed)
                    break;
                if (p.remaining <= 1e-6f && pending.Remove(p))
                    Run(p.rule);
            }
        }
    }
}
