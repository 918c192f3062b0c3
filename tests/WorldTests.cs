/*
 * Loads scene 0 and checks its scenery scripts frame by frame. These cover the tiled floor, water
 * waves, fog and the water flip below the surface, mist and particle culling, and the FPS text.
 * They also cover the cursor and reset keys, world labels, the sun, copied bones, and copied
 * meshes with mipmap bias. Load resets keys, time scale and the log, then takes a chosen number of
 * steps; 0 leaves the scene before its first step for tests that record starting values.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class WorldTests
{
    static void Load(int steps = 1)
    {
        foreach (var k in new[] { KeyCode.Escape, KeyCode.R, KeyCode.Backspace }) Input.SetKey(k, false);
        // Time.timeScale is static and is reset so a value left by another test does not change
        // stepping.
        Time.timeScale = 1f;
        Debug.log.Clear();
        Host.Load(0);
        Program.Steps(steps);
    }

    static void Press(KeyCode key)
    {
        Input.SetKey(key, true);
        Program.Steps(1);
        // The key is released without another step, so the following step sees it up.
        Input.SetKey(key, false);
    }

    [Fact]
    public void CreateFloorLaysTiles()
    {
        Load();
        var ground = GameObject.Find("Ground").transform;
        var parts = Enumerable.Range(0, ground.childCount).Select(ground.GetChild).ToList();
        var tiles = parts.Where(t => t.name == "Floor(Clone)").ToList();
        // Nine tiles; each collider uses its tile's own mesh, and no first vertex stays at height
        // 0.
        Assert.Equal(9, tiles.Count);
        Assert.All(tiles, t => Assert.Same(t.GetComponent<MeshFilter>().sharedMesh, t.GetComponent<MeshCollider>().sharedMesh));
        Assert.DoesNotContain(0f, tiles.Select(t => t.GetComponent<MeshCollider>().sharedMesh.vertices[0].y));
        // Exactly one tile is sunk to (-5, -10, -5), with a Water-tagged part above it at (-5, 0,
        // -5).
        Assert.Equal(new Vector3(-5f, -10f, -5f), Assert.Single(tiles, t => t.position.y < 0f).position);
        Assert.Single(parts, t => t.tag == "Water" && t.position == new Vector3(-5f, 0f, -5f));
        Assert.Equal(4, parts.Count(t => t.name == "Floor(Clone)(Clone)"));
        // The source Floor is gone, and a further step adds no children, so the floor is laid
        // once.
        Assert.Null(GameObject.Find("Ground/Floor"));
        Program.Steps(1);
        Assert.Equal(parts.Count, ground.childCount);
    }

    [Fact]
    public void WaterWavesNearCamera()
    {
        Load(2);
        var mesh = GameObject.Find("Water(Clone)").GetComponent<MeshFilter>().mesh;
        Vector3[] Step(float x)
        {
            Camera.main.transform.position = new Vector3(x, 2f, -15f);
            Program.Steps(1);
            return mesh.vertices;
        }
        // Near the camera at x -5 two frames differ; at x 100 two frames match, so waves run only
        // within reach.
        Assert.NotEqual(Step(-5f), Step(-5f));
        Assert.Equal(Step(100f), Step(100f));
    }

    [Fact]
    public void UnderWaterFogAndFlip()
    {
        Load(2);
        var states = Camera.main.GetComponent<CameraWaterFog>();
        var water = GameObject.Find("Water(Clone)").transform;
        void Check(float y, CameraFogState state, float scale)
        {
            Camera.main.transform.position = new Vector3(-5f, y, -5f);
            Program.Steps(1);
            Assert.Equal((state.fogcolor, state.ambientLight, state.fogStartDistance, state.fogEndDistance, scale),
                (RenderSettings.fogColor, RenderSettings.ambientLight, RenderSettings.fogStartDistance, RenderSettings.fogEndDistance, water.localScale.y));
        }
        // Below the surface the camera takes the underwater fog state and the water's y scale
        // flips to -1; above it both return.
        Check(-1f, states.underwaterState, -1f);
        Check(2f, states.outSideState, 1f);
    }

    [Fact]
    public void FogDarkensNearParticles()
    {
        Load();
        var system = GameObject.Find("Fog").GetComponent<ParticleSystem>();
        // Four particles are set; after one step the first is expected dead, with lifetime 0, and
        // the other three at reds 51, 204 and 255.
        var particles = WorldScene.Mist(Camera.main.transform.position, 0f, 1f, 4f, 5f);
        system.SetParticles(particles, 4);
        Program.Steps(1);
        system.GetParticles(particles);
        Assert.Equal(0f, particles[0].lifetime);
        Assert.Equal(new byte[] { 51, 204, 255 }, particles.Skip(1).Select(p => p.color.r));
    }

    [Fact]
    public void ParticlesPlayWithinDistance()
    {
        Load();
        var fireflies = GameObject.Find("Fireflies").transform;
        float distance = fireflies.GetComponent<DisableParticleDistance>().distance;
        bool Playing(float away)
        {
            // The camera sits straight behind the fireflies, so away is the distance; one unit
            // inside plays and one unit beyond stops.
            Camera.main.transform.position = fireflies.position + Vector3.back * away;
            Program.Steps(1);
            return fireflies.GetComponent<ParticleSystem>().isPlaying;
        }
        Assert.Equal((true, false), (Playing(distance - 1f), Playing(distance + 1f)));
    }

    [Fact]
    public void FpsShowsFrameRate()
    {
        Load(0);
        // Thirteen steps of 0.04 s: 1 / 0.04 = 25 frames per second, printed with two decimals.
        Program.Steps(13, 0.04f);
        Assert.Equal("FPS = 25.00", GameObject.Find("FPS").GetComponent<GUIText>().text);
        // Without a GUIText, the FPS component disables itself and logs.
        var alone = new GameObject("No Text").AddComponent<FPS>();
        Program.Steps(1);
        Assert.False(alone.enabled);
        Assert.Contains("FramesPerSecond needs a GUIText component!", Debug.log);
    }

    [Fact]
    public void HideCursorToggles()
    {
        Load();
        Assert.Equal((false, true), (Screen.showCursor, Screen.lockCursor));
        // Starting hidden and locked, Escape is expected to show and unlock the cursor.
        Press(KeyCode.Escape);
        Program.Steps(1);
        Assert.Equal((true, false), (Screen.showCursor, Screen.lockCursor));
    }

    [Fact]
    public void LabelAtScreenPosition()
    {
        Load();
        var label = GameObject.Find("Sign").GetComponent<LabelTransform>();
        var at = Camera.main.WorldToViewportPoint(label.transform.position + label.offsetWorld);
        var drawn = Assert.Single(GUI.labels, l => l.text == label.text).position;
        // Viewport y runs up and GUI y runs down, hence (1 − y) × height before the screen offset
        // is added.
        Assert.Equal(new Vector2(at.x * Screen.width, (1f - at.y) * Screen.height) + label.offsetScreen, new Vector2(drawn.x, drawn.y));
    }

    [Fact]
    public void ResetLevelReloads()
    {
        Load();
        var camera = Camera.main;
        // Backspace reloads: the old camera is destroyed, so the Unity object compares false, and
        // the source Ground/Floor exists again.
        Press(KeyCode.Backspace);
        Assert.False(camera);
        Assert.NotNull(GameObject.Find("Ground/Floor"));
    }

    [Fact]
    public void ResetPositionPutsBack()
    {
        Load();
        var crate = GameObject.Find("Crate").transform;
        var start = crate.position;
        crate.position = Vector3.zero;
        // R puts the crate back where it was when the scene loaded.
        Press(KeyCode.R);
        Assert.Equal(start, crate.position);
    }

    [Fact]
    public void SunKeepsOffset()
    {
        Load(0);
        Transform sun = GameObject.Find("Sun").transform, view = Camera.main.transform;
        // Taken before any step; after the camera moves to the origin, the sun is expected at
        // exactly this offset.
        var offset = sun.position - view.position;
        Program.Steps(1);
        view.position = Vector3.zero;
        Program.Steps(1);
        Assert.Equal(offset, sun.position);
    }

    [Fact]
    public void CopyAnimationFollowsPair()
    {
        Load();
        // The copy is the bone of the same path under Rig/Copy.
        Transform bone = GameObject.Find("Rig/Bip01/Bip01 Pelvis").transform, copy = GameObject.Find("Rig/Copy/Bip01/Bip01 Pelvis").transform;
        Vector3 position = copy.localPosition, scale = copy.localScale;
        var turn = Quaternion.Euler(0f, 30f, 0f);
        bone.localPosition += Vector3.up;
        bone.localRotation *= turn;
        bone.localScale += Vector3.one;
        Program.Steps(1);
        // Position and scale changes are added to the copy's values; its rotation is expected to
        // equal the 30-degree turn.
        Assert.Equal((position + Vector3.up, turn, scale + Vector3.one), (copy.localPosition, copy.localRotation, copy.localScale));
        // An object named Bip01 with no pair is expected to destroy its CopyAnimation and log why.
        var alone = new GameObject("Bip01").AddComponent<CopyAnimation>();
        Program.Steps(1);
        Assert.False(alone);
        Assert.Contains(Debug.log, l => l.Contains("Bip01 couldn't find its pair"));
    }

    [Fact]
    public void CopyMeshAndMipmap()
    {
        Load(0);
        var rock = GameObject.Find("Rock");
        var filter = rock.GetComponent<MeshFilter>();
        var shared = filter.sharedMesh;
        var renderer = rock.GetComponent<Renderer>();
        // This material has only a main texture and no _BumpMap, yet it is still expected to get
        // the bias.
        var plain = new Material { mainTexture = new Texture() };
        renderer.sharedMaterials = renderer.sharedMaterials.Append(plain).ToArray();
        Program.Steps(1);
        // After a step, the filter's mesh is a copy rather than the shared asset.
        Assert.NotSame(shared, filter.sharedMesh);
        float bias = rock.GetComponent<mipmap2>().mipmap;
        // Every original material gets the bias on both its main and _BumpMap textures.
        Assert.All(renderer.sharedMaterials.SkipLast(1), m => Assert.Equal((bias, bias), (m.mainTexture.mipMapBias, m.GetTexture("_BumpMap").mipMapBias)));
        Assert.Equal(bias, plain.mainTexture.mipMapBias);
        // Vertices raised one unit are expected in Rock Copy's mesh after the next step, and its
        // collider shares that mesh.
        var raised = filter.mesh.vertices.Select(v => v + Vector3.up).ToArray();
        filter.mesh.vertices = raised;
        Program.Steps(1);
        var copy = GameObject.Find("Rock/Rock Copy");
        Assert.Equal(raised, copy.GetComponent<MeshFilter>().mesh.vertices);
        Assert.Same(copy.GetComponent<MeshFilter>().mesh, copy.GetComponent<MeshCollider>().sharedMesh);
    }
}
