// Stand-in for Unity's Animator (the state set by CrossFade/Play, clip events fired by name as the state's time
// passes), AnimationClip, AnimationEvent, RuntimeAnimatorController and ParticleSystem (a playing flag).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AnimationEvent
    {
        public string functionName = "";
        public float time;
        public string stringParameter = "";
        public int intParameter;
        public float floatParameter;
        public Object objectReferenceParameter;
    }

    public class AnimationClip : Object
    {
        readonly List<AnimationEvent> evts = new List<AnimationEvent>();
        public float length { get; internal set; }
        public AnimationEvent[] events
        {
            get => evts.ToArray();
            set { evts.Clear(); if (value != null) evts.AddRange(value); }
        }
        public void AddEvent(AnimationEvent evt) { if (evt != null) evts.Add(evt); }
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips { get; internal set; } = new AnimationClip[0];
    }

    public struct AnimatorStateInfo
    {
        internal string state;
        internal float time;
        public float length { get; internal set; }
        public float normalizedTime => length > 0 ? time / length : 0;
        public bool IsName(string name) => state != null && (name == state || name == "Base Layer." + state);
    }

    public class Animator : Behaviour
    {
        internal static readonly List<Animator> all = new List<Animator>();
        public RuntimeAnimatorController runtimeAnimatorController;
        string state;
        float stateTime;
        bool entered;

        public Animator() { all.Add(this); }

        /// <summary>
        /// Switches state at once, ignoring the transition duration, layer and offset, unlike
        /// Unity, which blends between the states.
        /// </summary>
        public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity) => Play(stateName);
        /// <summary>
        /// Always restarts the state at time 0 and ignores layer and normalizedTime, which Unity
        /// uses to pick the layer and start point.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            state = stateName;
            stateTime = 0;
            entered = true;
        }

        /// <summary>
        /// The layer index is ignored here, unlike Unity.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo { state = state, time = stateTime, length = Clip()?.length ?? 0 };

        /// <summary>
        /// The clip is the controller clip named like the state, not the motion assigned to the
        /// state as in Unity.
        /// </summary>
        AnimationClip Clip() => runtimeAnimatorController?.animationClips?.FirstOrDefault(c => c != null && c.name == state);

        /// <summary>Advances every enabled animator; called once per frame.</summary>
        internal static void TickAll(float dt)
        {
            all.RemoveAll(a => a.destroyed);
            foreach (Animator a in all.ToList())
                if (a.isActiveAndEnabled && a.state != null) a.Tick(dt);
        }

        // Events of the state's clip whose time falls in this step fire once per entry into the state.
        void Tick(float dt)
        {
            float from = stateTime;
            bool first = entered;
            entered = false;
            stateTime += dt;
            AnimationClip clip = Clip();
            if (clip == null) return;
            foreach (AnimationEvent e in clip.events)
                if ((first ? e.time >= from : e.time > from) && e.time <= stateTime) Fire(e);
        }

        // Like SendMessage, with the argument the receiver's parameter asks for.
        void Fire(AnimationEvent e)
        {
            foreach (Component c in gameObject.components.ToList())
            {
                if (!(c is MonoBehaviour) || c.destroyed) continue;
                var m = Host.FindMethod(c.GetType(), e.functionName);
                // An event with no receiver is skipped silently here; Unity logs an error for it.
                if (m == null) continue;
                var ps = m.GetParameters();
                Type p = ps.Length == 0 ? null : ps[0].ParameterType;
                object arg = p == null ? null
                    : p == typeof(AnimationEvent) ? e
                    : p == typeof(string) ? e.stringParameter
                    : p == typeof(int) ? e.intParameter
                    : p == typeof(float) ? (object)e.floatParameter
                    : typeof(Object).IsAssignableFrom(p) ? e.objectReferenceParameter : null;
                Host.Call(c, e.functionName, arg, true);
            }
        }
    }

    public class ParticleSystem : Component
    {
        bool playing;
        public bool playOnAwake = true;
        public bool isPlaying => playing && gameObject.activeInHierarchy;

        public void Play() { foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) p.playing = true; }
        public void Stop() { foreach (ParticleSystem p in GetComponentsInChildren<ParticleSystem>(true)) p.playing = false; }

        internal override void Wake() { if (playOnAwake) playing = true; }
        internal override void Sleep() { playing = false; }
    }
}
