/*
 * Drives the main menu. At Start it lights one random background and one random message, records
 * the native resolution, and loads the first PNG in the persistent data folder as the profile
 * picture. The other public methods are button handlers for clearing prefs, cycling shadows,
 * scaling the resolution and quitting.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using UnityEngine.EventSystems;

public class RMenuSettings : MonoBehaviour {

    [Header("Profile Picture")]
    public string[] path;
    public Image Pic;
    [Header("Random Background")]
    public RFadeCanvas[] BackGrounds;
    public RFadeCanvas[] Messages;
    [Header("Shadows Toggle")]
    public float ShadowClick = 0;
    public Text ShadowStatus;
    [Header("Resolution Toggle")]
    public int resH;
    public int resW;

    string PathKey = "path";

    // Use this for initialization
    void Start () {
        resH = Screen.currentResolution.height;
        resW = Screen.currentResolution.width;

        // Random.Range with ints excludes the upper bound, so any chosen index is valid; an empty
        // array would throw here.
        BackGrounds[Random.Range(0, BackGrounds.Length)].Fade = false;
        Messages[Random.Range(0, Messages.Length)].Fade = false;

        // Only path[0] of these files is used as the picture.
        path = Directory.GetFiles(Application.persistentDataPath + "/", "*.png");

        ChooseProfile();
    }
	
	// Update is called once per frame
	void Update () {
		
	}
    public void ChooseProfile()
    {
        if (path == null || path.Length == 0)
        {
            return;
        }
        string picpath = path[0];
        Texture2D currentProfile = GetPic(picpath);
        if (currentProfile == null)
        {
            return;
        }
        Sprite currentSprite = Sprite.Create(currentProfile, new Rect(0, 0, currentProfile.width, currentProfile.height), new Vector2(0.5f, 0.5f));

        Pic.sprite = currentSprite;
    }

    Texture2D GetPic(string filepath)
    {
        Texture2D tex = null;
        if (File.Exists(filepath))
        {
            var bytes = File.ReadAllBytes(filepath);
            // LoadImage replaces the 2x2 size with the decoded image's dimensions.
            tex = new Texture2D(2, 2, TextureFormat.RGB24, false);
            tex.LoadImage(bytes);
        }

        return tex;
    }

    public void DeleteAllSave()
    {
        // This also clears "First", so the tutorial and a random phone colour come back on the
        // next load.
        PlayerPrefs.DeleteAll();
    }

    public void ShadowToggle()
    {
        ShadowClick += 1;

        // Reached only if ShadowClick was negative before the click; normal presses go 0 to 1
        // (distance 20), then 1 to 2, which resets to 0 with shadows off.
        if (ShadowClick <= 0)
        {
            ShadowClick = 0;
            QualitySettings.shadowDistance = 0f;
            ShadowStatus.text = "Shadows Disabled";
        }
        if (ShadowClick == 1)
        {
            QualitySettings.shadowDistance = 20f;
            ShadowStatus.text = "Shadows Enabled";
        }
        if (ShadowClick >= 2)
        {
            ShadowClick = 0;
            QualitySettings.shadowDistance = 0f;
            ShadowStatus.text = "Shadows Disabled";
        }
    }

    public void ToggleResolution(int ResolutionPercent)
    {
        // Integer maths: 1920x1080 at 50 gives 960x540, always fullscreen.
        Screen.SetResolution(resW * ResolutionPercent / 100, resH * ResolutionPercent / 100, true);
    }

    public void Quit()
    {
        Application.Quit();
    }
}
