// Stand-in for UnityEngine's MonoBehaviour: the base of the game's scripts (Unity is not available here).
// Message methods (Awake, Start, Update, ...) are found by name, as Unity does.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool _onEnabled;   // OnEnable has been called and OnDisable not since
        internal bool _started;

        internal override void RefreshState()
        {
            if (_destroyed || _gameObject == null) return;
            bool active = _gameObject.activeInHierarchy;
            if (active && !_awoken)
            {
                _awoken = true;
                Messages.Send(this, "Awake");
                if (_destroyed) return;
                active = _gameObject.activeInHierarchy;
            }
            bool on = active && enabled;
            if (on && !_onEnabled)
            {
                _onEnabled = true;
                Messages.Send(this, "OnEnable");
            }
            else if (!on && _onEnabled)
            {
                _onEnabled = false;
                Messages.Send(this, "OnDisable");
            }
            if (!_gameObject.activeInHierarchy) Engine.StopCoroutines(this);
        }

        /// <summary>Calls the named method of this script after the given seconds (even while inactive; not once destroyed).</summary>
        public void Invoke(string methodName, float time) => Engine.AddInvoke(this, methodName, time);

        public void CancelInvoke(string methodName) => Engine.CancelInvokes(this, methodName);

        /// <summary>Runs the routine up to its first yield now, then resumes it from the frame driver.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // A null routine gives null here; Unity throws a NullReferenceException instead.
            if (routine == null) return null;
            if (!_gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{name}' is inactive!");
                return null;
            }
            var co = new Coroutine(this, routine);
            Engine.Coroutines.Add(co);
            Engine.Step(co);
            return co;
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null) routine._done = true;
        }
    }
}
