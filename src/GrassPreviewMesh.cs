/*
 * Builds and refreshes the hidden object that draws a set of grass instances as one mesh of
 * upright quads. CreatePreviewmesh must run first, because until previewMesh exists both
 * UpdateMesh overloads do nothing. One overload turns every instance into a quad, the other keeps
 * only those near the camera, and both reuse the object's existing mesh through NewMesh.
 * UpdateMaterials swaps the material, and Dispose destroys the mesh and the object.
 */
using System;
using System.Collections.Generic;

using UnityEngine;


namespace TerrainDatas{
[Serializable]
public class GrassPreviewMesh
{
    /// <summary>
    /// Scratch list reused by the camera-distance overload, cleared before it is filled on each
    /// call.
    /// </summary>
    List<GrassInstance> ins = new List<GrassInstance>();
    public GameObject previewMesh;
    public Texture2D preview;
	public void Dispose()
	{
		// previewMesh is set to null after destroying, so a second call does nothing.
		if( previewMesh != null ){
			GameObject.DestroyImmediate( previewMesh.GetComponent<MeshFilter>().sharedMesh );
			GameObject.DestroyImmediate( previewMesh );
			previewMesh = null;
		}
	}
    public void UpdateMesh(List<GrassInstance> grassInstances)
    {
        if (previewMesh != null)
        {
            // The old mesh is cleared and refilled by NewMesh, so the object keeps one mesh.
            Mesh mesh = previewMesh.GetComponent<MeshFilter>().sharedMesh;
            if (mesh == null) mesh = new Mesh();
            mesh.Clear();
            mesh = NewMesh(grassInstances, mesh);
            previewMesh.GetComponent<MeshFilter>().sharedMesh = mesh;
        }
    }

    /// <summary>
    /// Keeps only instances closer than distance; when none are in range the mesh is left empty.
    /// </summary>
    public void UpdateMesh(List<GrassInstance> grassInstances, Vector3 cameraPos, float distance)
    {
        if (previewMesh != null)
        {
            ins.Clear();
            for (int i = 0; i < grassInstances.Count; i++)
            {
                if ((grassInstances[i].position - cameraPos).magnitude < distance)
                {
                    ins.Add(grassInstances[i]);
                }
            }
            Mesh mesh = previewMesh.GetComponent<MeshFilter>().sharedMesh;
            if (mesh == null) mesh = new Mesh();
            mesh.Clear();
            mesh = NewMesh(ins, mesh);
            previewMesh.GetComponent<MeshFilter>().mesh = mesh;
        }
    }
    /// <summary>
    /// Writes four vertices, four UVs and six indices per instance into the given mesh. Example: an
    /// instance at (10,0,5) with width 2 and height 3 gives corners (9,0,5), (11,0,5), (11,3,5) and
    /// (9,3,5), a quad facing along z.
    /// </summary>
    private Mesh NewMesh(List<GrassInstance> grassInstances, Mesh mesh)
    {
        int grassNum = grassInstances.Count;
        Vector3[] vertices = new Vector3[grassNum * 4];
        int[] tris = new int[grassNum * 6];
        Vector2[] uvs = new Vector2[grassNum * 4];
        for (int n = 0; n < grassNum; n++)
        {
            Vector3 pos = grassInstances[n].position;
            float height = grassInstances[n].height;
            // Halved because the quad spans width/2 on each side of the position.
            float width = grassInstances[n].width * 0.5f;

            var firstVertex = n * 4;
            vertices[firstVertex] = pos + new Vector3(-width, 0f, 0f);
            vertices[firstVertex + 1] = pos + new Vector3(width, 0f, 0f);
            vertices[firstVertex + 2] = pos + new Vector3(width, height, 0f);
            vertices[firstVertex + 3] = pos + new Vector3(-width, height, 0f);


            // u runs from 1 on the left corner to 0 on the right, so the texture is mirrored
            // horizontally on the quad.
            uvs[firstVertex] = new Vector2(1f, 0f);
            uvs[firstVertex + 1] = new Vector2(0f, 0f);
            uvs[firstVertex + 2] = new Vector2(0f, 1f);
            uvs[firstVertex + 3] = new Vector2(1f, 1f);

            var firstTri = n * 6;
            // Two triangles per quad, corners 0-1-2 and 2-3-0.
            tris[firstTri] = firstVertex;
            tris[firstTri + 1] = firstVertex + 1;
            tris[firstTri + 2] = firstVertex + 2;
            tris[firstTri + 3] = firstVertex + 2;
            tris[firstTri + 4] = firstVertex + 3;
            tris[firstTri + 5] = firstVertex;
        }

        mesh.vertices = vertices;
        mesh.uv = uvs;
        mesh.triangles = tris;
        // Bounds are recomputed after the vertices change, so culling uses the new extent.
        mesh.RecalculateBounds();
        mesh.RecalculateNormals();

        return mesh;
    }
	/// <summary>
	/// The first call only resets the shared material's shader and records its texture; later calls
	/// give this object a new material of its own and destroy the one it made before.
	/// </summary>
	public void UpdateMaterials(GrassData grassData)
	{
        if (preview == null)
        {
            grassData.mat.shader = Shader.Find("CTE/BillboardGrass");
            preview = grassData.mat.mainTexture as Texture2D;
        }
        else
        {
            Material pMaterial = new Material(Shader.Find("CTE/BillboardGrass"));
            pMaterial.mainTexture = preview;
            // The shared grass material is kept; only a material that this method made earlier is
            // destroyed.
            if (previewMesh.renderer.sharedMaterial != grassData.mat) GameObject.DestroyImmediate(previewMesh.renderer.sharedMaterial);
            previewMesh.renderer.material = pMaterial;
            pMaterial.SetVector("_PlaneSize", new Vector4(grassData.width, grassData.height, 0f, 0f));
        }
	}
    public GameObject CreatePreviewmesh( Material mat)
	{
		if( previewMesh == null ){
            // Records the texture so that a later UpdateMaterials takes its else branch.
            preview = mat.mainTexture as Texture2D;
            previewMesh = new GameObject();
            previewMesh.name ="Grass_"+ mat.mainTexture.name;
			previewMesh.AddComponent<MeshFilter>();	
            MeshRenderer pr = previewMesh.AddComponent<MeshRenderer>();
            pr.receiveShadows = true;
            // Grass quads receive shadows but cast none.
            pr.castShadows = false;
            pr.material = mat;
            previewMesh.hideFlags = HideFlags.HideInHierarchy;	
		}
        return previewMesh;
    }
}
}
