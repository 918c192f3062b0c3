/*
 * Builds level 0 in code. The camera carries water fog, cursor and reset components, and a hidden
 * prefab holder supplies the water that a tiled floor copies. Sky, fog and particle effects, a
 * bone chain with an animated copy, a rock with a mesh copy and the warrior area complete the
 * scene. Run loads the level, moves the camera between dry and underwater spots, and presses
 * Escape and Backspace. After each step it prints fog, water, particle, rig and reload results.
 */
using System.Linq;
using UnityEngine;

// Level 0: the third-person demo world.
public static class WorldScene
{
    public static void Build()
    {
        var camera = Program.Make("Main Camera", new Vector3(-5f, 2f, -15f));
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        var waterFog = camera.AddComponent<CameraWaterFog>();
        waterFog.waterObjects = new GameObject[0];
        waterFog.outSideState = new CameraFogState { fogcolor = Color.white, ambientLight = Color.white, fogStartDistance = 20f, fogEndDistance = 200f };
        // Underwater fog is blue-green and ends at 15, against 200 outside. Say prints
        // RenderSettings.fogEndDistance to show which state applies.
        waterFog.underwaterState = new CameraFogState { fogcolor = new Color(0.1f, 0.3f, 0.4f), ambientLight = Color.black, fogEndDistance = 15f };
        var cursor = camera.AddComponent<HideCursor>();
        cursor.lockCursor = true;
        cursor.toggleKey = KeyCode.Escape;
        camera.AddComponent<ResetLevel>().resetKey = KeyCode.Backspace;
        var view = camera.transform;

        var prefabs = Program.Make("Prefabs");
        // The holder is inactive, so the water beneath it serves only as the template for
        // floor.waterPrefab. Run finds the copy by the name Water(Clone).
        prefabs.SetActive(false);
        var water = Surface(Program.Make("Water", default, prefabs.transform));
        water.tag = "Water";
        water.AddComponent<WaterWave>();
        water.AddComponent<WaterFlipNormals>();
        var floor = Surface(Program.Make("Floor", default, Program.Make("Ground").transform)).AddComponent<CreateFloor>();
        floor.duplicates = new Vector2(3f, 3f);
        floor.water = new[] { new Vector2(1f, 1f) };
        floor.waterPrefab = water.transform;
        // A 10-unit cube centred at (-5, -5, -5) spans 0 to -10 on each axis. Run's camera at (-5,
        // -1, -5) is inside it and at (5, 2, 0) is outside.
        Program.Make("Water Areas").AddComponent<WaterAreas>().areas = new[] { new WaterArea { bounds = new Bounds(Vector3.one * -5f, Vector3.one * 10f) } };

        Program.Make("Sun", new Vector3(100f, 200f, -50f)).AddComponent<Sun>().relativeCamera = view;
        var fog = Program.Make("Fog", view.position);
        // Three white mist particles 0, 1 and 10 units ahead of the camera, each with a lifetime
        // of 5. Run reads back the second and third ones' red and the first one's lifetime.
        fog.AddComponent<ParticleSystem>().SetParticles(Mist(view.position, 0f, 1f, 10f), 3);
        fog.AddComponent<Fog>().relativeCamera = view;
        var fireflies = Program.Make("Fireflies", new Vector3(5f, 1f, 5f));
        fireflies.AddComponent<ParticleSystem>();
        // Run prints isPlaying with the camera at (5, 2, 0), about 5.1 units from the fireflies,
        // inside the distance of 20.
        fireflies.AddComponent<DisableParticleDistance>().distance = 20f;
        Program.Make("FPS").AddComponent<GUIText>().gameObject.AddComponent<FPS>();
        var sign = Program.Make("Sign", new Vector3(-5f, 1f, -5f)).AddComponent<LabelTransform>();
        sign.relativeCamera = view;
        sign.text = "Reset: R";
        sign.offsetWorld = Vector3.up;
        sign.offsetScreen = new Vector2(-150f, 0f);
        Program.Make("Crate", new Vector3(5f, 0.5f, -5f)).AddComponent<ResetPosition>().useInitialPosition = true;

        var rig = Program.Make("Rig", new Vector3(-10f, 0f, 5f)).transform;
        Bones(rig, false);
        // The copy chain starts one unit right of the rig's root and has CopyAnimation on each of
        // its three bones. Run turns the rig's pelvis 45 degrees and reads the copy's pelvis.
        Bones(Program.Make("Copy", Vector3.right, rig).transform, true);
        var rock = Program.Make("Rock", new Vector3(8f, 0f, 8f));
        rock.AddComponent<MeshFilter>().sharedMesh = Program.Plane(2f, 1);
        // Each of the two materials gets a main texture and a _BumpMap texture before mipmap2 is
        // added to the same object.
        var materials = new[] { new Material(), new Material() };
        foreach (var material in materials)
        {
            material.mainTexture = new Texture();
            material.SetTexture("_BumpMap", new Texture());
        }
        rock.AddComponent<MeshRenderer>().sharedMaterials = materials;
        rock.AddComponent<mipmap2>();
        var rockCopy = Program.Make("Rock Copy", default, rock.transform);
        var copyMesh = Program.Plane(2f, 1);
        rockCopy.AddComponent<MeshFilter>().sharedMesh = copyMesh;
        rockCopy.AddComponent<MeshCollider>().sharedMesh = copyMesh;
        rockCopy.AddComponent<CopyMesh>().otherMesh = rock.GetComponent<MeshFilter>();

        WarriorScene.Build(camera.transform);
    }

