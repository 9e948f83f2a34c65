/*
 * Component on each grass object that keeps its preview mesh in step with the camera. Start
 * launches a loop that every 0.03 s rebuilds the mesh from only the instances nearer than
 * targetScript.grassLodDistance. RefreshGrass instead rebuilds from every instance and refreshes
 * the material.
 */
using UnityEngine;
using System.Collections;
namespace TerrainDatas{
[AddComponentMenu("CTE(CustomTerrainEditor)/GrassLOD")]
    [ExecuteInEditMode]
public class GrassLODScript : MonoBehaviour 
{
    public GrassPreviewMesh grassPreviewMesh;
    public GrassData grassData;
    public TerrainScript targetScript;
    public void RefreshGrass()
    {
        grassPreviewMesh.UpdateMesh(grassData.grassInstances);
        grassPreviewMesh.UpdateMaterials(grassData);
    }
    private void Start()
    {
        StartCoroutine(LODGrass());
    }
    IEnumerator LODGrass()
    {
        while (true)
        {
            // Runs about 33 times a second, as the tree LOD does.
            yield return new WaitForSeconds(0.03f);

            Vector3 cameraPos = UnityEngine.Camera.mainCamera.transform.position;
            grassPreviewMesh.UpdateMesh(grassData.grassInstances, cameraPos, targetScript.grassLodDistance);
        }
    }
}
}
