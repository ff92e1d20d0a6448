// Replacement for the CnControls touch-input asset, written from the scripts' calls: input reads
// hand on to the engine stand-in's Input, so the host's input reaches the scripts.
using UnityEngine;

namespace CnControls
{
    public static class CnInputManager
    {
        public static float GetAxis(string axisName) => Input.GetAxis(axisName);

        public static bool GetButton(string buttonName) => Input.GetButton(buttonName);
    }

    // The on-screen D-pad; the scripts only switch it on and off.
    public class DpadInputHelper : MonoBehaviour
    {
    }
}