    /// <summary>
    /// One particle per distance along world forward. For example, Mist(p, 0, 1, 10) gives
    /// particles at p, p + (0, 0, 1) and p + (0, 0, 10).
    /// </summary>
    public static ParticleSystem.Particle[] Mist(Vector3 at, params float[] distances) =>
        distances.Select(d => new ParticleSystem.Particle { position = at + Vector3.forward * d, color = Color.white, lifetime = 5f }).ToArray();

    static GameObject Surface(GameObject g)
    {
        // Plane(10, 4) has 4 by 4 cells of 2.5 units, giving 25 vertices and 32 triangles. The
        // same mesh is used for rendering and collision.
        var mesh = Program.Plane(10f, 4);
        g.AddComponent<MeshFilter>().sharedMesh = mesh;
        g.AddComponent<MeshCollider>().sharedMesh = mesh;
        return g;
    }

    static void Bones(Transform parent, bool copy)
    {
        foreach (string name in new[] { "Bip01", "Bip01 Pelvis", "Bip01 Spine" })
        {
            // Each bone is made under the previous one, 0.5 up, so the chain nests Bip01/Bip01
            // Pelvis/Bip01 Spine, the path that Run finds by name.
            parent = Program.Make(name, Vector3.up * 0.5f, parent).transform;
            if (copy) parent.gameObject.AddComponent<CopyAnimation>();
        }
    }

    static void Press(KeyCode key)
    {
        Input.SetKey(key, true);
        // The key is down for one frame and up for the next, so scripts see a single press
        // followed by its release.
        Program.Steps(1);
        Input.SetKey(key, false);
        Program.Steps(1);
    }

    static void Say(string text) => System.Console.WriteLine($"{text}: fog {RenderSettings.fogEndDistance}, cursor {Screen.showCursor}");

    public static void Run()
    {
        Application.LoadLevel(0);
        Program.Steps(2);
        Transform view = Camera.main.transform, water = GameObject.Find("Water(Clone)").transform;
        // Run places the camera itself from here on, so CharacterCamera is switched off first.
        view.GetComponent<CharacterCamera>().enabled = false;
        var fog = new ParticleSystem.Particle[3];
        GameObject.Find("Fog").GetComponent<ParticleSystem>().GetParticles(fog);
        Say($"{GameObject.Find("Ground").transform.childCount} floor parts, fog red {fog[1].color.r} {fog[2].color.r}, life {fog[0].lifetime}");
        view.position = new Vector3(-5f, -1f, -5f);
        Program.Steps(2);
        Say($"Water y {water.localScale.y}");
        view.position = new Vector3(5f, 2f, 0f);
        Program.Steps(2);
        Say($"Water y {water.localScale.y}, fireflies {GameObject.Find("Fireflies").GetComponent<ParticleSystem>().isPlaying}, sun {GameObject.Find("Sun").transform.position.x}");
        GameObject.Find("Rig/Bip01/Bip01 Pelvis").transform.localRotation = Quaternion.Euler(0f, 45f, 0f);
        Press(KeyCode.Escape);
        Program.Steps(30);
        Say($"Escape: copy pelvis {GameObject.Find("Rig/Copy/Bip01/Bip01 Pelvis").transform.localEulerAngles}, {GameObject.Find("FPS").GetComponent<GUIText>().text}");
        Press(KeyCode.Backspace);
        // Unity objects compare as null once destroyed, so !view reports whether the reload
        // removed the old camera.
        Say($"Reload: old camera gone {!view}");
    }
}
