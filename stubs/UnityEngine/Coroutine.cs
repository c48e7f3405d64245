// Stand-in for the Unity engine: coroutines and what they yield, stepped once a frame on the
// simulated clock of EngineHost.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    /// <summary>
    /// WaitUntil and WaitWhile derive from nothing here and are recognised only by their type,
    /// unlike Unity, where they are CustomYieldInstruction subclasses and so also IEnumerator
    /// objects.
    /// </summary>
    public sealed class WaitUntil
    {
        internal readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
    }

    public sealed class WaitWhile
    {
        internal readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        object waitingFor;
        double resumeAt;
        int resumeFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                done = true;
            }
        }

        internal bool Ready()
        {
            switch (waitingFor)
            {
                case WaitForEndOfFrame _: return EngineHost.endOfFrame && EngineHost.frameCount >= resumeFrame;
                case WaitForSeconds _: return !EngineHost.endOfFrame && EngineHost.time + 1e-6 >= resumeAt;
                case WaitUntil w: return !EngineHost.endOfFrame && EngineHost.frameCount >= resumeFrame && w.predicate();
                case WaitWhile w: return !EngineHost.endOfFrame && EngineHost.frameCount >= resumeFrame && !w.predicate();
                case Coroutine c: return !EngineHost.endOfFrame && c.done;
                case WWW www: return !EngineHost.endOfFrame && www.isDone;
                default: return !EngineHost.endOfFrame && EngineHost.frameCount >= resumeFrame;
            }
        }

        internal void Advance()
        {
            while (!done && !owner.destroyed)
            {
                IEnumerator top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    done = true;
                    return;
                }
                if (!moved)
                {
                    stack.Pop();
                    if (stack.Count == 0) done = true;
                    continue;
                }
                object y = top.Current;
                if (y is IEnumerator nested)
                {
                    stack.Push(nested);
                    continue;
                }
                waitingFor = y;
                resumeFrame = EngineHost.frameCount + (y is WaitForEndOfFrame ? (EngineHost.endOfFrame ? 1 : 0) : 1);
                if (y is WaitForSeconds s) resumeAt = EngineHost.time + s.seconds;
                return;
            }
        }
    }
}
