// Stand-in for the Unity engine, which cannot run here: meshes, renderers, materials, shaders and
// textures. There is no renderer: what only the screen would show is kept, not drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public int[] triangles = new int[0];
        public Bounds bounds;

        public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; triangles = new int[0]; bounds = new Bounds(); }
        public void RecalculateBounds()
        {
            if (vertices.Length == 0) { bounds = new Bounds(); return; }
            Vector3 min = new Vector3(vertices.Min(v => v.x), vertices.Min(v => v.y), vertices.Min(v => v.z));
            Vector3 max = new Vector3(vertices.Max(v => v.x), vertices.Max(v => v.y), vertices.Max(v => v.z));
            bounds = new Bounds((min + max) * 0.5f, max - min);
        }
        /// <summary>
        /// Normals serve only the renderer, which the stand-in has not.
        /// </summary>
        public void RecalculateNormals() { }
        internal Mesh Copy()
        {
            Mesh copy = (Mesh)MemberwiseClone();
            copy.name = name + " Instance";
            return copy;
        }
    }

    public class MeshFilter : Component
    {
        Mesh own;
        public Mesh sharedMesh;
        /// <summary>
        /// The first read gives this object its own copy of the shared mesh.
        /// </summary>
        public Mesh mesh
        {
            get
            {
                if (sharedMesh != null && !ReferenceEquals(own, sharedMesh)) own = sharedMesh = sharedMesh.Copy();
                return sharedMesh;
            }
            set { own = sharedMesh = value; }
        }
    }

    public class Renderer : Component
    {
        public Material sharedMaterial;
        public bool receiveShadows = true, castShadows = true;
        public Material material { set { sharedMaterial = value; } }
    }

    public class MeshRenderer : Renderer { }

    public class MeshCollider : Component { }

    public class Material : Object
    {
        readonly Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
        public Shader shader;
        public Texture mainTexture;

        public Material(Shader shader)
        {
            if (shader == null) throw new ArgumentNullException("shader");
            this.shader = shader;
        }
        public void SetVector(string propertyName, Vector4 vector) { vectors[propertyName] = vector; }
        public Vector4 GetVector(string propertyName)
        {
            Vector4 vector;
            vectors.TryGetValue(propertyName, out vector);
            return vector;
        }
    }

    public class Shader : Object
    {
        Shader() { }
        /// <summary>
        /// The shader whose header, Shader "name", stands in a *.shader file beside the running
        /// program, else null.
        /// </summary>
        public static Shader Find(string name)
        {
            bool found = Directory.GetFiles(AppContext.BaseDirectory, "*.shader")
                .Any(file => Regex.Match(File.ReadAllText(file), "^\\s*Shader\\s+\"(.*?)\"").Groups[1].Value == name);
            return found ? new Shader { name = name } : null;
        }
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public readonly int width, height;
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }
}
