/*
 * Component that runs a loop only when targetScript.treeLoadModel is 0. Every 0.03 s the loop
 * rebuilds the billboard mesh for trees at or beyond treeLodDistance and switches on the tree
 * objects within it. A distance of 0 skips both steps and leaves the last state in place.
 */
using UnityEngine;
using System.Collections;
namespace TerrainDatas
{
    [AddComponentMenu("CTE(CustomTerrainEditor)/TreeLOD")]
    public class TreeLODScript : MonoBehaviour
    {
		public TreeData treeData;
        public TreePreviewMesh treePreviewMesh;
        public TerrainScript targetScript;
        private void Start()
        {
            if (targetScript.treeLoadModel == 0)
            {
                StartCoroutine(LODTree());
            }
        }
        IEnumerator LODTree()
        {
            while (true)
            {
                yield return new WaitForSeconds(0.03f);

                Vector3 cameraPos = UnityEngine.Camera.mainCamera.transform.position;
                float distance = targetScript.treeLodDistance;

                if (distance != 0)
                {
                    treePreviewMesh.LODUpdateMesh(treeData.treeInstances, cameraPos, distance);
                    treeData.LODTree(cameraPos, distance);
                }
            }
        }
    }
}
