using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Phone colour swatch. Pressing it takes the phone frame colour; releasing it restores the image's
/// own colour.
/// </summary>
public class RMainColour : MonoBehaviour {

    Image ThisImage;
    public RPhone phone;
    Color defaultColour;

    // Use this for initialization
    void Start () {
        ThisImage = GetComponent<Image>();
        // The colour is captured in Start, so any change made before Start becomes the colour
        // restored on release.
        defaultColour = ThisImage.color;
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void OnMouseDown()
    {
        phone.MainColourPick(ThisImage);
    }

    public void OnMouseUp()
    {
        ThisImage.color = defaultColour;
    }
}
