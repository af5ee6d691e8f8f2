// Stand-in for UnityEngine coroutines and yield instructions.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;
        public WaitForSeconds(float pSeconds) { _seconds = pSeconds; }
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float _seconds;
        public WaitForSecondsRealtime(float pSeconds) { _seconds = pSeconds; }
    }

    /// <summary>
    /// Yielding this only waits for the next frame's coroutine pass here, as Tick has no case for
    /// it; the engine resumes after the next FixedUpdate instead.
    /// </summary>
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour _owner;
        internal bool _done;
        internal int _frame = -1;
        private readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
        private double _until = double.MinValue;
        private bool _realtime;
        private Coroutine _waitFor;
        private AsyncOperation _waitOp;

        internal Coroutine(MonoBehaviour pOwner, IEnumerator pRoutine)
        {
            _owner = pOwner;
            _stack.Push(pRoutine);
        }

        internal bool Ready =>
            (_waitFor == null || _waitFor._done) && (_waitOp == null || _waitOp.isDone) &&
            (_realtime ? Time._unscaledTime : Time._time) >= _until - 1e-6;

        // Runs the routine to its next yield; a yielded IEnumerator runs nested at once.
        internal void Tick()
        {
            _frame = StubEngine.FrameCount;
            _waitFor = null;
            _waitOp = null;
            _until = double.MinValue;
            while (!_done)
            {
                IEnumerator top = _stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (System.Exception e)
                {
                    Debug.LogError(e);
                    _done = true;
                    return;
                }
                if (!more)
                {
                    _stack.Pop();
                    _done = _stack.Count == 0;
                    continue;
                }
                switch (top.Current)
                {
                    case IEnumerator nested: _stack.Push(nested); continue;
                    case WaitForSeconds w: _realtime = false; _until = Time._time + w._seconds; break;
                    case WaitForSecondsRealtime w: _realtime = true; _until = Time._unscaledTime + w._seconds; break;
                    case Coroutine c: _waitFor = c; break;
                    case AsyncOperation op: _waitOp = op; break;
                }
                return;
            }
        }
    }
}
