using UnityEngine;
namespace TerrainDatas{
/// <summary>
/// Runs in edit mode so painted grass is shown in the editor.
/// </summary>
[AddComponentMenu("CTE(CustomTerrainEditor)/GrassLOD")]
    [ExecuteInEditMode]
public class GrassLODScript : MonoBehaviour 
{
    public GrassPreviewMesh grassPreviewMesh;
    public GrassData grassData;
    public TerrainScript targetScript;
    /// <summary>
    /// Call only after CreatePreviewmesh, since both steps use previewMesh.
    /// </summary>
    public void RefreshGrass()
    {
        grassPreviewMesh.UpdateMesh(grassData.grassInstances);
        grassPreviewMesh.UpdateMaterials(grassData);
    }
}
}
