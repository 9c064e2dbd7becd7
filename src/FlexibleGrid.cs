/*
 * Converts between integer cells of an isometric diamond grid and world positions, using half of
 * each cell's Width or Height plus its spacing offset. In the Scene view it draws one diamond
 * outline around the object as a gizmo.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Game;


[ExecuteInEditMode]
public class FlexibleGrid : MonoBehaviour {

	public int x;
	public int y;
	/// <summary>
	/// With the defaults, the half-steps are 0.805 and 0.405. Cell (2,1) maps to x = (2-1)*0.805 =
	/// 0.805 and y = (2+1)*0.405 = 1.215.
	/// </summary>
	public Vector2 ScreenToIsoPoints(int _x, int _y)
	{
		Vector2 _pos = new Vector2 ();
		_pos.x = (_x - _y) * ((Width + offsetX)/2);
		_pos.y = (_x + _y) * ((Height + offsetY)/2);
		return _pos;
	}
	/// <summary>
	/// This inverts ScreenToIsoPoints and ignores z. For (0.805, 1.215): gridX = (1+3)/2 = 2 and
	/// gridY = (3-1)/2 = 1. Results are fractional for points between cell centres.
	/// </summary>
	public Vector2 IsoToScreenPoints(Vector3 _pos)
	{
		float gridX =  (_pos.x / ((Width + offsetX) / 2) + _pos.y / ((Height + offsetY) / 2)) / 2;
		float gridY = (_pos.y / ((Height + offsetY) / 2) - _pos.x / ((Width + offsetX) / 2)) / 2;

		return new Vector2 (gridX, gridY);
	}
	public bool executeInEditor;

	public float Width = 1.6f;
	public float Height = 0.8f;
	public float offsetX = 0.01f;
	public float offsetY = 0.01f;
	/// <summary>
	/// The outline uses Width and Height without the offsets, so it is slightly smaller than the
	/// cell spacing.
	/// </summary>
	void OnDrawGizmos(){
		Vector2 top = new Vector2 ((transform.position.x), (transform.position.y + Height / 2));
		Vector2 bottom = new Vector2 ((transform.position.x), (transform.position.y - Height / 2));

		Vector2 left = new Vector2 ((transform.position.x - Width / 2), (transform.position.y));
		Vector2 right = new Vector2 ((transform.position.x + Width / 2), (transform.position.y));

		Vector2 center = transform.position;

		Gizmos.color = Color.blue;
		Gizmos.DrawLine (top, left);
		Gizmos.DrawLine (top, right);
		Gizmos.DrawLine (left, bottom);
		Gizmos.DrawLine (right, bottom);
	}
}
