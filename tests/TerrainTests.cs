/*
 * Checks that a terrain's active state carries over to its detail object, that its gizmo icon sits
 * at its mesh centre, and that destroying it also destroys the detail.
 */
using TerrainDatas;
using UnityEngine;
using Xunit;

public class TerrainTests : SceneTest
{
    [Fact]
    public void TerrainHidesShowsAndDestroysItsDetailAndDrawsItsIcon()
    {
        TerrainScript terrain = Terrain();
        GameObject detail = terrain.detail;
        terrain.gameObject.SetActive(false);
        Assert.False(detail.activeSelf);
        terrain.gameObject.SetActive(true);
        Assert.True(detail.activeSelf);

        terrain.gameObject.SendMessage("OnDrawGizmos");
        Assert.Equal("Favorite Icon", Gizmos.iconName);
        // The icon centre is the terrain position (0, 5, 0) plus the mesh bounds centre (50, 0,
        // 50).
        Assert.Equal(new Vector3(50f, 5f, 50f), Gizmos.iconCenter);

        Object.Destroy(terrain.gameObject);
        PlayerLoop.Step(0.03f);
        // Destroy waits for the Step; the detail goes with the terrain.
        Assert.True(detail == null);
    }
}
