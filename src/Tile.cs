/*
 * Holds a grid cell's x, y and its linked pathfinding node.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Tile : MonoBehaviour {
    public int x;
    public int y;
    public ANode node;
    [SerializeField]
    private bool executeInEditor;
}
