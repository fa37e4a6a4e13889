// A stand-in for Unity's scene loading: the start registers each scene's builder.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement;

public struct Scene
{
    public int buildIndex;
}

public static class SceneManager
{
    public static readonly List<Action> scenes = new();
    static int active;

    public static Scene GetActiveScene() => new() { buildIndex = active };

    public static void LoadScene(int buildIndex)
    {
        Engine.objects.Clear();
        Engine.pending.Clear();
        active = buildIndex;
        scenes[buildIndex]();
    }
}
