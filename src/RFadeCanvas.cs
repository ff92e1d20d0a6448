/*
 * Fades a CanvasGroup each frame toward 0 when Fade is true, or toward FadeAmount otherwise,
 * moving alpha by Timer per second; only a shown group takes input.
 */
using UnityEngine;
using UnityEngine.UI;

public class RFadeCanvas : MonoBehaviour {

    CanvasGroup FadeCanvas;
    public bool Fade = true;
    public float FadeAmount = 1f;
    public float Timer = 3f;

	// Use this for initialization
	void Start () {
        FadeCanvas = GetComponent<CanvasGroup>();
	}
	
	// Update is called once per frame
	void Update () {
        if (Fade)
        {
            // With Timer 3, a full fade from 1 to 0 takes about a third of a second.
            FadeCanvas.alpha = Mathf.MoveTowards(FadeCanvas.alpha, 0f, Timer * Time.deltaTime);
            FadeCanvas.interactable = false;
            FadeCanvas.blocksRaycasts = false;
        }
        else
        {
            FadeCanvas.alpha = Mathf.MoveTowards(FadeCanvas.alpha, FadeAmount, Timer * Time.deltaTime);
            FadeCanvas.interactable = true;
            FadeCanvas.blocksRaycasts = true;
        }
	}

    public void FadeBool(bool Start)
    {
        Fade = Start;
    }
}
