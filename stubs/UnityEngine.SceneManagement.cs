// Stand-in for Unity's scene management: a scene load asked for now happens at the end of the frame.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement;

public static class SceneManager
{
    // The host's builder for each scene's objects, and the scene loaded last.
    public static readonly Dictionary<string, Action> Builders = new Dictionary<string, Action>();
    public static string ActiveScene;
    internal static string requested;

    public static void LoadScene(string sceneName) => requested = sceneName;
}
