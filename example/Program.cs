// Plays the Unity engine's and the scene's part on the stand-in, stubs/UnityEngine: builds a small
// terrain scene through the project's own calls, steps the player loop and prints what the
// project computed.
using System;
using System.Linq;
using TerrainDatas;
using UnityEngine;

static class Program
{
    static void Main()
    {
        // A flat 100 x 100 terrain with its detail object, a grass texture and a tree preview.
        GameObject terrain = new GameObject();
        terrain.name = "Terrain";
        terrain.transform.position = new Vector3(0f, 5f, 0f);
        terrain.AddComponent<MeshFilter>().sharedMesh = Box(new Vector3(0f, 0f, 0f), new Vector3(100f, 0f, 100f));
        TerrainScript script = terrain.AddComponent<TerrainScript>();
        script.detail = new GameObject();
        script.detail.name = "Detail";
        script.grassLodDistance = 30f;
        script.treeLodDistance = 40f;
        Texture2D grass = new Texture2D(64, 64);
        grass.name = "Grass";
        Texture2D treePreview = new Texture2D(128, 128);
        treePreview.name = "PinePreview";
        script.grasses.Add(grass);
        script.treePreviews.Add(treePreview);

        // This is the scene's only camera, so Camera.mainCamera, which picks the first live and
        // enabled one, returns it.
        GameObject camera = new GameObject();
        camera.name = "Main Camera";
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(0f, 2f, 0f);

        // One grass set of two billboard objects, five blades each along the X axis.
        script.allGrassParent = new GameObject();
        script.allGrassParent.name = "Grasses";
        Grasses set = new Grasses();
        set.CreatParent(script.allGrassParent, grass);
        for (int k = 0; k < 2; k++)
        {
            GrassData data = set.AddNewGrass(1f, 0.5f, grass, script);
            for (int i = 0; i < 5; i++)
            {
                GrassInstance blade = new GrassInstance();
                // Object k = 0 puts blades at x = 0, 20, 40, 60 and 80, and object k = 1 puts them
                // at 10, 30, 50, 70 and 90, so the two objects interleave along the axis.
                blade.position = new Vector3(20f * i + 10f * k, 0f, 0f);
                blade.width = 1f;
                blade.height = 0.5f;
                data.AddGrass(blade);
            }
            // RefreshGrass runs once per object, after all five of its blades are in the data.
            set.grasses[set.num].GetComponent<GrassLODScript>().RefreshGrass();
        }
        script.grassesObject.Add(set);

        // One tree kind, 2 x 6 x 2, with trees near the camera and far from it.
        script.allTreeParent = new GameObject();
        script.allTreeParent.name = "Trees";
        Mesh pine = Box(new Vector3(-1f, 0f, -1f), new Vector3(1f, 6f, 1f));
        TreeData trees = new TreeData();
        // From the camera at (0, 2, 0) these trees lie about 11, 21, 60 and 80 units away, two on
        // each side of the 40-unit tree distance. After the camera moves to x = 70 they lie about
        // 60, 50, 11 and 14 units away.
        foreach (float x in new[] { 10f, 20f, 60f, 80f })
        {
            GameObject tree = new GameObject();
            tree.name = "Pine";
            tree.transform.position = new Vector3(x, 0f, 5f);
            tree.AddComponent<MeshFilter>().sharedMesh = pine;
            trees.AddTree(tree);
        }
        TreePreviewMesh treeBillboards = new TreePreviewMesh();
        treeBillboards.CreatePreviewmesh(trees.trees[0], script, 0);
        treeBillboards.UpdateMesh(trees.treeInstances, camera.transform.position, script.treeLodDistance);
        TreeLODScript treeLOD = script.allTreeParent.AddComponent<TreeLODScript>();
        treeLOD.treeData = trees;
        treeLOD.treePreviewMesh = treeBillboards;
        treeLOD.targetScript = script;

        // The first step calls Start on each behaviour added above, since none has started yet.
        // The second step moves the clock to 0.06 s and resumes any coroutine due by then.
        PlayerLoop.Step(0.03f);
        PlayerLoop.Step(0.03f);
        Report("Camera at " + camera.transform.position + ", turned " + camera.transform.eulerAngles, set, trees, treeBillboards);

        camera.transform.position = new Vector3(70f, 2f, 0f);
        camera.transform.eulerAngles = new Vector3(10f, 90f, 0f);
        // The camera pose changes only between steps, so whatever this step runs sees the camera
        // at x = 70.
        PlayerLoop.Step(0.03f);
        Report("Camera at " + camera.transform.position + ", turned " + camera.transform.eulerAngles, set, trees, treeBillboards);

        // A brush of radius 15 at x = 15 erases grass and trees under it.
        set.Remove(new Vector3(15f, 0f, 0f), 15f);
        set.UpdataGrass(script, 0);
        trees.RemoveTrees(new Vector3(15f, 0f, 5f), 15f);
        Console.WriteLine("After a brush erase at x = 15: blades {0}, trees {1}, tree records {2}",
            string.Join(" + ", set.grasses.Select(g => g.GetComponent<GrassLODScript>().grassData.grassInstances.Count)),
            trees.trees.Count, trees.treeInstances.Count);

        // SendMessage reaches private methods too, and Gizmos keeps the last DrawIcon centre and
        // name for the next line to read.
        terrain.SendMessage("OnDrawGizmos");
        Console.WriteLine("Gizmo: \"{0}\" at {1}", Gizmos.iconName, Gizmos.iconCenter);

        // Destroy only queues the terrain. The next step destroys it, children first, then sends
        // OnDisable and OnDestroy to its behaviours.
        UnityEngine.Object.Destroy(terrain);
        PlayerLoop.Step(0.03f);
        // A destroyed object is false in a condition, so this shows whether the detail object was
        // destroyed along with the terrain.
        Console.WriteLine("Terrain destroyed; its detail object is {0}", script.detail ? "still there" : "gone");
    }

    /// <summary>
    /// A mesh whose vertices span min to max, for its bounds.
    /// </summary>
    static Mesh Box(Vector3 min, Vector3 max)
    {
        Mesh mesh = new Mesh();
        mesh.vertices = new[] { min, max };
        // For the terrain box this gives centre (50, 0, 50) and size (100, 0, 100). For the pine
        // it gives centre (0, 3, 0) and size (2, 6, 2).
        mesh.RecalculateBounds();
        return mesh;
    }

    static void Report(string when, Grasses set, TreeData trees, TreePreviewMesh treeBillboards)
    {
        Console.WriteLine(when);
        for (int i = 0; i < set.grasses.Count; i++)
        {
            GameObject grass = set.grasses[i];
            // GetVector yields a zero vector for a property never set, so zeros here mean no
            // _CameraRotation was written.
            Console.WriteLine("  grass object {0}: {1} vertices, _CameraRotation {2}", i,
                grass.GetComponent<MeshFilter>().sharedMesh.vertices.Length, grass.renderer.sharedMaterial.GetVector("_CameraRotation"));
        }
        // Only trees whose activeSelf is true are listed, each by its x position.
        Console.WriteLine("  tree billboards: {0} vertices; tree models active at x = {1}",
            treeBillboards.previewMesh.GetComponent<MeshFilter>().sharedMesh.vertices.Length,
            string.Join(", ", trees.trees.Where(t => t.activeSelf).Select(t => t.transform.position.x)));
    }
}
