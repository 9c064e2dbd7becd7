using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A* search over the store floor. The grid is the scene's Tile nodes, placed by the tiles' x and
/// y and made when the scene wakes, so that a day's shelves can block theirs; a node joins up to
/// eight neighbours (diagonals only where both side nodes are walkable), with costs 10 straight and
/// 14 diagonal. A search started here runs on the next frame and reports to
/// the PathRequestManager on the same object, which must wake after this component.
/// </summary>
public class PathFinding : MonoBehaviour
{
	Dictionary<long, ANode> grid;
	List<ANode> nodes;

	void Awake()
	{
		BuildGrid();
	}

	public void StartFindPath(string name, Vector3 startPos, Vector3 targetPos)
	{
		StartCoroutine(FindPath(name, startPos, targetPos));
	}

	/// <summary>
	/// Searches from startPos to whichever of targetPositions is nearest by path. shelfNode and
	/// orderQty belong to the request and are handed back as they came.
	/// </summary>
	public void StartFindPathFromTargets(Vector3 startPos, Vector3[] targetPositions, Shelf shelfNode, int orderQty)
	{
		StartCoroutine(FindPathFromTargets(startPos, targetPositions, shelfNode));
	}

	IEnumerator FindPath(string name, Vector3 startPos, Vector3 targetPos)
	{
		yield return null;
		ANode startNode = NodeFromWorldPoint(startPos);
		ANode targetNode = NodeFromWorldPoint(targetPos);
		ANode reached;
		List<ANode> path = Search(startNode, new ANode[] { targetNode }, out reached);
		GetComponent<PathRequestManager>().FinishedProcessingPath(startNode, targetNode, path ?? new List<ANode>(), path != null, name);
	}

	IEnumerator FindPathFromTargets(Vector3 startPos, Vector3[] targetPositions, Shelf shelfNode)
	{
		yield return null;
		ANode startNode = NodeFromWorldPoint(startPos);
		ANode[] targets = new ANode[targetPositions == null ? 0 : targetPositions.Length];
		for (int i = 0; i < targets.Length; i++)
		{
			targets[i] = NodeFromWorldPoint(targetPositions[i]);
		}
		ANode reached;
		List<ANode> path = Search(startNode, targets, out reached);
		if (reached == null && targets.Length > 0)
		{
			reached = targets[0];
		}
		GetComponent<PathRequestManager>().FinishedProcessingForPaths(startNode, reached, shelfNode, path ?? new List<ANode>(), path != null);
	}

	/// <summary>
	/// The path from start to the first target reached (start left out, that target last), or null
	/// when start or every target is blocked or cut off.
	/// </summary>
	List<ANode> Search(ANode start, ANode[] targets, out ANode reached)
	{
		reached = null;
		HashSet<ANode> goals = new HashSet<ANode>();
		foreach (ANode t in targets)
		{
			if (t != null && t.Walkable)
			{
				goals.Add(t);
			}
		}
		if (start == null || !start.Walkable || goals.Count == 0)
		{
			return null;
		}
		Heap<ANodeMap> openSet = new Heap<ANodeMap>(nodes.Count);
		HashSet<ANode> closedSet = new HashSet<ANode>();
		start.gCost = 0;
		start.hCost = Estimate(start, goals);
		start.parent = null;
		openSet.Add(start);
		while (openSet.Count > 0)
		{
			ANode current = (ANode)openSet.RemoveFirst();
			closedSet.Add(current);
			if (goals.Contains(current))
			{
				reached = current;
				return RetracePath(start, current);
			}
			foreach (ANode neighbour in GetNeighbours(current))
			{
				if (closedSet.Contains(neighbour))
				{
					continue;
				}
				int cost = current.gCost + Distance(current, neighbour);
				bool open = openSet.Contains(neighbour);
				if (!open || cost < neighbour.gCost)
				{
					neighbour.gCost = cost;
					neighbour.hCost = Estimate(neighbour, goals);
					neighbour.parent = current;
					if (open)
					{
						openSet.UpdateItem(neighbour);
					}
					else
					{
						openSet.Add(neighbour);
					}
				}
			}
		}
		return null;
	}

	List<ANode> RetracePath(ANode start, ANode end)
	{
		List<ANode> path = new List<ANode>();
		for (ANode n = end; n != start; n = (ANode)n.parent)
		{
			path.Add(n);
		}
		path.Reverse();
		return path;
	}

	/// <summary>Walkable nodes next to node; a diagonal step may not cut a blocked corner.</summary>
	List<ANode> GetNeighbours(ANode node)
	{
		List<ANode> result = new List<ANode>();
		for (int dx = -1; dx <= 1; dx++)
		{
			for (int dy = -1; dy <= 1; dy++)
			{
				if (dx == 0 && dy == 0)
				{
					continue;
				}
				ANode n = GetNode(node.gridX + dx, node.gridY + dy);
				if (n == null || !n.Walkable)
				{
					continue;
				}
				if (dx != 0 && dy != 0)
				{
					ANode sideX = GetNode(node.gridX + dx, node.gridY);
					ANode sideY = GetNode(node.gridX, node.gridY + dy);
					if (sideX == null || !sideX.Walkable || sideY == null || !sideY.Walkable)
					{
						continue;
					}
				}
				result.Add(n);
			}
		}
		return result;
	}

	static int Distance(ANodeMap a, ANodeMap b)
	{
		int dx = Mathf.Abs(a.gridX - b.gridX);
		int dy = Mathf.Abs(a.gridY - b.gridY);
		return dx > dy ? 14 * dy + 10 * (dx - dy) : 14 * dx + 10 * (dy - dx);
	}

	static int Estimate(ANode node, HashSet<ANode> goals)
	{
		int best = int.MaxValue;
		foreach (ANode g in goals)
		{
			best = Mathf.Min(best, Distance(node, g));
		}
		return best;
	}

	ANode GetNode(int x, int y)
	{
		ANode node;
		grid.TryGetValue(Key(x, y), out node);
		return node;
	}

	static long Key(int x, int y)
	{
		return ((long)x << 32) | (uint)y;
	}

	/// <summary>The store node nearest to a world point (by x and y).</summary>
	ANode NodeFromWorldPoint(Vector3 point)
	{
		if (grid == null || grid.Count == 0)
		{
			BuildGrid();
		}
		ANode best = null;
		float bestDistance = float.MaxValue;
		foreach (ANode n in nodes)
		{
			float dx = n.position.x - point.x;
			float dy = n.position.y - point.y;
			float d = dx * dx + dy * dy;
			if (d < bestDistance)
			{
				bestDistance = d;
				best = n;
			}
		}
		return best;
	}

	/// <summary>
	/// Collects every Tile's node at the tile's x, y; a tile without a node gets a walkable one at
	/// its own position.
	/// </summary>
	void BuildGrid()
	{
		grid = new Dictionary<long, ANode>();
		nodes = new List<ANode>();
		foreach (Tile tile in FindObjectsOfType<Tile>())
		{
			if (tile.node == null)
			{
				tile.node = new ANode(true, tile.transform.position, tile.x, tile.y);
			}
			tile.node.gridX = tile.x;
			tile.node.gridY = tile.y;
			grid[Key(tile.x, tile.y)] = tile.node;
		}
		nodes.AddRange(grid.Values);
	}
}
