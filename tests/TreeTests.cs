/*
 * Tests for tree data and tree billboards: world sizes, brush erasing, the crossed quads drawn for
 * distant trees, material and mesh disposal, and the LOD script that swaps far models for
 * billboards once the player loop starts it.
 */
using System.Linq;
using TerrainDatas;
using UnityEngine;
using Xunit;

public class TreeTests : SceneTest
{
    [Fact]
    public void TreeDataKeepsWorldSizesAndErasesWithinNineTenthsOfTheBrush()
    {
        TreeData trees = new TreeData();
        GameObject[] planted = new[] { 0f, 8f, 9f, 20f }.Select(Tree).ToArray();
        foreach (GameObject tree in planted) trees.AddTree(tree);
        // The tree mesh spans (2, 6, 2), and at a scale of 1.5 that becomes (3, 9, 3).
        Assert.Equal(new Vector3(3f, 9f, 3f), trees.treeInstances[0].size);

        trees.RemoveTrees(new Vector3(0f, 0f, 0f), 10f);
        // Nine tenths of 10 is 9. Trees at 0 and 8 are taken, while the tree at exactly 9 and the
        // one at 20 stay.
        Assert.Equal(new[] { 9f, 20f }, trees.treeInstances.Select(t => t.position.x));
        Assert.Equal(planted.Skip(2), trees.trees);
        // The removed trees' objects are destroyed, as are the rest on ClearTrees.
        Assert.True(planted[0] == null && planted[1] == null);

        trees.ClearTrees();
        Assert.Empty(trees.trees);
        Assert.Empty(trees.treeInstances);
        Assert.True(planted[3] == null);
    }

    [Fact]
    public void TreeBillboardsCrossTwoQuadsForEachTreeAtOrBeyondTheDistance()
    {
        TerrainScript terrain = Terrain();
        terrain.treePreviews.Add(Texture("A"));
        terrain.treePreviews.Add(Texture("B"));
        TreeData trees = new TreeData();
        trees.AddTree(Tree(5f));
        trees.AddTree(Tree(20f));
        trees.trees[0].layer = 4;
        TreePreviewMesh billboards = new TreePreviewMesh();
        GameObject obj = billboards.CreatePreviewmesh(trees.trees[0], terrain, 1);
        // The object is named LightMap_ plus the tree's name and takes the tree's layer. Index 1
        // picks the second preview texture.
        Assert.Equal("LightMap_Pine", obj.name);
        Assert.Equal(4, obj.layer);
        Assert.Equal("CTE/Tree", obj.renderer.sharedMaterial.shader.name);
        Assert.Same(terrain.treePreviews[1], obj.renderer.sharedMaterial.mainTexture);

        billboards.UpdateMesh(trees.treeInstances, new Vector3(0f, 0f, 0f), 20f);
        Mesh mesh = obj.GetComponent<MeshFilter>().sharedMesh;
        Assert.All(mesh.vertices.Take(8), v => Assert.Equal(new Vector3(), v));
        // The tree at 5 lies nearer than 20, so its eight vertices stay at zero. The tree at 20 is
        // drawn, its first quad starting at 20 - 3 / 2 = 18.5.
        Assert.Equal(new Vector3(18.5f, 0f, 0f), mesh.vertices[8]);
        // The second quad crosses the first in the Z direction: its corner sits at half depth 1.5
        // and height 9.
        Assert.Equal(new Vector3(20f, 9f, 1.5f), mesh.vertices[14]);
        Assert.Equal(new[] { 8, 9, 10, 10, 11, 8, 12, 13, 14, 14, 15, 12 }, mesh.triangles.Skip(12));

        Material first = obj.renderer.sharedMaterial;
        billboards.UpdateMaterials();
        Assert.NotSame(first, obj.renderer.sharedMaterial);
        // UpdateMaterials swaps in a new material and destroys the previous one.
        Assert.True(first == null);
        Material second = obj.renderer.sharedMaterial;
        billboards.Dispose();
        Assert.True(obj == null);
        Assert.True(mesh == null && second == null);
        // Dispose destroys the object, its mesh and its material, and clears previewMesh.
        Assert.Null(billboards.previewMesh);
    }

    static TreeData LODScene(float distance, int loadModel)
    {
        TerrainScript terrain = Terrain();
        terrain.treeLodDistance = distance;
        terrain.treeLoadModel = loadModel;
        terrain.treePreviews.Add(Texture("A"));
        TreeData trees = new TreeData();
        trees.AddTree(Tree(5f));
        trees.AddTree(Tree(20f));
        TreeLODScript lod = new GameObject().AddComponent<TreeLODScript>();
        lod.treeData = trees;
        lod.treePreviewMesh = new TreePreviewMesh();
        lod.treePreviewMesh.CreatePreviewmesh(trees.trees[0], terrain, 0);
        lod.targetScript = terrain;
        // This Step calls Start on the LOD script.
        PlayerLoop.Step(0.03f);
        return trees;
    }

    [Fact]
    public void TreeLODSwapsFarModelsForBillboards()
    {
        TreeData trees = LODScene(10f, 0);
        // Only the tree at 5 lies within 10 of the camera at the origin, so the tree at 20 is
        // hidden and drawn as a billboard.
        Assert.Equal(new[] { true, false }, trees.trees.Select(t => t.activeSelf));
        Mesh mesh = GameObject.FindObjectsOfType<MeshFilter>().Single(f => f.gameObject.name == "LightMap_Pine").sharedMesh;
        Assert.Equal(new Vector3(), mesh.vertices[0]);
        Assert.Equal(new Vector3(18.5f, 0f, 0f), mesh.vertices[8]);
    }

    [Theory]
    [InlineData(0f, 0)]
    [InlineData(10f, 1)]
    public void TreeLODIsOffForADistanceOfZeroOrAnotherLoadModel(float distance, int loadModel)
    {
        TreeData trees = LODScene(distance, loadModel);
        // A distance of 0 or a load model other than 0 leaves every tree model shown.
        Assert.All(trees.trees, t => Assert.True(t.activeSelf));
    }
}
