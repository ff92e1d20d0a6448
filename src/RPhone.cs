/*
 * Controls the in-game phone: its frame colour, picked at random on a first run or loaded from
 * PlayerPrefs, and a smooth raise and lower through an animator layer weight. Every frame Update
 * reads the Phone flag, plays In or Out, swaps the on/off buttons, and moves PhoneWeight, which
 * also decides when the phone model appears. The frame colour is copied each frame onto a shared
 * material, and onto menu images on request.
 */
using UnityEngine;
using UnityEngine.UI;

public class RPhone : MonoBehaviour {

    [Header("Random Colour")]
    public Image OuterFrameImage;
    public Image HeaderImage;
    public Color[] MainColour;
    public bool UseSaveColour;
    public Material ModelColor;
    public int PhoneColourKey;
    [Header("Default Colours")]
    public Button[] Buttons;
    [Header("Phone Options")]
    public bool Phone = false;
    public RCheats cheats;
    public Animator PhoneAnimations;
    public GameObject PhoneObject;
    public float WeightAmount = 0.8f;
    public float PhoneTakeSmooth = 1f;
    public float Pclk;
    [Header("Buttons")]
    public GameObject OnButon;
    public GameObject OffButton;
    [Header("Player Animations")]
    public float PhoneWeight = 0f;
    public int PhoneAnimOrder;
    public Animator _anim;

    string PhoneColour = "phonecolour";
    string FKey = "First";
    // Use this for initialization
    void Start () {
        _anim = GetComponent<Animator>();
        PhoneColour = "phonecolour";
        // The saved index is used directly below, so it must stay within MainColour's length.
        PhoneColourKey = PlayerPrefs.GetInt(PhoneColour);

        if (PlayerPrefs.GetFloat(FKey) <= 1)
        {
            RandomPhoneColour();
        }
        else
        {
            OuterFrameImage.color = MainColour[PhoneColourKey];
            HeaderImage.color = OuterFrameImage.color;
        }
    }
	
	// Update is called once per frame
	void Update () {
        if (Phone)
        {
            // Example: with PhoneTakeSmooth 1 the weight passes 0.3 after 0.3 s, showing the
            // model, and stops at WeightAmount 0.8 after 0.8 s.
            PhoneWeight += PhoneTakeSmooth * Time.deltaTime;

            PhoneAnimations.Play("In");
            OnButon.SetActive(false);
            OffButton.SetActive(true);
        }
        else
        {
            PhoneWeight -= PhoneTakeSmooth * Time.deltaTime;

            // Runs every frame while the phone is down, closing any cheat screens.
            cheats.ExitAll();
            PhoneAnimations.Play("Out");
            OnButon.SetActive(true);
            OffButton.SetActive(false);
        }

        PhoneWeight = Mathf.Clamp(PhoneWeight, 0f, WeightAmount);

        if (PhoneWeight >= 0.3f)
        {
            PhoneObject.SetActive(true);
        }
        else
        {
            PhoneObject.SetActive(false);
        }

        _anim.SetLayerWeight(PhoneAnimOrder, PhoneWeight);
        ModelColor.color = OuterFrameImage.color;
    }

    public void MainColourPick(Image image)
    {
        image.color = OuterFrameImage.color;

    }

    public void RandomPhoneColour()
    {
        PhoneColourKey = Random.Range(0, MainColour.Length);
        OuterFrameImage.color = MainColour[PhoneColourKey];
        HeaderImage.color = OuterFrameImage.color;

        // Storing 2 marks the first run as done, so the next Start loads the saved index instead
        // of picking at random.
        PlayerPrefs.SetFloat(FKey, 2);
        PlayerPrefs.SetInt(PhoneColour, PhoneColourKey);
    }

    public void ClickAnimation()
    {
        _anim.SetTrigger("Click");
    }

    public void TakePhone(bool phone)
    {
        Phone = phone;
    }
}
