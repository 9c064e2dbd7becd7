/*
 * A grid cell that serves as a cost-ordered heap item for path searches. gCost and hCost add up to
 * fCost, and parent links back along a path. Walkable adds a runtime tile lookup to the stored
 * flag. Id and both Equals overloads compare grid coordinates only.
 */
using UnityEngine;
using System;

[System.Serializable]
public class ANodeMap : IHeapItem<ANodeMap> {
	public enum Floor
	{
		NONE = -1,
		GROUND_FLOOR = 0,
		FIRST_FLOOR = 1
	}

	public enum PLACE_SHELF
	{
		NONE = -1,
		NORMAL = 0
	}


	public bool walkable = false;
	public bool fishWalkable = false;
	public PLACE_SHELF placeShelf = PLACE_SHELF.NONE;
	public Vector3 position;
	/// <summary>
	/// NonSerialized, so search costs are not saved with the node.
	/// </summary>
	[System.NonSerialized]public int gCost;
	[System.NonSerialized]public int hCost;
	public int gridX;
	public int gridY;
	public Floor floor;
	public ANodeMap parent;

	int heapIndex;

    /// <summary>
    /// During play, a true entry in MapInfo.Instance.getTilesInfo at [gridX, gridY] makes the node
    /// walkable even when walkable is false.
    /// </summary>
    public bool Walkable { 
		get{ 
			
			if(Application.isPlaying)
			{
				return (MapInfo.Instance.getTilesInfo[gridX,gridY])||walkable;
			}
			else
			{
				return walkable;
			}

		} 
	}

	public ANodeMap(bool _walkable, Vector3 _nodePos, int _gridX, int _gridY)
	{
		walkable = _walkable;
		position = _nodePos;
		gridX = _gridX;
		gridY = _gridY;
	}

	public ANodeMap()
	{
		
	}

    public int[] Id
    {
        get
        {
            return new int[2] { gridX, gridY };
        }
    }

    public int fCost
	{
		get
		{
			return gCost +hCost;
		}
	}

	public int HeapIndex 
	{
		get
		{
			return heapIndex;
		}
		set
		{
			heapIndex = value;
		}
	}

	/// <summary>
	/// Negated, so the lower cost compares as greater: fCost 10 against 14 gives -1, which returns
	/// 1. Ties fall to hCost.
	/// </summary>
	public int CompareTo(ANodeMap nodeTOCompare)
	{
		int compare = fCost.CompareTo (nodeTOCompare.fCost);
		if (compare == 0) 
		{
			compare = hCost.CompareTo(nodeTOCompare.hCost);
		}
		return -compare;
	}

	public string ToString()
	{
		return gridX + "," + gridY;
	}

    public bool Equals(ANodeMap node)
    {
        if(Id[0] == node.Id[0] && Id[1] == node.Id[1]) return true;
        else return false;
    }

    public bool Equals(int[] node)
    {
        if(Id[0] == node[0] && Id[1] == node[1]) return true;
        else return false;
    }
}
