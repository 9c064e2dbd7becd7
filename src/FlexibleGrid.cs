using UnityEngine;
using UnityEngine.EventSystems;
using Game;


[ExecuteInEditMode]
public class FlexibleGrid : MonoBehaviour {

	public int x;
	public int y;
	/// <summary>
	/// Spacing is half the cell size plus its offset. With the defaults that is 0.805 across and
	/// 0.405 down, so (2, 1) maps to (0.805, 1.215).
	/// </summary>
	public Vector2 ScreenToIsoPoints(int _x, int _y)
	{
		Vector2 _pos = new Vector2 ();
		_pos.x = (_x - _y) * ((Width + offsetX)/2);
		_pos.y = (_x + _y) * ((Height + offsetY)/2);
		return _pos;
	}
	/// <summary>
	/// Reverses ScreenToIsoPoints: (0.805, 1.215) gives back (2, 1). Results are fractional for
	/// points between cells.
	/// </summary>
	public Vector2 IsoToScreenPoints(Vector3 _pos)
	{
		float tempX =  (_pos.x / ((Width + offsetX) / 2) + _pos.y / ((Height + offsetY) / 2)) / 2;
		float tempY = (_pos.y / ((Height + offsetY) / 2) - _pos.x / ((Width + offsetX) / 2)) / 2;

		return new Vector2 (tempX, tempY);
	}
	public bool executeInEditor;

	public float Width = 1.6f;
	public float Height = 0.8f;
	public float offsetX = 0.01f;
	public float offsetY = 0.01f;
	/// <summary>
	/// Draws one diamond, Width by Height, centred on the transform. Offsets are left out here.
	/// </summary>
	void OnDrawGizmos(){
		Vector2 temp1 = new Vector2 ((transform.position.x), (transform.position.y + Height / 2));
		Vector2 temp2 = new Vector2 ((transform.position.x), (transform.position.y - Height / 2));

		Vector2 temp3 = new Vector2 ((transform.position.x - Width / 2), (transform.position.y));
		Vector2 temp4 = new Vector2 ((transform.position.x + Width / 2), (transform.position.y));

		Vector2 temp5 = transform.position;

		Gizmos.color = Color.blue;
		Gizmos.DrawLine (temp1, temp3);
		Gizmos.DrawLine (temp1, temp4);
		Gizmos.DrawLine (temp3, temp2);
		Gizmos.DrawLine (temp4, temp2);
	}
}
