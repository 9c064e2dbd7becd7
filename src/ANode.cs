using UnityEngine;

/// <summary>
/// A node of the store floor's path grid (the node of a Tile). It is the same A* node as ANodeMap
/// (position, grid coordinates, costs, parent, heap index) and only differs in where walkability
/// comes from: the store sets its own flag, where a town-map node also asks the town's tiles.
/// </summary>
[System.Serializable]
public class ANode : ANodeMap
{
	public ANode(bool _walkable, Vector3 _nodePos, int _gridX, int _gridY) : base(_walkable, _nodePos, _gridX, _gridY)
	{
	}

	public ANode()
	{
	}

	public new bool Walkable
	{
		get { return walkable; }
		set { walkable = value; }
	}
}
