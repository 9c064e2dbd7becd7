using UnityEngine;

/// <summary>
/// The town map's path grid: one ANodeMap for each tile of the MapInfo.SIZE × SIZE map, found by
/// its [row, col]. A node's position is its iso cell. In play a node is walkable where the town
/// tile is free or its own flag is set (MapEngine sets the flag for a moved pet house).
/// </summary>
public class GridMap
{
	static ANodeMap[,] nodes;

	/// <summary>The node at id = {row, col}, or null outside the map.</summary>
	public static ANodeMap GetNode(int[] id)
	{
		if (id == null || id.Length < 2 || id[0] < 0 || id[1] < 0 || id[0] >= MapInfo.SIZE || id[1] >= MapInfo.SIZE)
		{
			return null;
		}
		if (nodes == null)
		{
			nodes = new ANodeMap[MapInfo.SIZE, MapInfo.SIZE];
			for (int r = 0; r < MapInfo.SIZE; r++)
			{
				for (int c = 0; c < MapInfo.SIZE; c++)
				{
					nodes[r, c] = new ANodeMap(false, new Vector3(r, c, 0), r, c);
				}
			}
		}
		return nodes[id[0], id[1]];
	}
}
