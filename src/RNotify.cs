/*
 * Shows a notification panel as soon as it starts, optionally rotated 180 degrees. After
 * TimeToDestroy seconds it fades the panel out and destroys the object once alpha reaches 0. It
 * needs an RFadeCanvas and a CanvasGroup on the same object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RNotify : MonoBehaviour {
    RFadeCanvas ThisFade;
    CanvasGroup ThisGroup;
    public float TimeToDestroy;
    public string Notification;
    public Text text;
    public bool AllowToDestroy;
    public bool Turn180;
	// Use this for initialization
	void Start () {
        ThisFade = GetComponent<RFadeCanvas>();
        ThisGroup = GetComponent<CanvasGroup>();

        ThisFade.Fade = false;

        if (Turn180)
        {
            transform.localRotation = Quaternion.Euler(0, 0, 180);
        }

        StartCoroutine(StartNotify());
	}
	
	// Update is called once per frame
	void Update () {
		// MoveTowards lands exactly on 0, so the equality fires; AllowToDestroy stops a group that
		// starts transparent from being destroyed early.
		if (AllowToDestroy && ThisGroup.alpha == 0)
        {
            Destroy(gameObject);
        }
	}

    public void SendNotification(string notification)
    {
        Notification = notification;
        text.text = Notification;
    }
    IEnumerator StartNotify()
    {
        yield return new WaitForSeconds(TimeToDestroy);
        ThisFade.Fade = true;
        AllowToDestroy = true;
    }
}
