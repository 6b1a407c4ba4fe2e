// Stand-in for the Unity engine: the Animator as a parameter store and a state machine whose states the
// host names (controllers are assets). State changes asked by Play take effect at the frame's animator step.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        const float StateLength = 1f;   // seconds; no clip exists

        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        readonly Dictionary<string, List<StateMachineBehaviour>> stateBehaviours = new Dictionary<string, List<StateMachineBehaviour>>();
        readonly HashSet<int> knownStates = new HashSet<int>();
        string state;          // current state (entered)
        float stateTime;       // normalized time in the current state
        string nextState;      // asked by Play, entered at the next animator step
        float nextTime;

        public bool applyRootMotion { get; set; }
        public float speed { get; set; } = 1f;

        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out bool v) && v;
        public void SetInteger(string name, int value) => ints[name] = value;
        public int GetInteger(string name) => ints.TryGetValue(name, out int v) ? v : 0;
        public void SetFloat(string name, float value) => floats[name] = value;
        public float GetFloat(string name) => floats.TryGetValue(name, out float v) ? v : 0f;

        // Playing the current state again does nothing unless a normalized time is given (it restarts).
        public void Play(string stateName) => Play(stateName, -1, float.NegativeInfinity);

        public void Play(string stateName, int layer, float normalizedTime)
        {
            bool restart = !float.IsNegativeInfinity(normalizedTime);
            if (!restart && stateName == (nextState ?? state)) return;
            knownStates.Add(StringToHash(stateName));
            nextState = stateName;
            nextTime = restart ? normalizedTime : 0f;
        }

        public bool HasState(int layerIndex, int stateID) => knownStates.Contains(stateID);

        public static int StringToHash(string name)
        {
            unchecked
            {
                int h = (int)2166136261;
                foreach (char ch in name) h = (h ^ ch) * 16777619;
                return h;
            }
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) => new AnimatorStateInfo(state, stateTime, StateLength);

        // Stand-in-only: attaches a state machine behaviour of the game to a state of the (absent) controller.
        public void AddStateBehaviour(string stateName, StateMachineBehaviour behaviour)
        {
            knownStates.Add(StringToHash(stateName));
            if (!stateBehaviours.TryGetValue(stateName, out List<StateMachineBehaviour> list))
                stateBehaviours[stateName] = list = new List<StateMachineBehaviour>();
            list.Add(behaviour);
        }

        // The frame's animator step: a state asked by Play is entered (OnStateExit of the old state's
        // behaviours, then OnStateEnter of the new one's); otherwise time runs and OnStateUpdate is called.
        internal void Tick(float deltaTime)
        {
            if (nextState != null)
            {
                string old = state;
                if (old != null) Notify(old, 2);
                state = nextState;
                stateTime = nextTime;
                nextState = null;
                Notify(state, 0);
                return;
            }
            if (state == null) return;
            stateTime += deltaTime * speed / StateLength;
            Notify(state, 1);
        }

        void Notify(string stateName, int what)
        {
            if (!stateBehaviours.TryGetValue(stateName, out List<StateMachineBehaviour> list)) return;
            AnimatorStateInfo info = GetCurrentAnimatorStateInfo(0);
            foreach (StateMachineBehaviour b in list.ToArray())
            {
                try
                {
                    if (what == 0) b.OnStateEnter(this, info, 0);
                    else if (what == 1) b.OnStateUpdate(this, info, 0);
                    else b.OnStateExit(this, info, 0);
                }
                catch (System.Exception e) { EngineHost.LogException(e); }
            }
        }

        // A copy starts its state afresh: the copied state is entered at its first animator step.
        internal override void AfterClone()
        {
            if (nextState == null && state != null) { nextState = state; nextTime = 0f; }
            state = null;
        }
    }

    public struct AnimatorStateInfo
    {
        readonly string stateName;

        internal AnimatorStateInfo(string stateName, float normalizedTime, float length)
        {
            this.stateName = stateName;
            this.normalizedTime = normalizedTime;
            this.length = length;
        }

        public float length { get; }
        public float normalizedTime { get; }
        public bool IsName(string name) => stateName == name;
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }
}
