// Stand-in for the CnControls virtual joystick: its axes are the host's input axes.
using UnityEngine;

namespace CnControls
{
    public static class CnInputManager
    {
        public static float GetAxis(string axisName) => Input.GetAxis(axisName);
    }
}
