/*
 * Chooses the character's skin and face. Start restores both saved indices, shows only the chosen
 * skin object and puts the chosen face texture on a shared material. The next and previous methods
 * step and wrap the index, save it, and set "First" to 1, so RPhone picks a new random colour on
 * its next Start. The class also sets Time.timeScale: to 1 at Start, and through TimeScale and
 * DelayPause.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class RSkinSelector : MonoBehaviour {

    public GameObject[] Skins;
    public int CurrentLength;

    [Space]
    public Material Face;
    public Texture[] Faces;
    public int FaceLength;

    string SkinKey = "skin";
    string FaceKey = "face";
    string FKey = "First";
    // Use this for initialization
    void Start () {
        SkinKey = "skin";
        FaceKey = "face";
        // An unset key reads as 0, so index 0 shows only on a first load; the step methods never
        // return to it.
        CurrentLength = PlayerPrefs.GetInt(SkinKey);
        FaceLength = PlayerPrefs.GetInt(FaceKey);
        DisableAllSkins();
        Skins[CurrentLength].SetActive(true);
        Face.mainTexture = Faces[FaceLength];
        Time.timeScale = 1f;
    }
	
	// Update is called once per frame
	void Update () {
		
	}

    public void ChangeNextSkin()
    {
        PlayerPrefs.SetFloat(FKey, 1f);

        CurrentLength++;
        // Wraps past the end to 1, not 0. Example: with 5 skins, 4 goes to 1.
        if (CurrentLength >= Skins.Length)
        {
            CurrentLength = 1;
        }
        DisableAllSkins();
        Skins[CurrentLength].SetActive(true);
        PlayerPrefs.SetInt(SkinKey, CurrentLength);
    }

    public void ChangePreviousSkin()
    {
        PlayerPrefs.SetFloat(FKey, 1f);

        CurrentLength--;
        // Stepping back below 1 wraps to the last entry. Example: with 5 skins, going back from
        // 1 lands on 4.
        if (CurrentLength < 1)
        {
            CurrentLength = Skins.Length - 1;
        }
        DisableAllSkins();
        Skins[CurrentLength].SetActive(true);
        PlayerPrefs.SetInt(SkinKey, CurrentLength);
    }

    public void DisableAllSkins()
    {
        for (int i = 0; i < Skins.Length; i++)
        {
            Skins[i].SetActive(false);
        }
    }

    public void ChangeNextFace()
    {
        PlayerPrefs.SetFloat(FKey, 1f);

        FaceLength++;
        if (FaceLength >= Faces.Length)
        {
            FaceLength = 1;
        }

        Face.mainTexture = Faces[FaceLength];
        PlayerPrefs.SetInt(FaceKey, FaceLength);
    }
    public void ChangePreviousFace()
    {
        PlayerPrefs.SetFloat(FKey, 1f);

        FaceLength--;

        // Same wrap as the skins: stepping back from 1 goes to the last face.
        if (FaceLength < 1)
        {
            FaceLength = Faces.Length - 1;
        }

        Face.mainTexture = Faces[FaceLength];
        PlayerPrefs.SetInt(FaceKey, FaceLength);
    }

    public void TimeScale(float Speed)
    {
        Time.timeScale = Speed;
    }

    public void DelayPause(float Time)
    {
        StartCoroutine(DelayedSlowDown(Time));
    }

    IEnumerator DelayedSlowDown(float Times)
    {
        yield return new WaitForSeconds(Times);
        // WaitForSeconds counts scaled time, so a zero timeScale holds this back until the scale
        // changes.
        Time.timeScale = 0.1f;
    }
}
