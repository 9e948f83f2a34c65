/*
 * Tests for the grass sets: brush erasing, rebuilding and destroying emptied grass objects,
 * disposal, building one quad per blade, and the camera-facing and distance culling that
 * PlayerLoop.Step drives. Each test starts from SceneTest's empty scene and terrain, and adds
 * grass objects whose blades stand on the X axis, 2 wide and 1 high.
 */
using System.Linq;
using TerrainDatas;
using UnityEngine;
using Xunit;

public class GrassTests : SceneTest
{
    [Fact]
    public void RemoveGrassesTakesBladesStrictlyInsideTheRadius()
    {
        TerrainScript terrain = Terrain();
        GrassData data = AddGrassObject(GrassSet(terrain), terrain, 0f, 0.5f, 1f, 3f);
        data.RemoveGrasses(new Vector3(0f, 0f, 0f), 1f);
        // The blades lie at distances 0, 0.5, 1 and 3 from the origin. The one at exactly 1
        // survives, so only distances below the radius are taken.
        Assert.Equal(new[] { 1f, 3f }, data.grassInstances.Select(g => g.position.x));
        Assert.True(data.change);
        data.Cleargrasses();
        Assert.Empty(data.grassInstances);
    }

    [Fact]
    public void GrassSetErasesAcrossItsObjectsRebuildsAndDestroysTheEmptied()
    {
        TerrainScript terrain = Terrain();
        Grasses set = GrassSet(terrain);
        GameObject parent = set.parentObject;
        // A second CreatParent call, with a texture named Other, is expected to keep the first
        // parent, still named after the texture Grass and still under allGrassParent.
        set.CreatParent(terrain.allGrassParent, Texture("Other"));
        Assert.Same(parent, set.parentObject);
        Assert.Equal("Grass", parent.name);
        Assert.Same(terrain.allGrassParent.transform, parent.transform.parent);

        GrassData kept = AddGrassObject(set, terrain, 0f, 10f);
        AddGrassObject(set, terrain, 1f);
        AddGrassObject(set, terrain, 2f);
        // num holds the index of the newest object, not the count: three objects give 2.
        // AddGrassObject relies on this to reach the object it just added.
        Assert.Equal(2, set.num);
        GrassLODScript lod = set.grasses[0].GetComponent<GrassLODScript>();
        Assert.Same(parent.transform, set.grasses[0].transform.parent);
        Assert.Same(kept, lod.grassData);
        Assert.Same(set.grasses[0], lod.grassPreviewMesh.previewMesh);
        Assert.Same(terrain, lod.targetScript);

        // The brush empties the two last objects, side by side in the list.
        GameObject[] emptied = set.grasses.Skip(1).ToArray();
        // A radius of 5 takes the blade at 0 from the first object and the lone blades at 1 and 2,
        // leaving only the blade at 10.
        set.Remove(new Vector3(0f, 0f, 0f), 5f);
        set.UpdataGrass(terrain, 0);
        Assert.Same(set.grasses.Single(), lod.gameObject);
        // One blade left gives one quad, hence 4 vertices. The emptied objects compare equal to
        // null because they are destroyed.
        Assert.Equal(4, set.grasses[0].GetComponent<MeshFilter>().sharedMesh.vertices.Length);
        Assert.All(emptied, g => Assert.True(g == null));

        set.Dispose();
        // Disposing is expected to destroy the parent and the remaining grass object under it.
        Assert.True(parent == null);
        Assert.True(lod.gameObject == null);
    }

    [Fact]
    public void AStrokeThatTakesNothingKeepsThePendingRebuild()
    {
        TerrainScript terrain = Terrain();
        Grasses set = GrassSet(terrain);
        AddGrassObject(set, terrain, 0f, 10f);
        set.Remove(new Vector3(0f, 0f, 0f), 1f);
        // The first stroke takes the blade at 0. This second one, 50 away, takes nothing, yet the
        // rebuild still shows only the blade at 10 (4 vertices), so the earlier change is not
        // lost.
        set.Remove(new Vector3(50f, 0f, 0f), 1f);
        set.UpdataGrass(terrain, 0);
        Assert.Equal(4, set.grasses[0].GetComponent<MeshFilter>().sharedMesh.vertices.Length);
    }

