/*
 * Builds the centres of an isometric grid on Awake and draws each one as a diamond gizmo. Awake
 * sets the shared Instance and derives cell counts from gridSize. It fills gridArray only when the
 * object has no children. ScreenToIsoPoints turns a cell index into a position, and
 * IsoToScreenPoints turns a position back into fractional cell indices.
 */
using UnityEngine;

public class FactoryGridMap : MonoBehaviour {
    public float NodeRadius = 0.5f;
    public float Width = 1.58f;
    public float Height = 0.79f;
    public Vector2 gridSize;

    float nodeDiameter;
    int gridSizeX;
    int gridSizeY;
    Vector3 worldBottomLeft;

    public float offsetX;
    public float offsetY;

    public static FactoryGridMap Instance = null;
    public static bool isShowTileImage;

    public Transform tileobj;

    void Awake()
    {
        Instance = this;
        nodeDiameter = NodeRadius * 2;
        // With gridSize.x 10 and NodeRadius 0.5, the diameter is 1, which gives 10 columns.
        gridSizeX = 	Mathf.RoundToInt(gridSize.x / nodeDiameter);
        gridSizeY = 	Mathf.RoundToInt(gridSize.y / nodeDiameter);
        if (transform.childCount <= 0)
        {
            CreateIsoGrid();
        }
    }

    public Vector3[] gridArray;
    int gridCount;
    private void CreateIsoGrid()
    {
        gridArray = new Vector3[gridSizeX * gridSizeY];
        for (int i = 0; i < gridSizeX; i++) {
			for (int j = 0;j < gridSizeY; j++) {
				Vector3 pos = worldBottomLeft + Vector3.right * (i * nodeDiameter + NodeRadius) + Vector3.up * (j * nodeDiameter + NodeRadius);
                // The stored position is the one from ScreenToIsoPoints, and z stays 0.
                pos = ScreenToIsoPoints(i, j);
                // Filled column by column, so cell (i, j) lands at index i * gridSizeY + j.
                gridArray[gridCount] = pos;
                gridCount++;
            }
        }
    }
    
    void OnDrawGizmos()
    {
        Vector2 left;
        Vector2 right;
        Vector2 top;
        Vector2 bottom;
        Vector2 center;

        // The four corner offsets are fixed numbers and do not follow Width, Height or the
        // offsets.
        for (int i = 0; i < gridArray.Length; i++)
        {
            left    =   new Vector2(gridArray[i].x, gridArray[i].y + 0.3925f);
            bottom  =   new Vector2(gridArray[i].x, gridArray[i].y - 0.3925f);
            top     =   new Vector2(gridArray[i].x - 0.785f, gridArray[i].y);
            right   =   new Vector2(gridArray[i].x + 0.785f, gridArray[i].y);
            center  =   gridArray[i];
            
            Gizmos.color = Color.black;     
            Gizmos.DrawLine(left, top);
            Gizmos.DrawLine(left, right);
            Gizmos.DrawLine(top, bottom);
            Gizmos.DrawLine(right, bottom);
        }
    
    }

    public Vector2 IsoToScreenPoints(Vector3 _pos)
    {
        // Inverse of ScreenToIsoPoints. With Width 1.58, Height 0.79 and no offsets, (0.79, 1.185)
        // gives _x = (1 + 3) / 2 = 2 and _y = (3 - 1) / 2 = 1.
        float _x = ((_pos.x / ((Width+offsetX)/2)) + (_pos.y / ((Height+offsetY)/2))) / 2;
        float _y = ((_pos.y / ((Height+offsetY)/2)) - (_pos.x / ((Width+offsetX)/2))) / 2;;
           
        return new Vector2(_x, _y);
    }

    public Vector2 ScreenToIsoPoints(int _x, int _y)
    {
        Vector2 position;
		// Cell (2, 1) with Width 1.58 and no offset gives x = 1 * 0.79 = 0.79 and y = 3 * 0.395 =
		// 1.185.
		position.x = (_x - _y) * ((Width+offsetX) / 2 );
		position.y = (_x + _y) * ((Height+offsetY) / 2);
        return position;
    }

    
}
