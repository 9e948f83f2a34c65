/*
 * Builds the hidden object that draws far trees as billboards, with two crossed upright quads per
 * tree. CreatePreviewmesh makes the object with a "CTE/Tree" material textured from
 * targetScript.treePreviews; until then both mesh updates do nothing. UpdateMesh and LODUpdateMesh
 * clear the existing mesh and refill it through NewMesh. NewMesh leaves out trees nearer than
 * distance, so those are shown by their own objects instead.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


namespace TerrainDatas{
[Serializable]
public class TreePreviewMesh
{
	public GameObject previewMesh;
	public Texture2D preview;

	/// <summary>
	/// Destroys the object, its mesh and its material immediately so this works in edit mode, where
	/// deferred Destroy is not allowed; the texture is only dropped, not destroyed.
	/// </summary>
	public void Dispose()
	{
		if( previewMesh != null ){
			GameObject.DestroyImmediate( previewMesh.GetComponent<MeshFilter>().sharedMesh );
			GameObject.DestroyImmediate( previewMesh.renderer.sharedMaterial );
			GameObject.DestroyImmediate( previewMesh );
			previewMesh = null;
			preview = null;
		}
	}
    public void UpdateMesh(List<TreeInstances> TreeInstances, Vector3 cameraPosition,float distance)
    {
        if (previewMesh != null)
        {
            Mesh mesh = previewMesh.GetComponent<MeshFilter>().sharedMesh;
            if (mesh == null) mesh = new Mesh();
            mesh.Clear();
            mesh = NewMesh(TreeInstances, cameraPosition, distance, mesh);
            previewMesh.GetComponent<MeshFilter>().sharedMesh = mesh;
        }
    }
    public void LODUpdateMesh(List<TreeInstances> TreeInstances,Vector3 cameraPosition,float distance)
    {
        if (previewMesh != null)
        {
            // Reads and assigns MeshFilter.mesh where UpdateMesh uses sharedMesh; otherwise the
            // two methods are the same.
            Mesh mesh = previewMesh.GetComponent<MeshFilter>().mesh;
            if (mesh == null) mesh = new Mesh();
            mesh.Clear();
            mesh = NewMesh(TreeInstances, cameraPosition,distance, mesh);
            previewMesh.GetComponent<MeshFilter>().mesh = mesh;
        }
    }
    /// <summary>
    /// Allocates eight vertices and twelve indices for every tree, skipped ones included, so tree n
    /// always owns vertices 8n to 8n+7. Example: size (4,10,2) gives a quad 4 wide along x and a
    /// quad 2 deep along z, both 10 high.
    /// </summary>
    private Mesh NewMesh(List<TreeInstances> TreeInstances,Vector3 cameraPosition,float distance, Mesh mesh)
    {
        int treeNum = TreeInstances.Count;
        Vector3[] vertices = new Vector3[treeNum * 8];
        int[] tris = new int[treeNum * 12];
        Vector2[] uvs = new Vector2[treeNum * 8];
        for (int n = 0; n < treeNum; n++)
        {
            Vector3 pos = TreeInstances[n].position;
            // A skipped tree keeps zeroed vertices and indices, so its triangles collapse onto
            // vertex 0 and draw nothing.
            if((cameraPosition - pos).magnitude < distance)
            {
                continue;
            }
            float height = TreeInstances[n].size.y;
            float width = TreeInstances[n].size.x * 0.5f;
            float depth = TreeInstances[n].size.z * 0.5f;

            // Vertices 0-3 form the quad in the x-y plane, and 4-7 the quad in the z-y plane.
            var firstVertex = n * 8;
            vertices[firstVertex] = pos + new Vector3(-width, 0f, 0f);
            vertices[firstVertex + 1] = pos + new Vector3(width, 0f, 0f);
            vertices[firstVertex + 2] = pos + new Vector3(width, height, 0f);
            vertices[firstVertex + 3] = pos + new Vector3(-width, height, 0f);
            vertices[firstVertex + 4] = pos + new Vector3(0f, 0f, -depth);
            vertices[firstVertex + 5] = pos + new Vector3(0f, 0f, depth);
            vertices[firstVertex + 6] = pos + new Vector3(0f, height, depth);
            vertices[firstVertex + 7] = pos + new Vector3(0f, height, -depth);

            // Both quads get the same mirrored UV order, so each shows the whole texture.
            uvs[firstVertex] = new Vector2(1f, 0f);
            uvs[firstVertex + 1] = new Vector2(0f, 0f);
            uvs[firstVertex + 2] = new Vector2(0f, 1f);
            uvs[firstVertex + 3] = new Vector2(1f, 1f);
            uvs[firstVertex + 4] = new Vector2(1f, 0f);
            uvs[firstVertex + 5] = new Vector2(0f, 0f);
            uvs[firstVertex + 6] = new Vector2(0f, 1f);
            uvs[firstVertex + 7] = new Vector2(1f, 1f);

            var firstTri = n * 12;
            tris[firstTri] = firstVertex;
            tris[firstTri + 1] = firstVertex + 1;
            tris[firstTri + 2] = firstVertex + 2;
            tris[firstTri + 3] = firstVertex + 2;
            tris[firstTri + 4] = firstVertex + 3;
            tris[firstTri + 5] = firstVertex;

            // The second quad repeats the 0-1-2, 2-3-0 pattern, offset by four.
            tris[firstTri + 6] = firstVertex + 4;
            tris[firstTri + 7] = firstVertex + 5;
            tris[firstTri + 8] = firstVertex + 6;
            tris[firstTri + 9] = firstVertex + 6;
            tris[firstTri + 10] = firstVertex + 7;
            tris[firstTri + 11] = firstVertex + 4;
        }

        mesh.vertices = vertices;
        mesh.uv = uvs;
        mesh.triangles = tris;
        mesh.RecalculateBounds();
        mesh.RecalculateNormals();

        return mesh;
    }
	/// <summary>
	/// Gives the renderer a new material each call and destroys the old one, so call it only after
	/// CreatePreviewmesh has made previewMesh.
	/// </summary>
	public void UpdateMaterials()
	{
		Material pMaterial = new Material( Shader.Find( "CTE/Tree" ) );
        pMaterial.mainTexture = preview;
        GameObject.DestroyImmediate( previewMesh.renderer.sharedMaterial );
        previewMesh.renderer.material = pMaterial;
	}
	public GameObject CreatePreviewmesh( GameObject tree , TerrainScript targetScript,int index)
	{
		// Only the first call builds the object; later calls return it unchanged, whatever tree or
		// index they pass.
		if( previewMesh == null ){
			previewMesh = new GameObject();
            
            previewMesh.name = "LightMap_" + tree.name;
            // Copies the tree's layer so the billboard follows the same layer rules.
            previewMesh.layer = tree.layer;
            Material pMaterial = new Material( Shader.Find( "CTE/Tree" ) );
            // index must be valid in targetScript.treePreviews.
            preview = targetScript.treePreviews[index];
            pMaterial.mainTexture = preview;
			previewMesh.AddComponent<MeshFilter>();	
            MeshRenderer pr = previewMesh.AddComponent<MeshRenderer>();
            pr.receiveShadows = true;
            // Unlike grass, tree billboards cast shadows.
            pr.castShadows = true;
            previewMesh.renderer.material = pMaterial;
            previewMesh.hideFlags = HideFlags.HideInHierarchy;	
		}
        return previewMesh;
    }
}
}