    [Fact]
    public void DisposeLeavesTheSetWithNoObjects()
    {
        TerrainScript terrain = Terrain();
        Grasses set = GrassSet(terrain);
        AddGrassObject(set, terrain, 0f);
        set.Dispose();
        Assert.Empty(set.grasses);
        // Erasing and rebuilding an empty set must not throw, and the set must accept a new parent
        // and object afterwards.
        set.Remove(new Vector3(0f, 0f, 0f), 1f);
        set.UpdataGrass(terrain, 0);
        set.CreatParent(terrain.allGrassParent, Texture("Grass"));
        AddGrassObject(set, terrain, 0f);
        // Single() also fails unless exactly one object exists. The implicit bool is true only for
        // a live, undestroyed object.
        Assert.True(set.grasses.Single());
    }

    [Fact]
    public void RefreshGrassBuildsOneQuadPerBladeWithTheGrassMaterial()
    {
        TerrainScript terrain = Terrain();
        Grasses set = GrassSet(terrain);
        GrassData data = AddGrassObject(set, terrain, 0f, 5f);
        GrassLODScript lod = set.grasses[0].GetComponent<GrassLODScript>();
        Mesh mesh = set.grasses[0].GetComponent<MeshFilter>().sharedMesh;
        // The blade at 5 with width 2 and height 1 gives x from 5 - 1 = 4 to 5 + 1 = 6 and y from
        // 0 to 1. These are its four corners after the first blade's four. Its two triangles reuse
        // indices 4 to 7.
        Assert.Equal(new[] { new Vector3(4f, 0f, 0f), new Vector3(6f, 0f, 0f), new Vector3(6f, 1f, 0f), new Vector3(4f, 1f, 0f) }, mesh.vertices.Skip(4));
        Assert.Equal(new[] { 4, 5, 6, 6, 7, 4 }, mesh.triangles.Skip(6));
        Material material = set.grasses[0].renderer.sharedMaterial;
        Assert.Equal("CTE/BillboardGrass", material.shader.name);
        Assert.Same(data.mat.mainTexture, material.mainTexture);
        // The plane size carries the width and height given to AddNewGrass, here (2, 1), with z
        // and w as 0.
        Assert.Equal(new Vector4(2f, 1f, 0f, 0f), material.GetVector("_PlaneSize"));

        // A second refresh refills the same mesh and destroys the material the first one made.
        lod.RefreshGrass();
        Assert.Same(mesh, set.grasses[0].GetComponent<MeshFilter>().sharedMesh);
        // The renderer's material is distinct from data.mat: the old one is destroyed while
        // data.mat stays alive.
        Assert.True(material == null && data.mat);

        lod.grassPreviewMesh.Dispose();
        Assert.True(lod == null && mesh == null);
        // Disposing destroys the grass object, so its behaviour compares equal to null, and it
        // clears previewMesh.
        Assert.Null(lod.grassPreviewMesh.previewMesh);
    }

    [Fact]
    public void TerrainTurnsEachGrassMaterialTowardTheCamera()
    {
        TerrainScript terrain = Terrain();
        Grasses set = GrassSet(terrain);
        AddGrassObject(set, terrain, 0f);
        AddGrassObject(set, terrain, 1f);
        Camera.mainCamera.transform.eulerAngles = new Vector3(10f, 45f, 0f);
        // Step first calls Start on the behaviours not yet started, then resumes due coroutines.
        // The Euler angles (10, 45, 0) are expected as a Vector4 with w 0.
        PlayerLoop.Step(0.03f);
        Assert.All(set.grasses, g => Assert.Equal(new Vector4(10f, 45f, 0f, 0f), g.renderer.sharedMaterial.GetVector("_CameraRotation")));
    }

    [Fact]
    public void GrassLODDrawsOnlyTheBladesInRangeOfTheCamera()
    {
        TerrainScript terrain = Terrain();
        terrain.grassLodDistance = 10f;
        Grasses set = GrassSet(terrain);
        AddGrassObject(set, terrain, 0f, 5f, 30f);
        MeshFilter filter = set.grasses[0].GetComponent<MeshFilter>();
        PlayerLoop.Step(0.03f);
        // With a LOD distance of 10 and the camera at the origin, blades at 0 and 5 are drawn (2
        // quads, 8 vertices) and the one at 30 is not.
        Assert.Equal(8, filter.sharedMesh.vertices.Length);
        Camera.mainCamera.transform.position = new Vector3(100f, 0f, 0f);
        PlayerLoop.Step(0.03f);
        // From x = 100 the nearest blade, at 30, is 70 away, so none is drawn.
        Assert.Empty(filter.sharedMesh.vertices);
    }
}
