/*
 * Keeps Triggered true while a collider with the chosen tag is inside this trigger, and shows an
 * optional button on entry and hides it on exit.
 */
using UnityEngine;

public class RTriggerCheck : MonoBehaviour {
    public bool Triggered;

    [Header("Use Buttons")]
    public bool UseButton;
    public RFadeCanvas Button;
    public string Tag = "Untagged";

    private void OnTriggerEnter(Collider col)
    {
        if (col.CompareTag(Tag))
        {
            Triggered = true;
            if (UseButton)
            {
                Button.Fade = false;
            }
        }
    }
    private void OnTriggerExit(Collider col)
    {

         if (col.CompareTag(Tag))
        {
            // This is a single flag, so the exit of any matching collider clears it.
            Triggered = false;
            if (UseButton)
            {
                Button.Fade = true;
            }
        }
        
    }
}
