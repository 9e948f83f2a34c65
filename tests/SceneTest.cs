using TerrainDatas;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The tests share the engine's static state: each starts from an empty scene and builds what it
/// needs through the project's calls, as the example does.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        foreach (GameObject obj in Object.FindObjectsOfType<GameObject>()) Object.DestroyImmediate(obj);
    }

    /// <summary>
    /// A terrain at (0, 5, 0) whose mesh spans 0 to 100 on X and Z, with its detail object, and a
    /// main camera at the origin.
    /// </summary>
    protected static TerrainScript Terrain()
    {
        new GameObject().AddComponent<Camera>();
        GameObject terrain = new GameObject();
        terrain.transform.position = new Vector3(0f, 5f, 0f);
        terrain.AddComponent<MeshFilter>().sharedMesh = Box(new Vector3(0f, 0f, 0f), new Vector3(100f, 0f, 100f));
        TerrainScript script = terrain.AddComponent<TerrainScript>();
        script.detail = new GameObject();
        return script;
    }

    protected static Texture2D Texture(string name)
    {
        Texture2D texture = new Texture2D(8, 8);
        texture.name = name;
        return texture;
    }

    /// <summary>
    /// A grass set for the texture "Grass", registered as the terrain's first.
    /// </summary>
    protected static Grasses GrassSet(TerrainScript terrain)
    {
        terrain.allGrassParent = new GameObject();
        Grasses set = new Grasses();
        set.CreatParent(terrain.allGrassParent, Texture("Grass"));
        terrain.grassesObject.Add(set);
        return set;
    }

    /// <summary>
    /// A grass object of 2 x 1 blades standing on the X axis at xs, with its mesh built.
    /// </summary>
    protected static GrassData AddGrassObject(Grasses set, TerrainScript terrain, params float[] xs)
    {
        GrassData data = set.AddNewGrass(2f, 1f, Texture("Grass"), terrain);
        foreach (float x in xs)
        {
            GrassInstance blade = new GrassInstance();
            blade.position = new Vector3(x, 0f, 0f);
            blade.width = 2f;
            blade.height = 1f;
            data.AddGrass(blade);
        }
        set.grasses[set.num].GetComponent<GrassLODScript>().RefreshGrass();
        return data;
    }

    /// <summary>
    /// A tree named "Pine" on the X axis at x, 2 x 6 x 2 at a scale of 1.5.
    /// </summary>
    protected static GameObject Tree(float x)
    {
        GameObject tree = new GameObject();
        tree.name = "Pine";
        tree.transform.position = new Vector3(x, 0f, 0f);
        tree.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
        tree.AddComponent<MeshFilter>().sharedMesh = Box(new Vector3(-1f, 0f, -1f), new Vector3(1f, 6f, 1f));
        return tree;
    }

    static Mesh Box(Vector3 min, Vector3 max)
    {
        Mesh mesh = new Mesh();
        mesh.vertices = new[] { min, max };
        mesh.RecalculateBounds();
        return mesh;
    }
}
