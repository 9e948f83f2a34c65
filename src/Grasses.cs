/*
 * Groups the grass objects made for one texture under one parent object. CreatParent must run
 * before AddNewGrass. AddNewGrass wires a new GrassData, its preview object and a GrassLODScript
 * together and adds the object to grasses. Remove erases instances within a radius from every
 * object. UpdataGrass then rebuilds the meshes whose change flag is set and destroys objects left
 * with no instances.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


namespace TerrainDatas
{
    [Serializable]
    public class Grasses
    {
        public GameObject parentObject;
        [SerializeField]
        public List<GameObject> grasses = new List<GameObject>();
        /// <summary>
        /// Index of the most recently added object in grasses.
        /// </summary>
        public int num = 0;
        public Grasses() { }
        public void CreatParent(GameObject allParent,Texture2D grass)
        {
            // Only the first call builds the parent; later calls keep it, even when given a
            // different texture.
            if(parentObject == null)
            {
                parentObject = new GameObject();

                parentObject.name = grass.name;
                parentObject.transform.parent = allParent.transform;
            }
        }
        public void Remove(Vector3 position,float radius)
        {
            for (int i = 0; i < grasses.Count; i++)
            {
                // Each object in grasses is expected to carry a GrassLODScript.
                GrassLODScript grassLOD = grasses[i].GetComponent<GrassLODScript>();
                grassLOD.grassData.RemoveGrasses(position,radius);
            }
        }
        public GrassData AddNewGrass(float width, float height,Texture2D grass, TerrainScript targetScript) {
            GrassPreviewMesh grassPreviewMesh = new GrassPreviewMesh();
            
            GrassData grassData = new GrassData(width, height,grass);
            GameObject prevObj = grassPreviewMesh.CreatePreviewmesh(grassData.mat);
            prevObj.transform.parent = parentObject.transform;
            GrassLODScript grassLODScript = prevObj.AddComponent<GrassLODScript>();
            grassLODScript.grassData = grassData;
            grassLODScript.grassPreviewMesh = grassPreviewMesh;
            grassLODScript.targetScript = targetScript;
            grasses.Add(prevObj);
            // After adding, this is the new object's index, for example 0 for the first.
            num = grasses.Count - 1;
            return grassLODScript.grassData;
        }
        /// <summary>
        /// Destroying the parent also destroys every grass object under it; both are dropped.
        /// </summary>
        public void Dispose()
        {
            GameObject.DestroyImmediate(parentObject);
            parentObject = null;
            grasses.Clear();
        }
        public void UpdataGrass(TerrainScript targetScript,int selectedGrass)
        {
            // Works on the group at selectedGrass in targetScript, not on this instance's own
            // fields.
            for(int j = 0;j<targetScript.grassesObject[selectedGrass].grasses.Count;j++)

            {
                GrassLODScript grassLODScript = targetScript.grassesObject[selectedGrass].grasses[j].GetComponent<GrassLODScript>();
                if (grassLODScript.grassData.change == true)
                {
                    grassLODScript.grassPreviewMesh.UpdateMesh(grassLODScript.grassData.grassInstances);
                    // Cleared after the rebuild, so the next call skips unchanged objects.
                    grassLODScript.grassData.change = false;
                }
                if (grassLODScript.grassData.grassInstances.Count == 0)
                {
                    GameObject.DestroyImmediate(targetScript.grassesObject[selectedGrass].grasses[j]);
                    targetScript.grassesObject[selectedGrass].grasses.RemoveAt(j);
                    // Steps back so that the element RemoveAt shifted into slot j is not skipped.
                    j--;
                }
            }
        }
    }
}
