using System;
using System.Collections.Generic;
using UnityEngine;

// The generic pieces the test scenes are laid out and played with: objects and children, trigger
// boxes, prefabs, characters' bodies, the globals and the main camera, key and pad presses, frames
// until a condition holds; and the stand-ins for the engine assets a test plays (Transitions, Clip).
public static class SceneParts
{
    // The behaviours attached to a state of an animator controller.
    public static void State(Animator animator, string name, params StateMachineBehaviour[] behaviours)
    {
        foreach (StateMachineBehaviour behaviour in behaviours) animator.AddStateBehaviour(name, behaviour);
    }
}

// The part of an animator controller (an engine asset) that a test plays: the game's behaviours
// attached to states, and transitions on the parameters the code sets, taken at each frame's start.
public sealed class Transitions
{
    readonly Animator animator;
    readonly List<(string from, string to, Func<Animator, bool> when)> rules = new List<(string, string, Func<Animator, bool>)>();

    public Transitions(Animator animator, string entry)
    {
        this.animator = animator;
        animator.Play(entry);
        EngineHost.BeforeUpdate += Step;
    }

    public Transitions State(string name, params StateMachineBehaviour[] behaviours)
    {
        SceneParts.State(animator, name, behaviours);
        return this;
    }

    // from null: from any state but to. The first rule that holds is taken.
    public Transitions On(string from, string to, Func<Animator, bool> when)
    {
        rules.Add((from, to, when));
        return this;
    }

    // Taken before the rules given so far.
    public Transitions OnFirst(string from, string to, Func<Animator, bool> when)
    {
        rules.Insert(0, (from, to, when));
        return this;
    }

    public static float Time(Animator animator) => animator.GetCurrentAnimatorStateInfo(0).normalizedTime;

    public static bool In(Animator animator, string state) => animator.GetCurrentAnimatorStateInfo(0).IsName(state);

    void Step()
    {
        if (!animator) return;
        AnimatorStateInfo state = animator.GetCurrentAnimatorStateInfo(0);
        foreach ((string from, string to, Func<Animator, bool> when) in rules)
            if ((from == null ? !state.IsName(to) : state.IsName(from)) && when(animator))
            {
                animator.Play(to, 0, 0f);
                return;
            }
    }
}

// What an animation clip keys while its state plays (clips are assets): actions on entering the
// state, on leaving it, and at each of its updates.
public sealed class Clip : StateMachineBehaviour
{
    readonly Action<Animator> enter, exit, update;

    public Clip(Action<Animator> enter, Action<Animator> exit = null, Action<Animator> update = null)
    {
        this.enter = enter;
        this.exit = exit;
        this.update = update;
    }

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) => enter?.Invoke(animator);
    public override void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) => update?.Invoke(animator);
    public override void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) => exit?.Invoke(animator);
}
