// The start: does the engine's part for the game's first scenes. It creates, with the engine
// stand-in, the objects the scenes hold, sets their fields as the scenes do, presses their
// buttons and steps the frame loop. No game logic of its own.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

static class Program
{
    static void Main()
    {
        Console.WriteLine("Launch, fresh save: " + Launch());

        var selector = new GameObject("Character Creation").AddComponent<RSkinSelector>();
        selector.Skins = new GameObject[4];
        for (int i = 0; i < selector.Skins.Length; i++)
        {
            selector.Skins[i] = new GameObject("Skin " + i);
        }
        selector.Face = new Material();
        selector.Faces = new Texture[3];
        for (int i = 0; i < selector.Faces.Length; i++)
        {
            selector.Faces[i] = new Texture2D(2, 2) { name = "Face " + i };
        }
        EngineLoop.Step(EngineLoop.FixedStep);
        selector.ChangeNextSkin();
        selector.ChangeNextFace();
        Console.WriteLine("Character chosen: " + Array.Find(selector.Skins, skin => skin.activeSelf).name + ", " + selector.Face.mainTexture.name);

        Console.WriteLine("Launch again: " + Launch());
    }

    // The launch scene: RCheck with its FadeToScene, started, then its button pressed.
    static string Launch()
    {
        var launch = new GameObject("Launch");
        var check = launch.AddComponent<RCheck>();
        check.SceneChange = launch.AddComponent<FadeToScene>();
        EngineLoop.Step(EngineLoop.FixedStep);
        check.Load();
        return SceneManager.GetActiveScene().name;
    }
}
