// The host: builds the scenes that the Unity editor would hold, steps frames, feeds input and prints what the game's scripts did.
using UnityEngine;

public static class Program
{
    public static void RegisterLevels()
    {
        Application.RegisterLevel(0, "DemoWorld", WorldScene.Build);
        Application.RegisterLevel(1, "MainMenu", MenuScene.Build);
        Application.RegisterLevel(2, "AgentEscape", GameplayScene.Build);
        Application.RegisterLevel(3, "LoadingScene", () => Make("SwitchScreen").AddComponent<SwitchScreenScript>());
    }

    public static void Steps(int count, float deltaTime = 0.02f)
    {
        for (int i = 0; i < count; i++) Engine.Step(deltaTime);
    }

    // An empty object at a local position under parent, as the editor's scene holds it.
    public static GameObject Make(string name, Vector3 at = default, Transform parent = null)
    {
        var g = new GameObject(name);
        g.transform.SetParent(parent, false);
        g.transform.localPosition = at;
        return g;
    }

    // A placeholder for missing art: a flat grid of cells x cells quads, size wide, centred on the origin, facing up.
    public static Mesh Plane(float size, int cells)
    {
        var vertices = new Vector3[(cells + 1) * (cells + 1)];
        var triangles = new int[cells * cells * 6];
        for (int z = 0, i = 0; z <= cells; z++)
            for (int x = 0; x <= cells; x++, i++)
                vertices[i] = new Vector3((x / (float)cells - 0.5f) * size, 0f, (z / (float)cells - 0.5f) * size);
        for (int z = 0, t = 0; z < cells; z++)
            for (int x = 0; x < cells; x++, t += 6)
            {
                int v = z * (cells + 1) + x;
                triangles[t] = v;
                triangles[t + 1] = triangles[t + 4] = v + cells + 1;
                triangles[t + 2] = triangles[t + 3] = v + 1;
                triangles[t + 5] = v + cells + 2;
            }
        return new Mesh { name = "Plane", vertices = vertices, triangles = triangles };
    }

    public static void Main()
    {
        RegisterLevels();
        WorldScene.Run();
        WarriorScene.Run();
        MenuScene.Run();
        GameplayScene.Run();
    }
}
