/*
 * Saved record of one tree, holding its world position and its scaled bounding size in private
 * serialized fields behind properties.
 */
using System;

using UnityEngine;

namespace TerrainDatas{
[Serializable]
public class TreeInstances
{
    [SerializeField]
    private Vector3 m_Position;
    public Vector3 position
    {
        get { return m_Position; }
        set { m_Position = value; }
    }
    [SerializeField]
    private Vector3 m_Size;
    public Vector3 size
    {
        get { return m_Size; }
        set { m_Size = value; }
    }
}
}
