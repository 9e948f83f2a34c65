/*
 * Saved settings for tree height and width, each with a variation amount.
 */
using System;
namespace TerrainDatas{
[Serializable]
public class TreeEditorInfo
{
	public int height = 100;
	public int heightVar = 10;
    public int width = 100;
    public int widthVar = 10;
}
}
