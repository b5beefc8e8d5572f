// Plain stand-in for Unity's Animator: placeholder states given by the scene (trigger name, length, timed events, StateMachineBehaviours).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo { }

    public abstract class StateMachineBehaviour
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    /// <summary>A placeholder clip: Length 0 holds; events call methods by name on the object's scripts.</summary>
    public class AnimatorState
    {
        public string Name;
        public float Length;
        public List<(float time, string method)> Events = new List<(float time, string method)>();
        public List<StateMachineBehaviour> Behaviours = new List<StateMachineBehaviour>();
    }

    public class Animator : Behaviour
    {
        List<AnimatorState> states = new List<AnimatorState>();
        // Per-animator runtime state in plain values (Instantiate copies fields); pending triggers are never changed in place.
        int current = -1;
        float time;
        string[] triggers = new string[0];

        /// <summary>The first state added is the default one, entered on the first frame.</summary>
        public void AddState(AnimatorState state) => states.Add(state);
        public string CurrentStateName => current < 0 ? null : states[current].Name;

        // Triggers are taken at the animator's update in the frame; a name with no state does nothing.
        public void SetTrigger(string name)
        {
            if (states.Exists(s => s.Name == name) && Array.IndexOf(triggers, name) < 0) triggers = [.. triggers, name];
        }

        public void ResetTrigger(string name) => triggers = Array.FindAll(triggers, t => t != name);

        protected internal override void EngineTick(float dt, float unscaledDt)
        {
            if (states.Count == 0) return;
            if (current < 0) Enter(0);
            string[] taken = triggers;
            triggers = new string[0];
            foreach (string name in taken) Go(states.FindIndex(s => s.Name == name));
            AnimatorState state = states[current];
            float from = time;
            time += dt;
            bool ended = state.Length > 0 && time >= state.Length;
            foreach (var e in state.Events)
                if (e.time >= from && (e.time < time || ended && e.time <= state.Length)) Engine.Invoke(gameObject, e.method);
            if (ended) Go(0);
        }

        void Go(int index)
        {
            foreach (StateMachineBehaviour b in states[current].Behaviours) Safe(() => b.OnStateExit(this, default, 0));
            Enter(index);
        }

        void Enter(int index)
        {
            current = index;
            time = 0f;
            foreach (StateMachineBehaviour b in states[index].Behaviours) Safe(() => b.OnStateEnter(this, default, 0));
        }

        static void Safe(Action a)
        {
            try { a(); }
            catch (Exception e) { Engine.Report(e); }
        }
    }
}
