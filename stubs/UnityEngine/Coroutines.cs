// Stand-in for the Unity engine: what a coroutine can yield, and the handle StartCoroutine returns.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    // The coroutine scheduler polls keepWaiting once a frame.
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        // what the coroutine waits for
        internal int waitFrame = -1;
        internal double wake;
        internal CustomYieldInstruction waitCustom;
        internal Coroutine waitRoutine;
        internal AsyncOperation waitOp;

        internal Coroutine() { }
    }
}
