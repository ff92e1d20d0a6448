using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Single reusable notification line. The panel is shown whenever the text is non-empty.
/// </summary>
public class RNotification : MonoBehaviour {
    public RFadeCanvas FadeCanvas;
    public Text Notification;
    public float NotifyTime = 2f;

    // Use this for initialization
    void Start () {
        Notification.text = string.Empty;
	}
	
	// Update is called once per frame
	void Update () {
        if (Notification.text == string.Empty)
        {
            FadeCanvas.Fade = true;
        }
        else
        {
            FadeCanvas.Fade = false;
        }

    }

    public void SendNotification(string notification)
    {
        Notification.text = notification;
        // Each call restarts the timer, so a newer message is shown for its full NotifyTime.
        StopAllCoroutines();
        StartCoroutine(NotifyReset());
    }
    
    IEnumerator NotifyReset()
    {
        yield return new WaitForSeconds(NotifyTime);
        Notification.text = string.Empty;
    }
}
