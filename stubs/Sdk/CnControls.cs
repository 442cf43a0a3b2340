// Stand-in for CN Controls (CnControls): the on-screen joystick and the input manager that reads
// its axes. The host moves the joystick with SimpleJoystick.Hold(x, y) and lets go with Release();
// CnInputManager.GetAxis gives what a held joystick holds on that axis, 0 otherwise.
// Host.Reset() clears every axis.
using System.Collections.Generic;
using UnityEngine;

namespace CnControls
{
    public static class CnInputManager
    {
        private static readonly Dictionary<string, float> _axes = new Dictionary<string, float>();

        static CnInputManager()
        {
            Host.OnReset += () => _axes.Clear();
        }

        public static float GetAxis(string axisName)
        {
            return axisName != null && _axes.TryGetValue(axisName, out float v) ? v : 0f;
        }

        internal static void SetAxis(string axisName, float value)
        {
            if (axisName == null) return;
            if (value == 0f) _axes.Remove(axisName);
            else _axes[axisName] = value;
        }
    }

    public class SimpleJoystick : MonoBehaviour
    {
        public string HorizontalAxisName = "Horizontal";
        public string VerticalAxisName = "Vertical";
        public bool HideOnRelease;

        // Host: hold the stick at (x, y), each clamped to -1..1.
        public void Hold(float x, float y)
        {
            CnInputManager.SetAxis(HorizontalAxisName, Mathf.Clamp(x, -1f, 1f));
            CnInputManager.SetAxis(VerticalAxisName, Mathf.Clamp(y, -1f, 1f));
        }

        // Host: let go of the stick.
        public void Release()
        {
            Hold(0f, 0f);
        }

        void OnDisable()
        {
            Release();
        }
    }
}
