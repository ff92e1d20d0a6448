using UnityEngine;

/// <summary>
/// Weapon-wheel blur on the Blur_Focus filter of this camera. On eases the blur up to MaxBlur,
/// off eases it back to 0; the filter is switched off once fully eased out.
/// </summary>
public class RBlurSmooth : MonoBehaviour {

    CameraFilterPack_Blur_Focus Blur;
    public bool On;
    public float MaxBlur = 1f;
    /// <summary>
    /// Blur change per second, as RFadeCanvas.Timer is for alpha.
    /// </summary>
    public float Timer = 3f;

    // Use this for initialization
    void Start () {
        Blur = GetComponent<CameraFilterPack_Blur_Focus>();
    }

    // Update is called once per frame
    void Update () {
        Blur._Size = Mathf.MoveTowards(Blur._Size, On ? MaxBlur : 0f, Timer * Time.deltaTime);
        Blur.enabled = Blur._Size > 0f;
    }
}
