/*
 * Keeps the tree objects placed for one tree type, together with a saved position and size for
 * each that the billboard mesh is built from. AddTree records both. RemoveTrees and ClearTrees
 * destroy objects and drop records. LODTree switches objects on near the camera and off beyond the
 * radius.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace TerrainDatas{
[Serializable]
public class TreeData
{
	[SerializeField]
	public List<GameObject> trees = new List<GameObject>();
    [SerializeField]
    public List<TreeInstances> treeInstances = new List<TreeInstances>();

	public TreeData(){}
        public void AddTree(GameObject tree)
        {
            trees.Add(tree);
            TreeInstances treeInstance = new TreeInstances();
            treeInstance.position = tree.transform.position;
            Vector3 boundsSize = tree.GetComponent<MeshFilter>().sharedMesh.bounds.size;
            // Size is the mesh bounds scaled on each axis by localScale: bounds (2,4,2) at scale
            // 1.5 give (3,6,3).
            treeInstance.size = new Vector3(boundsSize.x * tree.transform.localScale.x, boundsSize.y * tree.transform.localScale.y, boundsSize.z * tree.transform.localScale.z);
            treeInstances.Add(treeInstance);
        }

        public void RemoveTrees(Vector3 position, float radius)
        {
            List<GameObject> removeTrees = new List<GameObject>();
            List<TreeInstances> removeInstances = new List<TreeInstances>();
            for (int i = 0; i < trees.Count; i++)
            {
                Vector3 pos = trees[i].transform.position;
                // Only trees within 90% of radius are removed: with radius 10, a tree at distance
                // 9.5 stays.
                if (Vector3.Distance(pos, position) < radius * 0.9)
                {
                    removeTrees.Add(trees[i]);
                }
            }
            // Records are matched by their own stored position, separately from the objects.
            for (int i = 0; i < treeInstances.Count; i++)
            {
                if (Vector3.Distance(treeInstances[i].position, position) < radius * 0.9)
                {
                    removeInstances.Add(treeInstances[i]);
                }
            }

            foreach (var tree in removeTrees)
            {
                // Objects are destroyed immediately and then taken out of the list, which is safe
                // because the removal list was gathered beforehand.
                GameObject.DestroyImmediate(tree);
                trees.Remove(tree);
            }
            foreach (var instance in removeInstances)
            {
                treeInstances.Remove(instance);
            }
            removeTrees.Clear();
            removeInstances.Clear();
        }
        public void ClearTrees()
        {
            for(int i = 0;i<trees.Count;i++)
            {
                GameObject.DestroyImmediate(trees[i]);
            }
                trees.Clear();
                treeInstances.Clear();
        }
        public void LODTree(Vector3 position, float radius)
        {
            for (int i = 0; i < trees.Count; i++)
            {
                // A tree exactly at radius stays active.
                if ((trees[i].transform.position - position).magnitude > radius)
                {
                    trees[i].SetActive(false);
                }
                else
                {
                    trees[i].SetActive(true);
                }
            }
        }
    }
}
