/*
 * Holds the grass instances painted for one texture, together with the billboard material that
 * draws them. The constructor builds that material from the texture and writes the plane size into
 * it. AddGrass and RemoveGrasses edit the instance list, and RemoveGrasses raises change so the
 * owner knows the preview mesh needs a rebuild. GrassInstance is the saved record of one blade:
 * its position, color, width and height.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

namespace TerrainDatas{
[Serializable]
public class GrassData
{
    [SerializeField]
    public List<GrassInstance> grassInstances = new List<GrassInstance>();
    public bool change = false;
    public float width, height;
    public Material mat;
    /// <summary>
    /// Creates a material on the "CTE/BillboardGrass" shader with the given texture, and stores w
    /// and h both in the fields and in the shader's _PlaneSize vector.
    /// </summary>
    public GrassData(float w, float h,Texture2D grass)
    {
        if (mat == null)
        {
            mat = new Material(Shader.Find("CTE/BillboardGrass"));
            mat.mainTexture = grass;
        }
        this.width = w;
        this.height = h;
        mat.SetVector("_PlaneSize", new Vector4(this.width, this.height, 0, 0));
    }
    public void AddGrass(GrassInstance instance)
    {
        grassInstances.Add(instance);
    }
    public void RemoveGrasses(Vector3 position, float radius)
    {
        // Matches are gathered first and removed afterwards, so the list is not changed while the
        // loop indexes it.
        List<GrassInstance> remove = new List<GrassInstance>();
        for (int i = 0; i < grassInstances.Count; i++)
        {
            // The test is strictly less-than, so an instance exactly radius away stays.
            if ((grassInstances[i].position - position).magnitude < radius)
            {
                remove.Add(grassInstances[i]);
            }
        }
        foreach (var data in remove)
        {
            grassInstances.Remove(data);
        }

        // An edit that removes nothing leaves a pending change as it was.
        if (remove.Count > 0) change = true;
        remove.Clear();
    }
    public void Cleargrasses()
    {
        grassInstances.Clear();
    }
}
[Serializable]
public class GrassInstance
{
    /// <summary>
    /// Fields are private but serialized, so Unity saves them while code reaches them through the
    /// properties.
    /// </summary>
    [SerializeField]
    private Vector3 m_Position;
    public Vector3 position
    {
        get { return m_Position; }
        set { m_Position = value; }
    }
    [SerializeField]
    private Color m_Color;
    [SerializeField]
    private float m_Width;
    [SerializeField]
    private float m_Height;
    public float height
    {
        get { return m_Height;}
        set { m_Height = value;}
    }
    public float width
    {
        get { return m_Width; }
        set { m_Width = value; }
    }
    public Color color
    {
        get { return m_Color; }
        set { m_Color = value; }
    }
}
}
