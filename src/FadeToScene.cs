using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads a scene by name. Used by RCheck to route the launch and by RPlayerDead to respawn on foot.
/// </summary>
public class FadeToScene : MonoBehaviour {

    public void ChangeToScene(string scene)
    {
        SceneManager.LoadScene(scene);
    }
}
