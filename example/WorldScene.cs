using UnityEngine;

// Level 0: the third-person demo world of part 001.
public static class WorldScene
{
    public static void Build()
    {
        var camera = new GameObject("Main Camera") { tag = "MainCamera" };
        camera.AddComponent<Camera>();
        WarriorScene.Build(camera.transform);
    }

    public static void Run()
    {
        Application.LoadLevel(0);
        Program.Steps(10);
        System.Console.WriteLine("World: camera at " + Camera.main.transform.position);
    }
}
