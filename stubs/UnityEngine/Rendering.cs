// Stand-in for Unity's meshes, renderers, cameras, GUI, particles and audio (UnityEngine); nothing is drawn or heard.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Mesh : Object
    {
        Vector3[] points = new Vector3[0];
        int[] indices = new int[0];

        public Vector3[] vertices { get => (Vector3[])points.Clone(); set => points = (Vector3[])value.Clone(); }

        public int[] triangles
        {
            get => (int[])indices.Clone();
            set
            {
                indices = (int[])value.Clone();
                RecalculateBounds();
            }
        }

        public Vector3[] normals { get; private set; } = new Vector3[0];

        public Bounds bounds { get; private set; }

        public void RecalculateBounds()
        {
            var b = new Bounds(points.Length > 0 ? points[0] : Vector3.zero, Vector3.zero);
            foreach (var p in points) b.Encapsulate(p);
            bounds = b;
        }

        public void RecalculateNormals()
        {
            var sums = new Vector3[points.Length];
            for (int i = 0; i + 2 < indices.Length; i += 3)
            {
                Vector3 n = Vector3.Cross(points[indices[i + 1]] - points[indices[i]], points[indices[i + 2]] - points[indices[i]]);
                for (int k = 0; k < 3; k++) sums[indices[i + k]] = sums[indices[i + k]] + n;
            }
            normals = sums.Select(n => n.normalized).ToArray();
        }

        internal Mesh Clone() => new Mesh { name = name, points = points, indices = indices, normals = normals, bounds = bounds };
    }

    public class MeshFilter : Component
    {
        bool ownMesh;

        public Mesh sharedMesh;

        public Mesh mesh
        {
            get
            {
                if (!ownMesh && sharedMesh != null) sharedMesh = sharedMesh.Clone();
                ownMesh = true;
                return sharedMesh;
            }
        }

        internal override void OnCloned() => ownMesh = false;
    }

    public class Texture : Object
    {
        public float mipMapBias;
    }

    public class Material : Object
    {
        readonly Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public Texture mainTexture { get => GetTexture("_MainTex"); set => SetTexture("_MainTex", value); }

        public Texture GetTexture(string propertyName) => textures.TryGetValue(propertyName, out var t) ? t : null;

        public void SetTexture(string propertyName, Texture texture) => textures[propertyName] = texture;
    }

    public class Renderer : Component
    {
        public Material[] sharedMaterials = new Material[0];
    }

    public class MeshRenderer : Renderer { }

    public class SkinnedMeshRenderer : Renderer
    {
        public Mesh sharedMesh;

        /// <summary>
        /// Only the two opposite corners of the mesh bounds are transformed, so under rotation the
        /// box can come out smaller than the mesh; Unity's renderer bounds enclose the whole
        /// skinned mesh.
        /// </summary>
        public Bounds bounds
        {
            get
            {
                var matrix = transform.localToWorldMatrix;
                var b = new Bounds(matrix.MultiplyPoint3x4(sharedMesh.bounds.min), Vector3.zero);
                b.Encapsulate(matrix.MultiplyPoint3x4(sharedMesh.bounds.max));
                return b;
            }
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;

        public static Camera main => Engine.objects.Where(g => g.activeInHierarchy && g.tag == "MainCamera")
            .Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        public Vector3 WorldToViewportPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float aspect = (float)Screen.width / Screen.height;
            return new Vector3(0.5f + p.x / (p.z * tan * aspect) * 0.5f, 0.5f + p.y / (p.z * tan) * 0.5f, p.z);
        }
    }

    public static class Screen
    {
        public static int width = 1024;

        public static int height = 768;

        public static bool showCursor = true;

        public static bool lockCursor;
    }

    public static class GUI
    {
        // The host's part: what OnGUI drew in the last frame.
        public static readonly List<(Rect position, string text)> labels = new List<(Rect, string)>();

        public static void Label(Rect position, string text) => labels.Add((position, text));
    }

    public class GUIText : Behaviour
    {
        public string text = "";
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public static class RenderSettings
    {
        public static Color ambientLight;

        public static Color fogColor;

        public static float fogStartDistance;

        public static float fogEndDistance;
    }

    public class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position;

            public Color32 color;

            public float lifetime;
        }

        Particle[] particles = new Particle[0];

        public bool isPlaying { get; private set; }

        /// <summary>
        /// Play only sets the flag and emits nothing, so GetParticles returns only what
        /// SetParticles stored; Unity's Play emits particles.
        /// </summary>
        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;

        public int GetParticles(Particle[] buffer)
        {
            int count = Mathf.Min(buffer.Length, particles.Length);
            System.Array.Copy(particles, buffer, count);
            return count;
        }

        public void SetParticles(Particle[] buffer, int size) => particles = buffer.Take(size).ToArray();
    }

    public class AudioSource : Behaviour
    {
        public bool mute;

        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop is called; in Unity it turns false when a non-looping
        /// clip ends.
        /// </summary>
        public void Play() => isPlaying = true;

        public void Stop() => isPlaying = false;
    }
}
