/*
 * Chooses the first scene from a float saved in PlayerPrefs under "First". Zero or less, which
 * includes a missing key, marks a first start, so Load goes to CharacterCreation; otherwise it
 * goes to Menu.
 */
using UnityEngine;

public class RCheck : MonoBehaviour
{
    [Header("First Start")]
    string FKey = "First";
    public string CharacterCreation = "Character Creation";
    public string Menu = "Menu";
    private float FFloat;
    public bool FirstStart;
    public FadeToScene SceneChange;

    // Start is called before the first frame update
    void Start()
    {
        FFloat = PlayerPrefs.GetFloat(FKey);
        if (FFloat <= 0)
        {
            FirstStart = true;
        }
        else
        {
            FirstStart = false;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void Load()
    {
        if (FirstStart == true)
        {
            SceneChange.ChangeToScene(CharacterCreation);
        }
        else
        {
            SceneChange.ChangeToScene(Menu);
        }
    }
}
