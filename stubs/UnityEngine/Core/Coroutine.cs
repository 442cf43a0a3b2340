// Stand-in for UnityEngine's Coroutine and the yield instructions the game uses (Unity is not available here).
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction { }

    /// <summary>Resumes the coroutine once this many seconds of game time have passed.</summary>
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;
        public WaitForSeconds(float seconds) { _seconds = seconds; }
    }

    /// <summary>Resumes the coroutine at the end of the frame, after LateUpdate.</summary>
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal enum Wait { NextFrame, Seconds, EndOfFrame, Other }

        internal readonly MonoBehaviour _owner;
        internal readonly IEnumerator _routine;
        internal bool _done;
        internal Wait _wait;
        internal int _yieldFrame;
        internal double _resumeAt;
        internal Coroutine _other;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            _owner = owner;
            _routine = routine;
        }

        /// <summary>True when the frame driver should resume it in the pass after Update.</summary>
        internal bool DueAfterUpdate()
        {
            if (_done || _yieldFrame >= Engine.FrameCount) return false;
            switch (_wait)
            {
                case Wait.NextFrame: return true;
                case Wait.Seconds: return Engine.Time >= _resumeAt;
                case Wait.Other: return _other._done;
                default: return false;
            }
        }
    }
}
