// Stand-in for Unity's Animator and StateMachineBehaviour: plain states with a length, state
// behaviours and animation events, bool parameters and triggers. Written from the calls in src/
// and the host, not from Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        public string name;
        public float length;
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    public class Animator : Behaviour
    {
        /// <summary>Host-only: one state of the controller.</summary>
        public class State
        {
            public string name;
            public float length = 1f;
            public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>();
            public List<(float time, string method)> events = new List<(float, string)>();
        }

        /// <summary>Host-only: the states; the first one plays when the object starts.</summary>
        public List<State> states = new List<State>();
        [NonSerialized] private Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [NonSerialized] private State current;
        [NonSerialized] private float stateTime;
        [NonSerialized] private bool entered;
        [NonSerialized] private bool begun;

        static Animator()
        {
            Engine.AfterUpdate += StepAll;
        }

        internal static void Init() { }

        public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
        public void SetBool(string name, bool value) { bools[name] = value; }

        public void SetTrigger(string name)
        {
            State next = states.FirstOrDefault(s => s.name == name);
            if (next == null) return;
            Exit();
            Enter(next);
        }

        /// <summary>Host-only: the playing state's name.</summary>
        public string CurrentState { get { return current?.name; } }

        AnimatorStateInfo Info(State s) { return new AnimatorStateInfo { name = s.name, length = s.length }; }

        void Enter(State s)
        {
            current = s;
            stateTime = 0;
            entered = true;
        }

        void Exit()
        {
            State s = current;
            if (s == null) return;
            current = null;
            foreach (StateMachineBehaviour b in s.behaviours) Engine.Guard(() => b.OnStateExit(this, Info(s), 0));
        }

        void Fire(float from, float to)
        {
            State s = current;
            foreach (var e in s.events.Where(e => e.time > from && e.time <= to).ToList())
                Engine.Send(gameObject, e.method);
        }

        void Advance(float dt)
        {
            if (current == null)
            {
                if (states.Count == 0) return;
                Enter(states[0]);
            }
            float before = entered ? -1 : stateTime;
            entered = false;
            stateTime += dt;
            Fire(before, Math.Min(stateTime, current.length));
            if (current != null && stateTime >= current.length)
            {
                Exit();
                if (states.Count > 0) Enter(states[0]);
            }
        }

        static void StepAll()
        {
            foreach (GameObject go in Engine.SceneObjects())
                if (go.activeInHierarchy)
                    foreach (Animator a in go.components.OfType<Animator>().Where(a => a.enabled && !a.destroyed).ToList())
                    {
                        // The first state plays from the frame after the object appears, once its scripts have started.
                        if (a.begun) a.Advance(Time.deltaTime);
                        a.begun = true;
                    }
        }
    }
}
