using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Graphic ignore raycast.
/// </summary>
public class  GraphicIgnoreRaycast : MonoBehaviour , ICanvasRaycastFilter {
	
	/// <summary>
	/// Determines is raycast location valid.
	/// </summary>
	/// <returns><c>true</c> if this instance is raycast location valid; otherwise, <c>false</c>.</returns>
	/// <param name="screenPoint">Screen point.</param>
	/// <param name="eventCamera">Event camera.</param>
	public bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
	{
		return false;
	}
}
