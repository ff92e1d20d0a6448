using UnityEngine;

/// <summary>
/// Ground check. Detected is true while a collider is inside the trigger.
/// </summary>
public class TriggerCheck : MonoBehaviour {
    public bool Detected;

    private void OnTriggerEnter(Collider col)
    {
        Detected = true;
    }
    private void OnTriggerExit(Collider col)
    {
        Detected = false;
    }
}
