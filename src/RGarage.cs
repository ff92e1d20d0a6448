/*
 * Shows an optional greeting through RNotification one second after load, and shows the tutorial
 * while the saved "First" value is at most 1.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RGarage : MonoBehaviour {

    [Header("Start Message")]
    public RNotification Notify;
    public string Message1;
    public GameObject Tutorial;

    string FKey = "First";

    // Use this for initialization
    void Start () {
        if (!string.IsNullOrEmpty(Message1) && Notify != null)
        {
            StartCoroutine(Mes());
        }

        // A missing key reads as 0, so a fresh install shows the tutorial; RPhone stores 2 here
        // and RSkinSelector stores 1.
        if (PlayerPrefs.GetFloat(FKey) <= 1)
        {
            Tutorial.SetActive(true);
        }
        else
        {
            Tutorial.SetActive(false);
        }
    }
    IEnumerator Mes()
    {
        yield return new WaitForSeconds(1);
        Notify.SendNotification(Message1);
    }

    // Update is called once per frame
    void Update () {
		
	}
}
